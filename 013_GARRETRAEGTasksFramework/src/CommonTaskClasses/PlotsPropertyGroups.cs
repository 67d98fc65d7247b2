using System.Collections;
using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plot families of a task (AddPlotGroup), written as one plotting step over the
	/// current input data, BY the variables of ByRole (its condition ByRoleGARRETRACodeIndex),
	/// under the title GPlotTitle ("TitlePlots"); a family with a step of its own (OwnStep)
	/// follows it.
	/// </summary>
	public class PlotsPropertyGroups : PropertyGroup
	{
		private Role m_ByRole;
		private TitleSection m_GPlotTitle;
		private int m_nByRoleGARRETRACodeIndex;
		private ArrayList m_lstPlotGroups = new ArrayList();

		public PlotsPropertyGroups(string name, TaskModel model)
			: base(name, model)
		{
			m_GPlotTitle = new TitleSection("TitlePlots", model);
			m_GPlotTitle.Description = TaskString("TitlePlots_Description");
			m_GPlotTitle.Default = TaskString("TitlePlots_Default");
			m_GPlotTitle.GARRETRAOption = "TITLE";
			model.State.CustomCode.Add(new CustomCodePiece("Plots_Before_ProcGPLOT", this));
			model.State.CustomCode.Add(new CustomCodePiece("Plots_ProcGPLOT_BeforeSemicolon", this));
			// Fragment 8 is the step's first line; a task may read another dataset there (its
			// parameter), under a condition, and write an alternative first line as fragment 11.
			PropertyCodeFragment code = new PropertyCodeFragment("ProcGplotCode", this);
			code.Fragments[8].Code = "PROC GPLOT DATA={0}\r\n";
			code.Fragments[8].ParameterCount = 1;
			code.Fragments[8].SetParameter(0, model, "CurrentInputDataName");
			code.Fragments[1].Code = "\t;\r\n";
			code.Fragments[2].Code = "RUN;\r\nQUIT;\r\n\r\n";
			Properties.Add(code);
		}

		public Role ByRole
		{
			get { return m_ByRole; }
			set { m_ByRole = value; }
		}

		public TitleSection GPlotTitle
		{
			get { return m_GPlotTitle; }
		}

		public int ByRoleGARRETRACodeIndex
		{
			get { return m_nByRoleGARRETRACodeIndex; }
			set { m_nByRoleGARRETRACodeIndex = value; }
		}

		/// <summary>
		/// Takes the plot family of that name (a property of the task) into the step.
		/// </summary>
		public void AddPlotGroup(string name)
		{
			if (!m_lstPlotGroups.Contains(name))
				m_lstPlotGroups.Add(name);
		}

		/// <summary>
		/// A condition that holds when any family makes a plot (each kind of code the step
		/// makes depends on that alone).
		/// </summary>
		public string PlotsGenerated(PlotsPropertyGroup.GeneratedCodeType t)
		{
			return AnyPlotsGeneratedConditionalSyntax;
		}

		public string AnyPlotsGeneratedConditionalSyntax
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (PlotsPropertyGroup g in PlotGroups)
					sb.Append(sb.Length > 0 ? " | " : string.Empty).Append(g.AnyPlotsGeneratedConditionalSyntax);
				return sb.Length > 0 ? "(" + sb.ToString() + ")" : "false";
			}
		}

		private ArrayList PlotGroups
		{
			get
			{
				ArrayList groups = new ArrayList();
				foreach (string name in m_lstPlotGroups)
				{
					PlotsPropertyGroup g = Model.State.Properties[name] as PlotsPropertyGroup;
					if (g != null)
						groups.Add(g);
				}
				return groups;
			}
		}

		/// <summary>
		/// The plotting step, or nothing when no family makes a plot.
		/// </summary>
		public override string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			StringBuilder plots = new StringBuilder();
			StringBuilder ownSteps = new StringBuilder();
			foreach (PlotsPropertyGroup g in PlotGroups)
			{
				g._plotsDescriptions.Clear();
				(g.OwnStep ? ownSteps : plots).Append(g.GARRETRACode());
			}
			if (plots.Length == 0)
				return ownSteps.Length == 0 ? string.Empty : m_GPlotTitle.GARRETRACode() + ownSteps.ToString();
			PropertyCodeFragment code = GetPropertyCodeFragment("ProcGplotCode");
			StringBuilder sb = new StringBuilder();
			sb.Append(Model.State.CustomCode["Plots_Before_ProcGPLOT"].Code);
			sb.Append(m_GPlotTitle.GARRETRACode());
			sb.Append(code.GARRETRACode(8));
			sb.Append(code.GARRETRACode(11));
			sb.Append(Model.State.CustomCode["Plots_ProcGPLOT_BeforeSemicolon"].Code);
			sb.Append(code.GARRETRACode(1));
			if (m_ByRole != null)
				sb.Append(m_ByRole.GARRETRACode(Model, m_nByRoleGARRETRACodeIndex));
			sb.Append(plots.ToString());
			sb.Append(code.GARRETRACode(2));
			sb.Append(ownSteps.ToString());
			return sb.ToString();
		}
	}
}
