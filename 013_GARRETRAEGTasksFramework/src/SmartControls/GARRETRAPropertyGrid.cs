using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// An editor of the properties of a group.
	/// </summary>
	public class GARRETRAPropertyGrid : SmartUserControl
	{
	}
}
