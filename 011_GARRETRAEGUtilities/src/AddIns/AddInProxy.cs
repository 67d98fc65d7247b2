namespace GARRETRA.EG.AddIns.Management
{
	/// <summary>
	/// A task add-in as the host holds it; the host hands one to a stored process that is derived
	/// from the task.
	/// </summary>
	public abstract class AddInProxy
	{
		/// <summary>
		/// The task's parameters that the user chose to offer as stored-process parameters.
		/// </summary>
		public abstract void SelectedParameters(ref ISASTaskStoredProcessParameter[] parameters);
	}
}
