using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// The base of the list controls bound to a state object.
	/// </summary>
	public class SmartUserControl : UserControl
	{
		private StateObject m_Property;
		private System.Type[] m_ValidPropertyTypes = new System.Type[0];
		private bool m_bUseStandardContextHelp;

		public StateObject Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}

		public System.Type[] ValidPropertyTypes
		{
			get { return m_ValidPropertyTypes; }
			set { m_ValidPropertyTypes = value; }
		}

		public bool UseStandardContextHelp
		{
			get { return m_bUseStandardContextHelp; }
			set { m_bUseStandardContextHelp = value; }
		}
	}
}
