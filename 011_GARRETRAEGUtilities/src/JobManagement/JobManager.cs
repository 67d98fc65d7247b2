using System.Collections;
using System.Threading;

namespace GARRETRA.EG.JobManagement
{
	/// <summary>
	/// Runs jobs one after another, in the order they are submitted, on a worker thread.
	/// </summary>
	public class JobManager : System.IDisposable
	{
		private Queue m_Jobs = new Queue();
		private bool m_bWorking = false;

		/// <summary>
		/// Queues the job and returns; its StateChanged event tells when it is reaped.
		/// </summary>
		public void SubmitJob(GarretraJob job)
		{
			job.Queued();
			lock (m_Jobs)
			{
				m_Jobs.Enqueue(job);
				if (!m_bWorking)
				{
					m_bWorking = true;
					ThreadPool.QueueUserWorkItem(new WaitCallback(RunQueue));
				}
			}
		}

		/// <summary>
		/// Runs code on the server and waits for it; true when its log reports no error.
		/// </summary>
		public bool SubmitSynchronous(string strServer, string strCode, string strDescription, out string strLog)
		{
			WorkspaceJob job = new WorkspaceJob(strServer, strDescription, strCode, null, false, null);
			job.Execute();
			strLog = job.Log;
			return !job.ExecutionError;
		}

		/// <summary>
		/// Cancels the jobs that have not started.
		/// </summary>
		public void Dispose()
		{
			lock (m_Jobs)
			{
				foreach (GarretraJob job in m_Jobs)
				{
					job.Cancel();
				}
			}
		}

		private void RunQueue(object state)
		{
			while (true)
			{
				GarretraJob job;
				lock (m_Jobs)
				{
					if (m_Jobs.Count == 0)
					{
						m_bWorking = false;
						return;
					}
					job = (GarretraJob)m_Jobs.Dequeue();
				}
				job.Execute();
			}
		}
	}
}
