using System.Collections;
using GARRETRA.EG.JobManagement;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// Runs tasks of a project: submits each one's code to its server (or the project's default
	/// server), waits for the job, and keeps the log and the code submitted in the project as the
	/// task's Log and Code.
	/// </summary>
	public class Submitter
	{
		private JobManager m_JobManager;

		/// <param name="options">Unused: each task takes its output options from
		/// ProjectCollection.AppOptions.</param>
		public Submitter(JobManager jobManager, EGOptions options)
		{
			m_JobManager = jobManager;
		}

		/// <param name="bAsync">Unused: the job is waited for.</param>
		public void Submit(StoredProcess sp, ProjectCollection project, bool bAsync)
		{
			Submit(sp, project, sp.SubmitString, bAsync);
		}

		/// <summary>
		/// Runs each task of the processes in turn.
		/// </summary>
		/// <param name="bAsync">Unused: the jobs are waited for.</param>
		public void Submit(ArrayList processes, ProjectCollection project, bool bAsync)
		{
			foreach (Process process in processes)
			{
				SubmitableElement task = process.Element as SubmitableElement;
				if (null != task)
				{
					Submit(task, project, task.SubmitString, bAsync);
				}
			}
		}

		/// <param name="bAsync">Unused: the job is waited for.</param>
		public void Submit(SubmitableElement task, ProjectCollection project, string strCode, bool bAsync)
		{
			string strLog;
			m_JobManager.SubmitSynchronous(task.Server.Length > 0 ? task.Server : project.DefaultServer, strCode, task.Label, out strLog);
			Log log = new Log(strLog);
			log.Label = "Log for " + task.Label;
			project.AddElement(log, task);
			Code code = new Code(strCode);
			code.Label = "Code for " + task.Label;
			project.AddElement(code, task);
			task.OnJobStateChanged(SubmitJobState.Submitted);
			task.OnJobStateChanged(SubmitJobState.COMPLETED);
		}
	}
}
