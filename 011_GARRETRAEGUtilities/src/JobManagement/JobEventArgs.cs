using System;

namespace GARRETRA.EG.JobManagement
{
	/// <summary>
	/// Tells the state a job has just entered.
	/// </summary>
	public class JobEventArgs : EventArgs
	{
		private GarretraJobState m_State;

		public JobEventArgs(GarretraJobState state)
		{
			m_State = state;
		}

		public GarretraJobState JobState
		{
			get { return m_State; }
		}
	}
}
