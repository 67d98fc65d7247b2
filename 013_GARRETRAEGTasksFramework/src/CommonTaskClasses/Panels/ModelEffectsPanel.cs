using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the model's effects of a logistic model.
	/// </summary>
	public class ModelEffectsPanel : TaskPanel
	{
	}
}
