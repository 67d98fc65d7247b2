using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The predictions of a model: on the original sample and on additional data, shown and saved.
	/// </summary>
	public class PredictionsPropertyGroup : PropertyGroup
	{
		public PredictionsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
		}

		public enum GARRETRACodeFragments
		{
			ModelStatementEvents = 0,
			CleanUpPredictions = 1,
			CreateToPredict = 3,
			PrintPredictions = 6
		}
	}
}
