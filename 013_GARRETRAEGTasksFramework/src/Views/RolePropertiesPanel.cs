using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A panel for the settings of one variable in a role.
	/// </summary>
	public class RolePropertiesPanel : UserControl
	{
		private TaskModel m_Model;
		private Property m_Property;

		public RolePropertiesPanel()
		{
		}

		public RolePropertiesPanel(TaskModel model)
		{
			m_Model = model;
		}

		public TaskModel Model
		{
			get { return m_Model; }
			set { m_Model = value; }
		}

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}

		public virtual void SetRoleAndVariable(string roleName, string varName)
		{
		}

		public virtual void UpdateControlProperties()
		{
		}
	}
}
