using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plots of residuals (ordinary, standardized, studentized) against predicted values and the independent variables.
	/// </summary>
	public class ResidualPlotsPropertyGroup : PlotsPropertyGroup
	{
		public ResidualPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
		}
	}
}
