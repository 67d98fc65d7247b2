using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;

namespace TaskExample
{
	/// <summary>
	/// The host's dialog of a task: the panels of its first view in a tree (nested as the view
	/// nests them) beside the panel chosen, with OK and Cancel. Cancel puts back the state the
	/// task had when the dialog opened.
	/// </summary>
	internal class TaskDialog : Form
	{
		private TaskModel m_Model;
		private string m_strStateBefore;
		private TreeView m_Tree = new TreeView();
		private Panel m_PanelHost = new Panel();
		private Button m_OkButton = new Button();
		private Button m_CancelButton = new Button();

		public TaskDialog(TaskModel model)
		{
			m_Model = model;
			m_strStateBefore = model.XmlState;
			if (model.Views.Count == 0)
				model.DefineViews();
			TaskView view = model.Views[0];
			view.BindPanels();

			Text = model.TaskName;
			ClientSize = new Size(680, 470);
			m_Tree.Bounds = new Rectangle(8, 8, 190, 416);
			m_Tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			m_Tree.HideSelection = false;
			m_Tree.AfterSelect += new TreeViewEventHandler(OnPanelChosen);
			m_PanelHost.Bounds = new Rectangle(204, 8, 468, 416);
			m_PanelHost.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_PanelHost.AutoScroll = true;
			m_OkButton.Text = "OK";
			m_OkButton.Bounds = new Rectangle(512, 434, 76, 26);
			m_OkButton.DialogResult = DialogResult.OK;
			m_CancelButton.Text = "Cancel";
			m_CancelButton.Bounds = new Rectangle(596, 434, 76, 26);
			m_CancelButton.DialogResult = DialogResult.Cancel;
			m_OkButton.Anchor = m_CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			AcceptButton = m_OkButton;
			CancelButton = m_CancelButton;
			Controls.AddRange(new Control[] { m_Tree, m_PanelHost, m_OkButton, m_CancelButton });

			Hashtable nodes = new Hashtable();
			foreach (TaskPanel panel in view.Panels)
			{
				TreeNode node = new TreeNode(panel.Title);
				node.Tag = panel;
				nodes[panel] = node;
				TaskPanel parent = view.GetParentPanel(panel);
				if (parent != null && nodes[parent] != null)
					((TreeNode)nodes[parent]).Nodes.Add(node);
				else
					m_Tree.Nodes.Add(node);
			}
			m_Tree.ExpandAll();
			if (m_Tree.Nodes.Count > 0)
				m_Tree.SelectedNode = m_Tree.Nodes[0];
		}

		/// <summary>
		/// Shows the panel of the node chosen.
		/// </summary>
		private void OnPanelChosen(object sender, TreeViewEventArgs e)
		{
			TaskPanel panel = (TaskPanel)e.Node.Tag;
			m_PanelHost.Controls.Clear();
			panel.Location = new Point(0, 0);
			panel.Visible = true;
			m_PanelHost.Controls.Add(panel);
		}

		protected override void OnClosed(EventArgs e)
		{
			if (DialogResult != DialogResult.OK)
				m_Model.XmlState = m_strStateBefore;
			base.OnClosed(e);
		}
	}
}
