using System.Windows.Forms;

namespace GARRETRA.EG.Controls
{
	/// <summary>
	/// A group box that may enable and disable its controls with its check state.
	/// </summary>
	public class GARRETRAGroupBox : UserControl
	{
		private bool m_bAutoEnableDisable;
		private bool m_bChecked;

		public bool AutoEnableDisable
		{
			get { return m_bAutoEnableDisable; }
			set { m_bAutoEnableDisable = value; }
		}

		public bool Checked
		{
			get { return m_bChecked; }
			set { m_bChecked = value; }
		}
	}
}
