using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A drop-down list of confidence levels bound to a PropertyConfidenceLevel.
	/// </summary>
	public class GARRETRAConfidenceLevel : ComboBox
	{
		private Property m_Property;

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}
	}
}
