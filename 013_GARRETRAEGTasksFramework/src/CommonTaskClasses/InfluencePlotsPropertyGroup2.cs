using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The influence plots of a logistic model: the DFBETAS of the parameters (_dfbetas0 for
	/// the intercept, then one for each independent variable), the leverage and the confidence
	/// interval displacement C against the predicted probabilities, the independent variables
	/// and the case number.
	/// </summary>
	public class InfluencePlotsPropertyGroup2 : DiagnosticPlotsPropertyGroup
	{
		public InfluencePlotsPropertyGroup2(string name, TaskModel model)
			: base(name, model, "Influence", new string[] { "DFBeta", "Lev", "Ci" },
				new string[] { "_dfbetas", "_h", "_c" }, new string[] { "PredY", "Indep", "Case" }, true)
		{
		}

		/// <summary>
		/// DFBETAS: the one of the independent variable plotted against, or all of them.
		/// </summary>
		protected override string[] ColumnsOf(int kind, string n, int independent)
		{
			if (kind != 0)
				return base.ColumnsOf(kind, n, independent);
			if (independent > 0)
				return new string[] { "_dfbetas" + independent };
			int count = RoleVariables("RoleINDEP").Count;
			string[] columns = new string[count + 1];
			for (int i = 0; i <= count; i++)
				columns[i] = "_dfbetas" + i;
			return columns;
		}
	}
}
