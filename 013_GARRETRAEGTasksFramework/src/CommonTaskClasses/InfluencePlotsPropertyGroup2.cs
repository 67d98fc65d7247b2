using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The influence plots of a logistic model: the DFBETAS of each parameter (_dfbetas0 for the
	/// intercept, then one for each independent variable), the leverage and the confidence
	/// interval displacement C against the predicted probability, each independent variable and
	/// the case number (sub-group Properties_InfluencePlots).
	/// </summary>
	public class InfluencePlotsPropertyGroup2 : ResidualPlotsPropertyGroup2
	{
		public InfluencePlotsPropertyGroup2(string name, TaskModel model)
			: base(name, model, "Properties_InfluencePlots", "Influence", new string[] { "DFBeta", "Lev", "Ci" }, new string[] { "_dfbetas{0}", "_h1", "_c1" })
		{
		}
	}
}
