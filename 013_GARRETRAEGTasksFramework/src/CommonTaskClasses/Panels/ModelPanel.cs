using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the model's effects.
	/// </summary>
	public class ModelPanel : TaskPanel
	{
	}
}
