using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the post-hoc tests: a list of groups of one type held in a container group (obj0, obj1, ...).
	/// Add makes a new group of the type in the container, Remove takes the one chosen out,
	/// and the editor below shows the one chosen.
	/// </summary>
	public class PostHocTestsPanel : TaskPanel
	{
		private System.Type m_GroupType;
		private string m_strContainerName = string.Empty;
		private string m_strPropertyGridLabel = string.Empty;
		private ListBox m_Tests = new ListBox();
		private Button m_AddButton = new Button();
		private Button m_RemoveButton = new Button();
		private Label m_GridLabel = new Label();
		private GARRETRAPropertyGrid m_Grid = new GARRETRAPropertyGrid();

		public PostHocTestsPanel()
		{
			Title = TaskString("PostHocTestsPanel.Title");
			Size = new Size(460, 400);
			m_Tests.Bounds = new Rectangle(4, 4, 360, 96);
			m_Tests.DisplayMember = "Name";
			m_Tests.SelectedIndexChanged += new EventHandler(OnTestChosen);
			m_AddButton.Bounds = new Rectangle(370, 4, 86, 24);
			m_AddButton.Text = "Add";
			m_AddButton.Click += new EventHandler(OnAddClick);
			m_RemoveButton.Bounds = new Rectangle(370, 32, 86, 24);
			m_RemoveButton.Text = "Remove";
			m_RemoveButton.Click += new EventHandler(OnRemoveClick);
			m_GridLabel.Bounds = new Rectangle(4, 104, 452, 16);
			m_Grid.Bounds = new Rectangle(4, 122, 452, 274);
			m_Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.AddRange(new Control[] { m_Tests, m_AddButton, m_RemoveButton, m_GridLabel, m_Grid });
		}

		public PostHocTestsPanel(System.Type groupType, string containerName, string title)
			: this()
		{
			m_GroupType = groupType;
			m_strContainerName = containerName;
			Title = title;
		}

		public string PropertyGridLabel
		{
			get { return m_strPropertyGridLabel; }
			set
			{
				m_strPropertyGridLabel = value;
				m_GridLabel.Text = value;
			}
		}

		/// <summary>
		/// The group that holds the tests.
		/// </summary>
		private PropertyGroup Container
		{
			get { return Model == null ? null : Model.GetPropertyGroup(m_strContainerName); }
		}

		/// <summary>
		/// Adds a new test (a group of the panel's type named obj and the first free number).
		/// </summary>
		private PropertyGroup AddTest()
		{
			PropertyGroup container = Container;
			if (container == null || m_GroupType == null)
				return null;
			int n = 0;
			while (container.Properties.Contains("obj" + n.ToString(CultureInfo.InvariantCulture)))
				n++;
			PropertyGroup test = (PropertyGroup)Activator.CreateInstance(m_GroupType, new object[] { "obj" + n.ToString(CultureInfo.InvariantCulture), Model });
			container.Properties.Add(test);
			ShowTests();
			m_Tests.SelectedItem = test;
			return test;
		}

		/// <summary>
		/// Removes the test chosen.
		/// </summary>
		private void RemoveSelectedTest()
		{
			PropertyGroup container = Container;
			Property test = m_Tests.SelectedItem as Property;
			if (container == null || test == null)
				return;
			container.Properties.Remove(test);
			ShowTests();
		}

		protected override void UpdateControlProperties()
		{
			m_AddButton.Enabled = Container != null && m_GroupType != null;
			ShowTests();
		}

		private void ShowTests()
		{
			m_Tests.Items.Clear();
			PropertyGroup container = Container;
			if (container != null)
				foreach (Property test in container.Properties)
					m_Tests.Items.Add(test);
			if (m_Tests.Items.Count > 0)
				m_Tests.SelectedIndex = m_Tests.Items.Count - 1;
			else
				OnTestChosen(this, EventArgs.Empty);
		}

		private void OnTestChosen(object sender, EventArgs e)
		{
			Property test = m_Tests.SelectedItem as Property;
			m_RemoveButton.Enabled = test != null;
			m_Grid.Visible = test != null;
			if (test != null)
				m_Grid.Property = test;
		}

		private void OnAddClick(object sender, EventArgs e)
		{
			AddTest();
		}

		private void OnRemoveClick(object sender, EventArgs e)
		{
			RemoveSelectedTest();
		}
	}
}
