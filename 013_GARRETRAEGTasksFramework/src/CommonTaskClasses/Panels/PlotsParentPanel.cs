using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel that holds the panels of the plot families.
	/// </summary>
	public class PlotsParentPanel : TaskPanel
	{
		private System.Collections.ArrayList m_lstPanels = new System.Collections.ArrayList();

		public System.Collections.ArrayList Panels
		{
			get { return m_lstPanels; }
		}
	}
}
