using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A list of check boxes, in an order the user may change, bound to an option list.
	/// </summary>
	public class GARRETRAOrderableCheckListBox : SmartUserControl
	{
	}
}
