namespace GARRETRA.EG.AddIns
{
	/// <summary>
	/// A parameter of a task that the task offers as a stored-process parameter: the macro
	/// variable that carries its value and the key the task knows it by.
	/// </summary>
	public interface ISASTaskStoredProcessParameter
	{
		string MacroName { get; }

		long Key { get; }
	}
}
