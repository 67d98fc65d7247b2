using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel that holds the panels of the plot families: it lists them (the dialog shows
	/// them nested under it).
	/// </summary>
	public class PlotsParentPanel : TaskPanel
	{
		private System.Collections.ArrayList m_lstPanels = new System.Collections.ArrayList();

		public PlotsParentPanel()
		{
			Title = TaskString("PlotsParentPanel.Title");
			Size = new Size(460, 400);
		}

		public System.Collections.ArrayList Panels
		{
			get { return m_lstPanels; }
		}

		protected override void UpdateControlProperties()
		{
			Controls.Clear();
			int top = 8;
			foreach (TaskPanel panel in m_lstPanels)
			{
				Label label = new Label();
				label.Text = panel.Title;
				label.Bounds = new Rectangle(8, top, 440, 18);
				Controls.Add(label);
				top += 22;
			}
		}
	}
}
