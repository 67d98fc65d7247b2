using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the model's effects of a logistic model (the model panel's effects
	/// builder).
	/// </summary>
	public class ModelEffectsPanel : ModelPanel
	{
	}
}
