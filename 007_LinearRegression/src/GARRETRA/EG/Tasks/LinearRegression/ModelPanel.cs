/*
 * Defines a task panel for the model page: a selection-method drop-down, two numeric edits inside
 * a group box, an intercept check box, a fit-statistics check list and an orderable effects list.
 * InitializeComponent builds and lays out these controls from the class's resource file and leaves
 * every Property null. UpdateControlProperties then binds each control by string key to an entry
 * of Model.State.Properties. Each label uses the same key as the control it captions.
 */
namespace GARRETRA.EG.Tasks.LinearRegression
{
	#region Using directives

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;

	using GARRETRA.EG.Tasks.Framework;

	using GARRETRA.EG.Tasks.Framework.SmartControls;

	using GARRETRA.EG.AddIns;

	#endregion		

	public class ModelPanel : TaskPanel
	{
		#region Fields

		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox modelSelectionMethodCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit SLECtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit SLSCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox includeInterceptCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckListBox modelFitStatsCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAOrderableCheckListBox effectsToIncludeCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel effectsToIncludeLabel;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel modelSelectionMethodLabelCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel SLELabelCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel SLSLabelCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox significanceLevelsGroupBoxCtl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors

		public ModelPanel()
		{
			// The controls are created unbound here, and none carries a property until
			// UpdateControlProperties runs.
			InitializeComponent();		
		}

		#endregion

		#region Dispose Method

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on an explicit dispose and only when it is non-null,
			// while the base call runs in every case.
			if( disposing )
			if( components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources =  new System.Resources.ResourceManager(typeof(ModelPanel));
			this.modelSelectionMethodCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox();
			this.SLECtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit();
			this.SLSCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit();
			this.includeInterceptCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.modelFitStatsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckListBox();
			this.effectsToIncludeCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAOrderableCheckListBox();
			this.effectsToIncludeLabel = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.modelSelectionMethodLabelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.SLELabelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.SLSLabelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.significanceLevelsGroupBoxCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox();
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).SuspendLayout();
			this.SuspendLayout();
			// 
			// modelSelectionMethodCtl
			// 
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).AccessibleDescription = ((string)(resources.GetObject("modelSelectionMethodCtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).AccessibleName = ((string)(resources.GetObject("modelSelectionMethodCtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("modelSelectionMethodCtl.Anchor")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("modelSelectionMethodCtl.BackgroundImage")));
			((System.Windows.Forms.ListControl)(this.modelSelectionMethodCtl)).DisplayMember = "Description";
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("modelSelectionMethodCtl.Dock")));
			((System.Windows.Forms.ComboBox)(this.modelSelectionMethodCtl)).DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).Enabled = ((bool)(resources.GetObject("modelSelectionMethodCtl.Enabled")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).Font = ((System.Drawing.Font)(resources.GetObject("modelSelectionMethodCtl.Font")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("modelSelectionMethodCtl.ImeMode")));
			((System.Windows.Forms.ComboBox)(this.modelSelectionMethodCtl)).IntegralHeight = ((bool)(resources.GetObject("modelSelectionMethodCtl.IntegralHeight")));
			((System.Windows.Forms.ComboBox)(this.modelSelectionMethodCtl)).ItemHeight = ((int)(resources.GetObject("modelSelectionMethodCtl.ItemHeight")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).Location = ((System.Drawing.Point)(resources.GetObject("modelSelectionMethodCtl.Location")));
			((System.Windows.Forms.ComboBox)(this.modelSelectionMethodCtl)).MaxDropDownItems = ((int)(resources.GetObject("modelSelectionMethodCtl.MaxDropDownItems")));
			((System.Windows.Forms.ComboBox)(this.modelSelectionMethodCtl)).MaxLength = ((int)(resources.GetObject("modelSelectionMethodCtl.MaxLength")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).Name = "modelSelectionMethodCtl";
			this.modelSelectionMethodCtl.Property = null;
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("modelSelectionMethodCtl.RightToLeft")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).Size = ((System.Drawing.Size)(resources.GetObject("modelSelectionMethodCtl.Size")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).TabIndex = ((int)(resources.GetObject("modelSelectionMethodCtl.TabIndex")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).Text = resources.GetString("modelSelectionMethodCtl.Text");
			((System.Windows.Forms.ListControl)(this.modelSelectionMethodCtl)).ValueMember = "Description";
			((System.Windows.Forms.Control)(this.modelSelectionMethodCtl)).Visible = ((bool)(resources.GetObject("modelSelectionMethodCtl.Visible")));
			// 
			// SLECtl
			// 
			((System.Windows.Forms.Control)(this.SLECtl)).AccessibleDescription = ((string)(resources.GetObject("SLECtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.SLECtl)).AccessibleName = ((string)(resources.GetObject("SLECtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.SLECtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SLECtl.Anchor")));
			((System.Windows.Forms.TextBoxBase)(this.SLECtl)).AutoSize = ((bool)(resources.GetObject("SLECtl.AutoSize")));
			((System.Windows.Forms.Control)(this.SLECtl)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SLECtl.BackgroundImage")));
			((System.Windows.Forms.Control)(this.SLECtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SLECtl.Dock")));
			((System.Windows.Forms.Control)(this.SLECtl)).Enabled = ((bool)(resources.GetObject("SLECtl.Enabled")));
			((System.Windows.Forms.Control)(this.SLECtl)).Font = ((System.Drawing.Font)(resources.GetObject("SLECtl.Font")));
			((System.Windows.Forms.Control)(this.SLECtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SLECtl.ImeMode")));
			((System.Windows.Forms.Control)(this.SLECtl)).Location = ((System.Drawing.Point)(resources.GetObject("SLECtl.Location")));
			((System.Windows.Forms.TextBoxBase)(this.SLECtl)).MaxLength = ((int)(resources.GetObject("SLECtl.MaxLength")));
			((System.Windows.Forms.TextBoxBase)(this.SLECtl)).Multiline = ((bool)(resources.GetObject("SLECtl.Multiline")));
			((System.Windows.Forms.Control)(this.SLECtl)).Name = "SLECtl";
			((System.Windows.Forms.TextBox)(this.SLECtl)).PasswordChar = ((char)(resources.GetObject("SLECtl.PasswordChar")));
			this.SLECtl.Property = null;
			((System.Windows.Forms.Control)(this.SLECtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SLECtl.RightToLeft")));
			((System.Windows.Forms.TextBox)(this.SLECtl)).ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("SLECtl.ScrollBars")));
			((System.Windows.Forms.Control)(this.SLECtl)).Size = ((System.Drawing.Size)(resources.GetObject("SLECtl.Size")));
			((System.Windows.Forms.Control)(this.SLECtl)).TabIndex = ((int)(resources.GetObject("SLECtl.TabIndex")));
			((System.Windows.Forms.Control)(this.SLECtl)).Text = resources.GetString("SLECtl.Text");
			((System.Windows.Forms.TextBox)(this.SLECtl)).TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("SLECtl.TextAlign")));
			((System.Windows.Forms.Control)(this.SLECtl)).Visible = ((bool)(resources.GetObject("SLECtl.Visible")));
			((System.Windows.Forms.TextBoxBase)(this.SLECtl)).WordWrap = ((bool)(resources.GetObject("SLECtl.WordWrap")));
			// 
			// SLSCtl
			// 
			((System.Windows.Forms.Control)(this.SLSCtl)).AccessibleDescription = ((string)(resources.GetObject("SLSCtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.SLSCtl)).AccessibleName = ((string)(resources.GetObject("SLSCtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.SLSCtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SLSCtl.Anchor")));
			((System.Windows.Forms.TextBoxBase)(this.SLSCtl)).AutoSize = ((bool)(resources.GetObject("SLSCtl.AutoSize")));
			((System.Windows.Forms.Control)(this.SLSCtl)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SLSCtl.BackgroundImage")));
			((System.Windows.Forms.Control)(this.SLSCtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SLSCtl.Dock")));
			((System.Windows.Forms.Control)(this.SLSCtl)).Enabled = ((bool)(resources.GetObject("SLSCtl.Enabled")));
			((System.Windows.Forms.Control)(this.SLSCtl)).Font = ((System.Drawing.Font)(resources.GetObject("SLSCtl.Font")));
			((System.Windows.Forms.Control)(this.SLSCtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SLSCtl.ImeMode")));
			((System.Windows.Forms.Control)(this.SLSCtl)).Location = ((System.Drawing.Point)(resources.GetObject("SLSCtl.Location")));
			((System.Windows.Forms.TextBoxBase)(this.SLSCtl)).MaxLength = ((int)(resources.GetObject("SLSCtl.MaxLength")));
			((System.Windows.Forms.TextBoxBase)(this.SLSCtl)).Multiline = ((bool)(resources.GetObject("SLSCtl.Multiline")));
			((System.Windows.Forms.Control)(this.SLSCtl)).Name = "SLSCtl";
			((System.Windows.Forms.TextBox)(this.SLSCtl)).PasswordChar = ((char)(resources.GetObject("SLSCtl.PasswordChar")));
			this.SLSCtl.Property = null;
			((System.Windows.Forms.Control)(this.SLSCtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SLSCtl.RightToLeft")));
			((System.Windows.Forms.TextBox)(this.SLSCtl)).ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("SLSCtl.ScrollBars")));
			((System.Windows.Forms.Control)(this.SLSCtl)).Size = ((System.Drawing.Size)(resources.GetObject("SLSCtl.Size")));
			((System.Windows.Forms.Control)(this.SLSCtl)).TabIndex = ((int)(resources.GetObject("SLSCtl.TabIndex")));
			((System.Windows.Forms.Control)(this.SLSCtl)).Text = resources.GetString("SLSCtl.Text");
			((System.Windows.Forms.TextBox)(this.SLSCtl)).TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("SLSCtl.TextAlign")));
			((System.Windows.Forms.Control)(this.SLSCtl)).Visible = ((bool)(resources.GetObject("SLSCtl.Visible")));
			((System.Windows.Forms.TextBoxBase)(this.SLSCtl)).WordWrap = ((bool)(resources.GetObject("SLSCtl.WordWrap")));
			// 
			// includeInterceptCtl
			// 
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).AccessibleDescription = ((string)(resources.GetObject("includeInterceptCtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).AccessibleName = ((string)(resources.GetObject("includeInterceptCtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("includeInterceptCtl.Anchor")));
			((System.Windows.Forms.CheckBox)(this.includeInterceptCtl)).Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("includeInterceptCtl.Appearance")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("includeInterceptCtl.BackgroundImage")));
			((System.Windows.Forms.CheckBox)(this.includeInterceptCtl)).CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("includeInterceptCtl.CheckAlign")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("includeInterceptCtl.Dock")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).Enabled = ((bool)(resources.GetObject("includeInterceptCtl.Enabled")));
			((System.Windows.Forms.ButtonBase)(this.includeInterceptCtl)).FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("includeInterceptCtl.FlatStyle")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).Font = ((System.Drawing.Font)(resources.GetObject("includeInterceptCtl.Font")));
			((System.Windows.Forms.ButtonBase)(this.includeInterceptCtl)).Image = ((System.Drawing.Image)(resources.GetObject("includeInterceptCtl.Image")));
			((System.Windows.Forms.ButtonBase)(this.includeInterceptCtl)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("includeInterceptCtl.ImageAlign")));
			((System.Windows.Forms.ButtonBase)(this.includeInterceptCtl)).ImageIndex = ((int)(resources.GetObject("includeInterceptCtl.ImageIndex")));
			((System.Windows.Forms.ButtonBase)(this.includeInterceptCtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("includeInterceptCtl.ImeMode")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).Location = ((System.Drawing.Point)(resources.GetObject("includeInterceptCtl.Location")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).Name = "includeInterceptCtl";
			this.includeInterceptCtl.Property = null;
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("includeInterceptCtl.RightToLeft")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).Size = ((System.Drawing.Size)(resources.GetObject("includeInterceptCtl.Size")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).TabIndex = ((int)(resources.GetObject("includeInterceptCtl.TabIndex")));
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).Text = resources.GetString("includeInterceptCtl.Text");
			((System.Windows.Forms.ButtonBase)(this.includeInterceptCtl)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("includeInterceptCtl.TextAlign")));
			this.includeInterceptCtl.ThemesEnabled = true;
			((System.Windows.Forms.Control)(this.includeInterceptCtl)).Visible = ((bool)(resources.GetObject("includeInterceptCtl.Visible")));
			// 
			// modelFitStatsCtl
			// 
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).AccessibleDescription = ((string)(resources.GetObject("modelFitStatsCtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).AccessibleName = ((string)(resources.GetObject("modelFitStatsCtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("modelFitStatsCtl.Anchor")));
			((System.Windows.Forms.ScrollableControl)(this.modelFitStatsCtl)).AutoScroll = ((bool)(resources.GetObject("modelFitStatsCtl.AutoScroll")));
			((System.Windows.Forms.ScrollableControl)(this.modelFitStatsCtl)).AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("modelFitStatsCtl.AutoScrollMargin")));
			((System.Windows.Forms.ScrollableControl)(this.modelFitStatsCtl)).AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("modelFitStatsCtl.AutoScrollMinSize")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("modelFitStatsCtl.BackgroundImage")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("modelFitStatsCtl.Dock")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).Enabled = ((bool)(resources.GetObject("modelFitStatsCtl.Enabled")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).Font = ((System.Drawing.Font)(resources.GetObject("modelFitStatsCtl.Font")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("modelFitStatsCtl.ImeMode")));
			this.modelFitStatsCtl.ItemControlsUpdateBehavior = GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckListBox.ItemControlsUpdateType.Always;
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).Location = ((System.Drawing.Point)(resources.GetObject("modelFitStatsCtl.Location")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).Name = "modelFitStatsCtl";
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("modelFitStatsCtl.RightToLeft")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).Size = ((System.Drawing.Size)(resources.GetObject("modelFitStatsCtl.Size")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).TabIndex = ((int)(resources.GetObject("modelFitStatsCtl.TabIndex")));
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).Text = resources.GetString("modelFitStatsCtl.Text");
			this.modelFitStatsCtl.UseStandardContextHelp = false;
			((GARRETRA.EG.Tasks.Framework.SmartControls.SmartUserControl)(this.modelFitStatsCtl)).ValidPropertyTypes = new System.Type[] {
		typeof(GARRETRA.EG.Tasks.Framework.PropertyOptionList),
		typeof(GARRETRA.EG.Tasks.Framework.PropertyGroup),
		typeof(GARRETRA.EG.Tasks.Framework.Role)};
			((System.Windows.Forms.Control)(this.modelFitStatsCtl)).Visible = ((bool)(resources.GetObject("modelFitStatsCtl.Visible")));
			// 
			// effectsToIncludeCtl
			// 
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).AccessibleDescription = ((string)(resources.GetObject("effectsToIncludeCtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).AccessibleName = ((string)(resources.GetObject("effectsToIncludeCtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("effectsToIncludeCtl.Anchor")));
			((System.Windows.Forms.ScrollableControl)(this.effectsToIncludeCtl)).AutoScroll = ((bool)(resources.GetObject("effectsToIncludeCtl.AutoScroll")));
			((System.Windows.Forms.ScrollableControl)(this.effectsToIncludeCtl)).AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("effectsToIncludeCtl.AutoScrollMargin")));
			((System.Windows.Forms.ScrollableControl)(this.effectsToIncludeCtl)).AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("effectsToIncludeCtl.AutoScrollMinSize")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("effectsToIncludeCtl.BackgroundImage")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("effectsToIncludeCtl.Dock")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).Enabled = ((bool)(resources.GetObject("effectsToIncludeCtl.Enabled")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).Font = ((System.Drawing.Font)(resources.GetObject("effectsToIncludeCtl.Font")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("effectsToIncludeCtl.ImeMode")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).Location = ((System.Drawing.Point)(resources.GetObject("effectsToIncludeCtl.Location")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).Name = "effectsToIncludeCtl";
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("effectsToIncludeCtl.RightToLeft")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).Size = ((System.Drawing.Size)(resources.GetObject("effectsToIncludeCtl.Size")));
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).TabIndex = ((int)(resources.GetObject("effectsToIncludeCtl.TabIndex")));
			this.effectsToIncludeCtl.UseStandardContextHelp = false;
			((GARRETRA.EG.Tasks.Framework.SmartControls.SmartUserControl)(this.effectsToIncludeCtl)).ValidPropertyTypes = new System.Type[] {
		typeof(GARRETRA.EG.Tasks.Framework.PropertyOptionList)};
			((System.Windows.Forms.Control)(this.effectsToIncludeCtl)).Visible = ((bool)(resources.GetObject("effectsToIncludeCtl.Visible")));
			// 
			// effectsToIncludeLabel
			// 
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).AccessibleDescription = ((string)(resources.GetObject("effectsToIncludeLabel.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).AccessibleName = ((string)(resources.GetObject("effectsToIncludeLabel.AccessibleName")));
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("effectsToIncludeLabel.Anchor")));
			((System.Windows.Forms.Label)(this.effectsToIncludeLabel)).AutoSize = ((bool)(resources.GetObject("effectsToIncludeLabel.AutoSize")));
			this.effectsToIncludeLabel.AutoTextMember = "";
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("effectsToIncludeLabel.Dock")));
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).Enabled = ((bool)(resources.GetObject("effectsToIncludeLabel.Enabled")));
			((System.Windows.Forms.Label)(this.effectsToIncludeLabel)).FlatStyle = System.Windows.Forms.FlatStyle.System;
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).Font = ((System.Drawing.Font)(resources.GetObject("effectsToIncludeLabel.Font")));
			((System.Windows.Forms.Label)(this.effectsToIncludeLabel)).Image = ((System.Drawing.Image)(resources.GetObject("effectsToIncludeLabel.Image")));
			((System.Windows.Forms.Label)(this.effectsToIncludeLabel)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("effectsToIncludeLabel.ImageAlign")));
			((System.Windows.Forms.Label)(this.effectsToIncludeLabel)).ImageIndex = ((int)(resources.GetObject("effectsToIncludeLabel.ImageIndex")));
			((System.Windows.Forms.Label)(this.effectsToIncludeLabel)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("effectsToIncludeLabel.ImeMode")));
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).Location = ((System.Drawing.Point)(resources.GetObject("effectsToIncludeLabel.Location")));
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).Name = "effectsToIncludeLabel";
			this.effectsToIncludeLabel.Property = null;
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("effectsToIncludeLabel.RightToLeft")));
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).Size = ((System.Drawing.Size)(resources.GetObject("effectsToIncludeLabel.Size")));
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).TabIndex = ((int)(resources.GetObject("effectsToIncludeLabel.TabIndex")));
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).Text = resources.GetString("effectsToIncludeLabel.Text");
			((System.Windows.Forms.Label)(this.effectsToIncludeLabel)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("effectsToIncludeLabel.TextAlign")));
			((System.Windows.Forms.Control)(this.effectsToIncludeLabel)).Visible = ((bool)(resources.GetObject("effectsToIncludeLabel.Visible")));
			// 
			// modelSelectionMethodLabelCtl
			// 
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).AccessibleDescription = ((string)(resources.GetObject("modelSelectionMethodLabelCtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).AccessibleName = ((string)(resources.GetObject("modelSelectionMethodLabelCtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("modelSelectionMethodLabelCtl.Anchor")));
			((System.Windows.Forms.Label)(this.modelSelectionMethodLabelCtl)).AutoSize = ((bool)(resources.GetObject("modelSelectionMethodLabelCtl.AutoSize")));
			this.modelSelectionMethodLabelCtl.AutoTextMember = "";
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("modelSelectionMethodLabelCtl.Dock")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).Enabled = ((bool)(resources.GetObject("modelSelectionMethodLabelCtl.Enabled")));
			((System.Windows.Forms.Label)(this.modelSelectionMethodLabelCtl)).FlatStyle = System.Windows.Forms.FlatStyle.System;
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).Font = ((System.Drawing.Font)(resources.GetObject("modelSelectionMethodLabelCtl.Font")));
			((System.Windows.Forms.Label)(this.modelSelectionMethodLabelCtl)).Image = ((System.Drawing.Image)(resources.GetObject("modelSelectionMethodLabelCtl.Image")));
			((System.Windows.Forms.Label)(this.modelSelectionMethodLabelCtl)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("modelSelectionMethodLabelCtl.ImageAlign")));
			((System.Windows.Forms.Label)(this.modelSelectionMethodLabelCtl)).ImageIndex = ((int)(resources.GetObject("modelSelectionMethodLabelCtl.ImageIndex")));
			((System.Windows.Forms.Label)(this.modelSelectionMethodLabelCtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("modelSelectionMethodLabelCtl.ImeMode")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).Location = ((System.Drawing.Point)(resources.GetObject("modelSelectionMethodLabelCtl.Location")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).Name = "modelSelectionMethodLabelCtl";
			this.modelSelectionMethodLabelCtl.Property = null;
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("modelSelectionMethodLabelCtl.RightToLeft")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).Size = ((System.Drawing.Size)(resources.GetObject("modelSelectionMethodLabelCtl.Size")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).TabIndex = ((int)(resources.GetObject("modelSelectionMethodLabelCtl.TabIndex")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).Text = resources.GetString("modelSelectionMethodLabelCtl.Text");
			((System.Windows.Forms.Label)(this.modelSelectionMethodLabelCtl)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("modelSelectionMethodLabelCtl.TextAlign")));
			((System.Windows.Forms.Control)(this.modelSelectionMethodLabelCtl)).Visible = ((bool)(resources.GetObject("modelSelectionMethodLabelCtl.Visible")));
			// 
			// SLELabelCtl
			// 
			((System.Windows.Forms.Control)(this.SLELabelCtl)).AccessibleDescription = ((string)(resources.GetObject("SLELabelCtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.SLELabelCtl)).AccessibleName = ((string)(resources.GetObject("SLELabelCtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.SLELabelCtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SLELabelCtl.Anchor")));
			((System.Windows.Forms.Label)(this.SLELabelCtl)).AutoSize = ((bool)(resources.GetObject("SLELabelCtl.AutoSize")));
			this.SLELabelCtl.AutoTextMember = "";
			((System.Windows.Forms.Control)(this.SLELabelCtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SLELabelCtl.Dock")));
			((System.Windows.Forms.Control)(this.SLELabelCtl)).Enabled = ((bool)(resources.GetObject("SLELabelCtl.Enabled")));
			((System.Windows.Forms.Label)(this.SLELabelCtl)).FlatStyle = System.Windows.Forms.FlatStyle.System;
			((System.Windows.Forms.Control)(this.SLELabelCtl)).Font = ((System.Drawing.Font)(resources.GetObject("SLELabelCtl.Font")));
			((System.Windows.Forms.Label)(this.SLELabelCtl)).Image = ((System.Drawing.Image)(resources.GetObject("SLELabelCtl.Image")));
			((System.Windows.Forms.Label)(this.SLELabelCtl)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SLELabelCtl.ImageAlign")));
			((System.Windows.Forms.Label)(this.SLELabelCtl)).ImageIndex = ((int)(resources.GetObject("SLELabelCtl.ImageIndex")));
			((System.Windows.Forms.Label)(this.SLELabelCtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SLELabelCtl.ImeMode")));
			((System.Windows.Forms.Control)(this.SLELabelCtl)).Location = ((System.Drawing.Point)(resources.GetObject("SLELabelCtl.Location")));
			((System.Windows.Forms.Control)(this.SLELabelCtl)).Name = "SLELabelCtl";
			this.SLELabelCtl.Property = null;
			((System.Windows.Forms.Control)(this.SLELabelCtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SLELabelCtl.RightToLeft")));
			((System.Windows.Forms.Control)(this.SLELabelCtl)).Size = ((System.Drawing.Size)(resources.GetObject("SLELabelCtl.Size")));
			((System.Windows.Forms.Control)(this.SLELabelCtl)).TabIndex = ((int)(resources.GetObject("SLELabelCtl.TabIndex")));
			((System.Windows.Forms.Control)(this.SLELabelCtl)).Text = resources.GetString("SLELabelCtl.Text");
			((System.Windows.Forms.Label)(this.SLELabelCtl)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SLELabelCtl.TextAlign")));
			((System.Windows.Forms.Control)(this.SLELabelCtl)).Visible = ((bool)(resources.GetObject("SLELabelCtl.Visible")));
			// 
			// SLSLabelCtl
			// 
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).AccessibleDescription = ((string)(resources.GetObject("SLSLabelCtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).AccessibleName = ((string)(resources.GetObject("SLSLabelCtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SLSLabelCtl.Anchor")));
			((System.Windows.Forms.Label)(this.SLSLabelCtl)).AutoSize = ((bool)(resources.GetObject("SLSLabelCtl.AutoSize")));
			this.SLSLabelCtl.AutoTextMember = "";
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SLSLabelCtl.Dock")));
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).Enabled = ((bool)(resources.GetObject("SLSLabelCtl.Enabled")));
			((System.Windows.Forms.Label)(this.SLSLabelCtl)).FlatStyle = System.Windows.Forms.FlatStyle.System;
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).Font = ((System.Drawing.Font)(resources.GetObject("SLSLabelCtl.Font")));
			((System.Windows.Forms.Label)(this.SLSLabelCtl)).Image = ((System.Drawing.Image)(resources.GetObject("SLSLabelCtl.Image")));
			((System.Windows.Forms.Label)(this.SLSLabelCtl)).ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SLSLabelCtl.ImageAlign")));
			((System.Windows.Forms.Label)(this.SLSLabelCtl)).ImageIndex = ((int)(resources.GetObject("SLSLabelCtl.ImageIndex")));
			((System.Windows.Forms.Label)(this.SLSLabelCtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SLSLabelCtl.ImeMode")));
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).Location = ((System.Drawing.Point)(resources.GetObject("SLSLabelCtl.Location")));
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).Name = "SLSLabelCtl";
			this.SLSLabelCtl.Property = null;
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SLSLabelCtl.RightToLeft")));
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).Size = ((System.Drawing.Size)(resources.GetObject("SLSLabelCtl.Size")));
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).TabIndex = ((int)(resources.GetObject("SLSLabelCtl.TabIndex")));
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).Text = resources.GetString("SLSLabelCtl.Text");
			((System.Windows.Forms.Label)(this.SLSLabelCtl)).TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SLSLabelCtl.TextAlign")));
			((System.Windows.Forms.Control)(this.SLSLabelCtl)).Visible = ((bool)(resources.GetObject("SLSLabelCtl.Visible")));
			// 
			// significanceLevelsGroupBoxCtl
			// 
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).AccessibleDescription = ((string)(resources.GetObject("significanceLevelsGroupBoxCtl.AccessibleDescription")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).AccessibleName = ((string)(resources.GetObject("significanceLevelsGroupBoxCtl.AccessibleName")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("significanceLevelsGroupBoxCtl.Anchor")));
			((GARRETRA.EG.Controls.GARRETRAGroupBox)(this.significanceLevelsGroupBoxCtl)).AutoEnableDisable = false;
			((System.Windows.Forms.ScrollableControl)(this.significanceLevelsGroupBoxCtl)).AutoScroll = ((bool)(resources.GetObject("significanceLevelsGroupBoxCtl.AutoScroll")));
			((System.Windows.Forms.ScrollableControl)(this.significanceLevelsGroupBoxCtl)).AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("significanceLevelsGroupBoxCtl.AutoScrollMargin")));
			((System.Windows.Forms.ScrollableControl)(this.significanceLevelsGroupBoxCtl)).AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("significanceLevelsGroupBoxCtl.AutoScrollMinSize")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).BackgroundImage = ((System.Drawing.Image)(resources.GetObject("significanceLevelsGroupBoxCtl.BackgroundImage")));
			((GARRETRA.EG.Controls.GARRETRAGroupBox)(this.significanceLevelsGroupBoxCtl)).Checked = true;
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Controls.AddRange(new System.Windows.Forms.Control[] {
				this.SLECtl,
				this.SLSLabelCtl,
				this.SLSCtl,
				this.SLELabelCtl});
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("significanceLevelsGroupBoxCtl.Dock")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Enabled = ((bool)(resources.GetObject("significanceLevelsGroupBoxCtl.Enabled")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Font = ((System.Drawing.Font)(resources.GetObject("significanceLevelsGroupBoxCtl.Font")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("significanceLevelsGroupBoxCtl.ImeMode")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Location = ((System.Drawing.Point)(resources.GetObject("significanceLevelsGroupBoxCtl.Location")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Name = "significanceLevelsGroupBoxCtl";
			this.significanceLevelsGroupBoxCtl.Property = null;
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("significanceLevelsGroupBoxCtl.RightToLeft")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Size = ((System.Drawing.Size)(resources.GetObject("significanceLevelsGroupBoxCtl.Size")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).TabIndex = ((int)(resources.GetObject("significanceLevelsGroupBoxCtl.TabIndex")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Text = resources.GetString("significanceLevelsGroupBoxCtl.Text");
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).Visible = ((bool)(resources.GetObject("significanceLevelsGroupBoxCtl.Visible")));
			// 
			// ModelPanel
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.significanceLevelsGroupBoxCtl,
				this.modelSelectionMethodLabelCtl,
				this.effectsToIncludeLabel,
				this.effectsToIncludeCtl,
				this.includeInterceptCtl,
				this.modelSelectionMethodCtl,
				this.modelFitStatsCtl});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ModelPanel";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
			this.Title = resources.GetString("$this.Title");
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			((System.Windows.Forms.Control)(this.significanceLevelsGroupBoxCtl)).ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <seealso cref="GARRETRA.EG.Tasks.Framework.TaskPanel.UpdateControlProperties()"/>
		protected override void UpdateControlProperties()
		{
		    // The collection is read from the panel's model state, so Model and its State must
		    // already be available when this runs.
		    GARRETRA.EG.Tasks.Framework.PropertyCollection properties = this.Model.State.Properties;
            modelSelectionMethodLabelCtl.Property = properties["Properties_ModelSelectionMethod"];
            modelSelectionMethodCtl.Property = properties["Properties_ModelSelectionMethod"];
            // The group box takes its own key, separate from the two significance-level entries of
            // the controls it contains.
            significanceLevelsGroupBoxCtl.Property = properties["PropSignificanceLevels"];
            SLELabelCtl.Property = properties["Properties_SLE"];
            SLECtl.Property = properties["Properties_SLE"];
            SLSLabelCtl.Property = properties["Properties_SLS"];
            SLSCtl.Property = properties["Properties_SLS"];
            // The designer settings let this list accept option-list, group or role properties,
            // while the effects list below accepts only option lists.
            modelFitStatsCtl.Property = properties["Properties_ModelFitStatistics"];
            effectsToIncludeLabel.Property = properties["Properties_EffectsToInclude"];
            effectsToIncludeCtl.Property = properties["Properties_EffectsToInclude"];
            includeInterceptCtl.Property = properties["Properties_IncludeIntercept"];
		}
	}
}
