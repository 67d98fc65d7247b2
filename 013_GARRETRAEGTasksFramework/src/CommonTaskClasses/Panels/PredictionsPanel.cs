/*
 * Shows a grid of the predictions group's settings above two dataset choosers: one for the
 * additional data to predict and one for the saved predictions. Each update takes the title from
 * the group when none is set, points the grid at the group, and binds each chooser to its dataset
 * in the model's state. A chooser and its label are hidden when the task has no such dataset.
 * Property must be set before the update, since the title and the grid read it only then.
 */
using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the predictions: an editor of the properties of the predictions group,
	/// and where the additional data to predict is read from and the predictions are saved
	/// (the datasets AdditionalDataToPredict and OutDatasets_PredOut).
	/// </summary>
	public class PredictionsPanel : TaskPanel
	{
		private PropertyGroup m_Property;
		private GARRETRAPropertyGrid m_Grid = new GARRETRAPropertyGrid();
		private GARRETRADatasetSel m_AdditionalData = new GARRETRADatasetSel();
		private GARRETRADatasetSel m_OutputData = new GARRETRADatasetSel();
		private Label m_AdditionalDataLabel = new Label();
		private Label m_OutputDataLabel = new Label();

		public PredictionsPanel()
		{
			Size = new Size(460, 400);
			m_Grid.Bounds = new Rectangle(0, 0, 460, 290);
			m_Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_AdditionalDataLabel.Bounds = new Rectangle(4, 294, 450, 16);
			m_AdditionalData.Bounds = new Rectangle(4, 312, 450, 24);
			m_OutputDataLabel.Bounds = new Rectangle(4, 340, 450, 16);
			m_OutputData.Bounds = new Rectangle(4, 358, 450, 24);
			// This chooser picks a dataset to write, not one to read.
			m_OutputData.Output = true;
			// Bottom anchoring keeps the choosers under the grid when the panel is resized, while
			// the grid stretches with the panel.
			foreach (Control c in new Control[] { m_AdditionalDataLabel, m_AdditionalData, m_OutputDataLabel, m_OutputData })
				c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.AddRange(new Control[] { m_Grid, m_AdditionalDataLabel, m_AdditionalData, m_OutputDataLabel, m_OutputData });
		}

		public PropertyGroup Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}

		protected override void UpdateControlProperties()
		{
			// The title is filled only while empty: for example, a group with an empty Description
			// but the Name "Predictions" gets that name as its title.
			if (Title.Length == 0 && m_Property != null)
				Title = m_Property.Description.Length > 0 ? m_Property.Description : m_Property.Name;
			m_Grid.Property = m_Property;
			Bind(m_AdditionalDataLabel, m_AdditionalData, Model.State.InputData["AdditionalDataToPredict"]);
			Bind(m_OutputDataLabel, m_OutputData, Model.State.OutputData["OutDatasets_PredOut"]);
		}

		private static void Bind(Label label, GARRETRADatasetSel chooser, Dataset d)
		{
			// One test sets the visibility of both the label and the chooser, so they are always
			// hidden or shown together.
			label.Visible = chooser.Visible = d != null;
			if (d == null)
				return;
			// The label falls back to the dataset name when the description is null or empty.
			label.Text = d.Description != null && d.Description.Length > 0 ? d.Description : d.Name;
			chooser.Dataset = d;
		}
	}
}
