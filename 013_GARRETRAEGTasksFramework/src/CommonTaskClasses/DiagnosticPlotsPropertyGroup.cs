using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// A family of plots of one statistic of each observation (a residual or an influence
	/// measure, one output column per kind) against the predicted values (sub-group
	/// Properties_&lt;family&gt;PredYPlots, kinds &lt;Kind&gt;VsPredY) and against each
	/// independent variable (Properties_&lt;family&gt;IndepPlots, &lt;Kind&gt;VsIndep).
	/// </summary>
	public abstract class DiagnosticPlotsPropertyGroup : PlotsPropertyGroup
	{
		private string m_strFamily;
		private string[] m_Kinds;
		private string[] m_Columns;

		protected DiagnosticPlotsPropertyGroup(string name, TaskModel model, string family, string[] kinds, string[] columns)
			: base(name, model)
		{
			m_strFamily = family;
			m_Kinds = kinds;
			m_Columns = columns;
			AddPlotChoices("Properties_" + family + "PredYPlots", family, Suffixed("VsPredY"), null);
			AddPlotChoices("Properties_" + family + "IndepPlots", family, Suffixed("VsIndep"), "roleCount:RoleINDEP > 0");
		}

		private string[] Suffixed(string suffix)
		{
			string[] names = new string[m_Kinds.Length];
			for (int i = 0; i < names.Length; i++)
				names[i] = m_Kinds[i] + suffix;
			return names;
		}

		public override string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			PropertyGroup predY = GetPropertyGroup("Properties_" + m_strFamily + "PredYPlots");
			PropertyGroup indep = GetPropertyGroup("Properties_" + m_strFamily + "IndepPlots");
			StringBuilder sb = new StringBuilder();
			VariableCollection deps = RoleVariables("RoleDEP");
			for (int d = 0; d < deps.Count; d++)
			{
				string n = (d + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
				for (int k = 0; k < m_Kinds.Length; k++)
				{
					VarY = m_Columns[k] + n;
					VarYLabel = TaskString("LABEL_" + m_Kinds[k].ToUpperInvariant());
					if (predY.GetPropertyBool("Properties_" + m_Kinds[k] + "VsPredY").Value)
					{
						VarX = "_predicted" + n;
						VarXLabel = TaskString("LABEL_PREDICTED");
						PlotDescription = VarYLabel + " * " + VarXLabel;
						sb.Append(OnePlot(m_strFamily, m_Kinds[k] + "VsPredY"));
					}
					if (indep.GetPropertyBool("Properties_" + m_Kinds[k] + "VsIndep").Value)
					{
						foreach (Variable x in RoleVariables("RoleINDEP"))
						{
							VarX = x.CodeName;
							VarXLabel = LabelOf(x);
							PlotDescription = VarYLabel + " * " + VarXLabel;
							sb.Append(OnePlot(m_strFamily, m_Kinds[k] + "VsIndep"));
						}
					}
				}
			}
			return sb.ToString();
		}
	}
}
