/*
 * Builds a task panel of checkboxes, checked group boxes and dataset selectors, then binds each
 * one to a named entry of a property group or to a dataset of the task model. The constructor lays
 * out the controls from localized resources and sets the title. Later, UpdateControlProperties
 * reads the Property group and Model.State to connect every control. Property must be assigned
 * before that call, because it is dereferenced with no null check.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GARRETRA.EG.AddIns;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.GeneralizedLinearModels
{
	public class PredictionsPanel : TaskPanel
	{
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup additionalStatsCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckedGroupBox predictAdditionalDataCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel additionalDataToPredictCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox predictOriginalSampleCtl;
		private GARRETRA.EG.Controls.GARRETRAGroupBox garretraGroupBox1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel predictionsOutputDataCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox saveDiagnosticStatsCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox savePredictionsCtl;
		private System.Windows.Forms.GroupBox groupBox1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox showPredictionsCtl;

		/// <summary>
		/// Backing store for Property. It starts null and is read only through Property in
		/// UpdateControlProperties.
		/// </summary>
		private PropertyGroup _property = null;
		
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent assigns Title from the "$this.Title" resource, so setting Title
		/// afterwards makes the TaskString value the one that stays.
		/// </summary>
		public PredictionsPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Initialize Panel Title
			Title = TaskString( "PredictionsPanel.Title" );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PredictionsPanel));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.predictAdditionalDataCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckedGroupBox();
			this.additionalDataToPredictCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel();
			this.predictOriginalSampleCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.garretraGroupBox1 = new GARRETRA.EG.Controls.GARRETRAGroupBox();
			this.predictionsOutputDataCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel();
			this.saveDiagnosticStatsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.savePredictionsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.additionalStatsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this.showPredictionsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.groupBox1.SuspendLayout();
			this.predictAdditionalDataCtl.SuspendLayout();
			this.garretraGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = resources.GetString("groupBox1.AccessibleDescription");
			this.groupBox1.AccessibleName = resources.GetString("groupBox1.AccessibleName");
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
			this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.predictAdditionalDataCtl,
																					this.predictOriginalSampleCtl});
			this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
			this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
			this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
			this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
			this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
			this.groupBox1.Size = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
			this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = resources.GetString("groupBox1.Text");
			this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));
			// 
			// predictAdditionalDataCtl
			// 
			this.predictAdditionalDataCtl.AccessibleDescription = resources.GetString("predictAdditionalDataCtl.AccessibleDescription");
			this.predictAdditionalDataCtl.AccessibleName = resources.GetString("predictAdditionalDataCtl.AccessibleName");
			this.predictAdditionalDataCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("predictAdditionalDataCtl.Anchor")));
			this.predictAdditionalDataCtl.AutoEnableDisable = false;
			this.predictAdditionalDataCtl.AutoScroll = ((bool)(resources.GetObject("predictAdditionalDataCtl.AutoScroll")));
			this.predictAdditionalDataCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("predictAdditionalDataCtl.AutoScrollMargin")));
			this.predictAdditionalDataCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("predictAdditionalDataCtl.AutoScrollMinSize")));
			this.predictAdditionalDataCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("predictAdditionalDataCtl.BackgroundImage")));
			this.predictAdditionalDataCtl.Checked = true;
			this.predictAdditionalDataCtl.Controls.AddRange(new System.Windows.Forms.Control[] {
																								   this.additionalDataToPredictCtl});
			this.predictAdditionalDataCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("predictAdditionalDataCtl.Dock")));
			this.predictAdditionalDataCtl.Enabled = ((bool)(resources.GetObject("predictAdditionalDataCtl.Enabled")));
			this.predictAdditionalDataCtl.Font = ((System.Drawing.Font)(resources.GetObject("predictAdditionalDataCtl.Font")));
			this.predictAdditionalDataCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("predictAdditionalDataCtl.ImeMode")));
			this.predictAdditionalDataCtl.Location = ((System.Drawing.Point)(resources.GetObject("predictAdditionalDataCtl.Location")));
			this.predictAdditionalDataCtl.Name = "predictAdditionalDataCtl";
			this.predictAdditionalDataCtl.Property = null;
			this.predictAdditionalDataCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("predictAdditionalDataCtl.RightToLeft")));
			this.predictAdditionalDataCtl.Size = ((System.Drawing.Size)(resources.GetObject("predictAdditionalDataCtl.Size")));
			this.predictAdditionalDataCtl.TabIndex = ((int)(resources.GetObject("predictAdditionalDataCtl.TabIndex")));
			this.predictAdditionalDataCtl.Text = resources.GetString("predictAdditionalDataCtl.Text");
			this.predictAdditionalDataCtl.Visible = ((bool)(resources.GetObject("predictAdditionalDataCtl.Visible")));
			// 
			// additionalDataToPredictCtl
			// 
			this.additionalDataToPredictCtl.AccessibleDescription = resources.GetString("additionalDataToPredictCtl.AccessibleDescription");
			this.additionalDataToPredictCtl.AccessibleName = resources.GetString("additionalDataToPredictCtl.AccessibleName");
			this.additionalDataToPredictCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("additionalDataToPredictCtl.Anchor")));
			this.additionalDataToPredictCtl.AutoScroll = ((bool)(resources.GetObject("additionalDataToPredictCtl.AutoScroll")));
			this.additionalDataToPredictCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("additionalDataToPredictCtl.AutoScrollMargin")));
			this.additionalDataToPredictCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("additionalDataToPredictCtl.AutoScrollMinSize")));
			this.additionalDataToPredictCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("additionalDataToPredictCtl.BackgroundImage")));
			this.additionalDataToPredictCtl.BrowseButtonText = resources.GetString("additionalDataToPredictCtl.BrowseButtonText");
			this.additionalDataToPredictCtl.BrowseButtonTooltipText = resources.GetString("additionalDataToPredictCtl.BrowseButtonTooltipText");
			this.additionalDataToPredictCtl.Consumer = null;
			this.additionalDataToPredictCtl.Cookie = "";
			this.additionalDataToPredictCtl.Dataset = null;
			this.additionalDataToPredictCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("additionalDataToPredictCtl.Dock")));
			this.additionalDataToPredictCtl.Enabled = ((bool)(resources.GetObject("additionalDataToPredictCtl.Enabled")));
			this.additionalDataToPredictCtl.Font = ((System.Drawing.Font)(resources.GetObject("additionalDataToPredictCtl.Font")));
			this.additionalDataToPredictCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("additionalDataToPredictCtl.ImeMode")));
			this.additionalDataToPredictCtl.Location = ((System.Drawing.Point)(resources.GetObject("additionalDataToPredictCtl.Location")));
			this.additionalDataToPredictCtl.Name = "additionalDataToPredictCtl";
			this.additionalDataToPredictCtl.Output = false;
			this.additionalDataToPredictCtl.OutputMember = "";
			this.additionalDataToPredictCtl.Property = null;
			this.additionalDataToPredictCtl.ResetButtonText = resources.GetString("additionalDataToPredictCtl.ResetButtonText");
			this.additionalDataToPredictCtl.ResetButtonTooltipText = resources.GetString("additionalDataToPredictCtl.ResetButtonTooltipText");
			this.additionalDataToPredictCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("additionalDataToPredictCtl.RightToLeft")));
			this.additionalDataToPredictCtl.Server = "";
			this.additionalDataToPredictCtl.Size = ((System.Drawing.Size)(resources.GetObject("additionalDataToPredictCtl.Size")));
			this.additionalDataToPredictCtl.TabIndex = ((int)(resources.GetObject("additionalDataToPredictCtl.TabIndex")));
			this.additionalDataToPredictCtl.Visible = ((bool)(resources.GetObject("additionalDataToPredictCtl.Visible")));
			// 
			// predictOriginalSampleCtl
			// 
			this.predictOriginalSampleCtl.AccessibleDescription = resources.GetString("predictOriginalSampleCtl.AccessibleDescription");
			this.predictOriginalSampleCtl.AccessibleName = resources.GetString("predictOriginalSampleCtl.AccessibleName");
			this.predictOriginalSampleCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("predictOriginalSampleCtl.Anchor")));
			this.predictOriginalSampleCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("predictOriginalSampleCtl.Appearance")));
			this.predictOriginalSampleCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("predictOriginalSampleCtl.BackgroundImage")));
			this.predictOriginalSampleCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("predictOriginalSampleCtl.CheckAlign")));
			this.predictOriginalSampleCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("predictOriginalSampleCtl.Dock")));
			this.predictOriginalSampleCtl.Enabled = ((bool)(resources.GetObject("predictOriginalSampleCtl.Enabled")));
			this.predictOriginalSampleCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("predictOriginalSampleCtl.FlatStyle")));
			this.predictOriginalSampleCtl.Font = ((System.Drawing.Font)(resources.GetObject("predictOriginalSampleCtl.Font")));
			this.predictOriginalSampleCtl.Image = ((System.Drawing.Image)(resources.GetObject("predictOriginalSampleCtl.Image")));
			this.predictOriginalSampleCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("predictOriginalSampleCtl.ImageAlign")));
			this.predictOriginalSampleCtl.ImageIndex = ((int)(resources.GetObject("predictOriginalSampleCtl.ImageIndex")));
			this.predictOriginalSampleCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("predictOriginalSampleCtl.ImeMode")));
			this.predictOriginalSampleCtl.Location = ((System.Drawing.Point)(resources.GetObject("predictOriginalSampleCtl.Location")));
			this.predictOriginalSampleCtl.Name = "predictOriginalSampleCtl";
			this.predictOriginalSampleCtl.Property = null;
			this.predictOriginalSampleCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("predictOriginalSampleCtl.RightToLeft")));
			this.predictOriginalSampleCtl.Size = ((System.Drawing.Size)(resources.GetObject("predictOriginalSampleCtl.Size")));
			this.predictOriginalSampleCtl.TabIndex = ((int)(resources.GetObject("predictOriginalSampleCtl.TabIndex")));
			this.predictOriginalSampleCtl.Text = resources.GetString("predictOriginalSampleCtl.Text");
			this.predictOriginalSampleCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("predictOriginalSampleCtl.TextAlign")));
			this.predictOriginalSampleCtl.ThemesEnabled = true;
			this.predictOriginalSampleCtl.Visible = ((bool)(resources.GetObject("predictOriginalSampleCtl.Visible")));
			// 
			// garretraGroupBox1
			// 
			this.garretraGroupBox1.AccessibleDescription = resources.GetString("garretraGroupBox1.AccessibleDescription");
			this.garretraGroupBox1.AccessibleName = resources.GetString("garretraGroupBox1.AccessibleName");
			this.garretraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("garretraGroupBox1.Anchor")));
			this.garretraGroupBox1.AutoScroll = ((bool)(resources.GetObject("garretraGroupBox1.AutoScroll")));
			this.garretraGroupBox1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("garretraGroupBox1.AutoScrollMargin")));
			this.garretraGroupBox1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("garretraGroupBox1.AutoScrollMinSize")));
			this.garretraGroupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("garretraGroupBox1.BackgroundImage")));
			this.garretraGroupBox1.Checked = true;
			this.garretraGroupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.predictionsOutputDataCtl,
																					   this.saveDiagnosticStatsCtl,
																					   this.savePredictionsCtl});
			this.garretraGroupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("garretraGroupBox1.Dock")));
			this.garretraGroupBox1.Enabled = ((bool)(resources.GetObject("garretraGroupBox1.Enabled")));
			this.garretraGroupBox1.Font = ((System.Drawing.Font)(resources.GetObject("garretraGroupBox1.Font")));
			this.garretraGroupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("garretraGroupBox1.ImeMode")));
			this.garretraGroupBox1.Location = ((System.Drawing.Point)(resources.GetObject("garretraGroupBox1.Location")));
			this.garretraGroupBox1.Name = "garretraGroupBox1";
			this.garretraGroupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("garretraGroupBox1.RightToLeft")));
			this.garretraGroupBox1.Size = ((System.Drawing.Size)(resources.GetObject("garretraGroupBox1.Size")));
			this.garretraGroupBox1.TabIndex = ((int)(resources.GetObject("garretraGroupBox1.TabIndex")));
			this.garretraGroupBox1.Text = resources.GetString("garretraGroupBox1.Text");
			this.garretraGroupBox1.Visible = ((bool)(resources.GetObject("garretraGroupBox1.Visible")));
			// 
			// predictionsOutputDataCtl
			// 
			this.predictionsOutputDataCtl.AccessibleDescription = resources.GetString("predictionsOutputDataCtl.AccessibleDescription");
			this.predictionsOutputDataCtl.AccessibleName = resources.GetString("predictionsOutputDataCtl.AccessibleName");
			this.predictionsOutputDataCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("predictionsOutputDataCtl.Anchor")));
			this.predictionsOutputDataCtl.AutoScroll = ((bool)(resources.GetObject("predictionsOutputDataCtl.AutoScroll")));
			this.predictionsOutputDataCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("predictionsOutputDataCtl.AutoScrollMargin")));
			this.predictionsOutputDataCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("predictionsOutputDataCtl.AutoScrollMinSize")));
			this.predictionsOutputDataCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("predictionsOutputDataCtl.BackgroundImage")));
			this.predictionsOutputDataCtl.BrowseButtonText = resources.GetString("predictionsOutputDataCtl.BrowseButtonText");
			this.predictionsOutputDataCtl.BrowseButtonTooltipText = resources.GetString("predictionsOutputDataCtl.BrowseButtonTooltipText");
			this.predictionsOutputDataCtl.Consumer = null;
			this.predictionsOutputDataCtl.Cookie = "";
			this.predictionsOutputDataCtl.Dataset = null;
			this.predictionsOutputDataCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("predictionsOutputDataCtl.Dock")));
			this.predictionsOutputDataCtl.Enabled = ((bool)(resources.GetObject("predictionsOutputDataCtl.Enabled")));
			this.predictionsOutputDataCtl.Font = ((System.Drawing.Font)(resources.GetObject("predictionsOutputDataCtl.Font")));
			this.predictionsOutputDataCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("predictionsOutputDataCtl.ImeMode")));
			this.predictionsOutputDataCtl.Location = ((System.Drawing.Point)(resources.GetObject("predictionsOutputDataCtl.Location")));
			this.predictionsOutputDataCtl.Name = "predictionsOutputDataCtl";
			this.predictionsOutputDataCtl.Output = true;
			this.predictionsOutputDataCtl.OutputMember = "";
			this.predictionsOutputDataCtl.Property = null;
			this.predictionsOutputDataCtl.ResetButtonText = resources.GetString("predictionsOutputDataCtl.ResetButtonText");
			this.predictionsOutputDataCtl.ResetButtonTooltipText = resources.GetString("predictionsOutputDataCtl.ResetButtonTooltipText");
			this.predictionsOutputDataCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("predictionsOutputDataCtl.RightToLeft")));
			this.predictionsOutputDataCtl.Server = "";
			this.predictionsOutputDataCtl.Size = ((System.Drawing.Size)(resources.GetObject("predictionsOutputDataCtl.Size")));
			this.predictionsOutputDataCtl.TabIndex = ((int)(resources.GetObject("predictionsOutputDataCtl.TabIndex")));
			this.predictionsOutputDataCtl.Visible = ((bool)(resources.GetObject("predictionsOutputDataCtl.Visible")));
			// 
			// saveDiagnosticStatsCtl
			// 
			this.saveDiagnosticStatsCtl.AccessibleDescription = resources.GetString("saveDiagnosticStatsCtl.AccessibleDescription");
			this.saveDiagnosticStatsCtl.AccessibleName = resources.GetString("saveDiagnosticStatsCtl.AccessibleName");
			this.saveDiagnosticStatsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("saveDiagnosticStatsCtl.Anchor")));
			this.saveDiagnosticStatsCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("saveDiagnosticStatsCtl.Appearance")));
			this.saveDiagnosticStatsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("saveDiagnosticStatsCtl.BackgroundImage")));
			this.saveDiagnosticStatsCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("saveDiagnosticStatsCtl.CheckAlign")));
			this.saveDiagnosticStatsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("saveDiagnosticStatsCtl.Dock")));
			this.saveDiagnosticStatsCtl.Enabled = ((bool)(resources.GetObject("saveDiagnosticStatsCtl.Enabled")));
			this.saveDiagnosticStatsCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("saveDiagnosticStatsCtl.FlatStyle")));
			this.saveDiagnosticStatsCtl.Font = ((System.Drawing.Font)(resources.GetObject("saveDiagnosticStatsCtl.Font")));
			this.saveDiagnosticStatsCtl.Image = ((System.Drawing.Image)(resources.GetObject("saveDiagnosticStatsCtl.Image")));
			this.saveDiagnosticStatsCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("saveDiagnosticStatsCtl.ImageAlign")));
			this.saveDiagnosticStatsCtl.ImageIndex = ((int)(resources.GetObject("saveDiagnosticStatsCtl.ImageIndex")));
			this.saveDiagnosticStatsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("saveDiagnosticStatsCtl.ImeMode")));
			this.saveDiagnosticStatsCtl.Location = ((System.Drawing.Point)(resources.GetObject("saveDiagnosticStatsCtl.Location")));
			this.saveDiagnosticStatsCtl.Name = "saveDiagnosticStatsCtl";
			this.saveDiagnosticStatsCtl.Property = null;
			this.saveDiagnosticStatsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("saveDiagnosticStatsCtl.RightToLeft")));
			this.saveDiagnosticStatsCtl.Size = ((System.Drawing.Size)(resources.GetObject("saveDiagnosticStatsCtl.Size")));
			this.saveDiagnosticStatsCtl.TabIndex = ((int)(resources.GetObject("saveDiagnosticStatsCtl.TabIndex")));
			this.saveDiagnosticStatsCtl.Text = resources.GetString("saveDiagnosticStatsCtl.Text");
			this.saveDiagnosticStatsCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("saveDiagnosticStatsCtl.TextAlign")));
			this.saveDiagnosticStatsCtl.ThemesEnabled = true;
			this.saveDiagnosticStatsCtl.Visible = ((bool)(resources.GetObject("saveDiagnosticStatsCtl.Visible")));
			// 
			// savePredictionsCtl
			// 
			this.savePredictionsCtl.AccessibleDescription = resources.GetString("savePredictionsCtl.AccessibleDescription");
			this.savePredictionsCtl.AccessibleName = resources.GetString("savePredictionsCtl.AccessibleName");
			this.savePredictionsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("savePredictionsCtl.Anchor")));
			this.savePredictionsCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("savePredictionsCtl.Appearance")));
			this.savePredictionsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("savePredictionsCtl.BackgroundImage")));
			this.savePredictionsCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("savePredictionsCtl.CheckAlign")));
			this.savePredictionsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("savePredictionsCtl.Dock")));
			this.savePredictionsCtl.Enabled = ((bool)(resources.GetObject("savePredictionsCtl.Enabled")));
			this.savePredictionsCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("savePredictionsCtl.FlatStyle")));
			this.savePredictionsCtl.Font = ((System.Drawing.Font)(resources.GetObject("savePredictionsCtl.Font")));
			this.savePredictionsCtl.Image = ((System.Drawing.Image)(resources.GetObject("savePredictionsCtl.Image")));
			this.savePredictionsCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("savePredictionsCtl.ImageAlign")));
			this.savePredictionsCtl.ImageIndex = ((int)(resources.GetObject("savePredictionsCtl.ImageIndex")));
			this.savePredictionsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("savePredictionsCtl.ImeMode")));
			this.savePredictionsCtl.Location = ((System.Drawing.Point)(resources.GetObject("savePredictionsCtl.Location")));
			this.savePredictionsCtl.Name = "savePredictionsCtl";
			this.savePredictionsCtl.Property = null;
			this.savePredictionsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("savePredictionsCtl.RightToLeft")));
			this.savePredictionsCtl.Size = ((System.Drawing.Size)(resources.GetObject("savePredictionsCtl.Size")));
			this.savePredictionsCtl.TabIndex = ((int)(resources.GetObject("savePredictionsCtl.TabIndex")));
			this.savePredictionsCtl.Text = resources.GetString("savePredictionsCtl.Text");
			this.savePredictionsCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("savePredictionsCtl.TextAlign")));
			this.savePredictionsCtl.ThemesEnabled = true;
			this.savePredictionsCtl.Visible = ((bool)(resources.GetObject("savePredictionsCtl.Visible")));
			// 
			// additionalStatsCtl
			// 
			this.additionalStatsCtl.AccessibleDescription = resources.GetString("additionalStatsCtl.AccessibleDescription");
			this.additionalStatsCtl.AccessibleName = resources.GetString("additionalStatsCtl.AccessibleName");
			this.additionalStatsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("additionalStatsCtl.Anchor")));
			this.additionalStatsCtl.AutoEnableDisable = false;
			this.additionalStatsCtl.AutoScroll = ((bool)(resources.GetObject("additionalStatsCtl.AutoScroll")));
			this.additionalStatsCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("additionalStatsCtl.AutoScrollMargin")));
			this.additionalStatsCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("additionalStatsCtl.AutoScrollMinSize")));
			this.additionalStatsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("additionalStatsCtl.BackgroundImage")));
			this.additionalStatsCtl.CheckBoxProperty = null;
			this.additionalStatsCtl.Checked = true;
			this.additionalStatsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("additionalStatsCtl.Dock")));
			this.additionalStatsCtl.Enabled = ((bool)(resources.GetObject("additionalStatsCtl.Enabled")));
			this.additionalStatsCtl.Font = ((System.Drawing.Font)(resources.GetObject("additionalStatsCtl.Font")));
			this.additionalStatsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("additionalStatsCtl.ImeMode")));
			this.additionalStatsCtl.Location = ((System.Drawing.Point)(resources.GetObject("additionalStatsCtl.Location")));
			this.additionalStatsCtl.Name = "additionalStatsCtl";
			this.additionalStatsCtl.OnlyShowControlsForSelectedItem = false;
			this.additionalStatsCtl.Property = null;
			this.additionalStatsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("additionalStatsCtl.RightToLeft")));
			this.additionalStatsCtl.Size = ((System.Drawing.Size)(resources.GetObject("additionalStatsCtl.Size")));
			this.additionalStatsCtl.TabIndex = ((int)(resources.GetObject("additionalStatsCtl.TabIndex")));
			this.additionalStatsCtl.Text = resources.GetString("additionalStatsCtl.Text");
			this.additionalStatsCtl.Visible = ((bool)(resources.GetObject("additionalStatsCtl.Visible")));
			// 
			// showPredictionsCtl
			// 
			this.showPredictionsCtl.AccessibleDescription = resources.GetString("showPredictionsCtl.AccessibleDescription");
			this.showPredictionsCtl.AccessibleName = resources.GetString("showPredictionsCtl.AccessibleName");
			this.showPredictionsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("showPredictionsCtl.Anchor")));
			this.showPredictionsCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("showPredictionsCtl.Appearance")));
			this.showPredictionsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("showPredictionsCtl.BackgroundImage")));
			this.showPredictionsCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("showPredictionsCtl.CheckAlign")));
			this.showPredictionsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("showPredictionsCtl.Dock")));
			this.showPredictionsCtl.Enabled = ((bool)(resources.GetObject("showPredictionsCtl.Enabled")));
			this.showPredictionsCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("showPredictionsCtl.FlatStyle")));
			this.showPredictionsCtl.Font = ((System.Drawing.Font)(resources.GetObject("showPredictionsCtl.Font")));
			this.showPredictionsCtl.Image = ((System.Drawing.Image)(resources.GetObject("showPredictionsCtl.Image")));
			this.showPredictionsCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("showPredictionsCtl.ImageAlign")));
			this.showPredictionsCtl.ImageIndex = ((int)(resources.GetObject("showPredictionsCtl.ImageIndex")));
			this.showPredictionsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("showPredictionsCtl.ImeMode")));
			this.showPredictionsCtl.Location = ((System.Drawing.Point)(resources.GetObject("showPredictionsCtl.Location")));
			this.showPredictionsCtl.Name = "showPredictionsCtl";
			this.showPredictionsCtl.Property = null;
			this.showPredictionsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("showPredictionsCtl.RightToLeft")));
			this.showPredictionsCtl.Size = ((System.Drawing.Size)(resources.GetObject("showPredictionsCtl.Size")));
			this.showPredictionsCtl.TabIndex = ((int)(resources.GetObject("showPredictionsCtl.TabIndex")));
			this.showPredictionsCtl.Text = resources.GetString("showPredictionsCtl.Text");
			this.showPredictionsCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("showPredictionsCtl.TextAlign")));
			this.showPredictionsCtl.ThemesEnabled = true;
			this.showPredictionsCtl.Visible = ((bool)(resources.GetObject("showPredictionsCtl.Visible")));
			// 
			// PredictionsPanel
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.showPredictionsCtl,
																		  this.groupBox1,
																		  this.garretraGroupBox1,
																		  this.additionalStatsCtl});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PredictionsPanel";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
			this.Title = resources.GetString("$this.Title");
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.groupBox1.ResumeLayout(false);
			this.predictAdditionalDataCtl.ResumeLayout(false);
			this.garretraGroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		public PropertyGroup Property
		{
			get{ return _property; }
			set{ _property = value; }
		}
		
		/// <summary>
		/// Update control properties
		/// </summary>
		protected override void UpdateControlProperties()
		{
			// Checkbox and group controls get entries from the property collection by fixed keys.
			// The two dataset selectors are filled from Model.State instead: input data for
			// additional rows to predict, and output data for the selector marked Output = true.
			PropertyCollection props = Property.Properties;
			predictOriginalSampleCtl.Property			= props["Properties_OriginalSample"];
			predictAdditionalDataCtl.Property			= props["Properties_AdditionalData"];
			additionalDataToPredictCtl.Dataset			= Model.State.InputData["AdditionalDataToPredict"];
			additionalStatsCtl.Property					= props["Properties_AdditionalStats"];
			savePredictionsCtl.Property					= props["Properties_SavePredictions"];
			saveDiagnosticStatsCtl.Property				= props["Properties_SaveDiagnosticStats"];
			predictionsOutputDataCtl.Dataset			= Model.State.OutputData["OutDatasets_PredOut"];
			showPredictionsCtl.Property					= props["Properties_ShowPredictions"];
		}
	}
}
