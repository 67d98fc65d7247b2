namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// The states of a run of a task: its job has been submitted and its output stored in the
	/// project, then the run is completed.
	/// </summary>
	public enum SubmitJobState
	{
		Submitted,
		COMPLETED
	}
}
