using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The residual plots of a logistic model.
	/// </summary>
	public class ResidualPlotsPropertyGroup2 : PlotsPropertyGroup
	{
		public ResidualPlotsPropertyGroup2(string name, TaskModel model)
			: base(name, model)
		{
		}
	}
}
