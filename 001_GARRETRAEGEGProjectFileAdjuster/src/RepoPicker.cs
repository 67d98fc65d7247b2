/*
 * Lists every repository name from the metadata manager in a list box and preselects the active
 * repository. The caller reads SelectedRepo once the dialog closes with OK.
 */
using GARRETRA.EG.SDS.Metadata;

namespace GARRETRA.EG.EGProjectFileAdjuster
{
    /// <summary>
    /// Lets the user pick one of the metadata repositories; the active one is selected first.
    /// </summary>
    public class RepoPicker : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblRepositories;
        private System.Windows.Forms.ListBox lstRepositories;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public RepoPicker()
        {
            InitializeComponent();

            IMetadataManager mm = new GARRETRA.EG.SDS.Model.Broker().MetadataManager;
            foreach (IRepository rep in mm.Repositories.Values)
            {
                this.lstRepositories.Items.Add(rep.Name);
            }
            // The active repository is the one that the manager reports for the Server type's
            // object-map entry.
            IRepository active = mm.GetActiveRepository(mm.GetObjectMapEntry(typeof(GARRETRA.EG.SDS.Model.Server)));
            // With no active repository nothing is selected, and SelectedRepo stays null until the
            // user clicks a name.
            if (active != null)
            {
                // The list items are plain name strings, so selecting by the name string finds the
                // matching entry.
                this.lstRepositories.SelectedItem = active.Name;
            }
        }

        /// <summary>
        /// The name of the repository picked; null when none is.
        /// </summary>
        public string SelectedRepo
        {
            get { return this.lstRepositories.SelectedItem as string; }
        }

        private void InitializeComponent()
        {
            this.lblRepositories = new System.Windows.Forms.Label();
            this.lstRepositories = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblRepositories.Location = new System.Drawing.Point(12, 12);
            this.lblRepositories.Size = new System.Drawing.Size(256, 16);
            this.lblRepositories.Text = "&Repositories:";
            this.lstRepositories.Location = new System.Drawing.Point(12, 32);
            this.lstRepositories.Size = new System.Drawing.Size(256, 95);
            this.lstRepositories.Name = "lstRepositories";
            this.btnOK.Location = new System.Drawing.Point(112, 140);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(193, 140);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(280, 176);
            this.Controls.Add(this.lblRepositories);
            this.Controls.Add(this.lstRepositories);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change Repository";
            this.ResumeLayout(false);
        }
    }
}
