using System.Globalization;
using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plots of the means of the dependent variable for the class effects of the model
	/// (GLMEffects): for each one-way effect (DependentMeansForMainEffects) and each two-way
	/// effect (DependentMeansForTwoWayEffects), with bars StandardErrorBarHeight standard
	/// errors high. Observed means are plotted in the shared plotting step; predicted means come
	/// from the least-squares means that the model writes to TempMeansOutput
	/// (LSMeansForPredictedMeansPlots) and are plotted in a step of their own
	/// (LSMeansDataStepGARRETRACode).
	/// </summary>
	public class MeansPlotsPropertyGroup : PlotsPropertyGroup
	{
		private Dataset m_TempMeansOutput;
		private PropertyGLMEffects m_GLMEffects;

		public MeansPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
			AddBool("DependentMeansForMainEffects");
			AddBool("DependentMeansForTwoWayEffects");
			PropertyOptionList what = new PropertyOptionList("WhatToPlot", this);
			what.Description = TaskString("WhatToPlot.Description");
			what.Options.Add("ObservedMeans", string.Empty, TaskString("WhatToPlot_ObservedMeans"));
			what.Options.Add("PredictedMeans", string.Empty, TaskString("WhatToPlot_PredictedMeans"));
			what.Value = what.Options["ObservedMeans"];
			Properties.Add(what);
			PropertyOptionList bars = new PropertyOptionList("StandardErrorBarHeight", this);
			bars.Description = TaskString("StandardErrorBarHeight.Description");
			foreach (string height in new string[] { "1", "2", "3" })
				bars.Options.Add(height, height, height);
			bars.Value = bars.Options["1"];
			Properties.Add(bars);
			Properties.Add(new PropertyInt("OneWayClassificationEffectsCount", this));
			Properties.Add(new PropertyInt("TwoWayClassificationEffectsCount", this));
			foreach (string piece in new string[] { "Plots_Before_MeansDepVsClass", "Plots_MeansDepVsClass_BeforeSemicolon",
				"Plots_Before_MeansDepVsClassTwoWay", "Plots_MeansDepVsClassTwoWay_BeforeSemicolon",
				"BeforeLSMeansPredictedEffectsStmt", "InLSMeansPredictedEffectsStmtBeforeSemicolon",
				"Plots_Before_PredictedProcGPLOT", "Plots_PredictedProcGPLOT_BeforeSemicolon" })
				model.State.CustomCode.Add(new CustomCodePiece(piece, this));
		}

		private void AddBool(string name)
		{
			PropertyBool p = new PropertyBool(name, this);
			p.Description = TaskString(name + ".Description");
			Properties.Add(p);
		}

		/// <summary>
		/// The dataset the least-squares means are written to.
		/// </summary>
		public Dataset TempMeansOutput
		{
			get { return m_TempMeansOutput; }
			set { m_TempMeansOutput = value; }
		}

		/// <summary>
		/// The model's effects; the counts of one-way and two-way class effects follow them.
		/// </summary>
		public PropertyGLMEffects GLMEffects
		{
			get { return m_GLMEffects; }
			set
			{
				m_GLMEffects = value;
				if (value != null)
					value.StateChanged += delegate { CountEffects(); };
				CountEffects();
			}
		}

		private void CountEffects()
		{
			int oneWay = 0;
			int twoWay = 0;
			if (m_GLMEffects != null)
				foreach (PropertyGLMEffects.Effect e in m_GLMEffects.Effects)
					if (e.ClassOnly && e.Ways == 1)
						oneWay++;
					else if (e.ClassOnly && e.Ways == 2)
						twoWay++;
			((PropertyInt)Properties["OneWayClassificationEffectsCount"]).Value = oneWay;
			((PropertyInt)Properties["TwoWayClassificationEffectsCount"]).Value = twoWay;
		}

		private bool Predicted
		{
			get { return GetPropertyOptionList("WhatToPlot").Options["PredictedMeans"].Selected; }
		}

		private string BarHeight
		{
			get
			{
				PropertyOptionList.Option o = GetPropertyOptionList("StandardErrorBarHeight").Value;
				return o == null ? "1" : o.GARRETRAOption;
			}
		}

		/// <summary>
		/// The class effects to plot: one-way or two-way ones, as far as they are asked for.
		/// </summary>
		private System.Collections.ArrayList Effects(int ways)
		{
			System.Collections.ArrayList effects = new System.Collections.ArrayList();
			string wanted = ways == 1 ? "DependentMeansForMainEffects" : "DependentMeansForTwoWayEffects";
			if (m_GLMEffects != null && GetPropertyBool(wanted).Value)
				foreach (PropertyGLMEffects.Effect e in m_GLMEffects.Effects)
					if (e.ClassOnly && e.Ways == ways)
						effects.Add(e);
			return effects;
		}

		public override string AnyPlotsGeneratedConditionalSyntax
		{
			get
			{
				return string.Format("({0} & ((pGroup:{1}.pInt:OneWayClassificationEffectsCount > 0 & pGroup:{1}.pBool:DependentMeansForMainEffects) | (pGroup:{1}.pInt:TwoWayClassificationEffectsCount > 0 & pGroup:{1}.pBool:DependentMeansForTwoWayEffects)) & pGroup:{1}.pOpList:WhatToPlot.ObservedMeans)", Condition, Name);
			}
		}

		/// <summary>
		/// The plots of the observed means, in the shared plotting step.
		/// </summary>
		public override string GARRETRACode()
		{
			if (!Condition.Value || Predicted)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			foreach (Variable dep in RoleVariables("RoleDEP"))
				sb.Append(MeansPlots(dep.CodeName, LabelOf(dep), "STD" + BarHeight + "MJT"));
			SymbolInterpol = "NONE";
			return sb.ToString();
		}

		private string MeansPlots(string y, string yLabel, string interpol)
		{
			StringBuilder sb = new StringBuilder();
			VarX = y;
			VarXLabel = yLabel;
			SymbolInterpol = interpol;
			foreach (PropertyGLMEffects.Effect e in Effects(1))
			{
				VarY = e.GetVariableAt(0);
				VarYLabel = e.FriendlyName;
				PlotDescription = VarXLabel + " * " + VarYLabel;
				sb.Append(OnePlot("Means", "DepVsClass"));
			}
			foreach (PropertyGLMEffects.Effect e in Effects(2))
			{
				VarY = e.GetVariableAt(0) + "=" + e.GetVariableAt(1);
				VarYLabel = e.GetVariableAt(0);
				PlotDescription = VarXLabel + " * " + e.FriendlyName;
				sb.Append(OnePlot("Means", "DepVsClassTwoWay"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// The LSMEANS statement (in the model's procedure) that writes the least-squares means
		/// of the effects to plot to TempMeansOutput, when predicted means are plotted.
		/// </summary>
		public string LSMeansForPredictedMeansPlots()
		{
			if (!Condition.Value || !Predicted || m_TempMeansOutput == null)
				return string.Empty;
			StringBuilder effects = new StringBuilder();
			foreach (PropertyGLMEffects.Effect e in Effects(1))
				effects.Append(' ').Append(e.Name);
			foreach (PropertyGLMEffects.Effect e in Effects(2))
				effects.Append(' ').Append(e.Name);
			if (effects.Length == 0)
				return string.Empty;
			return Model.State.CustomCode["BeforeLSMeansPredictedEffectsStmt"].Code
				+ "\tLSMEANS" + effects.ToString() + " / STDERR OUT=" + m_TempMeansOutput.ShortName + "\r\n"
				+ Model.State.CustomCode["InLSMeansPredictedEffectsStmtBeforeSemicolon"].Code
				+ "\t;\r\n";
		}

		/// <summary>
		/// The plots of the predicted (least-squares) means: a data step that adds the bars
		/// (_LSMeanBar, LSMEAN less and plus the bar height of standard errors, one row each)
		/// to the means, and their plotting step.
		/// </summary>
		public string LSMeansDataStepGARRETRACode()
		{
			if (LSMeansForPredictedMeansPlots().Length == 0)
				return string.Empty;
			string means = m_TempMeansOutput.ShortName;
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("DATA {0};\r\n\tSET {0};\r\n\t_LSMeanBar = LSMEAN - {1} * STDERR;\r\n\tOUTPUT;\r\n\t_LSMeanBar = LSMEAN + {1} * STDERR;\r\n\tOUTPUT;\r\nRUN;\r\n\r\n", means, BarHeight);
			sb.Append(Model.State.CustomCode["Plots_Before_PredictedProcGPLOT"].Code);
			sb.AppendFormat("PROC GPLOT DATA={0}\r\n", means);
			sb.Append(Model.State.CustomCode["Plots_PredictedProcGPLOT_BeforeSemicolon"].Code);
			sb.Append("\t;\r\n");
			sb.Append(MeansPlots("_LSMeanBar", TaskString("LABEL_LSMEAN"), "HILOTJ"));
			SymbolInterpol = "NONE";
			sb.Append("RUN;\r\nQUIT;\r\n\r\n");
			return sb.ToString();
		}
	}
}
