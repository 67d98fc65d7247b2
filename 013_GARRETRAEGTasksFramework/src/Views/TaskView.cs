namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A dialog of a task: its panels, in order and nested, and the panels for the variables of
	/// its roles.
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

		public TaskView(TaskModel model)
		{
			m_Model = model;
		}

		public TaskModel Model
		{
			get { return m_Model; }
		}

		public void AddPanel(StandardPanels p)
		{
		}

		public void AddPanel(StandardPanels p, object helpId)
		{
		}

		public void AddPanel(TaskPanel p)
		{
		}

		public void AddPanel(TaskPanel p, TaskPanel parent)
		{
		}

		public void SetPropertyControlForRole(Role role, RolePropertiesPanel panel)
		{
		}
	}
}
