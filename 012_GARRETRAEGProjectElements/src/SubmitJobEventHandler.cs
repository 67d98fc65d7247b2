/*
 * Handlers of SubmitableElement.JobStateChanged, which OnJobStateChanged calls with each new run
 * state.
 */
namespace GARRETRA.EG.ProjectElements
{
	public delegate void SubmitJobEventHandler(object sender, SubmitJobEventArgs e);
}
