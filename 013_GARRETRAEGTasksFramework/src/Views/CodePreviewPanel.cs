using System;
using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The standard panel that shows the program the task generates, as the state changes.
	/// </summary>
	public class CodePreviewPanel : TaskPanel
	{
		private TextBox m_Code = new TextBox();
		private StateWatcher m_Watcher;

		public CodePreviewPanel()
		{
			m_Watcher = new StateWatcher(new EventHandler(OnStateChanged));
			Title = TaskString("CodePreviewPanel.Title");
			Size = new Size(460, 400);
			m_Code.Multiline = true;
			m_Code.ReadOnly = true;
			m_Code.ScrollBars = ScrollBars.Both;
			m_Code.WordWrap = false;
			m_Code.Font = new Font(FontFamily.GenericMonospace, 9);
			m_Code.Dock = DockStyle.Fill;
			Controls.Add(m_Code);
		}

		protected override void UpdateControlProperties()
		{
			m_Watcher.WatchTask(Model);
			OnStateChanged(this, EventArgs.Empty);
		}

		private void OnStateChanged(object sender, EventArgs e)
		{
			try
			{
				m_Code.Text = Model.GARRETRACode();
			}
			catch (Exception ex)
			{
				// The program can't be made from this state yet; say why instead.
				m_Code.Text = ex.Message;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}
	}
}
