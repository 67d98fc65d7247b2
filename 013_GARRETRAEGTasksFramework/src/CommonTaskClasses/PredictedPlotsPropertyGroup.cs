/*
 * Writes one plot for each chosen kind and each dependent variable, in that variable's order. It
 * sets the inherited Var and Symbol fields as scratch state before each OnePlot call, so every
 * field must be set before that call. The constructor adds the two plot choices (ObsVsIndep is
 * enabled only when independents exist) and an option list of limits. The list's option, CLM or
 * CLI, feeds both the overlaid limit requests and the interpolation of the regression line.
 */
using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plots of the observed dependent variable against its predicted values and against
	/// each independent variable (with the regression line, through the origin when the model
	/// has no intercept), with confidence or prediction limits when Properties_ShowLimits asks.
	/// </summary>
	public class PredictedPlotsPropertyGroup : PlotsPropertyGroup
	{
		private static readonly string[] s_Kinds = new string[] { "ObsVsPred", "ObsVsIndep" };

		public bool _GetInterpol = true;
		private PropertyBool m_IncludeIntercept;

		public PredictedPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
			PropertyGroup plots = AddPlotChoices("Properties_PredictedPlots", "Predicted", s_Kinds, null);
			plots.GetPropertyBool("Properties_ObsVsIndep").Condition.SetExpression("roleCount:RoleINDEP > 0", model);
			PropertyBool enable = new PropertyBool("EnableShowLimits", this);
			enable.Value = true;
			Properties.Add(enable);
			PropertyOptionList limits = new PropertyOptionList("Properties_ShowLimits", this);
			limits.Description = TaskString("Properties_ShowLimits.Description");
			limits.Options.Add("ShowLimits_None", string.Empty, TaskString("ShowLimits_None"));
			limits.Options.Add("ShowLimits_Confidence", "CLM", TaskString("ShowLimits_Confidence"));
			limits.Options.Add("ShowLimits_Prediction", "CLI", TaskString("ShowLimits_Prediction"));
			limits.Value = limits.Options["ShowLimits_None"];
			limits.Condition.SetExpression("pGroup:container.pBool:EnableShowLimits", model);
			Properties.Add(limits);
		}

		/// <summary>
		/// The model's intercept setting: without an intercept the lines go through the origin.
		/// </summary>
		public PropertyBool IncludeIntercept
		{
			get { return m_IncludeIntercept; }
			set { m_IncludeIntercept = value; }
		}

		public override string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			PropertyGroup plots = GetPropertyGroup("Properties_PredictedPlots");
			PropertyOptionList limits = GetPropertyOptionList("Properties_ShowLimits");
			// The limit is empty when the list is disabled (EnableShowLimits off) or has no value.
			string limit = limits.Condition.Value && limits.Value != null ? limits.Value.GARRETRAOption : string.Empty;
			StringBuilder sb = new StringBuilder();
			VariableCollection deps = RoleVariables("RoleDEP");
			for (int i = 0; i < deps.Count; i++)
			{
				// n is 1-based to match the variables _predicted1, _predicted2 and so on; the
				// second dependent gets "2".
				string n = (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
				Variable dep = deps[i];
				VarX = dep.CodeName;
				VarXLabel = LabelOf(dep);
				if (plots.GetPropertyBool("Properties_ObsVsPred").Value)
				{
					VarY = "_predicted" + n;
					VarYLabel = TaskString("LABEL_PREDICTED");
					// With CLM and n = 1, VarZ is "_lclm1 * _predicted1 _uclm1 * _predicted1".
					// That is not an integer, so it is written as overlaid requests.
					VarZ = limit == "CLM" ? string.Format("_lclm{0} * _predicted{0} _uclm{0} * _predicted{0}", n)
						: limit == "CLI" ? string.Format("_lcl{0} * _predicted{0} _ucl{0} * _predicted{0}", n) : string.Empty;
					SymbolInterpol = "NONE";
					PlotDescription = VarXLabel + " * " + VarYLabel;
					sb.Append(OnePlot("Predicted", "ObsVsPred"));
				}
				// This is cleared so that the plots against independents carry no overlay left
				// from the previous plot.
				VarZ = string.Empty;
				if (plots.GetPropertyBool("Properties_ObsVsIndep").Value)
				{
					foreach (Variable x in RoleVariables("RoleINDEP"))
					{
						VarY = x.CodeName;
						VarYLabel = LabelOf(x);
						// For example, with the intercept off and CLM, the result is "RL0CLM95";
						// with the intercept on and no limit, it is "RL". A null IncludeIntercept
						// counts as having an intercept.
						SymbolInterpol = _GetInterpol ? "RL" + (m_IncludeIntercept != null && !m_IncludeIntercept.Value ? "0" : string.Empty) + (limit.Length > 0 ? limit + "95" : string.Empty) : "NONE";
						PlotDescription = VarXLabel + " * " + VarYLabel;
						sb.Append(OnePlot("Predicted", "ObsVsIndep"));
					}
				}
			}
			// This is reset so that code read after this method sees no interpolation.
			SymbolInterpol = "NONE";
			return sb.ToString();
		}
	}
}
