using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The ROC curve of a logistic model.
	/// </summary>
	public class RocPlotsPropertyGroup : PlotsPropertyGroup
	{
		public RocPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
		}
	}
}
