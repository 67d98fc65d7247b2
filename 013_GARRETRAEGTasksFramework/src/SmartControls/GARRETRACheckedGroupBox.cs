using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A group box with a check box that enables its controls.
	/// </summary>
	public class GARRETRACheckedGroupBox : UserControl
	{
		private Property m_Property;

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}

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
