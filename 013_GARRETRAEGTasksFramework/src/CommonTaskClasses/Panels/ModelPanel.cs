using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the model's effects: the effects builder bound to the task's
	/// "GLMEffects", and the check box of its intercept ("PropIncludeIntercept" or
	/// "Intercept") where the task has one.
	/// </summary>
	public class ModelPanel : TaskPanel
	{
		private SASGLMModel m_Effects = new SASGLMModel();
		private GARRETRACheckBox m_Intercept = new GARRETRACheckBox();

		public ModelPanel()
		{
			Title = TaskString("ModelPanel.Title");
			Size = new Size(460, 400);
			m_Effects.Bounds = new Rectangle(4, 4, 452, 360);
			m_Effects.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_Intercept.Bounds = new Rectangle(4, 370, 452, 22);
			m_Intercept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			Controls.Add(m_Effects);
			Controls.Add(m_Intercept);
		}

		protected override void UpdateControlProperties()
		{
			PropertyCollection properties = Model.State.Properties;
			m_Effects.Property = properties["GLMEffects"];
			Property intercept = properties.GetPropertyBool("PropIncludeIntercept");
			if (intercept == null)
				intercept = properties.GetPropertyBool("Intercept");
			m_Intercept.Visible = intercept != null;
			m_Intercept.Property = intercept;
		}
	}
}
