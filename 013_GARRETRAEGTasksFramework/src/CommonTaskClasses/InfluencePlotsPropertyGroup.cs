using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plots of DFFITS, leverage and the covariance ratio against the predicted values and
	/// the independent variables.
	/// </summary>
	public class InfluencePlotsPropertyGroup : DiagnosticPlotsPropertyGroup
	{
		public InfluencePlotsPropertyGroup(string name, TaskModel model)
			: base(name, model, "Influence", new string[] { "Dff", "Lev", "Cov" }, new string[] { "_dffits", "_h", "_covratio" }, new string[] { "PredY", "Indep" }, false)
		{
		}
	}
}
