using System;
using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The standard panel of the roles: the columns of the active data, the roles of the task
	/// with the variables assigned to the one chosen, buttons that assign the columns chosen to
	/// the role or take a variable out of it, and below, the role's panel for the variable
	/// chosen (TaskView.SetPropertyControlForRole).
	/// </summary>
	public class TaskRolesPanel : TaskPanel
	{
		private TaskView m_View;
		private Label m_ColumnsLabel = new Label();
		private Label m_RolesLabel = new Label();
		private ListBox m_Columns = new ListBox();
		private ListBox m_Roles = new ListBox();
		private ListBox m_Variables = new ListBox();
		private Button m_AddButton = new Button();
		private Button m_RemoveButton = new Button();
		private Panel m_RolePanelHost = new Panel();
		private StateWatcher m_Watcher;

		public TaskRolesPanel(TaskView view)
		{
			m_View = view;
			m_Watcher = new StateWatcher(new EventHandler(OnStateChanged));
			Title = TaskString("RolesPanel.Title");
			Size = new Size(460, 400);
			m_ColumnsLabel.Bounds = new Rectangle(4, 4, 170, 16);
			m_Columns.Bounds = new Rectangle(4, 22, 170, 200);
			m_Columns.SelectionMode = SelectionMode.MultiExtended;
			m_Columns.Name = "columnsCtl";
			m_AddButton.Bounds = new Rectangle(180, 70, 40, 24);
			m_AddButton.Text = ">";
			m_AddButton.Click += new EventHandler(OnAddClick);
			m_RemoveButton.Bounds = new Rectangle(180, 100, 40, 24);
			m_RemoveButton.Text = "<";
			m_RemoveButton.Click += new EventHandler(OnRemoveClick);
			m_RolesLabel.Bounds = new Rectangle(226, 4, 230, 16);
			m_Roles.Bounds = new Rectangle(226, 22, 230, 96);
			m_Roles.SelectedIndexChanged += new EventHandler(OnRoleChosen);
			m_Roles.FormattingEnabled = true;
			m_Roles.Format += new ListControlConvertEventHandler(OnFormatRole);
			m_Variables.Bounds = new Rectangle(226, 122, 230, 100);
			m_Variables.Name = "roleVariablesCtl";
			m_Variables.SelectedIndexChanged += new EventHandler(OnVariableChosen);
			m_RolePanelHost.Bounds = new Rectangle(4, 228, 452, 168);
			m_RolePanelHost.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.AddRange(new Control[] { m_ColumnsLabel, m_Columns, m_AddButton, m_RemoveButton, m_RolesLabel, m_Roles, m_Variables, m_RolePanelHost });
		}

		/// <summary>
		/// The role chosen.
		/// </summary>
		public Role SelectedRole
		{
			get { return m_Roles.SelectedItem as Role; }
			set { m_Roles.SelectedItem = value; }
		}

		/// <summary>
		/// Assigns the columns chosen to the role chosen, as far as the role takes them.
		/// </summary>
		public void AddSelectedColumns()
		{
			Role role = SelectedRole;
			if (role == null)
				return;
			foreach (Variable column in m_Columns.SelectedItems)
				if (!role.Variables.Contains(column.Name) && (role.MaxNumVars == 0 || role.Variables.Count < role.MaxNumVars))
					role.Variables.Add(column);
		}

		/// <summary>
		/// Takes the variable chosen out of the role chosen.
		/// </summary>
		public void RemoveSelectedVariable()
		{
			Role role = SelectedRole;
			if (role != null && m_Variables.SelectedIndex >= 0)
				role.Variables.RemoveAt(m_Variables.SelectedIndex);
		}

		protected override void UpdateControlProperties()
		{
			RoleCollection roles = Model.State.Roles;
			m_ColumnsLabel.Text = roles.ColumnsTitle;
			m_RolesLabel.Text = roles.RolesTitle;
			m_Columns.Items.Clear();
			if (Model.ActiveData != null)
				foreach (Variable column in Model.ActiveData.Columns)
					m_Columns.Items.Add(column);
			m_Roles.Items.Clear();
			foreach (Role role in roles)
				m_Roles.Items.Add(role);
			m_Watcher.WatchTask(Model);
			if (m_Roles.Items.Count > 0)
				m_Roles.SelectedIndex = 0;
		}

		private void OnStateChanged(object sender, EventArgs e)
		{
			ShowVariables();
		}

		private void OnRoleChosen(object sender, EventArgs e)
		{
			ShowVariables();
		}

		/// <summary>
		/// Lists the variables of the role chosen.
		/// </summary>
		private void ShowVariables()
		{
			Role role = SelectedRole;
			m_Variables.Items.Clear();
			if (role != null)
				foreach (Variable v in role.Variables)
					m_Variables.Items.Add(v);
			OnVariableChosen(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shows the role's panel for the variable chosen.
		/// </summary>
		private void OnVariableChosen(object sender, EventArgs e)
		{
			RolePropertiesPanel panel = m_View.GetPropertyControlForRole(SelectedRole);
			Variable v = m_Variables.SelectedItem as Variable;
			if (panel == null || v == null)
			{
				m_RolePanelHost.Controls.Clear();
				return;
			}
			if (!m_RolePanelHost.Controls.Contains(panel))
			{
				m_RolePanelHost.Controls.Clear();
				panel.Dock = DockStyle.Fill;
				m_RolePanelHost.Controls.Add(panel);
			}
			panel.SetRoleAndVariable(SelectedRole.Name, v.Name);
			panel.UpdateControlProperties();
		}

		/// <summary>
		/// A role is listed by its label, or its name when it has none.
		/// </summary>
		private void OnFormatRole(object sender, ListControlConvertEventArgs e)
		{
			Role role = e.ListItem as Role;
			if (role != null)
				e.Value = role.Label != null && role.Label.Length > 0 ? role.Label : role.Name;
		}

		private void OnAddClick(object sender, EventArgs e)
		{
			AddSelectedColumns();
		}

		private void OnRemoveClick(object sender, EventArgs e)
		{
			RemoveSelectedVariable();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}
	}
}
