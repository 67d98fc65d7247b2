using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The residual plots of a logistic model: the deviance and Pearson residuals and the
	/// changes in deviance and in chi-square against the predicted probabilities, the
	/// independent variables and the case number, with a reference line at 0.
	/// </summary>
	public class ResidualPlotsPropertyGroup2 : DiagnosticPlotsPropertyGroup
	{
		public ResidualPlotsPropertyGroup2(string name, TaskModel model)
			: base(name, model, "Residual", new string[] { "Dev", "Pearson", "DiffDev", "DiffChi" },
				new string[] { "_resdev", "_reschi", "_difdev", "_difchisq" }, new string[] { "PredY", "Indep", "Case" }, true)
		{
			ShowVrefOption = true;
		}
	}
}
