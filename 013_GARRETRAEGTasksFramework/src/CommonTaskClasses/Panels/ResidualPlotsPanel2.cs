using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the residual plots of a logistic model.
	/// </summary>
	public class ResidualPlotsPanel2 : PlotsPanel
	{
	}
}
