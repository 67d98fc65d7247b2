/*
 * Builds a Windows Forms task panel whose control layout, text and visibility come from the
 * class's resources in InitializeComponent. UpdateControlProperties then binds each control to a
 * named entry of Model.State.Properties. The two numeric edits sit inside a checked group box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.LogisticRegression
{
  public class ModelSelectionPanel : GARRETRA.EG.Tasks.Framework.TaskPanel
  {
    private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAOrderableCheckListBox effectsToIncludeCtl;
    private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox includeInterceptCtl;
    private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel effectsToIncludeLabel;
    private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox modelSelectionMethodCtl;
    private System.Windows.Forms.Label label1;
    private GARRETRA.EG.Controls.GARRETRAGroupBox garretraGroupBox1;
    private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit SLECtl;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit SLSCtl;

    private System.ComponentModel.IContainer components = null;

    public ModelSelectionPanel()
    {
      InitializeComponent();
    }

    protected override void Dispose( bool disposing )
    {
      // Owned components are released only on an explicit dispose, not from a finalizer.
      if( disposing && ( components != null ) )
        components.Dispose();
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ModelSelectionPanel));
      this.effectsToIncludeCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAOrderableCheckListBox();
      this.includeInterceptCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
      this.effectsToIncludeLabel = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
      this.modelSelectionMethodCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.garretraGroupBox1 = new GARRETRA.EG.Controls.GARRETRAGroupBox();
      this.SLECtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.SLSCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit();
      this.garretraGroupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // effectsToIncludeCtl
      // 
      this.effectsToIncludeCtl.AccessibleDescription = ((string)(resources.GetObject("effectsToIncludeCtl.AccessibleDescription")));
      this.effectsToIncludeCtl.AccessibleName = ((string)(resources.GetObject("effectsToIncludeCtl.AccessibleName")));
      this.effectsToIncludeCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("effectsToIncludeCtl.Anchor")));
			this.effectsToIncludeCtl.AutoScroll = ((bool)(resources.GetObject("effectsToIncludeCtl.AutoScroll")));
			this.effectsToIncludeCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("effectsToIncludeCtl.AutoScrollMargin")));
			this.effectsToIncludeCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("effectsToIncludeCtl.AutoScrollMinSize")));
      this.effectsToIncludeCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("effectsToIncludeCtl.BackgroundImage")));
      this.effectsToIncludeCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("effectsToIncludeCtl.Dock")));
      this.effectsToIncludeCtl.Enabled = ((bool)(resources.GetObject("effectsToIncludeCtl.Enabled")));
      this.effectsToIncludeCtl.Font = ((System.Drawing.Font)(resources.GetObject("effectsToIncludeCtl.Font")));
      this.effectsToIncludeCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("effectsToIncludeCtl.ImeMode")));
      this.effectsToIncludeCtl.Location = ((System.Drawing.Point)(resources.GetObject("effectsToIncludeCtl.Location")));
      this.effectsToIncludeCtl.Name = "effectsToIncludeCtl";
      this.effectsToIncludeCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("effectsToIncludeCtl.RightToLeft")));
      this.effectsToIncludeCtl.Size = ((System.Drawing.Size)(resources.GetObject("effectsToIncludeCtl.Size")));
      this.effectsToIncludeCtl.TabIndex = ((int)(resources.GetObject("effectsToIncludeCtl.TabIndex")));
      this.effectsToIncludeCtl.UseStandardContextHelp = false;
      this.effectsToIncludeCtl.ValidPropertyTypes = new Type[] {
        typeof(GARRETRA.EG.Tasks.Framework.PropertyOptionList)};
      this.effectsToIncludeCtl.Visible = ((bool)(resources.GetObject("effectsToIncludeCtl.Visible")));
      // 
      // includeInterceptCtl
      // 
      this.includeInterceptCtl.AccessibleDescription = ((string)(resources.GetObject("includeInterceptCtl.AccessibleDescription")));
      this.includeInterceptCtl.AccessibleName = ((string)(resources.GetObject("includeInterceptCtl.AccessibleName")));
      this.includeInterceptCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("includeInterceptCtl.Anchor")));
      this.includeInterceptCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("includeInterceptCtl.Appearance")));
      this.includeInterceptCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("includeInterceptCtl.BackgroundImage")));
      this.includeInterceptCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("includeInterceptCtl.CheckAlign")));
      this.includeInterceptCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("includeInterceptCtl.Dock")));
      this.includeInterceptCtl.Enabled = ((bool)(resources.GetObject("includeInterceptCtl.Enabled")));
      this.includeInterceptCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("includeInterceptCtl.FlatStyle")));
      this.includeInterceptCtl.Font = ((System.Drawing.Font)(resources.GetObject("includeInterceptCtl.Font")));
      this.includeInterceptCtl.Image = ((System.Drawing.Image)(resources.GetObject("includeInterceptCtl.Image")));
      this.includeInterceptCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("includeInterceptCtl.ImageAlign")));
      this.includeInterceptCtl.ImageIndex = ((int)(resources.GetObject("includeInterceptCtl.ImageIndex")));
      this.includeInterceptCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("includeInterceptCtl.ImeMode")));
      this.includeInterceptCtl.Location = ((System.Drawing.Point)(resources.GetObject("includeInterceptCtl.Location")));
      this.includeInterceptCtl.Name = "includeInterceptCtl";
      this.includeInterceptCtl.Property = null;
      this.includeInterceptCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("includeInterceptCtl.RightToLeft")));
      this.includeInterceptCtl.Size = ((System.Drawing.Size)(resources.GetObject("includeInterceptCtl.Size")));
      this.includeInterceptCtl.TabIndex = ((int)(resources.GetObject("includeInterceptCtl.TabIndex")));
      this.includeInterceptCtl.Text = resources.GetString("includeInterceptCtl.Text");
      this.includeInterceptCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("includeInterceptCtl.TextAlign")));
      this.includeInterceptCtl.ThemesEnabled = true;
      this.includeInterceptCtl.Visible = ((bool)(resources.GetObject("includeInterceptCtl.Visible")));
      // 
      // effectsToIncludeLabel
      // 
      this.effectsToIncludeLabel.AccessibleDescription = ((string)(resources.GetObject("effectsToIncludeLabel.AccessibleDescription")));
      this.effectsToIncludeLabel.AccessibleName = ((string)(resources.GetObject("effectsToIncludeLabel.AccessibleName")));
      this.effectsToIncludeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("effectsToIncludeLabel.Anchor")));
      this.effectsToIncludeLabel.AutoSize = ((bool)(resources.GetObject("effectsToIncludeLabel.AutoSize")));
			this.effectsToIncludeLabel.AutoTextMember = "";
      this.effectsToIncludeLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("effectsToIncludeLabel.Dock")));
      this.effectsToIncludeLabel.Enabled = ((bool)(resources.GetObject("effectsToIncludeLabel.Enabled")));
      this.effectsToIncludeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.effectsToIncludeLabel.Font = ((System.Drawing.Font)(resources.GetObject("effectsToIncludeLabel.Font")));
      this.effectsToIncludeLabel.Image = ((System.Drawing.Image)(resources.GetObject("effectsToIncludeLabel.Image")));
      this.effectsToIncludeLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("effectsToIncludeLabel.ImageAlign")));
      this.effectsToIncludeLabel.ImageIndex = ((int)(resources.GetObject("effectsToIncludeLabel.ImageIndex")));
      this.effectsToIncludeLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("effectsToIncludeLabel.ImeMode")));
      this.effectsToIncludeLabel.Location = ((System.Drawing.Point)(resources.GetObject("effectsToIncludeLabel.Location")));
      this.effectsToIncludeLabel.Name = "effectsToIncludeLabel";
      this.effectsToIncludeLabel.Property = null;
      this.effectsToIncludeLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("effectsToIncludeLabel.RightToLeft")));
      this.effectsToIncludeLabel.Size = ((System.Drawing.Size)(resources.GetObject("effectsToIncludeLabel.Size")));
      this.effectsToIncludeLabel.TabIndex = ((int)(resources.GetObject("effectsToIncludeLabel.TabIndex")));
      this.effectsToIncludeLabel.Text = resources.GetString("effectsToIncludeLabel.Text");
      this.effectsToIncludeLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("effectsToIncludeLabel.TextAlign")));
      this.effectsToIncludeLabel.Visible = ((bool)(resources.GetObject("effectsToIncludeLabel.Visible")));
      // 
      // modelSelectionMethodCtl
      // 
      this.modelSelectionMethodCtl.AccessibleDescription = ((string)(resources.GetObject("modelSelectionMethodCtl.AccessibleDescription")));
      this.modelSelectionMethodCtl.AccessibleName = ((string)(resources.GetObject("modelSelectionMethodCtl.AccessibleName")));
      this.modelSelectionMethodCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("modelSelectionMethodCtl.Anchor")));
      this.modelSelectionMethodCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("modelSelectionMethodCtl.BackgroundImage")));
      this.modelSelectionMethodCtl.DisplayMember = "Description";
      this.modelSelectionMethodCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("modelSelectionMethodCtl.Dock")));
      this.modelSelectionMethodCtl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.modelSelectionMethodCtl.Enabled = ((bool)(resources.GetObject("modelSelectionMethodCtl.Enabled")));
      this.modelSelectionMethodCtl.Font = ((System.Drawing.Font)(resources.GetObject("modelSelectionMethodCtl.Font")));
      this.modelSelectionMethodCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("modelSelectionMethodCtl.ImeMode")));
			this.modelSelectionMethodCtl.IntegralHeight = ((bool)(resources.GetObject("modelSelectionMethodCtl.IntegralHeight")));
			this.modelSelectionMethodCtl.ItemHeight = ((int)(resources.GetObject("modelSelectionMethodCtl.ItemHeight")));
      this.modelSelectionMethodCtl.Location = ((System.Drawing.Point)(resources.GetObject("modelSelectionMethodCtl.Location")));
			this.modelSelectionMethodCtl.MaxDropDownItems = ((int)(resources.GetObject("modelSelectionMethodCtl.MaxDropDownItems")));
			this.modelSelectionMethodCtl.MaxLength = ((int)(resources.GetObject("modelSelectionMethodCtl.MaxLength")));
      this.modelSelectionMethodCtl.Name = "modelSelectionMethodCtl";
      this.modelSelectionMethodCtl.Property = null;
      this.modelSelectionMethodCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("modelSelectionMethodCtl.RightToLeft")));
      this.modelSelectionMethodCtl.Size = ((System.Drawing.Size)(resources.GetObject("modelSelectionMethodCtl.Size")));
      this.modelSelectionMethodCtl.TabIndex = ((int)(resources.GetObject("modelSelectionMethodCtl.TabIndex")));
      this.modelSelectionMethodCtl.Text = resources.GetString("modelSelectionMethodCtl.Text");
      this.modelSelectionMethodCtl.ValueMember = "Description";
      this.modelSelectionMethodCtl.Visible = ((bool)(resources.GetObject("modelSelectionMethodCtl.Visible")));
      // 
      // label1
      // 
      this.label1.AccessibleDescription = ((string)(resources.GetObject("label1.AccessibleDescription")));
      this.label1.AccessibleName = ((string)(resources.GetObject("label1.AccessibleName")));
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
      this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
      this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
      this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
      this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
      this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
      this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
      this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
      this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
      this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
      this.label1.Name = "label1";
      this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
      this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
      this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
      this.label1.Text = resources.GetString("label1.Text");
      this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
      this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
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
                                                                               this.label2,
                                                                               this.SLECtl,
                                                                               this.label3,
                                                                               this.SLSCtl});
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
      // SLECtl
      // 
      this.SLECtl.AccessibleDescription = ((string)(resources.GetObject("SLECtl.AccessibleDescription")));
      this.SLECtl.AccessibleName = ((string)(resources.GetObject("SLECtl.AccessibleName")));
      this.SLECtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SLECtl.Anchor")));
      this.SLECtl.AutoSize = ((bool)(resources.GetObject("SLECtl.AutoSize")));
      this.SLECtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SLECtl.BackgroundImage")));
      this.SLECtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SLECtl.Dock")));
      this.SLECtl.Enabled = ((bool)(resources.GetObject("SLECtl.Enabled")));
      this.SLECtl.Font = ((System.Drawing.Font)(resources.GetObject("SLECtl.Font")));
      this.SLECtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SLECtl.ImeMode")));
      this.SLECtl.Location = ((System.Drawing.Point)(resources.GetObject("SLECtl.Location")));
      this.SLECtl.MaxLength = ((int)(resources.GetObject("SLECtl.MaxLength")));
      this.SLECtl.Multiline = ((bool)(resources.GetObject("SLECtl.Multiline")));
      this.SLECtl.Name = "SLECtl";
      this.SLECtl.PasswordChar = ((char)(resources.GetObject("SLECtl.PasswordChar")));
      this.SLECtl.Property = null;
      this.SLECtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SLECtl.RightToLeft")));
      this.SLECtl.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("SLECtl.ScrollBars")));
      this.SLECtl.Size = ((System.Drawing.Size)(resources.GetObject("SLECtl.Size")));
      this.SLECtl.TabIndex = ((int)(resources.GetObject("SLECtl.TabIndex")));
      this.SLECtl.Text = resources.GetString("SLECtl.Text");
      this.SLECtl.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("SLECtl.TextAlign")));
      this.SLECtl.Visible = ((bool)(resources.GetObject("SLECtl.Visible")));
      this.SLECtl.WordWrap = ((bool)(resources.GetObject("SLECtl.WordWrap")));
      // 
      // label2
      // 
      this.label2.AccessibleDescription = ((string)(resources.GetObject("label2.AccessibleDescription")));
      this.label2.AccessibleName = ((string)(resources.GetObject("label2.AccessibleName")));
      this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
      this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
      this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
      this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
      this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
      this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
      this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
      this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
      this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
      this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
      this.label2.Name = "label2";
      this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
      this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
      this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
      this.label2.Text = resources.GetString("label2.Text");
      this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
      this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
      // 
      // label3
      // 
      this.label3.AccessibleDescription = ((string)(resources.GetObject("label3.AccessibleDescription")));
      this.label3.AccessibleName = ((string)(resources.GetObject("label3.AccessibleName")));
      this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
      this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
      this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
      this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
      this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
      this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
      this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
      this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
      this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
      this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
      this.label3.Name = "label3";
      this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
      this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
      this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
      this.label3.Text = resources.GetString("label3.Text");
      this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
      this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
      // 
      // SLSCtl
      // 
      this.SLSCtl.AccessibleDescription = ((string)(resources.GetObject("SLSCtl.AccessibleDescription")));
      this.SLSCtl.AccessibleName = ((string)(resources.GetObject("SLSCtl.AccessibleName")));
      this.SLSCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SLSCtl.Anchor")));
      this.SLSCtl.AutoSize = ((bool)(resources.GetObject("SLSCtl.AutoSize")));
      this.SLSCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SLSCtl.BackgroundImage")));
      this.SLSCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SLSCtl.Dock")));
      this.SLSCtl.Enabled = ((bool)(resources.GetObject("SLSCtl.Enabled")));
      this.SLSCtl.Font = ((System.Drawing.Font)(resources.GetObject("SLSCtl.Font")));
      this.SLSCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SLSCtl.ImeMode")));
      this.SLSCtl.Location = ((System.Drawing.Point)(resources.GetObject("SLSCtl.Location")));
      this.SLSCtl.MaxLength = ((int)(resources.GetObject("SLSCtl.MaxLength")));
      this.SLSCtl.Multiline = ((bool)(resources.GetObject("SLSCtl.Multiline")));
      this.SLSCtl.Name = "SLSCtl";
      this.SLSCtl.PasswordChar = ((char)(resources.GetObject("SLSCtl.PasswordChar")));
      this.SLSCtl.Property = null;
      this.SLSCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SLSCtl.RightToLeft")));
      this.SLSCtl.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("SLSCtl.ScrollBars")));
      this.SLSCtl.Size = ((System.Drawing.Size)(resources.GetObject("SLSCtl.Size")));
      this.SLSCtl.TabIndex = ((int)(resources.GetObject("SLSCtl.TabIndex")));
      this.SLSCtl.Text = resources.GetString("SLSCtl.Text");
      this.SLSCtl.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("SLSCtl.TextAlign")));
      this.SLSCtl.Visible = ((bool)(resources.GetObject("SLSCtl.Visible")));
      this.SLSCtl.WordWrap = ((bool)(resources.GetObject("SLSCtl.WordWrap")));
      // 
      // ModelSelectionPanel
      // 
      this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
      this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
      this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.label1,
                                                                  this.modelSelectionMethodCtl,
                                                                  this.garretraGroupBox1,
                                                                  this.effectsToIncludeLabel,
                                                                  this.effectsToIncludeCtl,
                                                                  this.includeInterceptCtl});
      this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.Name = "ModelSelectionPanel";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
      this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
      this.Title = resources.GetString("$this.Title");
      this.Visible = ((bool)(resources.GetObject("$this.Visible")));
      this.garretraGroupBox1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    protected override void UpdateControlProperties()
    {
      GARRETRA.EG.Tasks.Framework.PropertyCollection properties = Model.State.Properties;
      
      // These string keys must match entries in the model's property collection; each binding
      // replaces the null Property set in InitializeComponent.
      modelSelectionMethodCtl.Property = properties["Properties_ModelSelectionMethod"];
      SLECtl.Property = properties["Properties_SLE"];
      SLSCtl.Property = properties["Properties_SLS"];
		
      effectsToIncludeLabel.Property = properties["Properties_EffectsToInclude"];
      // The label and the list share one property entry, so both reflect the same setting.
      effectsToIncludeCtl.Property = properties["Properties_EffectsToInclude"];
      includeInterceptCtl.Property = properties["PropIncludeIntercept"];
    }
  }
}
