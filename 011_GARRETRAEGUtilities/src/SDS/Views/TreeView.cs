using System.Windows.Forms;
using GARRETRA.EG.SDS.Model;

namespace GARRETRA.EG.SDS.Views
{
	/// <summary>
	/// Shows catalogue servers with their libraries, in name order, and tells which object the user
	/// selects.
	/// </summary>
	public class TreeView : System.Windows.Forms.TreeView
	{
		public event ViewEventHandler SelectionChanged;

		public TreeView()
		{
			this.Sorted = true;
			this.HideSelection = false;
		}

		/// <summary>
		/// Shows these servers, each with its libraries, in place of what was shown.
		/// </summary>
		public void Display(Collection servers)
		{
			this.BeginUpdate();
			this.Nodes.Clear();
			foreach (Server s in servers)
			{
				TreeNode node = this.Nodes.Add(s.Name);
				node.Tag = s;
				foreach (Library lib in s.Libraries(Base.eOrigin.LIBREFS_ORIGIN_BOTH))
				{
					node.Nodes.Add(lib.Name).Tag = lib;
				}
			}
			this.EndUpdate();
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			if (null != SelectionChanged)
			{
				SelectionChanged(this, new ViewEventArgs(e.Node.Tag as Base));
			}
		}
	}
}
