using System;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// Tells the state a run of a task has just reached.
	/// </summary>
	public class SubmitJobEventArgs : EventArgs
	{
		private SubmitJobState m_State;

		public SubmitJobEventArgs(SubmitJobState state)
		{
			m_State = state;
		}

		public SubmitJobState State
		{
			get { return m_State; }
		}
	}
}
