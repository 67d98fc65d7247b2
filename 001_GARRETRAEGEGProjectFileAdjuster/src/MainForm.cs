/*
 * Loads a project file into a ProjectCollection, lists every server name its elements refer to,
 * lets the user remap all references from one server name to another, and saves the result after
 * copying the file to a backup. Two hashtables map each server name to the elements that use it:
 * one for general servers and one for OLAP cube servers. Each table backs a list box, and the
 * rename handlers keep table keys and list rows in step. A repository tree view, filled by
 * ChangeRepository, feeds the node name that the rename dialog offers first. Credential prompts
 * and unhandled exceptions are both routed to dialogs on a UI-capable thread.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Specialized;
using GARRETRA.EG.Utilities;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.DataAccess.Credentials;
using GARRETRA.EG.DataAccess.CredentialsViews;

namespace GARRETRA.EG.EGProjectFileAdjuster
{
	/// <summary>
	/// Main window and program entry point. LoadProject must have run before the rename, save and
	/// repository actions, because they all work on m_PC and the two server tables it fills.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtProjFile;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Button cmdChangeCubeServer;
        private System.Windows.Forms.ListBox LbCubeServers;
        private System.Windows.Forms.Button cmdRename;
        private System.Windows.Forms.ListBox LbServers;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel PanelForSDSServerView;
        private System.Windows.Forms.Button cmdChangeRepo;
        private System.Windows.Forms.Label lblRepServers;
        private System.Windows.Forms.Label lblLoadProjectToSee;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.RichTextBox txtLog;
        private System.Windows.Forms.Button btnExit;
        private SdsCredentialRouter sdsCredentialRouter;

		/// <summary>
		/// Designer container. Dispose releases it only when it is non-null, and
		/// InitializeComponent never assigns it.
		/// </summary>
		private System.ComponentModel.Container components = null;

        // the credentials dialog
        private object _credentialDialogLock = new object();

		/// <summary>
		/// The loaded project. It is null until the first LoadProject, which disposes any earlier
		/// project before replacing it. UpdateButtons keeps Save and Change repository disabled
		/// while it is null.
		/// </summary>
		private ProjectCollection m_PC = null;
        /// <summary>
        /// Metadata broker. The constructor reads its MetadataManager into iMM once.
        /// ChangeRepository later replaces the broker, but iMM is not reassigned.
        /// </summary>
        GARRETRA.EG.SDS.Model.Broker broker = new GARRETRA.EG.SDS.Model.Broker();
		GARRETRA.EG.SDS.Metadata.IMetadataManager iMM = null;
		/// <summary>
		/// Repository tree view. ChangeRepository creates it on first use and docks it into
		/// PanelForSDSServerView in place of the placeholder label. Its selection events set
		/// selectedSDSServer.
		/// </summary>
		GARRETRA.EG.SDS.Views.TreeView m_View = null;
        /// <summary>
        /// Maps a server name to an ArrayList of the elements that reference it. GenerateServerList
        /// fills it, and its keys are the rows of LbServers. cmdRename_Click reads the list under
        /// the old name to find what to change, then moves that entry to the new name.
        /// </summary>
        private Hashtable m_htServerElement = new Hashtable();
        /// <summary>
        /// Same layout as m_htServerElement, but for Cube elements grouped by their Server
        /// property. It backs LbCubeServers.
        /// </summary>
        private Hashtable m_htServerCube = new Hashtable();
        /// <summary>
        /// Options object assigned to the static ProjectCollection.AppOptions before each project
        /// is opened.
        /// </summary>
        private EGOptions m_Opts = new EGOptions();
        /// <summary>
        /// Title captured once in OnLoad, so every load produces "title - file" rather than
        /// appending file names to earlier ones.
        /// </summary>
        private string baseTitle = "";
        /// <summary>
        /// Set to true only by a successful ChangeRepository and never set back to false. Once any
        /// repository has connected, a later LoadProject skips the fallback to the default
        /// repository.
        /// </summary>
        private bool bRepositoryConnected = false;

        // Used to store the selected server row.
        private string selectedSDSServer = "";
	
		public MainForm()
		{
			// Runs first so that every control exists before the icon and the handlers below touch
			// the form.
			InitializeComponent();

            iMM = this.broker.MetadataManager;

            // Load the EG icons
            this.Icon = EGCommonImages.GetIcon(EGCommonImages.IMAGEID.IMAGE_EG32POINT3, 16, 16);

            // Subscribes to a static event, so credential prompts raised anywhere in the process
            // reach this form, possibly from worker threads.
            CredentialManager.Prompt += new PromptEventHandler(PromptForCredentials);
            sdsCredentialRouter = new SdsCredentialRouter();
        }

        #region Credentials Dialog

        /// <summary>
        /// Calls the dialog method on the form's thread, waiting there when another thread raised
        /// the event.
        /// </summary>
        private void PromptForCredentials(object reserved, PromptEventArgs e)
        {
            // Invoke is synchronous, so a prompt raised on another thread blocks that thread until
            // the user has closed the dialog on the form's thread.
            if (this.InvokeRequired)
            {
                // WaitCallback is used only as a delegate type whose single object parameter
                // matches MarshaledPromptForCredentials.
                this.Invoke(new WaitCallback(MarshaledPromptForCredentials), new object[] { e });
                return;
            }
            MarshaledPromptForCredentials(e);
            return;
        }

        private void MarshaledPromptForCredentials(object state)
        {
            // Serializes prompts so at most one credentials dialog is open at a time. Prompts from
            // other threads reach here through Invoke and wait there.
            lock (this._credentialDialogLock)
            {
                // The args come back null if the state is not PromptEventArgs, and they are passed
                // to the dialog unchanged.
                PromptEventArgs args = state as PromptEventArgs;

                // Disables the form while the dialog is open. The finally block re-enables it even
                // if the dialog throws.
                this.Enabled = false;

                try
                {
                    using (CredentialsDialog dialog = new CredentialsDialog(args))
                    {
                        // The dialog is modal and owned by the form, and the using block disposes
                        // it once it closes.
                        dialog.ShowDialog(this);
                    }                    
                }
                finally
                {
                    this.Enabled = true;
                }
            }

            return;
        }
        #endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

            // Reads the designer's title here, after InitializeComponent has set it.
            this.baseTitle = this.Text;          
            // Removes the designer's placeholder text "richTextBox1" from the log box.
            this.txtLog.Clear();
            // With the path box still empty, this leaves Load disabled, and Save and Change
            // repository disabled because no project exists yet.
            this.UpdateButtons();
        }

        /// <summary>
        /// Matches RichTextBox.AppendText, so the append can be invoked directly on the log
        /// control's thread.
        /// </summary>
        private delegate void LogEventInvoked(string text);

        /// <summary>
        /// Appends one line to the log box, adding a newline after each entry. Calls from other
        /// threads are run synchronously on the control's thread.
        /// </summary>
        private void LogEvent(string text)
        {
            if (this.InvokeRequired)
            {
                this.txtLog.Invoke(new LogEventInvoked(this.txtLog.AppendText), 
                    new object[] {text + System.Environment.NewLine});
                return;
            }

            this.txtLog.AppendText(text + System.Environment.NewLine);
        }
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.txtProjFile = new System.Windows.Forms.TextBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.cmdSave = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.btnLoad = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.LbCubeServers = new System.Windows.Forms.ListBox();
            this.LbServers = new System.Windows.Forms.ListBox();
            this.cmdChangeCubeServer = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.PanelForSDSServerView = new System.Windows.Forms.Panel();
            this.lblLoadProjectToSee = new System.Windows.Forms.Label();
            this.lblRepServers = new System.Windows.Forms.Label();
            this.cmdChangeRepo = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnExit = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtLog = new System.Windows.Forms.RichTextBox();
            this.panel1.SuspendLayout();
            this.PanelForSDSServerView.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select a project to edit:";
            // 
            // txtProjFile
            // 
            this.txtProjFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.txtProjFile.Location = new System.Drawing.Point(16, 32);
            this.txtProjFile.Name = "txtProjFile";
            this.txtProjFile.Size = new System.Drawing.Size(424, 20);
            this.txtProjFile.TabIndex = 2;
            this.txtProjFile.Text = "";
            this.txtProjFile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.txtProjFile.TextChanged += new System.EventHandler(this.OnProjectName_Changed);
            // 
            // btnOpen
            // 
            this.btnOpen.AccessibleName = "Browse for file";
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOpen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOpen.Location = new System.Drawing.Point(448, 32);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 24);
            this.btnOpen.TabIndex = 3;
            this.btnOpen.Text = "Browse...";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Enabled = false;
            this.cmdSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdSave.Location = new System.Drawing.Point(120, 64);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(88, 24);
            this.cmdSave.TabIndex = 5;
            this.cmdSave.Text = "&Save project";
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(8, 280);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(182, 16);
            this.label5.TabIndex = 3;
            this.label5.Text = "O&LAP server names used in project";
            // 
            // btnLoad
            // 
            this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnLoad.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnLoad.Location = new System.Drawing.Point(16, 64);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(88, 24);
            this.btnLoad.TabIndex = 4;
            this.btnLoad.Text = "&Load project";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.LbCubeServers);
            this.panel1.Controls.Add(this.LbServers);
            this.panel1.Controls.Add(this.cmdChangeCubeServer);
            this.panel1.Controls.Add(this.cmdRename);
            this.panel1.Controls.Add(this.PanelForSDSServerView);
            this.panel1.Controls.Add(this.lblRepServers);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.cmdChangeRepo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 96);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(536, 408);
            this.panel1.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(8, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(194, 16);
            this.label4.TabIndex = 0;
            this.label4.Text = "GARRETRA s&ervers referenced in this project";
            // 
            // LbCubeServers
            // 
            this.LbCubeServers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LbCubeServers.Location = new System.Drawing.Point(8, 304);
            this.LbCubeServers.Name = "LbCubeServers";
            this.LbCubeServers.Size = new System.Drawing.Size(232, 30);
            this.LbCubeServers.TabIndex = 4;
            this.LbCubeServers.SelectedIndexChanged += new System.EventHandler(this.OnSelectedCubeServerChanged);
            // 
            // LbServers
            // 
            this.LbServers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.LbServers.Location = new System.Drawing.Point(8, 40);
            this.LbServers.Name = "LbServers";
            this.LbServers.Size = new System.Drawing.Size(232, 199);
            this.LbServers.TabIndex = 1;
            this.LbServers.SelectedIndexChanged += new System.EventHandler(this.OnSelectedServerChanged);
            // 
            // cmdChangeCubeServer
            // 
            this.cmdChangeCubeServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdChangeCubeServer.Enabled = false;
            this.cmdChangeCubeServer.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdChangeCubeServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdChangeCubeServer.Location = new System.Drawing.Point(8, 344);
            this.cmdChangeCubeServer.Name = "cmdChangeCubeServer";
            this.cmdChangeCubeServer.Size = new System.Drawing.Size(232, 24);
            this.cmdChangeCubeServer.TabIndex = 5;
            this.cmdChangeCubeServer.Text = "Change &OLAP Server Reference...";
            this.cmdChangeCubeServer.Click += new System.EventHandler(this.cmdChangeCubeServer_Click);
            // 
            // cmdRename
            // 
            this.cmdRename.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRename.Enabled = false;
            this.cmdRename.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdRename.Location = new System.Drawing.Point(8, 248);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.Size = new System.Drawing.Size(232, 24);
            this.cmdRename.TabIndex = 2;
            this.cmdRename.Text = "&Change GARRETRA Server Reference...";
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // PanelForSDSServerView
            // 
            this.PanelForSDSServerView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelForSDSServerView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PanelForSDSServerView.Controls.Add(this.lblLoadProjectToSee);
            this.PanelForSDSServerView.Location = new System.Drawing.Point(264, 40);
            this.PanelForSDSServerView.Name = "PanelForSDSServerView";
            this.PanelForSDSServerView.Size = new System.Drawing.Size(264, 328);
            this.PanelForSDSServerView.TabIndex = 7;
            // 
            // lblLoadProjectToSee
            // 
            this.lblLoadProjectToSee.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLoadProjectToSee.Location = new System.Drawing.Point(72, 112);
            this.lblLoadProjectToSee.Name = "lblLoadProjectToSee";
            this.lblLoadProjectToSee.Size = new System.Drawing.Size(136, 64);
            this.lblLoadProjectToSee.TabIndex = 0;
            this.lblLoadProjectToSee.Text = "Load a project to see servers in the associated repository.";
            this.lblLoadProjectToSee.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblRepServers
            // 
            this.lblRepServers.AutoSize = true;
            this.lblRepServers.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRepServers.Location = new System.Drawing.Point(264, 16);
            this.lblRepServers.Name = "lblRepServers";
            this.lblRepServers.Size = new System.Drawing.Size(151, 16);
            this.lblRepServers.TabIndex = 6;
            this.lblRepServers.Text = "Servers defined in repository:";
            // 
            // cmdChangeRepo
            // 
            this.cmdChangeRepo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdChangeRepo.Enabled = false;
            this.cmdChangeRepo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdChangeRepo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdChangeRepo.Location = new System.Drawing.Point(384, 376);
            this.cmdChangeRepo.Name = "cmdChangeRepo";
            this.cmdChangeRepo.Size = new System.Drawing.Size(144, 24);
            this.cmdChangeRepo.TabIndex = 8;
            this.cmdChangeRepo.Text = "&Change repository...";
            this.cmdChangeRepo.Click += new System.EventHandler(this.ChangeRepo_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnExit);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(536, 96);
            this.panel2.TabIndex = 0;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnExit.Location = new System.Drawing.Point(448, 64);
            this.btnExit.Name = "btnExit";
            this.btnExit.TabIndex = 0;
            this.btnExit.Text = "E&xit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.Control;
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.splitter1.Location = new System.Drawing.Point(0, 504);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(536, 8);
            this.splitter1.TabIndex = 7;
            this.splitter1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.txtLog);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 512);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(536, 142);
            this.panel3.TabIndex = 20;
            // 
            // txtLog
            // 
            this.txtLog.BackColor = System.Drawing.SystemColors.Control;
            this.txtLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLog.Location = new System.Drawing.Point(0, 0);
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.Size = new System.Drawing.Size(532, 138);
            this.txtLog.TabIndex = 0;
            this.txtLog.Text = "richTextBox1";
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(536, 654);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.txtProjFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(488, 450);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GARRETRA Enterprise Guide Project Maintenance";
            this.panel1.ResumeLayout(false);
            this.PanelForSDSServerView.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
            // Registered before Application.Run, so exceptions that go unhandled on any thread in
            // the domain reach the error dialog.
            AppDomain.CurrentDomain.UnhandledException += 
                new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
		    
            Application.Run(new MainForm());
		}

		/// <summary>
		/// Lets the user pick a single existing project file, puts its path in the text box and
		/// loads it at once.
		/// </summary>
		private void btnOpen_Click(object sender, System.EventArgs e)
		{
            // Show the open file dialog
            OpenFileDialog dlgOpen = new OpenFileDialog();
            // These settings limit the dialog to one existing file of the project type, with no
            // read-only checkbox and no help button.
            dlgOpen.AddExtension = false;
            dlgOpen.CheckFileExists = true;
            dlgOpen.CheckPathExists = true;
            dlgOpen.DefaultExt = ".egp";
            dlgOpen.Filter = "Enterprise Guide 3.0 project files (*.egp)|*.egp";
            dlgOpen.Multiselect = false;
            dlgOpen.ShowHelp = false;
            dlgOpen.ShowReadOnly = false;
            dlgOpen.ValidateNames = true;
            dlgOpen.Title = "Open Project File";

            DialogResult dr = dlgOpen.ShowDialog(this);

			// Need to explicitly pump the message queue here, or it freezes the UI.
            System.Windows.Forms.Application.DoEvents();
            
            // Cancel leaves the path box and any loaded project untouched. On OK the file is
            // checked again before LoadProject is called.
            if (dr == DialogResult.OK)
            {
                // if it existed load the project
                this.txtProjFile.Text = dlgOpen.FileName; ;
                if (System.IO.File.Exists(this.txtProjFile.Text))
                {
                    LoadProject(this.txtProjFile.Text);
                }
            }

            // Refreshes the buttons, because the path text has changed and a project may now be
            // loaded or dirty.
            this.UpdateButtons();
		}

        /// <summary>
        /// Lets the user pick a repository by name and switches to it. This button is enabled only
        /// once a project is loaded, which ChangeRepository needs when it writes the name back to
        /// m_PC.
        /// </summary>
        private void ChangeRepo_Click(object sender, System.EventArgs e)
        {
            RepoPicker Dlg = new RepoPicker();

            DialogResult dr = Dlg.ShowDialog(this);

            if (dr == DialogResult.OK)
            {
                ChangeRepository(Dlg.SelectedRepo);
            }

            // A name that is not found changes nothing, because ChangeRepository ignores names
            // that do not resolve.
            this.UpdateButtons();
        }

        /// <summary>
        /// Asks about unsaved changes before the window closes. Yes saves and keeps the window open
        /// if saving fails, No closes and discards the changes, and Cancel keeps the window open.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The base handler runs first, so Closing subscribers see the event before the save
            // prompt can cancel it.
            base.OnClosing (e);

            if (m_PC != null && m_PC.IsDirty)
            {
                DialogResult dr = MessageBox.Show(this, "Do you want to save changes to this project?",
                    "Save changes?", MessageBoxButtons.YesNoCancel);

                if (dr == DialogResult.Yes)
                {
                    if (!SaveProject())
                        e.Cancel = true;
                }
                else if (dr == DialogResult.Cancel)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Replaces the current project with the file at filename and rebuilds both server lists
        /// and both tables from it, then connects to a repository. Open errors are reported, but
        /// the method goes on to list whatever was loaded.
        /// </summary>
        private void LoadProject(string filename)
        {
            // warn if this project needs to be saved.
            if (m_PC != null && m_PC.IsDirty)
            {
                // Same three-way prompt as OnClosing. Yes followed by a failed save, or Cancel,
                // aborts the load and keeps the current project. No drops the unsaved changes.
                DialogResult dr = MessageBox.Show(this, "Do you want to save changes to this project?",
                    "Save changes?", MessageBoxButtons.YesNoCancel);

                if (dr == DialogResult.Yes)
                {
                    if (!SaveProject())
                        return;
                }
                else if (dr == DialogResult.Cancel)
                    return;
            }

            LogEvent(string.Format("Loading project {0}", filename));

            // Checked only after the save prompt, so an answer of No has already been given even
            // when the new path turns out not to exist.
            if (!System.IO.File.Exists(filename))
            {
                MessageBox.Show(string.Format("Project file \"{0}\" does not exist.", filename), 
                    "File does not exist");
                LogEvent(string.Format("Project file \"{0}\" does not exist.", filename));
                return;
            }

			// First ensure that the old project is disposed of.
			if (m_PC != null) 
			{
				// The old project is disposed here, after the existence check, so a bad path
				// leaves the current project loaded.
				m_PC.Dispose();
				m_PC = null;
			}

            // The tables must be empty before GenerateServerList runs, because it uses
            // Hashtable.Add, which throws on a key left over from the previous project.
            m_htServerCube.Clear();
            m_htServerElement.Clear();
            LbCubeServers.Items.Clear();
            LbServers.Items.Clear();

            try
            {
                // Load is disabled during the work. The finally block re-enables it and then lets
                // UpdateButtons set its state from the path text.
                this.btnLoad.Enabled = false;
                this.Cursor = Cursors.WaitCursor;

                // Reset the project and load it with the new path
                this.m_PC = new ProjectCollection();

                // The options are a static setting, so they are assigned before the open call that
                // may read them.
                ProjectCollection.AppOptions = this.m_Opts;

                // Use Open within a try catch handler, report any errors
                // within the handler, as the project may still be usable
                try
                {
                    LogEvent("Reading project file...");
                    // Failures are caught separately from the outer try. They are logged and
                    // shown, and the project object is kept because it may still be partly usable.
                    this.m_PC.OpenProjectViaAutomation(filename);
                }
                catch (GARRETRA.EG.ProjectElements.ElementException eleEx)
                {
                    LogEvent("Project element exception: " + eleEx.Message);
                    MessageBox.Show(this, eleEx.Message);
                }
                catch (Exception ex)
                {
                    LogEvent("Encountered exception: " + ex.Message);
                    MessageBox.Show(this, ex.Message);
                }

                // if we have a repository name, use it, otherwise use the default.
                if (this.m_PC.Repository.Length > 0)
                {
                    LogEvent("Attempting to use this project's repository: " + this.m_PC.Repository);
                    this.ChangeRepository(this.m_PC.Repository);
                }
                if (!this.bRepositoryConnected)
                {
                    this.ChangeRepository(null);  // this selects the default repository.
                }

                // Both generators fill their tables as they run and return server names in the
                // order each was first met.
                LbServers.Items.AddRange(GenerateServerList());
                LbCubeServers.Items.AddRange(GenerateCubeList());

                // Selecting the first row raises SelectedIndexChanged, which enables the GARRETRA
                // server change button.
                if (this.LbServers.Items.Count > 0)
                {
                    // Selecting the first row raises SelectedIndexChanged, which enables the
                    // GARRETRA server change button.
                    this.LbServers.SelectedIndex = 0;
                }

                // Shows the full path of the loaded file after the base title.
                this.Text = string.Format("{0} - {1}", this.baseTitle, filename);

                // A read-only project stays loaded and listed. Only the reason is shown.
                if (this.m_PC.IsReadOnly)
                {
                    MessageBox.Show(string.Format("Project was opened in read-only mode. {0}",
                        this.m_PC.ReadOnlyReason), "Project is read-only");
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.btnLoad.Enabled = true;
                this.UpdateButtons();
            }
        }

        /// <summary>
        /// Copies the project file to a backup beside it, then saves the project over the original.
        /// Returns true on success. Any exception is logged and shown, and false is returned so
        /// callers can stop closing or loading.
        /// </summary>
        private bool SaveProject()
        {
            try
            {
                System.IO.FileInfo projInfo = new System.IO.FileInfo(this.m_PC.FileName);

                if (projInfo != null)
                {
                    // Strips the last extension from the file name. For example "Sales.v2.egp"
                    // gives "Sales.v2", and the backup becomes "Sales.v2_backup.egp" in the same
                    // folder. A name with no dot makes Substring throw, which the catch reports as
                    // a failed save.
                    string tempName = projInfo.Name.Substring(0, projInfo.Name.LastIndexOf('.'));

                    LogEvent(string.Format("Creating backup file: {0}",
                        string.Format("{0}_backup.egp", tempName)));

                    string destFile = System.IO.Path.Combine(
                        projInfo.DirectoryName, string.Format("{0}_backup.egp", tempName));
                    // The copy is taken from the project's own file on disk (the one Save writes,
                    // not the path in the text box) before Save and overwrites any earlier
                    // backup. If the copy fails, Save is never reached.
                    System.IO.File.Copy(this.m_PC.FileName, destFile, true);

                    // Runs only after the backup copy has succeeded.
                    this.m_PC.Save();
                    LogEvent(string.Format("Project file {0} saved with changes!", projInfo.Name));
                }
                else
                {
                    MessageBox.Show(string.Format("Project file \"{0}\" does not exist.", 
                        this.txtProjFile.Text), "File does not exist");
                    return false;
                }
            }
            catch (Exception e)
            {
                // The log message names the path in the text box, which may differ from the file
                // the project was opened from.
                LogEvent(string.Format("Failed to save {0} with changes! Reason: {1}",
                    this.txtProjFile.Text, e.Message));
                MessageBox.Show(string.Format("Could not save project: {0}", e.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pressing Enter in the path box loads whatever text it holds. LoadProject reports a path
        /// that does not exist. Marking the key handled stops further processing of the key.
        /// </summary>
        private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.LoadProject(this.txtProjFile.Text);
                e.Handled = true;
            }

        }

        private void cmdSave_Click(object sender, System.EventArgs e)
        {
            // The result is ignored here. UpdateButtons leaves Save enabled only if the project is
            // still dirty.
            this.SaveProject();
            this.UpdateButtons();
        }
	
        private void OnProjectName_Changed(object sender, System.EventArgs e)
        {
            // Keeps the Load button enabled only while the path box holds non-blank text.
            this.UpdateButtons();
        }

        /// <summary>
        /// Remaps every element recorded under the selected GARRETRA server name to a name chosen
        /// by the user. Each element type has its own update path. A failure on one element is
        /// logged and the loop moves on. Finally the table entry and the list row are moved to the
        /// new name.
        /// </summary>
        private void cmdRename_Click(object sender, System.EventArgs ea)
        {
            // Nothing happens when no row is selected.
            string oldName = this.LbServers.SelectedItem as string;
            if (oldName != null)
            {
                string newName = oldName; // Start with the old name.

                // The dialog starts from the tree view's last selected name, or from the old name
                // when nothing has been picked in the tree.
                Rename dlg = new Rename(true, selectedSDSServer);  // true for GARRETRA server
                //Set the old server name if no selected server
                if ((this.selectedSDSServer != null) && (this.selectedSDSServer.Length>0)) 
                    dlg.NewName = selectedSDSServer;
                else dlg.NewName = oldName;

                dlg.MessageText = string.Format("Select/enter new server:{0}" +
                    "This will remap all references to \"{1}\" to the server you select.", 
                    System.Environment.NewLine, oldName);

                // Pick the new name
                DialogResult dr = dlg.ShowDialog(this);

                // Cancel, or an empty name, leaves the project and the list untouched.
                if (dr == DialogResult.OK && dlg.NewName.Length > 0)
                {
                    // Comparison ignores case and surrounding spaces. For example "Srv1 " and
                    // "srv1" count as the same, so the change is refused before the cursor is
                    // changed.
                    if (oldName.ToLower().Trim().CompareTo(dlg.NewName.ToLower().Trim())==0)
                    {
                        MessageBox.Show("You must select a different server name to change a server reference.",
                            "Server reference unchanged");
                        return;
                    }
                    // Need to explicitly pump the message queue here, or it freezes the UI.
                    System.Windows.Forms.Application.DoEvents();

                    // The cursor is saved here and restored after the list has been updated.
                    System.Windows.Forms.Cursor curSave = System.Windows.Forms.Cursor.Current;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    LogEvent(string.Format("Changing references from \"{0}\" to \"{1}\"",
                        oldName, dlg.NewName));
                    newName = dlg.NewName;

                    // This is null when the old name has no table entry. Then only the table key
                    // and the list row are renamed.
                    ArrayList affectedElements = this.m_htServerElement[oldName] as ArrayList;
                    if (affectedElements != null)
                    {
                        foreach (Element element in affectedElements)
                        {
                            // For a data element, its active data source is parsed as an open
                            // name. A server-namespace name with a server is rebuilt for the new
                            // server and swapped in as a new Data object.
                            if (element.Type == ElementType.eData)
                            {
                                Data data = element as Data;
                                if (data != null)
                                {
                                    try
                                    {
                                        string strOpenName = data.ActiveDataSource;

                                        EGAOpenName openName = new EGAOpenName(strOpenName);
                                        if (openName.Namespace == OpenName.eNamespace.GARRETRA_SERVER_NAMESPACE)
                                        {
                                            if (openName.ServerName != null && openName.ServerName.Length > 0)
                                            {
                                                // Only the server part is replaced. The library and
                                                // table parts parsed from the old name are kept when
                                                // the name is rebuilt.
                                                openName.Server = newName;

                                                LogEvent(string.Format("\tChanging \"{0}\"", element.Label));

                                                string strOpenNameForNewServer = openName.ConstructOpenName();

                                                if (strOpenNameForNewServer != null && strOpenNameForNewServer.Length > 0)
                                                {
                                                    // A new Data element is built from the rebuilt name.
                                                    // ChangeDataPath then puts it in place of the old
                                                    // one inside the old element's container.
                                                    GARRETRA.EG.ProjectElements.Data d = new Data(element.Label, new GARRETRA.EG.SDS.Model.OpenName(strOpenNameForNewServer));

                                                    // The table name is copied onto the new element's
                                                    // data model separately from the open name.
                                                    if (openName.TableName != null && openName.TableName.Length > 0)
                                                    {
                                                        ((GARRETRA.EG.DataAccess.DmBridgeToCom.DmBridge)d.DataModel).TableName = openName.TableName;
                                                    }

                                                    m_PC.ChangeDataPath(data, d
                                                        , data.Container, false);
                                                }
                                                else
                                                {
                                                    // An empty rebuilt name is logged as a failure to
                                                    // connect to the new server, and the old element is
                                                    // left in place.
                                                    LogEvent(string.Format(
                                                        "Error changing \"{0}\"{1}Unable to connect to server {2}",
                                                        element.Label,
                                                        System.Environment.NewLine,
                                                        newName));
                                                }
                                            }
                                        }
                                        else if (strOpenName.StartsWith("$$"))
                                        {
                                            data.Server = newName;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        LogEvent(string.Format("Exception with {0}: {1}",
                                            element.Label, e.Message));
                                    }
                                }
                            }
                            else if (element.Type == ElementType.eSubmitableQuery)
                            {
                                SubmitableElement se = element as SubmitableElement;
                                if (se != null)
                                {
                                    // Submittable elements take three paths: queries are switched
                                    // with SetServerDisconnected, code tasks compare and relink,
                                    // and every other task simply has its Server set.
                                    if (se.TypeOfTask == TaskType.eTaskTypeQuery)
                                    {
                                        Query query = element as Query;
                                        try
                                        {
                                            LogEvent(string.Format("\tChanging \"{0}\"", element.Label));
                                            query.SetServerDisconnected(newName);
                                        }
                                        catch (Exception e)
                                        {
                                            // Joins the exception's message with all its inner
                                            // messages. For example, outer "A" with inner "B" logs
                                            // "A : B".
                                            string strError = string.Empty;
                                            Exception ie = e;

                                            while (ie != null)
                                            {
                                                strError += ie.Message;
                                                ie = ie.InnerException;
                                                if (ie != null)
                                                    strError += " : ";
                                            }

                                            LogEvent(string.Format("Exception with {0}: {1}",
                                                element.Label, strError));
                                        }
                                    }
                                    else if (se.TypeOfTask == TaskType.eTaskTypeCode)
                                    {
                                        try
                                        {
                                            LogEvent(string.Format("\tChanging \"{0}\"", element.Label));
                                            // The task's server is replaced only when it equals
                                            // the old name, ignoring case under the invariant
                                            // culture.
                                            if (string.Compare(
                                                se.Server, 
                                                oldName, 
                                                true,
                                                System.Globalization.CultureInfo.InvariantCulture)==0)
                                            {
                                                se.Server = newName;
                                            }
                                            GARRETRA.EG.ProjectElements.CodeTask codetask = se as GARRETRA.EG.ProjectElements.CodeTask;
                                            // A code task that links a non-embedded file in the
                                            // server namespace is relinked only when the file's
                                            // server matches the old name. Embedded code is left
                                            // alone.
                                            if (!codetask.Embedded &&
                                                GARRETRA.EG.Utilities.OpenName.GetNamespace(codetask.FilePath) ==
                                                GARRETRA.EG.Utilities.OpenName.eNamespace.GARRETRA_SERVER_NAMESPACE)
                                            {
                                                EGAOpenName cto = new EGAOpenName(codetask.FilePath);
                                                if (string.Compare(cto.ServerName, oldName, 
                                                    true, System.Globalization.CultureInfo.InvariantCulture)==0)
                                                {
                                                    cto.Server = newName;
                                                    string on = cto.ConstructOpenName();
                                                    codetask.ChangeLink(on);
                                                }
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            string strError = string.Empty;
                                            Exception ie = e;

                                            while (ie != null)
                                            {
                                                strError += ie.Message;
                                                ie = ie.InnerException;
                                                if (ie != null)
                                                    strError += " : ";
                                            }

                                            LogEvent(string.Format("Exception with {0}: {1}",
                                                element.Label, strError));
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            LogEvent(string.Format("\tChanging \"{0}\"", element.Label));
                                            // Other task types get the new server name without
                                            // checking their current one.
                                            se.Server = newName;
                                        }
                                        catch (Exception e)
                                        {
                                            string strError = string.Empty;
                                            Exception ie = e;

                                            while (ie != null)
                                            {
                                                strError += ie.Message;
                                                ie = ie.InnerException;
                                                if (ie != null)
                                                    strError += " : ";
                                            }

                                            LogEvent(string.Format("Exception with {0}: {1}",
                                                element.Label, strError));
                                        }
                                    }
                                }
                            }
                            else if (element is ExternalFile)
                            {
                                try
                                {
                                    LogEvent(string.Format("\tChanging \"{0}\"", element.Label));
                                    ExternalFile ef = element as ExternalFile;
                                    if (!ef.Embedded &&
                                        GARRETRA.EG.Utilities.OpenName.GetNamespace(ef.FilePath) ==
                                        GARRETRA.EG.Utilities.OpenName.eNamespace.GARRETRA_SERVER_NAMESPACE)
                                    {
                                        EGAOpenName efo = new EGAOpenName(ef.FilePath);
                                        efo.Server = newName;
                                        string on = efo.ConstructOpenName();
                                        ef.ChangeLink(on);
                                    }
                                }
                                catch (Exception e)
                                {
                                    string strError = string.Empty;
                                    Exception ie = e;

                                    while (ie != null)
                                    {
                                        strError += ie.Message;
                                        ie = ie.InnerException;
                                        if (ie != null)
                                            strError += " : ";
                                    }

                                    LogEvent(string.Format("Exception with {0}: {1}",
                                        element.Label, strError));
                                }
                            }
                        }
                    }

                    // The selected row is replaced in place by the new name. If the new name is
                    // already a row, the old row is only removed, and these elements join the new
                    // name's table entry. Hashtable keys compare case-sensitively, unlike the name
                    // check above.
                    int lastPos = this.LbServers.SelectedIndex;

                    this.m_htServerElement.Remove(oldName);
                    this.LbServers.Items.RemoveAt(lastPos);

                    // If the new name already has its own entry, the moved elements are appended
                    // to it. In that case the old row stays removed and no row is added.
                    if (!this.m_htServerElement.ContainsKey(newName))
                    {
                        this.m_htServerElement.Add(newName, affectedElements);

                        this.LbServers.Items.Insert(lastPos, newName);
                        this.LbServers.SelectedIndex = lastPos;
                    }
                    else if (affectedElements != null)
                    {
                        ((ArrayList)this.m_htServerElement[newName]).AddRange(affectedElements);
                    }
                    // The project may now be dirty, which enables Save.
                    this.UpdateButtons();
                    System.Windows.Forms.Cursor.Current = curSave;
                }
            }
        }

        /// <summary>
        /// Enables the OLAP change button only while exactly one cube server row is selected.
        /// </summary>
        private void OnSelectedCubeServerChanged(object sender, System.EventArgs e)
        {
            if (this.LbCubeServers.SelectedItems.Count == 1)
            {
                this.cmdChangeCubeServer.Enabled = true;
            }
            else
            {
		        this.cmdChangeCubeServer.Enabled = false;
            }
        }

        /// <summary>
        /// Renames the server inside the open name of every Cube recorded under the selected OLAP
        /// server. Unlike the GARRETRA rename, there is no same-name check and no per-element error
        /// handling.
        /// </summary>
        private void cmdChangeCubeServer_Click(object sender, System.EventArgs e)
        {
            string oldName = this.LbCubeServers.SelectedItem as string;
            if (oldName != null)
            {
                string newName = oldName; // Start with the old name.

                // The dialog starts from the old name, and no tree selection is used for OLAP
                // servers.
                Rename dlg = new Rename(false);
                dlg.NewName = oldName;
                dlg.MessageText = string.Format("Enter new server:{0}" +
                    "This will remap all references to \"{1}\" to the server you select.", 
                    System.Environment.NewLine, oldName);

                // Pick the new name 
                DialogResult dr = dlg.ShowDialog(this);

                if (dr == DialogResult.OK && dlg.NewName.Length > 0)
                {
                    // Need to explicitly pump the message queue here, or it freezes the UI.
                    System.Windows.Forms.Application.DoEvents();

                    System.Windows.Forms.Cursor curSave = System.Windows.Forms.Cursor.Current;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    LogEvent(string.Format("Changing references from \"{0}\" to \"{1}\"",
                        oldName, dlg.NewName));
                    newName = dlg.NewName;

                    ArrayList affectedElements = this.m_htServerCube[oldName] as ArrayList;
                    if (affectedElements != null)
                    {
                        foreach (GARRETRA.EG.ProjectElements.Cube ele in affectedElements)
                        {
                            // Each cube's open name is parsed, given the new server, and written
                            // back in cube form through GetCubeOpenName.
                            EGAOpenName openName = new EGAOpenName(ele.OpenName.ToString());

                            LogEvent(string.Format("\tChanging \"{0}\"", ele.Label));
                            openName.Server = newName;
                            ele.OpenName = openName.GetCubeOpenName();
                        }
                    }

                    // Same row replacement as for GARRETRA servers: the row keeps its position, and a
                    // name already listed keeps its own row.
                    int lastPos = this.LbCubeServers.SelectedIndex;
                    this.m_htServerCube.Remove(oldName);
                    this.LbCubeServers.Items.RemoveAt(lastPos);

                    if (!this.m_htServerCube.ContainsKey(newName))
                    {
                        this.m_htServerCube.Add(newName, affectedElements);

                        this.LbCubeServers.Items.Insert(lastPos, newName);
                        this.LbCubeServers.SelectedIndex = lastPos;
                    }
                    else if (affectedElements != null)
                    {
                        ((ArrayList)this.m_htServerCube[newName]).AddRange(affectedElements);
                    }

                    this.UpdateButtons();
                    System.Windows.Forms.Cursor.Current = curSave;
                }
            }
        }

        /// <summary>
        /// Groups every Cube element by its Server property into m_htServerCube and returns the
        /// distinct names in first-seen order. For example, cubes A on "s1", B on "s2" and C on
        /// "s1" give ["s1","s2"], with "s1" mapped to [A, C]. StringCollection.Contains is
        /// case-sensitive, so "S1" and "s1" become separate rows.
        /// </summary>
        private string[] GenerateCubeList()
        {
            string [] ret = null;

            StringCollection servers = new StringCollection();
            ArrayList cubeElements = this.m_PC.GetAllElementsOfType(
                GARRETRA.EG.ProjectElements.ElementType.eCube);
            foreach (GARRETRA.EG.ProjectElements.Cube ele in cubeElements)
            {
                string serv = ele.Server;
                if (!servers.Contains(serv))
                {
                    servers.Add(serv);
                    ArrayList elements = new ArrayList();
                    elements.Add(ele);
                    this.m_htServerCube.Add(serv, elements);
                }
                else
                {
                    ArrayList oldList = this.m_htServerCube[serv] as ArrayList;
                    if (oldList != null)
                    {
                        oldList.Add(ele);
                    }
                }
            }

            ret = new string[servers.Count];
            servers.CopyTo(ret, 0);

            return ret;
        }

        // Generate a list of all the servers in this project, and stick all elements that
        // point off somewhere into a hashtable, with the server name as the key.
        private string[] GenerateServerList()
        {
            // add all the data downloads 
            string [] ret = null;

            // Holds the distinct names in first-seen order, and its Contains check decides whether
            // a new table entry is created. The check is case-sensitive.
            StringCollection servers = new StringCollection();
            ArrayList shortcuts = this.m_PC.GetAllElementsOfType(
                GARRETRA.EG.ProjectElements.ElementType.eShortCutToData);

            LogEvent("Analyzing data in project");
            // Shortcuts are recorded by the element they reference, and each referenced element is
            // added under a server only once. An empty server name, meaning a local file, becomes
            // a row like any other.
            foreach (ShortCutToData shortcut in shortcuts)
            {
                LogEvent(string.Format("\tfound {0}", shortcut.Label));
                string serv = shortcut.Server;  // this will never be null for datasets - an empty string means a local file.
                if (!servers.Contains(serv))
                {
                    servers.Add(serv);
                    ArrayList elements = new ArrayList();
                    elements.Add(shortcut.ReferenceElement);
                    this.m_htServerElement.Add(serv, elements);
                }
                else
                {
                    ArrayList oldList = this.m_htServerElement[serv] as ArrayList;
                    if (oldList != null && !oldList.Contains(shortcut.ReferenceElement))
                    {
                        oldList.Add(shortcut.ReferenceElement);
                    }
                }
            }

            // do the same for runs 
            {
                ArrayList outp = this.m_PC.GetAllElementsOfType(
                    GARRETRA.EG.ProjectElements.ElementType.eOutputData);
                // Output runs are recorded by their DataSet. A null server falls to the else
                // branch, where the Hashtable lookup with a null key throws, and the empty catch
                // skips that run.
                foreach (OutputData oDataRun in outp)
                {
                    LogEvent(string.Format("\tfound {0}", oDataRun.Label));
                    string serv = null;
                    try
                    {
                        serv = oDataRun.DataSet.Server;
                        if (serv != null && !servers.Contains(serv))
                        {
                            servers.Add(serv);
                            ArrayList elements = new ArrayList();
                            elements.Add(oDataRun.DataSet);
                            this.m_htServerElement.Add(serv, elements);
                        }
                        else
                        {
                            ArrayList oldList = m_htServerElement[serv] as ArrayList;
                            if (oldList != null && !oldList.Contains(oDataRun.DataSet))
                            {
                                oldList.Add(oDataRun.DataSet);
                            }
                        }
                    }
                    catch 
                    {
                    }
                }
            }

            // Now do tasks
            {
                ArrayList tasks = this.m_PC.GetAllElementsOfType(ElementType.eSubmitableQuery);

                LogEvent("Analyzing tasks in project");
                // Tasks that have a server are recorded under it. Unlike shortcuts and runs, a
                // task is not checked for an earlier entry in the same list.
                foreach (SubmitableElement se in tasks)
                {
                    LogEvent(string.Format("\tfound {0}", se.Label));
                    try
                    {
                        string serv = se.Server;
                        // if the task wasn't run, it won't have a server
                        if (serv == null || serv.Length == 0)
                        {
                            continue;
                        }
                        if (!servers.Contains(serv))
                        {
                            servers.Add(serv);
                            ArrayList elements = new ArrayList();
                            elements.Add(se);
                            this.m_htServerElement.Add(serv, elements);
                        }
                        else
                        {
                            ArrayList oldList = this.m_htServerElement[serv] as ArrayList;
                            if (oldList != null)
                            {
                                oldList.Add(se);
                            }
                        }
                        // A code task that links a non-embedded server-namespace file on a
                        // different server is also recorded under that file's server. The task
                        // then appears under both names, so renaming either one reaches it.
                        if (
                            se.TypeOfTask == TaskType.eTaskTypeCode)
                        {
                            GARRETRA.EG.ProjectElements.CodeTask ct = (GARRETRA.EG.ProjectElements.CodeTask)se;
                            if (!ct.Embedded &&
                                GARRETRA.EG.Utilities.OpenName.GetNamespace(ct.FilePath) ==
                                GARRETRA.EG.Utilities.OpenName.eNamespace.GARRETRA_SERVER_NAMESPACE)
                            {
                                GARRETRA.EG.SDS.Model.OpenName oc = new GARRETRA.EG.SDS.Model.OpenName(ct.FilePath);
                                string ctserver = oc.ServerName;
                                // Uses string inequality, which is ordinal, so names that differ
                                // only by case count as different servers.
                                if (ctserver != serv)
                                {
                                    if (!servers.Contains(ctserver))
                                    {
                                        servers.Add(ctserver);
                                        ArrayList elements = new ArrayList();
                                        elements.Add(ct);
                                        this.m_htServerElement.Add(ctserver, elements);
                                    }
                                    else
                                    {
                                        ArrayList oldList = this.m_htServerElement[ctserver] as ArrayList;
                                        if (oldList != null)
                                        {
                                            oldList.Add(ct);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch 
                    {
                    }
                }

                // We also want to grab the External file paths.
                {
                    ArrayList externalFiles = this.m_PC.GetAllElementsOfType(
                        GARRETRA.EG.ProjectElements.ElementType.eExFile);

                    LogEvent("Analyzing Files in project");
                    // Only non-embedded files whose path is in the server namespace are recorded,
                    // grouped by the server parsed from the path. Parse failures are skipped
                    // silently.
                    foreach (ExternalFile extf in externalFiles)
                    {
                        try
                        {
                            if (!extf.Embedded &&
                                GARRETRA.EG.Utilities.OpenName.GetNamespace(extf.FilePath) ==
                                GARRETRA.EG.Utilities.OpenName.eNamespace.GARRETRA_SERVER_NAMESPACE
                                )
                            {
                                GARRETRA.EG.SDS.Model.OpenName openName = new GARRETRA.EG.SDS.Model.OpenName(extf.FilePath);
                                string svname = openName.ServerName;
                                if (!servers.Contains(svname))
                                {
                                    servers.Add(svname);
                                    ArrayList elements = new ArrayList();
                                    elements.Add(extf);
                                    this.m_htServerElement.Add(svname, elements);
                                }
                                else
                                {
                                    ArrayList oldList = this.m_htServerElement[svname] as ArrayList;
                                    if (oldList != null)
                                    {
                                        oldList.Add(extf);
                                    }
                                }
                            }
                        }
                        catch 
                        {
                        }
                    }

                    // The result is built after all four passes, so a name found only through a
                    // code task's file or an external file still gets a row.
                    ret = new string[servers.Count];
                    servers.CopyTo(ret, 0);

                    return ret;
                }
            }
        }

        /// <summary>
        /// Recalculates Load, Change repository and Save from the path text and the project state.
        /// The two rename buttons are not touched here; the list selection handlers manage them.
        /// </summary>
        private void UpdateButtons() 
        {
            // A path of only spaces counts as empty.
            this.btnLoad.Enabled = this.txtProjFile.Text.Trim().Length > 0;
            
            // check if project is dirty and save button should be enabled.
            if (this.m_PC == null)
            {
                this.cmdChangeRepo.Enabled = false;
                this.cmdSave.Enabled = false;
            }
            else
            {
                this.cmdChangeRepo.Enabled = true;
                // Save follows the project's dirty flag, so it turns off again after a successful
                // save.
                if (this.m_PC.IsDirty)
                {
                    this.cmdSave.Enabled = true;
                }
                else
                {
                    this.cmdSave.Enabled = false;
                }
            }
        }

        //
        // Change the active repository
        //
        private void ChangeRepository(string newRepo)
        {
            try
            {
                // if newRepo is null, use the active server repository.
                if (newRepo == null)
                {
                    // Resolves the repository currently mapped for the Server type and uses its
                    // name.
                    newRepo = this.iMM.GetActiveRepository(
                        this.iMM.GetObjectMapEntry(typeof(GARRETRA.EG.SDS.Model.Server))).Name;
                }

                this.Cursor = Cursors.WaitCursor;

                // The tree view is created on the first call only. Later calls reuse it and
                // redisplay its contents.
                if (this.m_View == null)
                {
                    this.lblLoadProjectToSee.Visible = false;
                    this.PanelForSDSServerView.BorderStyle = BorderStyle.None;

                    this.m_View = new GARRETRA.EG.SDS.Views.TreeView();
                    this.m_View.Dock = DockStyle.Fill;
                    this.PanelForSDSServerView.Controls.Add(this.m_View);

                    this.m_View.SelectionChanged +=
    new GARRETRA.EG.SDS.Views.ViewEventHandler(this.m_View_SelectionChanged);

                }

                // Looks the name up in the current broker's repository list. A missing name gives
                // null, and the rest of the switch is skipped.
                GARRETRA.EG.SDS.Metadata.IRepository rep =
                    this.broker.MetadataManager.Repositories[newRepo] as
                    GARRETRA.EG.SDS.Metadata.IRepository;

                if (rep != null)
                {
                    this.iMM.SetActiveRepository(rep);
                    // Both the Server and Library types are mapped to the chosen repository's
                    // type.
                    this.iMM.SetObjectMapEntry(typeof(GARRETRA.EG.SDS.Model.Server), rep.Type);
                    this.iMM.SetObjectMapEntry(typeof(GARRETRA.EG.SDS.Model.Library), rep.Type);

                    // Records the repository name on the loaded project, so a later save stores it
                    // and the next LoadProject tries it first.
                    this.m_PC.Repository = newRepo;

                    this.lblRepServers.Text = 
                        string.Format("Servers defined in {0}:", newRepo);

                    // A new broker is created after the switch, and the view is filled from its
                    // root servers.
                    this.broker = new GARRETRA.EG.SDS.Model.Broker();
                    this.m_View.Display(this.broker.Root.Servers);
                    // Set only on success, which is what lets LoadProject skip its fallback to the
                    // default repository.
                    this.bRepositoryConnected = true;
                }
            }
            catch 
            {
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void OnSelectedServerChanged(object sender, System.EventArgs e)
        {
            // Enables the GARRETRA rename button only while exactly one server row is selected.
            if (this.LbServers.SelectedItems.Count == 1)
            {
                this.cmdRename.Enabled = true;
            }
            else
            {
                this.cmdRename.Enabled = false;
            }
        }

        /// <summary>
        /// Records the name of the topmost ancestor of the selected tree node, found by following
        /// Parent until IsRootObject is true. Selecting a child node gives the same name as
        /// selecting its root. A null selection keeps the previous name.
        /// </summary>
        private void m_View_SelectionChanged(object sender, GARRETRA.EG.SDS.Views.ViewEventArgs e)
        {
            if (e.SDSObject != null)
            {
                //Traverse up to root logical parent.
                GARRETRA.EG.SDS.Model.Base curObject = e.SDSObject; 
                while (!curObject.IsRootObject)
                {
                    curObject = curObject.Parent;
                }
                
                this.selectedSDSServer = curObject.Name;
            }
        }

        private void btnLoad_Click(object sender, System.EventArgs e)
        {
            // Loads whatever path is in the text box. LoadProject checks that it exists.
            this.LoadProject(this.txtProjFile.Text);
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            // Closing raises OnClosing, which asks to save a dirty project and can cancel the
            // exit.
            this.Close();
        }

        /// <summary>
        /// Passes the event args and MarshaledAppDomainUEHandler to a DialogRunner and calls
        /// RunOnAnStaThread, because this event can be raised on any thread.
        /// </summary>
        private static void CurrentDomain_UnhandledException(
            object sender, UnhandledExceptionEventArgs args)
        {
            // get the exception object.
            Exception ex = (Exception)args.ExceptionObject;

            DialogRunner resultProcessor = new DialogRunner(args,
                new WaitCallback(MarshaledAppDomainUEHandler));
            resultProcessor.RunOnAnStaThread();
        }

        /// <summary>
        /// Shows a fixed error summary with the exception's type and message as the details. For
        /// example, an InvalidOperationException yields "System.InvalidOperationException", two
        /// newlines, then its message.
        /// </summary>
        private static void MarshaledAppDomainUEHandler(object state)
        {
            UnhandledExceptionEventArgs args = state as UnhandledExceptionEventArgs;

            Exception ex = null;

            if (args != null)
            {
                ex = (Exception)args.ExceptionObject;
            }

            string errMsgTitle = "Application Error";
            string errMsgText = "The Project Adjuster has encountered an unexpected error; " +
                                "click Show Details for more information.";

            // These stay empty when no exception is found in the args, so the dialog still opens
            // with blank details.
            string errorType = string.Empty;
            string errorData = string.Empty;

            if (ex != null)
            {
                errorType = ex.GetType().ToString();
                errorData = ex.Message;
            }

            UtilErrorDialog Dlg = new UtilErrorDialog(
                            errMsgTitle,
                            errMsgText,
                            string.Format("{0}\n\n{1}",
                            errorType,
                            errorData),
                            0,
                            true,
                            false, ex,
                            EExceptionType.eExceptionTypeDialog);

            // The owner is whichever form is active at that moment, and the dialog is centred on
            // it.
            Dlg.StartPosition = FormStartPosition.CenterParent;
            Dlg.ShowDialog(Form.ActiveForm);
        }
	}
}
