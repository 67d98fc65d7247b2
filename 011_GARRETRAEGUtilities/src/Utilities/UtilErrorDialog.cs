/*
 * Builds an error report whose closing buttons depend on what the caller allows. The constructor
 * lays out the fixed controls, fills in the caption, text and details, then adds buttons through
 * AddButton, which makes the first one added both the accept and the cancel button, so Enter and
 * Esc close with its result. btnDetails_Click shows or hides the details box and resizes the form
 * to fit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// Reports an error: a caption, a text and, behind Show Details, the details and the stack of
	/// the exception. Exit closes with DialogResult.Abort, Continue with DialogResult.Ignore, and
	/// OK, shown when neither is allowed, with DialogResult.OK.
	/// </summary>
	public class UtilErrorDialog : Form
	{
		/// <summary>
		/// The buttons a message box offers; they combine with |.
		/// </summary>
		[Flags]
		public enum EButtons
		{
			/// <summary>
			/// Each button is its own bit, so a combination such as AbortRetryIgnore (0x10 | 0x20 |
			/// 0x40 = 0x70) can be tested with &amp;.
			/// </summary>
			OK = 0x1,
			Cancel = 0x2,
			Yes = 0x4,
			No = 0x8,
			Abort = 0x10,
			Retry = 0x20,
			Ignore = 0x40,
			Continue = 0x80,
			YesNo = Yes | No,
			YESNO = YesNo,
			Yes_No_Cancel = Yes | No | Cancel,
			OK_Cancel = OK | Cancel,
			AbortRetryIgnore = Abort | Retry | Ignore
		}

		/// <summary>
		/// The button that closed a message box; OK when nobody answers it.
		/// </summary>
		public enum EDialogResult
		{
			OK,
			Cancel,
			Yes,
			/// <summary>
			/// YES shares Yes's value 2, so the next member, No, is 3.
			/// </summary>
			YES = Yes,
			No,
			Abort,
			Retry,
			Ignore
		}

		private Label lblText;
		private TextBox txtDetails;
		private Button btnDetails;
		private FlowLayoutPanel panelButtons;

		public UtilErrorDialog(string strCaption, string strText, string strDetails, int nHelpId,
			bool bAllowExit, bool bAllowContinue, Exception ex, EExceptionType type)
		{
			InitializeComponent();
			this.Text = strCaption;
			this.lblText.Text = strText;
			// Line endings are normalised in two steps: CRLF first becomes LF so it is not
			// doubled, then every LF becomes Environment.NewLine.
			this.txtDetails.Text = (strDetails + (null == ex ? string.Empty : Environment.NewLine + Environment.NewLine + ex.StackTrace))
				.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
			if (bAllowExit)
			{
				AddButton("E&xit", DialogResult.Abort);
			}
			if (bAllowContinue)
			{
				AddButton("&Continue", DialogResult.Ignore);
			}
			if (!bAllowExit && !bAllowContinue)
			{
				AddButton("OK", DialogResult.OK);
			}
		}

		private void InitializeComponent()
		{
			this.lblText = new Label();
			this.txtDetails = new TextBox();
			this.btnDetails = new Button();
			this.panelButtons = new FlowLayoutPanel();
			this.SuspendLayout();
			this.lblText.Location = new Point(12, 12);
			this.lblText.Size = new Size(376, 48);
			this.txtDetails.Location = new Point(12, 100);
			this.txtDetails.Size = new Size(376, 140);
			this.txtDetails.Multiline = true;
			this.txtDetails.ReadOnly = true;
			this.txtDetails.ScrollBars = ScrollBars.Both;
			this.txtDetails.Visible = false;
			this.btnDetails.Location = new Point(12, 64);
			this.btnDetails.Size = new Size(100, 24);
			this.btnDetails.Text = "Show &Details";
			this.btnDetails.Click += new EventHandler(this.btnDetails_Click);
			this.panelButtons.FlowDirection = FlowDirection.RightToLeft;
			this.panelButtons.Location = new Point(188, 62);
			this.panelButtons.Size = new Size(204, 30);
			this.ClientSize = new Size(400, 100);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.btnDetails);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.txtDetails);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}

		private void AddButton(string strText, DialogResult result)
		{
			Button btn = new Button();
			btn.Text = strText;
			btn.DialogResult = result;
			this.panelButtons.Controls.Add(btn);
			if (null == this.AcceptButton)
			{
				this.AcceptButton = btn;
				this.CancelButton = btn;
			}
		}

		private void btnDetails_Click(object sender, EventArgs e)
		{
			this.txtDetails.Visible = !this.txtDetails.Visible;
			// 252 is the details box's bottom edge (100 + 140) plus a 12-pixel margin.
			this.ClientSize = new Size(400, this.txtDetails.Visible ? 252 : 100);
		}
	}
}
