using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the plots of predicted values.
	/// </summary>
	public class PredictedPlotsPanel : PlotsPanel
	{
	}
}
