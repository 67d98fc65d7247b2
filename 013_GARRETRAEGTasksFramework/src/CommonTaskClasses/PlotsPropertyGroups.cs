using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plot families of a task, written as one plotting step.
	/// </summary>
	public class PlotsPropertyGroups : PropertyGroup
	{
		private Role m_ByRole;
		private TitleSection m_GPlotTitle;
		private int m_nByRoleGARRETRACodeIndex;

		public PlotsPropertyGroups(string name, TaskModel model)
			: base(name, model)
		{
			m_GPlotTitle = new TitleSection("TitlePlots", model);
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

		public void AddPlotGroup(string name)
		{
		}

		public string PlotsGenerated(PlotsPropertyGroup.GeneratedCodeType t)
		{
			return "false";
		}

		public string AnyPlotsGeneratedConditionalSyntax
		{
			get { return "false"; }
		}
	}
}
