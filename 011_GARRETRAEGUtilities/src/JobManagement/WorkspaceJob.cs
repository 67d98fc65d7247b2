namespace GARRETRA.EG.JobManagement
{
	/// <summary>
	/// Code to run in the workspace of a statistics server.
	/// </summary>
	public class WorkspaceJob : GarretraJob
	{
		private string m_strServer;
		private string m_strName;
		private string m_strCode;

		/// <summary>
		/// owner, bHidden and context describe the job to a job list; this manager keeps none.
		/// </summary>
		public WorkspaceJob(string strServer, string strName, string strCode, object owner, bool bHidden, object context)
		{
			m_strServer = strServer;
			m_strName = strName;
			m_strCode = strCode;
		}

		protected override string Run(out bool bError)
		{
			Workspace ws = Workspace.Connect(m_strServer);
			if (null == ws)
			{
				bError = true;
				return string.Format("ERROR: Job {0}: server {1} is not available.", m_strName, m_strServer);
			}
			return ws.Submit(m_strCode, out bError);
		}
	}
}
