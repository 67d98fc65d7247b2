using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// A family of plots of statistics of each observation (a residual or an influence
	/// measure: one output column per kind) against the predicted values (&lt;Kind&gt;VsPredY),
	/// each independent variable (&lt;Kind&gt;VsIndep) and, where asked for, the observation's
	/// number (&lt;Kind&gt;VsCase). The choices are in one sub-group Properties_&lt;family&gt;Plots,
	/// or in one sub-group for each axis (Properties_&lt;family&gt;PredYPlots, ...IndepPlots).
	/// </summary>
	public abstract class DiagnosticPlotsPropertyGroup : PlotsPropertyGroup
	{
		private string m_strFamily;
		private string[] m_Kinds;
		private string[] m_Columns;
		private string[] m_Axes;
		private bool m_bOneGroup;

		protected DiagnosticPlotsPropertyGroup(string name, TaskModel model, string family, string[] kinds, string[] columns, string[] axes, bool oneGroup)
			: base(name, model)
		{
			m_strFamily = family;
			m_Kinds = kinds;
			m_Columns = columns;
			m_Axes = axes;
			m_bOneGroup = oneGroup;
			if (oneGroup)
			{
				string[] names = new string[kinds.Length * axes.Length];
				for (int k = 0; k < kinds.Length; k++)
					for (int a = 0; a < axes.Length; a++)
						names[k * axes.Length + a] = kinds[k] + "Vs" + axes[a];
				AddPlotChoices("Properties_" + family + "Plots", family, names, null);
			}
			else
			{
				foreach (string axis in axes)
				{
					string[] names = new string[kinds.Length];
					for (int k = 0; k < kinds.Length; k++)
						names[k] = kinds[k] + "Vs" + axis;
					AddPlotChoices("Properties_" + family + axis + "Plots", family, names, null);
				}
			}
			foreach (Property g in Properties)
				if (g is PropertyGroup)
					foreach (Property p in ((PropertyGroup)g).Properties)
						if (p.Name.EndsWith("VsIndep"))
							p.Condition.SetExpression("roleCount:RoleINDEP > 0", model);
		}

		/// <summary>
		/// The columns to plot for a kind: its column for the dependent variable n.
		/// </summary>
		protected virtual string[] ColumnsOf(int kind, string n, int independent)
		{
			return new string[] { m_Columns[kind] + n };
		}

		public override string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			VariableCollection deps = RoleVariables("RoleDEP");
			VariableCollection indeps = RoleVariables("RoleINDEP");
			for (int d = 0; d < deps.Count; d++)
			{
				string n = (d + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
				for (int k = 0; k < m_Kinds.Length; k++)
				{
					foreach (string axis in m_Axes)
					{
						PropertyGroup choices = GetPropertyGroup(m_bOneGroup ? "Properties_" + m_strFamily + "Plots" : "Properties_" + m_strFamily + axis + "Plots");
						string kind = m_Kinds[k] + "Vs" + axis;
						if (!choices.GetPropertyBool("Properties_" + kind).Value)
							continue;
						int xCount = axis == "Indep" ? indeps.Count : 1;
						for (int x = 0; x < xCount; x++)
						{
							VarY = axis == "Indep" ? indeps[x].CodeName : axis == "Case" ? "_index_" : "_predicted" + n;
							VarYLabel = axis == "Indep" ? LabelOf(indeps[x]) : TaskString(axis == "Case" ? "LABEL_CASE" : "LABEL_PREDICTED");
							foreach (string column in ColumnsOf(k, n, axis == "Indep" ? x + 1 : -1))
							{
								VarX = column;
								VarXLabel = TaskString("LABEL_" + m_Kinds[k].ToUpperInvariant());
								PlotDescription = VarXLabel + " * " + VarYLabel;
								sb.Append(OnePlot(m_strFamily, kind));
							}
						}
					}
				}
			}
			return sb.ToString();
		}
	}
}
