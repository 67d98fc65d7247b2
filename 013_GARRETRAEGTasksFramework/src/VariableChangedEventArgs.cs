namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A change of a variable, such as its discrete values read.
	/// </summary>
	public class VariableChangedEventArgs : StateChangedEventArgs
	{
		private Variable m_Variable;

		public VariableChangedEventArgs(StateChangedEventType eventType, Variable variable)
			: base(eventType)
		{
			m_Variable = variable;
		}

		public Variable Variable
		{
			get { return m_Variable; }
		}
	}
}
