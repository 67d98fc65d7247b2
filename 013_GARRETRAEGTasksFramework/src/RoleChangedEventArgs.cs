namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A change of a role: a variable added or removed, or the role's data changed.
	/// </summary>
	public class RoleChangedEventArgs : StateChangedEventArgs
	{
		private Role m_Role;
		private Variable m_Variable;

		public RoleChangedEventArgs(StateChangedEventType eventType, Role role, Variable variable)
			: base(eventType)
		{
			m_Role = role;
			m_Variable = variable;
		}

		public Role Role
		{
			get { return m_Role; }
		}

		public Variable Variable
		{
			get { return m_Variable; }
		}
	}
}
