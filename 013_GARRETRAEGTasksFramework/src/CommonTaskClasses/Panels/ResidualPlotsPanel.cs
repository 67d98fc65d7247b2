using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the residual plots.
	/// </summary>
	public class ResidualPlotsPanel : PlotsPanel
	{
	}
}
