/*
 * Shows a modal dialog that asks for one server name. The constructor sets the title by server
 * kind, and for GARRETRA servers it loads the combo box with each server name from a new Broker's
 * Root.Servers. It then applies the preselection. The caller reads NewName after the OK button,
 * which Enter also triggers, closes the dialog with DialogResult.OK.
 */
using GARRETRA.EG.SDS.Model;

namespace GARRETRA.EG.EGProjectFileAdjuster
{
    /// <summary>
    /// Asks for the server that references are changed to. For GARRETRA servers the servers of the
    /// active repository are offered; any name may be typed.
    /// </summary>
    public class Rename : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.ComboBox cboNewName;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Chains with an empty preselection, so the combo box starts blank.
        /// </summary>
        public Rename(bool isGarretraServer) : this(isGarretraServer, string.Empty)
        {
        }

        public Rename(bool isGarretraServer, string preselectedServer)
        {
            InitializeComponent();

            if (isGarretraServer)
            {
                this.Text = "Change GARRETRA Server Reference";
                foreach (Base server in new Broker().Root.Servers)
                {
                    // Sorted is set on the combo box, so the names appear alphabetically whatever
                    // order Root.Servers yields.
                    this.cboNewName.Items.Add(server.Name);
                }
            }
            else
            {
                this.Text = "Change OLAP Server Reference";
            }
            // Applied after the list is filled, so a preselection that matches a listed name
            // selects it.
            this.cboNewName.Text = preselectedServer;
        }

        public string NewName
        {
            // Returns the edit text rather than the selected item, so a typed name that is not
            // listed comes back as typed.
            get { return this.cboNewName.Text; }
            set { this.cboNewName.Text = value; }
        }

        public string MessageText
        {
            set { this.lblMessage.Text = value; }
        }

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.cboNewName = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Size = new System.Drawing.Size(336, 48);
            this.cboNewName.Location = new System.Drawing.Point(12, 64);
            this.cboNewName.Size = new System.Drawing.Size(336, 21);
            this.cboNewName.Name = "cboNewName";
            this.cboNewName.Sorted = true;
            this.btnOK.Location = new System.Drawing.Point(192, 100);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(273, 100);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 136);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.cboNewName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
