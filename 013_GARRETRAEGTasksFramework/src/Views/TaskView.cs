using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A dialog of a task: its panels, in order and nested, and the panels for the variables of
	/// its roles. The host shows the panels, each bound to the task (BindPanels).
	/// </summary>
	public class TaskView
	{
		public enum StandardPanels
		{
			Roles,
			RolesPanel,
			RolesAndProperties,
			SELECT,
			OutputData,
			RESULTS,
			TitleFooter,
			Titles,
			GARRETRACodePanel
		}

		private TaskModel m_Model;
		private ArrayList m_lstPanels = new ArrayList();
		private Hashtable m_Parents = new Hashtable();
		private Hashtable m_RolePanels = new Hashtable();

		public TaskView(TaskModel model)
		{
			m_Model = model;
		}

		public TaskModel Model
		{
			get { return m_Model; }
		}

		/// <summary>
		/// The panels in the order shown (the panel of the roles first).
		/// </summary>
		public IList Panels
		{
			get { return ArrayList.ReadOnly(m_lstPanels); }
		}

		/// <summary>
		/// The panel a panel is nested under, or null.
		/// </summary>
		public TaskPanel GetParentPanel(TaskPanel panel)
		{
			return (TaskPanel)m_Parents[panel];
		}

		public void AddPanel(StandardPanels p)
		{
			AddPanel(p, null);
		}

		public void AddPanel(StandardPanels p, object helpId)
		{
			TaskPanel panel;
			switch (p)
			{
				case StandardPanels.Roles:
				case StandardPanels.RolesPanel:
				case StandardPanels.RolesAndProperties:
				case StandardPanels.SELECT:
					panel = new TaskRolesPanel(this);
					m_lstPanels.Insert(0, panel);
					break;
				case StandardPanels.OutputData:
					panel = new OutputDataPanel();
					m_lstPanels.Add(panel);
					break;
				case StandardPanels.GARRETRACodePanel:
					panel = new CodePreviewPanel();
					m_lstPanels.Add(panel);
					break;
				default:
					panel = new TitlesPanel();
					m_lstPanels.Add(panel);
					break;
			}
			panel.HelpID = helpId;
		}

		public void AddPanel(TaskPanel p)
		{
			AddPanel(p, null);
		}

		public void AddPanel(TaskPanel p, TaskPanel parent)
		{
			if (!m_lstPanels.Contains(p))
				m_lstPanels.Add(p);
			if (parent != null)
				m_Parents[p] = parent;
		}

		public void SetPropertyControlForRole(Role role, RolePropertiesPanel panel)
		{
			m_RolePanels[role.Name] = panel;
		}

		/// <summary>
		/// The panel for the variables of a role, or null.
		/// </summary>
		public RolePropertiesPanel GetPropertyControlForRole(Role role)
		{
			return role == null ? null : (RolePropertiesPanel)m_RolePanels[role.Name];
		}

		/// <summary>
		/// Binds every panel, and every panel of a role, to the task.
		/// </summary>
		public void BindPanels()
		{
			foreach (RolePropertiesPanel panel in m_RolePanels.Values)
				panel.Model = m_Model;
			foreach (TaskPanel panel in m_lstPanels)
				panel.Model = m_Model;
		}
	}
}
