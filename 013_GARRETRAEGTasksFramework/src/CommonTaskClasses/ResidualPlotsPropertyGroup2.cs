using System.Globalization;
using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The residual plots of a logistic model: the deviance, Pearson (chi-square), deviance
	/// difference and chi-square difference residuals against the predicted probability, each
	/// independent variable and the case number, with a reference line at 0. The choices are
	/// the bools Properties_&lt;Kind&gt;Vs{PredY,Indep,Case} of one sub-group; the plots read
	/// the data of the plots' OUTPUT statement (_predicted1, _index_ and one column a kind).
	/// </summary>
	public class ResidualPlotsPropertyGroup2 : PlotsPropertyGroup
	{
		private string m_strGroupName;
		private string m_strPrefix;
		private string[] m_Kinds;
		private string[] m_Columns;

		public ResidualPlotsPropertyGroup2(string name, TaskModel model)
			: this(name, model, "Properties_ResidualPlots", "Residual", new string[] { "Dev", "Pearson", "DiffDev", "DiffChi" }, new string[] { "_resdev1", "_reschi1", "_difdev1", "_difchisq1" })
		{
			ShowVrefOption = true;
		}

		/// <summary>
		/// A family of such plots; a column with {0} stands for the columns 0 to the number of
		/// independent variables.
		/// </summary>
		protected ResidualPlotsPropertyGroup2(string name, TaskModel model, string groupName, string prefix, string[] kinds, string[] columns)
			: base(name, model)
		{
			m_strGroupName = groupName;
			m_strPrefix = prefix;
			m_Kinds = kinds;
			m_Columns = columns;
			string[] choices = new string[kinds.Length * 3];
			for (int k = 0; k < kinds.Length; k++)
			{
				choices[3 * k] = kinds[k] + "VsPredY";
				choices[3 * k + 1] = kinds[k] + "VsIndep";
				choices[3 * k + 2] = kinds[k] + "VsCase";
			}
			// A choice is off while the family is (its condition), the plots against the
			// independent variables also while there is none.
			PropertyGroup group = AddPlotChoices(groupName, prefix, choices, "pGroup:" + name);
			foreach (string kind in kinds)
				group.GetPropertyBool("Properties_" + kind + "VsIndep").Condition.SetExpression("pGroup:" + name + " & role:RoleINDEP.count > 0", model);
		}

		public override string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			PropertyGroup group = GetPropertyGroup(m_strGroupName);
			VariableCollection indep = RoleVariables("RoleINDEP");
			StringBuilder sb = new StringBuilder();
			for (int k = 0; k < m_Kinds.Length; k++)
			{
				string kind = m_Kinds[k];
				int last = m_Columns[k].IndexOf("{0}") < 0 ? 0 : indep.Count;
				for (int i = 0; i <= last; i++)
				{
					VarY = string.Format(CultureInfo.InvariantCulture, m_Columns[k], i);
					VarYLabel = TaskString("LABEL_" + kind.ToUpperInvariant());
					if (group.GetPropertyBool("Properties_" + kind + "VsPredY").Value)
						sb.Append(Plot(kind + "VsPredY", "_predicted1", TaskString("LABEL_PREDICTED")));
					if (group.GetPropertyBool("Properties_" + kind + "VsIndep").Value)
						foreach (Variable x in indep)
							sb.Append(Plot(kind + "VsIndep", x.CodeName, LabelOf(x)));
					if (group.GetPropertyBool("Properties_" + kind + "VsCase").Value)
						sb.Append(Plot(kind + "VsCase", "_index_", TaskString("LABEL_CASE")));
				}
			}
			return sb.ToString();
		}

		private string Plot(string choice, string x, string xLabel)
		{
			VarX = x;
			VarXLabel = xLabel;
			PlotDescription = VarYLabel + " * " + xLabel;
			return OnePlot(m_strPrefix, choice);
		}
	}
}
