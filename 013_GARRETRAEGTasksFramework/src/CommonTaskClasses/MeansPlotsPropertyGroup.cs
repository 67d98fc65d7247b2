using System.Globalization;
using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plots of dependent means for the class effects of GLMEffects that cross one
	/// (DependentMeansForMainEffects) or two (DependentMeansForTwoWayEffects) variables, with
	/// bars of StandardErrorBarHeight standard errors. Observed means are plotted in the task's
	/// plotting step from the data (GARRETRACode); predicted means are the least-squares means
	/// that LSMeansForPredictedMeansPlots asks of the model into TempMeansOutput, plotted by
	/// LSMeansDataStepGARRETRACode after the model's step.
	/// </summary>
	public class MeansPlotsPropertyGroup : PlotsPropertyGroup
	{
		private Dataset m_TempMeansOutput;
		private PropertyGLMEffects m_GLMEffects;

		public MeansPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
			string[] plots = new string[] { "DependentMeansForMainEffects", "DependentMeansForTwoWayEffects" };
			foreach (string plot in plots)
			{
				PropertyBool p = new PropertyBool(plot, this);
				p.Description = TaskString(plot + ".Description");
				Properties.Add(p);
			}
			Properties.Add(new PropertyInt("OneWayClassificationEffectsCount", this));
			Properties.Add(new PropertyInt("TwoWayClassificationEffectsCount", this));
			PropertyOptionList what = new PropertyOptionList("WhatToPlot", this);
			what.Description = TaskString("WhatToPlot.Description");
			what.Options.Add("ObservedMeans", string.Empty, TaskString("ObservedMeans"));
			what.Options.Add("PredictedMeans", string.Empty, TaskString("PredictedMeans"));
			what.Value = what.Options["ObservedMeans"];
			Properties.Add(what);
			PropertyOptionList bars = new PropertyOptionList("StandardErrorBarHeight", this);
			bars.Description = TaskString("StandardErrorBarHeight.Description");
			for (int i = 1; i <= 3; i++)
			{
				string n = i.ToString(CultureInfo.InvariantCulture);
				bars.Options.Add(n, n, n);
			}
			bars.Value = bars.Options["1"];
			Properties.Add(bars);
			string[] places = new string[] { "Plots_Before_MeansDepVsClass", "Plots_MeansDepVsClass_BeforeSemicolon",
				"Plots_Before_MeansDepVsClassTwoWay", "Plots_MeansDepVsClassTwoWay_BeforeSemicolon",
				"BeforeLSMeansPredictedEffectsStmt", "InLSMeansPredictedEffectsStmtBeforeSemicolon",
				"Plots_Before_PredictedProcGPLOT", "Plots_PredictedProcGPLOT_BeforeSemicolon" };
			foreach (string place in places)
				model.State.CustomCode.Add(new CustomCodePiece(place, this));
		}

		public Dataset TempMeansOutput
		{
			get { return m_TempMeansOutput; }
			set { m_TempMeansOutput = value; }
		}

		/// <summary>
		/// The model's effects; the counts of its one- and two-way class effects follow them.
		/// </summary>
		public PropertyGLMEffects GLMEffects
		{
			get { return m_GLMEffects; }
			set
			{
				m_GLMEffects = value;
				m_GLMEffects.StateChanged += new StateChangedEventHandler(EffectsChanged);
				EffectsChanged(this, null);
			}
		}

		private void EffectsChanged(object sender, StateChangedEventArgs e)
		{
			((PropertyInt)Properties["OneWayClassificationEffectsCount"]).Value = PlottedEffects(1).Length;
			((PropertyInt)Properties["TwoWayClassificationEffectsCount"]).Value = PlottedEffects(2).Length;
		}

		/// <summary>
		/// The class effects of so many ways.
		/// </summary>
		private PropertyGLMEffects.Effect[] PlottedEffects(int ways)
		{
			System.Collections.ArrayList found = new System.Collections.ArrayList();
			if (m_GLMEffects != null)
				foreach (PropertyGLMEffects.Effect e in m_GLMEffects.Effects)
					if (e.ClassOnly && e.Ways == ways)
						found.Add(e);
			return (PropertyGLMEffects.Effect[])found.ToArray(typeof(PropertyGLMEffects.Effect));
		}

		/// <summary>
		/// The effects to plot for the means chosen (observed or predicted), one-way first.
		/// </summary>
		private System.Collections.ArrayList EffectsToPlot(string what)
		{
			System.Collections.ArrayList effects = new System.Collections.ArrayList();
			PropertyOptionList.Option chosen = GetPropertyOptionList("WhatToPlot").Value;
			if (!Condition.Value || chosen == null || chosen.Name != what)
				return effects;
			if (GetPropertyBool("DependentMeansForMainEffects").Value)
				effects.AddRange(PlottedEffects(1));
			if (GetPropertyBool("DependentMeansForTwoWayEffects").Value)
				effects.AddRange(PlottedEffects(2));
			return effects;
		}

		public override string AnyPlotsGeneratedConditionalSyntax
		{
			get
			{
				return string.Format("(((pGroup:{0}.pInt:OneWayClassificationEffectsCount > 0 & pGroup:{0}.pBool:DependentMeansForMainEffects) | (pGroup:{0}.pInt:TwoWayClassificationEffectsCount > 0 & pGroup:{0}.pBool:DependentMeansForTwoWayEffects)) & pGroup:{0}.pOpList:WhatToPlot.ObservedMeans)", Name);
			}
		}

		private string Bars
		{
			get
			{
				PropertyOptionList.Option bars = GetPropertyOptionList("StandardErrorBarHeight").Value;
				return bars == null ? "1" : bars.GARRETRAOption;
			}
		}

		/// <summary>
		/// One plot of means for an effect: over its variable, or over its first variable by its
		/// second.
		/// </summary>
		private string MeansPlot(PropertyGLMEffects.Effect effect)
		{
			VarX = effect.GetVariableAt(0);
			Variable x = RoleVariables("RoleCLASS")[VarX];
			VarXLabel = x == null ? VarX : LabelOf(x);
			if (effect.Ways == 2)
				VarX = VarX + "=" + effect.GetVariableAt(1);
			PlotDescription = VarYLabel + " * " + effect.FriendlyName;
			return OnePlot("Means", effect.Ways == 2 ? "DepVsClassTwoWay" : "DepVsClass");
		}

		/// <summary>
		/// The plots of observed means in the task's plotting step: the mean of each group of the
		/// data with its standard-error bars.
		/// </summary>
		public override string GARRETRACode()
		{
			StringBuilder sb = new StringBuilder();
			System.Collections.ArrayList effects = EffectsToPlot("ObservedMeans");
			foreach (Variable dep in RoleVariables("RoleDEP"))
			{
				VarY = dep.CodeName;
				VarYLabel = LabelOf(dep);
				SymbolInterpol = "STD" + Bars + "MJT";
				foreach (PropertyGLMEffects.Effect effect in effects)
					sb.Append(MeansPlot(effect));
			}
			SymbolInterpol = "NONE";
			return sb.ToString();
		}

		/// <summary>
		/// The LSMEANS statement (inside the model's step) that writes the predicted means of the
		/// effects to plot, with their standard errors, to TempMeansOutput.
		/// </summary>
		public string LSMeansForPredictedMeansPlots()
		{
			System.Collections.ArrayList effects = EffectsToPlot("PredictedMeans");
			if (effects.Count == 0)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			sb.Append(Model.State.CustomCode["BeforeLSMeansPredictedEffectsStmt"].Code);
			sb.Append("\tLSMEANS");
			foreach (PropertyGLMEffects.Effect effect in effects)
				sb.Append(' ').Append(effect.Name);
			sb.Append(" / STDERR OUT=").Append(m_TempMeansOutput.ShortName);
			sb.Append(Model.State.CustomCode["InLSMeansPredictedEffectsStmtBeforeSemicolon"].Code);
			sb.Append(";\r\n");
			return sb.ToString();
		}

		/// <summary>
		/// After the model's step: each predicted mean of TempMeansOutput as three points (the
		/// mean and the ends of its bar), and a plotting step for each effect that joins the
		/// means and draws the bars.
		/// </summary>
		public string LSMeansDataStepGARRETRACode()
		{
			System.Collections.ArrayList effects = EffectsToPlot("PredictedMeans");
			if (effects.Count == 0)
				return string.Empty;
			string means = m_TempMeansOutput.ShortName;
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("DATA {0};\r\n\tSET {0};\r\n", means);
			sb.Append("\t_LSMPLOT = LSMEAN; OUTPUT;\r\n");
			sb.AppendFormat("\t_LSMPLOT = LSMEAN - {0} * STDERR; OUTPUT;\r\n", Bars);
			sb.AppendFormat("\t_LSMPLOT = LSMEAN + {0} * STDERR; OUTPUT;\r\nRUN;\r\n\r\n", Bars);
			VarY = "_LSMPLOT";
			Variable dep = RoleVariables("RoleDEP").Count > 0 ? RoleVariables("RoleDEP")[0] : null;
			VarYLabel = dep == null ? string.Empty : LabelOf(dep);
			SymbolInterpol = "HILOTJ";
			string by = RoleVariables("RoleBY").GetVars();
			foreach (PropertyGLMEffects.Effect effect in effects)
			{
				sb.Append(Model.State.CustomCode["Plots_Before_PredictedProcGPLOT"].Code);
				sb.AppendFormat("PROC GPLOT DATA={0}(WHERE=(_EFFECT_=\"{1}\"))\r\n", means, effect.Name.Replace("\"", "\"\""));
				sb.Append(Model.State.CustomCode["Plots_PredictedProcGPLOT_BeforeSemicolon"].Code);
				sb.Append("\t;\r\n");
				if (by.Length > 0)
					sb.AppendFormat("\tBY {0};\r\n", by);
				sb.Append(MeansPlot(effect));
				sb.Append("RUN;\r\nQUIT;\r\n\r\n");
			}
			SymbolInterpol = "NONE";
			return sb.ToString();
		}
	}
}
