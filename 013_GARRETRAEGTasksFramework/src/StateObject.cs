namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A named part of a task's state (a property, role, variable, dataset or title) with the
	/// condition under which it takes part in the program.
	/// </summary>
	public abstract class StateObject
	{
		private string m_strName;
		private string m_strDescription = string.Empty;
		private TaskModel m_Model;
		private StateCondition m_Condition;
		private bool m_bParameterizable;

		protected StateObject(string name, TaskModel model)
		{
			m_strName = name;
			m_Model = model;
			m_Condition = new StateCondition(this);
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		public string Description
		{
			get { return m_strDescription; }
			set { m_strDescription = value; }
		}

		public virtual TaskModel Model
		{
			get { return m_Model; }
			set { m_Model = value; }
		}

		public StateCondition Condition
		{
			get { return m_Condition; }
		}

		public bool Parameterizable
		{
			get { return m_bParameterizable; }
			set { m_bParameterizable = value; }
		}

		public event StateChangedEventHandler StateChanged;

		/// <summary>
		/// Tells the listeners of this object about a change.
		/// </summary>
		protected internal virtual void OnStateChanged(StateChangedEventArgs e)
		{
			if (StateChanged != null)
				StateChanged(this, e);
		}
	}
}
