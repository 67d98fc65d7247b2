using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A drop-down list bound to an option list.
	/// </summary>
	public class GARRETRAComboBox : ComboBox
	{
		private Property m_Property;

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}
	}
}
