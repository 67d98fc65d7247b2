/*
 * Builds a panel of check boxes and dataset selectors for the prediction options of a mixed-models
 * task, with layout, text and sizes read from the panel's resource file. The constructor only lays
 * out the controls and binds none of them. A caller sets Property to a property group. The
 * UpdateControlProperties override then binds each check box to a named entry of that group and
 * each selector to a dataset in the model's input or output state.
 */
using GARRETRA.EG.Tasks.Framework;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GARRETRA.EG.Controls;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.MixedModels
{
	public class PredictionsPanel : TaskPanel
	{
				
		/// <summary>
		/// Backing store for Property; it stays null until a caller assigns it.
		/// </summary>
		PropertyGroup _property;
		private GARRETRA.EG.Controls.GARRETRAGroupBox garretraGroupBox1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox showPredictionsCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox savePredictionsCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel additionalDataToPredictCtl;
		private System.Windows.Forms.GroupBox groupBox1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox predictOriginalSampleCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckedGroupBox predictAdditionalDataCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox savePredictedMeansCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel _OUTPDataset;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel _OUTPMDataset;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	
		public PredictionsPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose; the base call runs in
			// both cases.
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
			this.additionalDataToPredictCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel();
			this.garretraGroupBox1 = new GARRETRA.EG.Controls.GARRETRAGroupBox();
			this._OUTPMDataset = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel();
			this._OUTPDataset = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRADatasetSel();
			this.savePredictedMeansCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.savePredictionsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.showPredictionsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.predictAdditionalDataCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckedGroupBox();
			this.predictOriginalSampleCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.garretraGroupBox1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.predictAdditionalDataCtl.SuspendLayout();
			this.SuspendLayout();
			// 
			// additionalDataToPredictCtl
			// 
			this.additionalDataToPredictCtl.AccessibleDescription = ((string)(resources.GetObject("additionalDataToPredictCtl.AccessibleDescription")));
			this.additionalDataToPredictCtl.AccessibleName = ((string)(resources.GetObject("additionalDataToPredictCtl.AccessibleName")));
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
			// garretraGroupBox1
			// 
			this.garretraGroupBox1.AccessibleDescription = ((string)(resources.GetObject("garretraGroupBox1.AccessibleDescription")));
			this.garretraGroupBox1.AccessibleName = ((string)(resources.GetObject("garretraGroupBox1.AccessibleName")));
			this.garretraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("garretraGroupBox1.Anchor")));
			this.garretraGroupBox1.AutoScroll = ((bool)(resources.GetObject("garretraGroupBox1.AutoScroll")));
			this.garretraGroupBox1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("garretraGroupBox1.AutoScrollMargin")));
			this.garretraGroupBox1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("garretraGroupBox1.AutoScrollMinSize")));
			this.garretraGroupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("garretraGroupBox1.BackgroundImage")));
			this.garretraGroupBox1.Checked = true;
			this.garretraGroupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this._OUTPMDataset,
																						this._OUTPDataset,
																						this.savePredictedMeansCtl,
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
			// _OUTPMDataset
			// 
			this._OUTPMDataset.AccessibleDescription = ((string)(resources.GetObject("_OUTPMDataset.AccessibleDescription")));
			this._OUTPMDataset.AccessibleName = ((string)(resources.GetObject("_OUTPMDataset.AccessibleName")));
			this._OUTPMDataset.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_OUTPMDataset.Anchor")));
			this._OUTPMDataset.AutoScroll = ((bool)(resources.GetObject("_OUTPMDataset.AutoScroll")));
			this._OUTPMDataset.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_OUTPMDataset.AutoScrollMargin")));
			this._OUTPMDataset.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_OUTPMDataset.AutoScrollMinSize")));
			this._OUTPMDataset.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_OUTPMDataset.BackgroundImage")));
			this._OUTPMDataset.BrowseButtonText = resources.GetString("_OUTPMDataset.BrowseButtonText");
			this._OUTPMDataset.BrowseButtonTooltipText = resources.GetString("_OUTPMDataset.BrowseButtonTooltipText");
			this._OUTPMDataset.Consumer = null;
			this._OUTPMDataset.Cookie = "";
			this._OUTPMDataset.Dataset = null;
			this._OUTPMDataset.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_OUTPMDataset.Dock")));
			this._OUTPMDataset.Enabled = ((bool)(resources.GetObject("_OUTPMDataset.Enabled")));
			this._OUTPMDataset.Font = ((System.Drawing.Font)(resources.GetObject("_OUTPMDataset.Font")));
			this._OUTPMDataset.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_OUTPMDataset.ImeMode")));
			this._OUTPMDataset.Location = ((System.Drawing.Point)(resources.GetObject("_OUTPMDataset.Location")));
			this._OUTPMDataset.Name = "_OUTPMDataset";
			this._OUTPMDataset.Output = true;
			this._OUTPMDataset.OutputMember = "";
			this._OUTPMDataset.Property = null;
			this._OUTPMDataset.ResetButtonText = resources.GetString("_OUTPMDataset.ResetButtonText");
			this._OUTPMDataset.ResetButtonTooltipText = resources.GetString("_OUTPMDataset.ResetButtonTooltipText");
			this._OUTPMDataset.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_OUTPMDataset.RightToLeft")));
			this._OUTPMDataset.Server = "";
			this._OUTPMDataset.Size = ((System.Drawing.Size)(resources.GetObject("_OUTPMDataset.Size")));
			this._OUTPMDataset.TabIndex = ((int)(resources.GetObject("_OUTPMDataset.TabIndex")));
			this._OUTPMDataset.Visible = ((bool)(resources.GetObject("_OUTPMDataset.Visible")));
			// 
			// _OUTPDataset
			// 
			this._OUTPDataset.AccessibleDescription = ((string)(resources.GetObject("_OUTPDataset.AccessibleDescription")));
			this._OUTPDataset.AccessibleName = ((string)(resources.GetObject("_OUTPDataset.AccessibleName")));
			this._OUTPDataset.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_OUTPDataset.Anchor")));
			this._OUTPDataset.AutoScroll = ((bool)(resources.GetObject("_OUTPDataset.AutoScroll")));
			this._OUTPDataset.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_OUTPDataset.AutoScrollMargin")));
			this._OUTPDataset.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_OUTPDataset.AutoScrollMinSize")));
			this._OUTPDataset.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_OUTPDataset.BackgroundImage")));
			this._OUTPDataset.BrowseButtonText = resources.GetString("_OUTPDataset.BrowseButtonText");
			this._OUTPDataset.BrowseButtonTooltipText = resources.GetString("_OUTPDataset.BrowseButtonTooltipText");
			this._OUTPDataset.Consumer = null;
			this._OUTPDataset.Cookie = "";
			this._OUTPDataset.Dataset = null;
			this._OUTPDataset.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_OUTPDataset.Dock")));
			this._OUTPDataset.Enabled = ((bool)(resources.GetObject("_OUTPDataset.Enabled")));
			this._OUTPDataset.Font = ((System.Drawing.Font)(resources.GetObject("_OUTPDataset.Font")));
			this._OUTPDataset.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_OUTPDataset.ImeMode")));
			this._OUTPDataset.Location = ((System.Drawing.Point)(resources.GetObject("_OUTPDataset.Location")));
			this._OUTPDataset.Name = "_OUTPDataset";
			this._OUTPDataset.Output = true;
			this._OUTPDataset.OutputMember = "";
			this._OUTPDataset.Property = null;
			this._OUTPDataset.ResetButtonText = resources.GetString("_OUTPDataset.ResetButtonText");
			this._OUTPDataset.ResetButtonTooltipText = resources.GetString("_OUTPDataset.ResetButtonTooltipText");
			this._OUTPDataset.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_OUTPDataset.RightToLeft")));
			this._OUTPDataset.Server = "";
			this._OUTPDataset.Size = ((System.Drawing.Size)(resources.GetObject("_OUTPDataset.Size")));
			this._OUTPDataset.TabIndex = ((int)(resources.GetObject("_OUTPDataset.TabIndex")));
			this._OUTPDataset.Visible = ((bool)(resources.GetObject("_OUTPDataset.Visible")));
			// 
			// savePredictedMeansCtl
			// 
			this.savePredictedMeansCtl.AccessibleDescription = ((string)(resources.GetObject("savePredictedMeansCtl.AccessibleDescription")));
			this.savePredictedMeansCtl.AccessibleName = ((string)(resources.GetObject("savePredictedMeansCtl.AccessibleName")));
			this.savePredictedMeansCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("savePredictedMeansCtl.Anchor")));
			this.savePredictedMeansCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("savePredictedMeansCtl.Appearance")));
			this.savePredictedMeansCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("savePredictedMeansCtl.BackgroundImage")));
			this.savePredictedMeansCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("savePredictedMeansCtl.CheckAlign")));
			this.savePredictedMeansCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("savePredictedMeansCtl.Dock")));
			this.savePredictedMeansCtl.Enabled = ((bool)(resources.GetObject("savePredictedMeansCtl.Enabled")));
			this.savePredictedMeansCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("savePredictedMeansCtl.FlatStyle")));
			this.savePredictedMeansCtl.Font = ((System.Drawing.Font)(resources.GetObject("savePredictedMeansCtl.Font")));
			this.savePredictedMeansCtl.Image = ((System.Drawing.Image)(resources.GetObject("savePredictedMeansCtl.Image")));
			this.savePredictedMeansCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("savePredictedMeansCtl.ImageAlign")));
			this.savePredictedMeansCtl.ImageIndex = ((int)(resources.GetObject("savePredictedMeansCtl.ImageIndex")));
			this.savePredictedMeansCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("savePredictedMeansCtl.ImeMode")));
			this.savePredictedMeansCtl.Location = ((System.Drawing.Point)(resources.GetObject("savePredictedMeansCtl.Location")));
			this.savePredictedMeansCtl.Name = "savePredictedMeansCtl";
			this.savePredictedMeansCtl.Property = null;
			this.savePredictedMeansCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("savePredictedMeansCtl.RightToLeft")));
			this.savePredictedMeansCtl.Size = ((System.Drawing.Size)(resources.GetObject("savePredictedMeansCtl.Size")));
			this.savePredictedMeansCtl.TabIndex = ((int)(resources.GetObject("savePredictedMeansCtl.TabIndex")));
			this.savePredictedMeansCtl.Text = resources.GetString("savePredictedMeansCtl.Text");
			this.savePredictedMeansCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("savePredictedMeansCtl.TextAlign")));
			this.savePredictedMeansCtl.ThemesEnabled = true;
			this.savePredictedMeansCtl.Visible = ((bool)(resources.GetObject("savePredictedMeansCtl.Visible")));
			// 
			// savePredictionsCtl
			// 
			this.savePredictionsCtl.AccessibleDescription = ((string)(resources.GetObject("savePredictionsCtl.AccessibleDescription")));
			this.savePredictionsCtl.AccessibleName = ((string)(resources.GetObject("savePredictionsCtl.AccessibleName")));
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
			// showPredictionsCtl
			// 
			this.showPredictionsCtl.AccessibleDescription = ((string)(resources.GetObject("showPredictionsCtl.AccessibleDescription")));
			this.showPredictionsCtl.AccessibleName = ((string)(resources.GetObject("showPredictionsCtl.AccessibleName")));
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
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = ((string)(resources.GetObject("groupBox1.AccessibleDescription")));
			this.groupBox1.AccessibleName = ((string)(resources.GetObject("groupBox1.AccessibleName")));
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
			this.predictAdditionalDataCtl.AccessibleDescription = ((string)(resources.GetObject("predictAdditionalDataCtl.AccessibleDescription")));
			this.predictAdditionalDataCtl.AccessibleName = ((string)(resources.GetObject("predictAdditionalDataCtl.AccessibleName")));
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
			// predictOriginalSampleCtl
			// 
			this.predictOriginalSampleCtl.AccessibleDescription = ((string)(resources.GetObject("predictOriginalSampleCtl.AccessibleDescription")));
			this.predictOriginalSampleCtl.AccessibleName = ((string)(resources.GetObject("predictOriginalSampleCtl.AccessibleName")));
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
			// PredictionsPanel
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1,
																		  this.garretraGroupBox1,
																		  this.showPredictionsCtl});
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
			this.garretraGroupBox1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.predictAdditionalDataCtl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public PropertyGroup Property 
		{
			get { return _property; }
			set { _property = value; }

		}
       
        /// <summary>
        /// Updates the properties and cache variables for Winform controls on the task.
        /// </summary>
        protected override void UpdateControlProperties()
        {
			// Property has to be assigned before this runs, because its Properties collection is
			// read with no null check.
			PropertyCollection rp = Property.Properties;
			predictOriginalSampleCtl.Property = rp["Properties_OriginalSample"];
			predictAdditionalDataCtl.Property = rp["Properties_AdditionalData"];
			// Unlike the check boxes, this selector is bound to an input dataset rather than to a
			// property.
			additionalDataToPredictCtl.Dataset = Model.State.InputData["AdditionalDataToPredict"];
			savePredictionsCtl.Property = rp["Properties_SavePredictions"];
			showPredictionsCtl.Property = rp["Properties_ShowPredictions"];
			savePredictedMeansCtl.Property = rp["Properties_SavePredictedMeans"];
			// The predictions and predicted-means outputs are bound to separate selectors that sit
			// with their save check boxes in garretraGroupBox1.
			_OUTPDataset.Dataset = Model.State.OutputData["OutDatasets_PredOut"];
			_OUTPMDataset.Dataset = Model.State.OutputData["OutDatasets_PredMeansOut"];
		}

	}
}
