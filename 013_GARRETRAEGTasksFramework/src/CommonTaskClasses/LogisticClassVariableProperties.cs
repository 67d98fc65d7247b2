using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The coding of a CLASS variable of a logistic model.
	/// </summary>
	public class LogisticClassVariableProperties : VariableProperties
	{
		public LogisticClassVariableProperties(string name, TaskModel model)
			: base(name, model)
		{
		}
	}
}
