using System.Windows.Forms;
using GARRETRA.EG.Controls;

namespace ControlsExample
{
	/// <summary>
	/// A GraphicView that zooms with Ctrl and the mouse wheel; the plain wheel still scrolls.
	/// </summary>
	public class DiagramView : GraphicView
	{
		/// <summary></summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if((ModifierKeys & Keys.Control) == Keys.Control)
				Zoom = e.Delta > 0 ? Zoom * 1.25f : Zoom / 1.25f;
			else
				base.OnMouseWheel(e);
		}
	}
}
