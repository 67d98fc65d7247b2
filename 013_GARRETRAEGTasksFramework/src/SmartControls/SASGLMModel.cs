using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// The builder of model effects, bound to a PropertyGLMEffects.
	/// </summary>
	public class SASGLMModel : SmartUserControl
	{


		private bool m_bForceNotVisible;

		public bool ForceNotVisible
		{
			get { return m_bForceNotVisible; }
			set { m_bForceNotVisible = value; }
		}
	}
}
