using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the influence plots of a logistic model.
	/// </summary>
	public class InfluencePlotsPanel2 : PlotsPanel
	{
	}
}
