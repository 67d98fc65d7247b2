using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The standard panel of the output data: for each dataset the task writes for the user
	/// (one with a description that is not temporary), its description and where it goes.
	/// </summary>
	public class OutputDataPanel : TaskPanel
	{
		public OutputDataPanel()
		{
			Title = TaskString("OutputDataPanel.Title");
			AutoScroll = true;
			Size = new Size(460, 400);
		}

		protected override void UpdateControlProperties()
		{
			while (Controls.Count > 0)
			{
				Control old = Controls[0];
				Controls.Remove(old);
				old.Dispose();
			}
			int top = 4;
			foreach (Dataset d in Model.State.OutputData)
			{
				if (d.Description == null || d.Description.Length == 0 || d.DatasetType == Dataset.DatasetTypes.Temporary)
					continue;
				Label label = new Label();
				label.Text = d.Description;
				label.Bounds = new Rectangle(4, top, 440, 16);
				GARRETRADatasetSel chooser = new GARRETRADatasetSel();
				chooser.Bounds = new Rectangle(4, top + 18, 440, 24);
				chooser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				chooser.Output = true;
				chooser.Dataset = d;
				Controls.Add(label);
				Controls.Add(chooser);
				top += 48;
			}
		}
	}
}
