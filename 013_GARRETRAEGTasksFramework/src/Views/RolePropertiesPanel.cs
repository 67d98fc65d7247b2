using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A panel for the settings of one variable in a role. The panel of the roles calls
	/// SetRoleAndVariable when a variable of the role is chosen, then UpdateControlProperties.
	/// </summary>
	public class RolePropertiesPanel : UserControl
	{
		private TaskModel m_Model;
		private Property m_Property;
		private string m_strRoleName = string.Empty;
		private string m_strVariableName = string.Empty;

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

		/// <summary>
		/// The settings of the variable chosen (its VariableProperties), null for a role
		/// without them.
		/// </summary>
		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}

		protected string RoleName
		{
			get { return m_strRoleName; }
		}

		protected string VariableName
		{
			get { return m_strVariableName; }
		}

		/// <summary>
		/// Takes the role and the variable chosen in it, and the variable's settings as
		/// Property.
		/// </summary>
		public virtual void SetRoleAndVariable(string roleName, string varName)
		{
			m_strRoleName = roleName;
			m_strVariableName = varName;
			Role role = m_Model != null && roleName != null ? m_Model.State.Roles[roleName] : null;
			m_Property = role != null && varName != null ? role.VariableProperties[varName] : null;
		}

		public virtual void UpdateControlProperties()
		{
		}
	}
}
