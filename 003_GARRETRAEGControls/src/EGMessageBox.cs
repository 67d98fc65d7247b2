/*
 * Passes its arguments straight to MessageBox.Show and returns the button the user pressed.
 */
using System.Windows.Forms;

namespace GARRETRA.EG.Controls
{
	/// <summary>
	/// The program's message box.
	/// </summary>
	public static class EGMessageBox
	{
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, icon);
		}
	}
}
