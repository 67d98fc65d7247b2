/*
 * Signature of GarretraJob.StateChanged; sender is the job, e its new state.
 */
namespace GARRETRA.EG.JobManagement
{
	public delegate void JobEventHandler(object sender, JobEventArgs e);
}
