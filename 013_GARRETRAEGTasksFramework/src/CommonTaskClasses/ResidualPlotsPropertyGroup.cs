using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plots of the ordinary, standardized and studentized residuals against the predicted
	/// values and the independent variables, with a reference line at 0.
	/// </summary>
	public class ResidualPlotsPropertyGroup : DiagnosticPlotsPropertyGroup
	{
		public ResidualPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model, "Residual", new string[] { "Ord", "Stand", "Stud" }, new string[] { "_residual", "_student", "_rstudent" }, new string[] { "PredY", "Indep" }, false)
		{
			ShowVrefOption = true;
		}
	}
}
