using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A label that shows the description of a property.
	/// </summary>
	public class GARRETRALabel : Label
	{
		private Property m_Property;

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}

		private string m_strAutoTextMember = string.Empty;

		public string AutoTextMember
		{
			get { return m_strAutoTextMember; }
			set { m_strAutoTextMember = value; }
		}
	}
}
