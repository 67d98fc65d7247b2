using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The influence plots of a logistic model.
	/// </summary>
	public class InfluencePlotsPropertyGroup2 : PlotsPropertyGroup
	{
		public InfluencePlotsPropertyGroup2(string name, TaskModel model)
			: base(name, model)
		{
		}
	}
}
