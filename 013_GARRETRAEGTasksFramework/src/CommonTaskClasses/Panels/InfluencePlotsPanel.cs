using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the influence plots.
	/// </summary>
	public class InfluencePlotsPanel : PlotsPanel
	{
	}
}
