/*
 * Builds one linear regression model with Weight as dependent and Height and Age as regressors,
 * defines its views, binds the first view's panels and puts them, hidden, on one shown form. Each
 * test reaches controls by name through Find. It checks that they open with the state's values,
 * that edits made through them reach the generated program, and that state changes reach them.
 * xUnit makes a new instance for every test, so each test gets its own model and form, and Dispose
 * ends the form.
 */
using System.Collections;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;
using GARRETRA.EG.Tasks.LinearRegression;
using Xunit;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// Part 007's dialog: the panels of its view, bound to the task's state, as the host shows
	/// them.
	/// </summary>
	public class TaskDialogTests : System.IDisposable
	{
		private Form m_Form = new Form();
		private LinearRegressionModel m_Model = new LinearRegressionModel();

		public TaskDialogTests()
		{
			// The roles are filled before DefineViews and BindPanels, so the panels bind to a
			// state that already holds a dependent and two regressors.
			m_Model.Connect(null);
			m_Model.State.Roles["RoleDEP"].Variables.Add(m_Model.ActiveData.Columns["Weight"]);
			m_Model.State.Roles["RoleINDEP"].Variables.Add(m_Model.ActiveData.Columns["Height"]);
			m_Model.State.Roles["RoleINDEP"].Variables.Add(m_Model.ActiveData.Columns["Age"]);
			m_Model.DefineViews();
			TaskView view = m_Model.Views[0];
			view.BindPanels();
			// Panels go on the form hidden; Controls.Find matches by Name only, so Find still
			// reaches controls on hidden panels.
			foreach (TaskPanel panel in view.Panels)
			{
				panel.Visible = false;
				m_Form.Controls.Add(panel);
			}
			m_Form.Show();
		}

		public void Dispose()
		{
			m_Form.Dispose();
		}

		/// <summary>
		/// Searches the form's whole control tree. The test fails unless exactly one control has
		/// the name, so a name used on two panels fails here too.
		/// </summary>
		private Control Find(string name)
		{
			Control[] found = m_Form.Controls.Find(name, true);
			Assert.Single(found);
			return found[0];
		}

		[Fact]
		public void EachPanelOpensBoundToTheState()
		{
			// Only the roles panel's place is fixed; the other three panels are checked by type
			// name, in any order.
			IList panels = m_Model.Views[0].Panels;
			Assert.IsType<TaskRolesPanel>(panels[0]);
			System.Collections.Generic.List<string> types = new System.Collections.Generic.List<string>();
			foreach (TaskPanel panel in panels)
				types.Add(panel.GetType().Name);
			Assert.Contains("ModelPanel", types);
			Assert.Contains("StatisticsPanel", types);
			Assert.Contains("PredictionsPanel", types);
			foreach (TaskPanel panel in panels)
			{
				panel.Visible = true;
				Assert.Same(m_Model, panel.Model);
				Assert.NotEqual(string.Empty, panel.Title);
				panel.Visible = false;
			}
			PropertyCollection properties = m_Model.State.Properties;
			// The check box holds the state's own property object, and opens checked with the
			// property's Description as its text.
			GARRETRACheckBox intercept = (GARRETRACheckBox)Find("includeInterceptCtl");
			Assert.Same(properties["Properties_IncludeIntercept"], intercept.Property);
			Assert.True(intercept.Checked);
			Assert.Equal(properties["Properties_IncludeIntercept"].Description, intercept.Text);
			GARRETRAComboBox method = (GARRETRAComboBox)Find("modelSelectionMethodCtl");
			Assert.Equal(9, method.Items.Count);
			// The selected item must be the very option object the model returns for NONE, not
			// merely an equal one.
			Assert.Same(m_Model.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "NONE"), method.SelectedItem);
			Assert.Equal("0.5", Find("SLECtl").Text);
			Assert.Equal("95", Find("confidenceLevelCtl").Text);
			// The check boxes of an option list: one for each option, in the group of its own.
			Assert.Equal(7, ((GARRETRACheckBoxGroup)Find("diagnosticsCtl")).Controls.Count - 2);
		}

		[Fact]
		public void ChangesThroughTheControlsReachTheProgram()
		{
			// The program is read before any edit, so the keywords asserted at the end come only
			// from the controls.
			string before = m_Model.GARRETRACode();
			Assert.DoesNotContain("NOINT", before);
			Assert.DoesNotContain("SELECTION=FORWARD", before);

			((CheckBox)Find("includeInterceptCtl")).Checked = false;
			ComboBox method = (ComboBox)Find("modelSelectionMethodCtl");
			method.SelectedItem = m_Model.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "FORWARD");
			Find("SLECtl").Text = "0.25";
			// Each check box of the group carries its option in Tag. Controls with any other Tag
			// are passed over, and only the one named VIF is checked.
			foreach (Control c in Find("diagnosticsCtl").Controls)
				if (c.Tag is PropertyOptionList.Option && ((PropertyOptionList.Option)c.Tag).Name == "VIF")
					((CheckBox)c).Checked = true;

			string code = m_Model.GARRETRACode();
			Assert.Contains("NOINT", code);
			Assert.Contains("SELECTION=FORWARD", code);
			Assert.Contains("SLE=0.25", code);
			Assert.Contains("VIF", code);
		}

		[Fact]
		public void ACheckedGroupBoxEnablesItsControlsWithItsBool()
		{
			PropertyBool additional = m_Model.GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_AdditionalData");
			// This box is made here rather than by a panel, and its child text box is added before
			// the property is bound.
			GARRETRACheckedGroupBox box = new GARRETRACheckedGroupBox();
			TextBox inside = new TextBox();
			box.Controls.Add(inside);
			m_Form.Controls.Add(box);
			// Binding reads the property's current value, false, into the box and disables the
			// child.
			box.Property = additional;
			Assert.False(box.Checked);
			Assert.False(inside.Enabled);

			// The binding runs both ways: checking the box sets the property, and setting the
			// property unchecks the box, with the child's Enabled following each time.
			box.Checked = true;
			Assert.True(additional.Value);
			Assert.True(inside.Enabled);
			additional.Value = false;
			Assert.False(box.Checked);
			Assert.False(inside.Enabled);
		}

		[Fact]
		public void TheRolesPanelAssignsTheColumnsChosen()
		{
			// A second model with empty roles, and a view holding only the roles-and-properties
			// panel, bound and placed on the form.
			LinearRegressionModel model = new LinearRegressionModel();
			model.Connect("GARRETRA:\\Dataset\\localhost\\Sample\\FITNESS");
			TaskView view = new TaskView(model);
			view.AddPanel(TaskView.StandardPanels.RolesAndProperties);
			view.BindPanels();
			TaskRolesPanel panel = (TaskRolesPanel)view.Panels[0];
			m_Form.Controls.Add(panel);
			ListBox columns = (ListBox)panel.Controls.Find("columnsCtl", true)[0];
			Assert.Equal(5, columns.Items.Count);

			// The dependent role takes one variable: the second column chosen is left out.
			panel.SelectedRole = model.State.Roles["RoleDEP"];
			// Two columns are picked while the dependent role is current, and the role keeps one
			// of them.
			columns.SetSelected(4, true);
			columns.SetSelected(1, true);
			panel.AddSelectedColumns();
			panel.SelectedRole = model.State.Roles["RoleINDEP"];
			// The selection is cleared after the role is switched, so only the column at index 3
			// goes to the regressors.
			columns.ClearSelected();
			columns.SetSelected(3, true);
			panel.AddSelectedColumns();

			Assert.Single(model.State.Roles["RoleDEP"].Variables);
			// The role-variables list shows the current role, the regressors, which hold one
			// column; removing its selected item also takes the variable out of the role.
			ListBox assigned = (ListBox)panel.Controls.Find("roleVariablesCtl", true)[0];
			Assert.Single(assigned.Items);
			Assert.Contains("MODEL Age = RunTime", model.GARRETRACode());
			assigned.SelectedIndex = 0;
			panel.RemoveSelectedVariable();
			Assert.Empty(model.State.Roles["RoleINDEP"].Variables);
			Assert.Empty(assigned.Items);
		}

		[Fact]
		public void AControlDisabledByItsConditionFollowsTheState()
		{
			// The selection method opens as NONE, so the significance levels box and SLS start
			// off.
			Control sls = Find("SLSCtl");
			Control levels = Find("significanceLevelsGroupBoxCtl");
			Assert.False(levels.Enabled);
			Assert.False(sls.Enabled);

			// Choosing BACKWARD turns the group and SLS on but leaves SLE off.
			m_Model.GetPropertyOptionList("Properties_ModelSelectionMethod").Value = m_Model.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "BACKWARD");
			Assert.True(levels.Enabled);
			Assert.True(sls.Enabled);
			Assert.False(Find("SLECtl").Enabled);

			// Taking the regressors out turns the selection off again.
			m_Model.State.Roles["RoleINDEP"].Variables.RemoveAt(1);
			// Once both regressors are gone, the conditions turn SLS and the method combo box off.
			m_Model.State.Roles["RoleINDEP"].Variables.RemoveAt(0);
			Assert.False(sls.Enabled);
			Assert.False(Find("modelSelectionMethodCtl").Enabled);
		}
	}
}
