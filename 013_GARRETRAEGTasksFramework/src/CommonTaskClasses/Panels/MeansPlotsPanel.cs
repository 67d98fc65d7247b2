using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the plots of means.
	/// </summary>
	public class MeansPlotsPanel : PlotsPanel
	{
	}
}
