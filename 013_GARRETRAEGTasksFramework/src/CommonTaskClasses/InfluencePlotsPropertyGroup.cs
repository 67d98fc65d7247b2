using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The influence plots (DFFITS, leverage, covariance ratio) against predicted values and the independent variables.
	/// </summary>
	public class InfluencePlotsPropertyGroup : PlotsPropertyGroup
	{
		public InfluencePlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
		}
	}
}
