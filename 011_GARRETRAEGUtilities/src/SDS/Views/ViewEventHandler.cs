/*
 * Signature of TreeView.SelectionChanged; e holds the selected node's catalogue object or null.
 */
namespace GARRETRA.EG.SDS.Views
{
	public delegate void ViewEventHandler(object sender, ViewEventArgs e);
}
