using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A check box bound to a PropertyBool.
	/// </summary>
	public class GARRETRACheckBox : CheckBox
	{
		private Property m_Property;

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}

		private bool m_bForceNotVisible;

		public bool ForceNotVisible
		{
			get { return m_bForceNotVisible; }
			set { m_bForceNotVisible = value; }
		}

		private bool m_bThemesEnabled;

		public bool ThemesEnabled
		{
			get { return m_bThemesEnabled; }
			set { m_bThemesEnabled = value; }
		}
	}
}
