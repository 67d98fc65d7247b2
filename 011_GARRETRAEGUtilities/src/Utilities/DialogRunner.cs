using System.Threading;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// Runs a callback that shows a dialog on a thread of its own, which a dialog needs when the
	/// caller's thread is not a single-threaded apartment or has no message loop.
	/// </summary>
	public class DialogRunner
	{
		private object m_State;
		private WaitCallback m_Callback;

		public DialogRunner(object state, WaitCallback callback)
		{
			m_State = state;
			m_Callback = callback;
		}

		/// <summary>
		/// Calls the callback with the state on a new single-threaded-apartment thread, and waits
		/// for it to end.
		/// </summary>
		public void RunOnAnStaThread()
		{
			Thread thread = new Thread(new ThreadStart(Run));
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
		}

		private void Run()
		{
			m_Callback(m_State);
		}
	}
}
