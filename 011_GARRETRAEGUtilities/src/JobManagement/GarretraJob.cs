namespace GARRETRA.EG.JobManagement
{
	/// <summary>
	/// A piece of work for the job manager, with the log it leaves and whether that log reports an
	/// error. StateChanged is raised on the thread that runs the job.
	/// </summary>
	public abstract class GarretraJob
	{
		private string m_strLog = string.Empty;
		private bool m_bExecutionError = false;
		private bool m_bCancelled = false;

		public event JobEventHandler StateChanged;

		public string Log
		{
			get { return m_strLog; }
		}

		public bool ExecutionError
		{
			get { return m_bExecutionError; }
		}

		/// <summary>
		/// A job not yet started never runs; a running one ends as cancelled.
		/// </summary>
		public void Cancel()
		{
			m_bCancelled = true;
		}

		/// <summary>
		/// Does the work and gives its log; bError tells whether it failed.
		/// </summary>
		protected abstract string Run(out bool bError);

		internal void Queued()
		{
			OnStateChanged(GarretraJobState.Queued);
		}

		internal void Execute()
		{
			if (!m_bCancelled)
			{
				OnStateChanged(GarretraJobState.Running);
				m_strLog = Run(out m_bExecutionError);
			}
			OnStateChanged(m_bCancelled ? GarretraJobState.Cancelled : GarretraJobState.Reaped);
		}

		private void OnStateChanged(GarretraJobState state)
		{
			if (null != StateChanged)
			{
				StateChanged(this, new JobEventArgs(state));
			}
		}
	}
}
