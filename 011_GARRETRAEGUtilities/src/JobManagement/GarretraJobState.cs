namespace GARRETRA.EG.JobManagement
{
	/// <summary>
	/// The states a job passes through: queued, running, then reaped (its log collected), unless
	/// it is cancelled first.
	/// </summary>
	public enum GarretraJobState
	{
		Queued,
		Running,
		Reaped,
		Cancelled
	}
}
