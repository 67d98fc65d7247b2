using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the post-hoc tests: a list of groups of one type held in a container group (obj0, obj1, ...).
	/// </summary>
	public class PostHocTestsPanel : TaskPanel
	{
		private System.Type m_GroupType;
		private string m_strContainerName = string.Empty;
		private string m_strPropertyGridLabel = string.Empty;

		public PostHocTestsPanel()
		{
		}

		public PostHocTestsPanel(System.Type groupType, string containerName, string title)
			: base(title)
		{
			m_GroupType = groupType;
			m_strContainerName = containerName;
		}

		public string PropertyGridLabel
		{
			get { return m_strPropertyGridLabel; }
			set { m_strPropertyGridLabel = value; }
		}
	}
}
