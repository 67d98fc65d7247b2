using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the model's options: an editor of those of the task's model options that
	/// it has (the options group, or the sums of squares, estimates and their confidence).
	/// </summary>
	public class ModelOptionsPanel : TaskPanel
	{
		private static readonly string[] OptionNames = new string[] {
			"PropModelOptionsGroup", "PropAdvancedOptions", "SSGroup", "ShowParameterEstimates", "CLPARM", "ConfidenceLevel" };

		private GARRETRAPropertyGrid m_Grid = new GARRETRAPropertyGrid();

		public ModelOptionsPanel()
		{
			Title = TaskString("ModelOptionsPanel.Title");
			Size = new Size(460, 400);
			m_Grid.Dock = DockStyle.Fill;
			Controls.Add(m_Grid);
		}

		protected override void UpdateControlProperties()
		{
			ArrayList shown = new ArrayList();
			foreach (string name in OptionNames)
				if (Model.State.Properties[name] != null)
					shown.Add(Model.State.Properties[name]);
			m_Grid.ShowProperties(shown);
		}
	}
}
