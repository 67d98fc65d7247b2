using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the model's options.
	/// </summary>
	public class ModelOptionsPanel : TaskPanel
	{
	}
}
