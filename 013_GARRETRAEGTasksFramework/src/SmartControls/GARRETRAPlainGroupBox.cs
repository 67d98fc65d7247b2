using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A group box whose controls are enabled by a property's condition.
	/// </summary>
	public class GARRETRAPlainGroupBox : GARRETRA.EG.Controls.GARRETRAGroupBox
	{
		private Property m_Property;

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}
	}
}
