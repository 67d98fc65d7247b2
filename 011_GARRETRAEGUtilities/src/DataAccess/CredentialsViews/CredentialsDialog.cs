/*
 * A fixed-size log-in form that fills in the user name from any credentials already on the
 * request. On OK it writes the typed name and password back into that same PromptEventArgs, which
 * the raiser of Prompt then reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.DataAccess.Credentials;

namespace GARRETRA.EG.DataAccess.CredentialsViews
{
	/// <summary>
	/// Asks the user for the user name and password of a resource. OK puts them in the request;
	/// Cancel leaves its Credentials null.
	/// </summary>
	public class CredentialsDialog : Form
	{
		private Label lblPrompt;
		private Label lblUserName;
		private TextBox txtUserName;
		private Label lblPassword;
		private TextBox txtPassword;
		private Button btnOK;
		private Button btnCancel;
		private PromptEventArgs m_Args;

		public CredentialsDialog(PromptEventArgs args)
		{
			m_Args = args;
			InitializeComponent();
			this.lblPrompt.Text = string.Format("Enter your user name and password for {0}:", args.Resource.Label);
			if (null != args.Credentials)
			{
				this.txtUserName.Text = args.Credentials.UserName;
			}
		}

		private void InitializeComponent()
		{
			this.lblPrompt = new Label();
			this.lblUserName = new Label();
			this.txtUserName = new TextBox();
			this.lblPassword = new Label();
			this.txtPassword = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblPrompt.Location = new Point(12, 12);
			this.lblPrompt.Size = new Size(296, 32);
			this.lblUserName.Location = new Point(12, 52);
			this.lblUserName.Size = new Size(80, 20);
			this.lblUserName.Text = "&User name:";
			this.txtUserName.Location = new Point(96, 50);
			this.txtUserName.Size = new Size(212, 20);
			this.txtUserName.Name = "txtUserName";
			this.lblPassword.Location = new Point(12, 80);
			this.lblPassword.Size = new Size(80, 20);
			this.lblPassword.Text = "&Password:";
			this.txtPassword.Location = new Point(96, 78);
			this.txtPassword.Size = new Size(212, 20);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.btnOK.Location = new Point(152, 112);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Location = new Point(233, 112);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(320, 146);
			this.Controls.Add(this.lblPrompt);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Log In";
			this.ResumeLayout(false);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Runs only for OK. Cancel or the close box leave Credentials as they were: null,
			// unless they were preset.
			m_Args.Credentials = new UserPassCredentials(this.txtUserName.Text, this.txtPassword.Text);
		}
	}
}
