using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A number box bound to a PropertyDouble.
	/// </summary>
	public class GARRETRANumericEdit : TextBox
	{
		private Property m_Property;

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}
	}
}
