using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A text box bound to a PropertyUserItemList.
	/// </summary>
	public class GARRETRAStringEdit : TextBox
	{
		private Property m_Property;

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}
	}
}
