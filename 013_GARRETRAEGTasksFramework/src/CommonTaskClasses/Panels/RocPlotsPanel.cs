using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the ROC curve.
	/// </summary>
	public class RocPlotsPanel : PlotsPanel
	{
	}
}
