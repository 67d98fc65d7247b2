/*
 * A Windows Forms task panel that lays out two group boxes and a check box group for extra linear
 * model output and numeric settings. It then binds each control to a named entry in the model's
 * property collection. The constructor builds and positions the controls from localized resources,
 * then sets the title. UpdateControlProperties later connects the controls to the model's
 * properties. Until that binding runs, every control's Property is null.
 */
namespace GARRETRA.EG.Tasks.LinearModels
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using GARRETRA.EG.Tasks.Framework;
	using GARRETRA.EG.Tasks.Framework.SmartControls;

	public class AdvancedModelPanel : TaskPanel
	{
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox garretraPlainGroupBox1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox garretraPlainGroupBox3;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel garretraLabel1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel garretraLabel2;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox generalEstimableFunctionsCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox aliasingCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit zetaCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox toleranceCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit singularCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup estimableFunctionsToShowCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup matricesToShowCtl;
		private System.ComponentModel.IContainer components = null;

		#region -- construction/destruction --
		public AdvancedModelPanel()
		{
			InitializeComponent();
			// InitializeComponent also assigns Title from resources, so this TaskString lookup
			// runs last and wins.
			Title = TaskString("Title.AdvancedOptions");
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region -- Component Designer generated code --

		/// <summary>
		/// Each control's layout and text are read from the resource file, keyed by control name.
		/// Layout is suspended while children are added.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AdvancedModelPanel));

			this.garretraPlainGroupBox1 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox();
			this.estimableFunctionsToShowCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this.aliasingCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.generalEstimableFunctionsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.garretraPlainGroupBox3 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox();
			this.toleranceCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.garretraLabel1 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.zetaCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit();
			this.singularCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRANumericEdit();
			this.garretraLabel2 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.matricesToShowCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this.garretraPlainGroupBox1.SuspendLayout();
			this.garretraPlainGroupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// garretraPlainGroupBox1
			// 
			this.garretraPlainGroupBox1.AccessibleDescription = ((string)(resources.GetObject("garretraPlainGroupBox1.AccessibleDescription")));
			this.garretraPlainGroupBox1.AccessibleName = ((string)(resources.GetObject("garretraPlainGroupBox1.AccessibleName")));
			this.garretraPlainGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("garretraPlainGroupBox1.Anchor")));
			this.garretraPlainGroupBox1.AutoEnableDisable = false;
			this.garretraPlainGroupBox1.AutoScroll = ((bool)(resources.GetObject("garretraPlainGroupBox1.AutoScroll")));
			this.garretraPlainGroupBox1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("garretraPlainGroupBox1.AutoScrollMargin")));
			this.garretraPlainGroupBox1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("garretraPlainGroupBox1.AutoScrollMinSize")));
			this.garretraPlainGroupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("garretraPlainGroupBox1.BackgroundImage")));
			this.garretraPlainGroupBox1.Checked = true;
			this.garretraPlainGroupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.estimableFunctionsToShowCtl,
																							this.aliasingCtl,
																							this.generalEstimableFunctionsCtl});
			this.garretraPlainGroupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("garretraPlainGroupBox1.Dock")));
			this.garretraPlainGroupBox1.Enabled = ((bool)(resources.GetObject("garretraPlainGroupBox1.Enabled")));
			this.garretraPlainGroupBox1.Font = ((System.Drawing.Font)(resources.GetObject("garretraPlainGroupBox1.Font")));
			this.garretraPlainGroupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("garretraPlainGroupBox1.ImeMode")));
			this.garretraPlainGroupBox1.Location = ((System.Drawing.Point)(resources.GetObject("garretraPlainGroupBox1.Location")));
			this.garretraPlainGroupBox1.Name = "garretraPlainGroupBox1";
			this.garretraPlainGroupBox1.Property = null;
			this.garretraPlainGroupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("garretraPlainGroupBox1.RightToLeft")));
			this.garretraPlainGroupBox1.Size = ((System.Drawing.Size)(resources.GetObject("garretraPlainGroupBox1.Size")));
			this.garretraPlainGroupBox1.TabIndex = ((int)(resources.GetObject("garretraPlainGroupBox1.TabIndex")));
			this.garretraPlainGroupBox1.Text = resources.GetString("garretraPlainGroupBox1.Text");
			this.garretraPlainGroupBox1.Visible = ((bool)(resources.GetObject("garretraPlainGroupBox1.Visible")));
			// 
			// estimableFunctionsToShowCtl
			// 
			this.estimableFunctionsToShowCtl.AccessibleDescription = ((string)(resources.GetObject("estimableFunctionsToShowCtl.AccessibleDescription")));
			this.estimableFunctionsToShowCtl.AccessibleName = ((string)(resources.GetObject("estimableFunctionsToShowCtl.AccessibleName")));
			this.estimableFunctionsToShowCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("estimableFunctionsToShowCtl.Anchor")));
			this.estimableFunctionsToShowCtl.AutoEnableDisable = false;
			this.estimableFunctionsToShowCtl.AutoScroll = ((bool)(resources.GetObject("estimableFunctionsToShowCtl.AutoScroll")));
			this.estimableFunctionsToShowCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("estimableFunctionsToShowCtl.AutoScrollMargin")));
			this.estimableFunctionsToShowCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("estimableFunctionsToShowCtl.AutoScrollMinSize")));
			this.estimableFunctionsToShowCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("estimableFunctionsToShowCtl.BackgroundImage")));
			this.estimableFunctionsToShowCtl.CheckBoxProperty = null;
			this.estimableFunctionsToShowCtl.Checked = true;
			this.estimableFunctionsToShowCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("estimableFunctionsToShowCtl.Dock")));
			this.estimableFunctionsToShowCtl.Enabled = ((bool)(resources.GetObject("estimableFunctionsToShowCtl.Enabled")));
			this.estimableFunctionsToShowCtl.Font = ((System.Drawing.Font)(resources.GetObject("estimableFunctionsToShowCtl.Font")));
			this.estimableFunctionsToShowCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("estimableFunctionsToShowCtl.ImeMode")));
			this.estimableFunctionsToShowCtl.Location = ((System.Drawing.Point)(resources.GetObject("estimableFunctionsToShowCtl.Location")));
			this.estimableFunctionsToShowCtl.Name = "estimableFunctionsToShowCtl";
			this.estimableFunctionsToShowCtl.OnlyShowControlsForSelectedItem = false;
			this.estimableFunctionsToShowCtl.Property = null;
			this.estimableFunctionsToShowCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("estimableFunctionsToShowCtl.RightToLeft")));
			this.estimableFunctionsToShowCtl.Size = ((System.Drawing.Size)(resources.GetObject("estimableFunctionsToShowCtl.Size")));
			this.estimableFunctionsToShowCtl.TabIndex = ((int)(resources.GetObject("estimableFunctionsToShowCtl.TabIndex")));
			this.estimableFunctionsToShowCtl.Text = resources.GetString("estimableFunctionsToShowCtl.Text");
			this.estimableFunctionsToShowCtl.Visible = ((bool)(resources.GetObject("estimableFunctionsToShowCtl.Visible")));
			// 
			// aliasingCtl
			// 
			this.aliasingCtl.AccessibleDescription = ((string)(resources.GetObject("aliasingCtl.AccessibleDescription")));
			this.aliasingCtl.AccessibleName = ((string)(resources.GetObject("aliasingCtl.AccessibleName")));
			this.aliasingCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("aliasingCtl.Anchor")));
			this.aliasingCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("aliasingCtl.Appearance")));
			this.aliasingCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("aliasingCtl.BackgroundImage")));
			this.aliasingCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("aliasingCtl.CheckAlign")));
			this.aliasingCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("aliasingCtl.Dock")));
			this.aliasingCtl.Enabled = ((bool)(resources.GetObject("aliasingCtl.Enabled")));
			this.aliasingCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("aliasingCtl.FlatStyle")));
			this.aliasingCtl.Font = ((System.Drawing.Font)(resources.GetObject("aliasingCtl.Font")));
			this.aliasingCtl.Image = ((System.Drawing.Image)(resources.GetObject("aliasingCtl.Image")));
			this.aliasingCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("aliasingCtl.ImageAlign")));
			this.aliasingCtl.ImageIndex = ((int)(resources.GetObject("aliasingCtl.ImageIndex")));
			this.aliasingCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("aliasingCtl.ImeMode")));
			this.aliasingCtl.Location = ((System.Drawing.Point)(resources.GetObject("aliasingCtl.Location")));
			this.aliasingCtl.Name = "aliasingCtl";
			this.aliasingCtl.Property = null;
			this.aliasingCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("aliasingCtl.RightToLeft")));
			this.aliasingCtl.Size = ((System.Drawing.Size)(resources.GetObject("aliasingCtl.Size")));
			this.aliasingCtl.TabIndex = ((int)(resources.GetObject("aliasingCtl.TabIndex")));
			this.aliasingCtl.Text = resources.GetString("aliasingCtl.Text");
			this.aliasingCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("aliasingCtl.TextAlign")));
			this.aliasingCtl.ThemesEnabled = true;
			this.aliasingCtl.Visible = ((bool)(resources.GetObject("aliasingCtl.Visible")));
			// 
			// generalEstimableFunctionsCtl
			// 
			this.generalEstimableFunctionsCtl.AccessibleDescription = ((string)(resources.GetObject("generalEstimableFunctionsCtl.AccessibleDescription")));
			this.generalEstimableFunctionsCtl.AccessibleName = ((string)(resources.GetObject("generalEstimableFunctionsCtl.AccessibleName")));
			this.generalEstimableFunctionsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("generalEstimableFunctionsCtl.Anchor")));
			this.generalEstimableFunctionsCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("generalEstimableFunctionsCtl.Appearance")));
			this.generalEstimableFunctionsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("generalEstimableFunctionsCtl.BackgroundImage")));
			this.generalEstimableFunctionsCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("generalEstimableFunctionsCtl.CheckAlign")));
			this.generalEstimableFunctionsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("generalEstimableFunctionsCtl.Dock")));
			this.generalEstimableFunctionsCtl.Enabled = ((bool)(resources.GetObject("generalEstimableFunctionsCtl.Enabled")));
			this.generalEstimableFunctionsCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("generalEstimableFunctionsCtl.FlatStyle")));
			this.generalEstimableFunctionsCtl.Font = ((System.Drawing.Font)(resources.GetObject("generalEstimableFunctionsCtl.Font")));
			this.generalEstimableFunctionsCtl.Image = ((System.Drawing.Image)(resources.GetObject("generalEstimableFunctionsCtl.Image")));
			this.generalEstimableFunctionsCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("generalEstimableFunctionsCtl.ImageAlign")));
			this.generalEstimableFunctionsCtl.ImageIndex = ((int)(resources.GetObject("generalEstimableFunctionsCtl.ImageIndex")));
			this.generalEstimableFunctionsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("generalEstimableFunctionsCtl.ImeMode")));
			this.generalEstimableFunctionsCtl.Location = ((System.Drawing.Point)(resources.GetObject("generalEstimableFunctionsCtl.Location")));
			this.generalEstimableFunctionsCtl.Name = "generalEstimableFunctionsCtl";
			this.generalEstimableFunctionsCtl.Property = null;
			this.generalEstimableFunctionsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("generalEstimableFunctionsCtl.RightToLeft")));
			this.generalEstimableFunctionsCtl.Size = ((System.Drawing.Size)(resources.GetObject("generalEstimableFunctionsCtl.Size")));
			this.generalEstimableFunctionsCtl.TabIndex = ((int)(resources.GetObject("generalEstimableFunctionsCtl.TabIndex")));
			this.generalEstimableFunctionsCtl.Text = resources.GetString("generalEstimableFunctionsCtl.Text");
			this.generalEstimableFunctionsCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("generalEstimableFunctionsCtl.TextAlign")));
			this.generalEstimableFunctionsCtl.ThemesEnabled = true;
			this.generalEstimableFunctionsCtl.Visible = ((bool)(resources.GetObject("generalEstimableFunctionsCtl.Visible")));
			// 
			// garretraPlainGroupBox3
			// 
			this.garretraPlainGroupBox3.AccessibleDescription = ((string)(resources.GetObject("garretraPlainGroupBox3.AccessibleDescription")));
			this.garretraPlainGroupBox3.AccessibleName = ((string)(resources.GetObject("garretraPlainGroupBox3.AccessibleName")));
			this.garretraPlainGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("garretraPlainGroupBox3.Anchor")));
			this.garretraPlainGroupBox3.AutoEnableDisable = false;
			this.garretraPlainGroupBox3.AutoScroll = ((bool)(resources.GetObject("garretraPlainGroupBox3.AutoScroll")));
			this.garretraPlainGroupBox3.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("garretraPlainGroupBox3.AutoScrollMargin")));
			this.garretraPlainGroupBox3.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("garretraPlainGroupBox3.AutoScrollMinSize")));
			this.garretraPlainGroupBox3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("garretraPlainGroupBox3.BackgroundImage")));
			this.garretraPlainGroupBox3.Checked = true;
			this.garretraPlainGroupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.toleranceCtl,
																							this.garretraLabel1,
																							this.zetaCtl,
																							this.singularCtl,
																							this.garretraLabel2});
			this.garretraPlainGroupBox3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("garretraPlainGroupBox3.Dock")));
			this.garretraPlainGroupBox3.Enabled = ((bool)(resources.GetObject("garretraPlainGroupBox3.Enabled")));
			this.garretraPlainGroupBox3.Font = ((System.Drawing.Font)(resources.GetObject("garretraPlainGroupBox3.Font")));
			this.garretraPlainGroupBox3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("garretraPlainGroupBox3.ImeMode")));
			this.garretraPlainGroupBox3.Location = ((System.Drawing.Point)(resources.GetObject("garretraPlainGroupBox3.Location")));
			this.garretraPlainGroupBox3.Name = "garretraPlainGroupBox3";
			this.garretraPlainGroupBox3.Property = null;
			this.garretraPlainGroupBox3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("garretraPlainGroupBox3.RightToLeft")));
			this.garretraPlainGroupBox3.Size = ((System.Drawing.Size)(resources.GetObject("garretraPlainGroupBox3.Size")));
			this.garretraPlainGroupBox3.TabIndex = ((int)(resources.GetObject("garretraPlainGroupBox3.TabIndex")));
			this.garretraPlainGroupBox3.Text = resources.GetString("garretraPlainGroupBox3.Text");
			this.garretraPlainGroupBox3.Visible = ((bool)(resources.GetObject("garretraPlainGroupBox3.Visible")));
			// 
			// toleranceCtl
			// 
			this.toleranceCtl.AccessibleDescription = ((string)(resources.GetObject("toleranceCtl.AccessibleDescription")));
			this.toleranceCtl.AccessibleName = ((string)(resources.GetObject("toleranceCtl.AccessibleName")));
			this.toleranceCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toleranceCtl.Anchor")));
			this.toleranceCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("toleranceCtl.Appearance")));
			this.toleranceCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toleranceCtl.BackgroundImage")));
			this.toleranceCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("toleranceCtl.CheckAlign")));
			this.toleranceCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toleranceCtl.Dock")));
			this.toleranceCtl.Enabled = ((bool)(resources.GetObject("toleranceCtl.Enabled")));
			this.toleranceCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("toleranceCtl.FlatStyle")));
			this.toleranceCtl.Font = ((System.Drawing.Font)(resources.GetObject("toleranceCtl.Font")));
			this.toleranceCtl.Image = ((System.Drawing.Image)(resources.GetObject("toleranceCtl.Image")));
			this.toleranceCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("toleranceCtl.ImageAlign")));
			this.toleranceCtl.ImageIndex = ((int)(resources.GetObject("toleranceCtl.ImageIndex")));
			this.toleranceCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toleranceCtl.ImeMode")));
			this.toleranceCtl.Location = ((System.Drawing.Point)(resources.GetObject("toleranceCtl.Location")));
			this.toleranceCtl.Name = "toleranceCtl";
			this.toleranceCtl.Property = null;
			this.toleranceCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toleranceCtl.RightToLeft")));
			this.toleranceCtl.Size = ((System.Drawing.Size)(resources.GetObject("toleranceCtl.Size")));
			this.toleranceCtl.TabIndex = ((int)(resources.GetObject("toleranceCtl.TabIndex")));
			this.toleranceCtl.Text = resources.GetString("toleranceCtl.Text");
			this.toleranceCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("toleranceCtl.TextAlign")));
			this.toleranceCtl.ThemesEnabled = true;
			this.toleranceCtl.Visible = ((bool)(resources.GetObject("toleranceCtl.Visible")));
			// 
			// garretraLabel1
			// 
			this.garretraLabel1.AccessibleDescription = ((string)(resources.GetObject("garretraLabel1.AccessibleDescription")));
			this.garretraLabel1.AccessibleName = ((string)(resources.GetObject("garretraLabel1.AccessibleName")));
			this.garretraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("garretraLabel1.Anchor")));
			this.garretraLabel1.AutoSize = ((bool)(resources.GetObject("garretraLabel1.AutoSize")));
			this.garretraLabel1.AutoTextMember = "";
			this.garretraLabel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("garretraLabel1.Dock")));
			this.garretraLabel1.Enabled = ((bool)(resources.GetObject("garretraLabel1.Enabled")));
			this.garretraLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.garretraLabel1.Font = ((System.Drawing.Font)(resources.GetObject("garretraLabel1.Font")));
			this.garretraLabel1.Image = ((System.Drawing.Image)(resources.GetObject("garretraLabel1.Image")));
			this.garretraLabel1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("garretraLabel1.ImageAlign")));
			this.garretraLabel1.ImageIndex = ((int)(resources.GetObject("garretraLabel1.ImageIndex")));
			this.garretraLabel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("garretraLabel1.ImeMode")));
			this.garretraLabel1.Location = ((System.Drawing.Point)(resources.GetObject("garretraLabel1.Location")));
			this.garretraLabel1.Name = "garretraLabel1";
			this.garretraLabel1.Property = null;
			this.garretraLabel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("garretraLabel1.RightToLeft")));
			this.garretraLabel1.Size = ((System.Drawing.Size)(resources.GetObject("garretraLabel1.Size")));
			this.garretraLabel1.TabIndex = ((int)(resources.GetObject("garretraLabel1.TabIndex")));
			this.garretraLabel1.Text = resources.GetString("garretraLabel1.Text");
			this.garretraLabel1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("garretraLabel1.TextAlign")));
			this.garretraLabel1.Visible = ((bool)(resources.GetObject("garretraLabel1.Visible")));
			// 
			// zetaCtl
			// 
			this.zetaCtl.AccessibleDescription = ((string)(resources.GetObject("zetaCtl.AccessibleDescription")));
			this.zetaCtl.AccessibleName = ((string)(resources.GetObject("zetaCtl.AccessibleName")));
			this.zetaCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("zetaCtl.Anchor")));
			this.zetaCtl.AutoSize = ((bool)(resources.GetObject("zetaCtl.AutoSize")));
			this.zetaCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("zetaCtl.BackgroundImage")));
			this.zetaCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("zetaCtl.Dock")));
			this.zetaCtl.Enabled = ((bool)(resources.GetObject("zetaCtl.Enabled")));
			this.zetaCtl.Font = ((System.Drawing.Font)(resources.GetObject("zetaCtl.Font")));
			this.zetaCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("zetaCtl.ImeMode")));
			this.zetaCtl.Location = ((System.Drawing.Point)(resources.GetObject("zetaCtl.Location")));
			this.zetaCtl.MaxLength = ((int)(resources.GetObject("zetaCtl.MaxLength")));
			this.zetaCtl.Multiline = ((bool)(resources.GetObject("zetaCtl.Multiline")));
			this.zetaCtl.Name = "zetaCtl";
			this.zetaCtl.PasswordChar = ((char)(resources.GetObject("zetaCtl.PasswordChar")));
			this.zetaCtl.Property = null;
			this.zetaCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("zetaCtl.RightToLeft")));
			this.zetaCtl.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("zetaCtl.ScrollBars")));
			this.zetaCtl.Size = ((System.Drawing.Size)(resources.GetObject("zetaCtl.Size")));
			this.zetaCtl.TabIndex = ((int)(resources.GetObject("zetaCtl.TabIndex")));
			this.zetaCtl.Text = resources.GetString("zetaCtl.Text");
			this.zetaCtl.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("zetaCtl.TextAlign")));
			this.zetaCtl.Visible = ((bool)(resources.GetObject("zetaCtl.Visible")));
			this.zetaCtl.WordWrap = ((bool)(resources.GetObject("zetaCtl.WordWrap")));
			// 
			// singularCtl
			// 
			this.singularCtl.AccessibleDescription = ((string)(resources.GetObject("singularCtl.AccessibleDescription")));
			this.singularCtl.AccessibleName = ((string)(resources.GetObject("singularCtl.AccessibleName")));
			this.singularCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("singularCtl.Anchor")));
			this.singularCtl.AutoSize = ((bool)(resources.GetObject("singularCtl.AutoSize")));
			this.singularCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("singularCtl.BackgroundImage")));
			this.singularCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("singularCtl.Dock")));
			this.singularCtl.Enabled = ((bool)(resources.GetObject("singularCtl.Enabled")));
			this.singularCtl.Font = ((System.Drawing.Font)(resources.GetObject("singularCtl.Font")));
			this.singularCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("singularCtl.ImeMode")));
			this.singularCtl.Location = ((System.Drawing.Point)(resources.GetObject("singularCtl.Location")));
			this.singularCtl.MaxLength = ((int)(resources.GetObject("singularCtl.MaxLength")));
			this.singularCtl.Multiline = ((bool)(resources.GetObject("singularCtl.Multiline")));
			this.singularCtl.Name = "singularCtl";
			this.singularCtl.PasswordChar = ((char)(resources.GetObject("singularCtl.PasswordChar")));
			this.singularCtl.Property = null;
			this.singularCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("singularCtl.RightToLeft")));
			this.singularCtl.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("singularCtl.ScrollBars")));
			this.singularCtl.Size = ((System.Drawing.Size)(resources.GetObject("singularCtl.Size")));
			this.singularCtl.TabIndex = ((int)(resources.GetObject("singularCtl.TabIndex")));
			this.singularCtl.Text = resources.GetString("singularCtl.Text");
			this.singularCtl.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("singularCtl.TextAlign")));
			this.singularCtl.Visible = ((bool)(resources.GetObject("singularCtl.Visible")));
			this.singularCtl.WordWrap = ((bool)(resources.GetObject("singularCtl.WordWrap")));
			// 
			// garretraLabel2
			// 
			this.garretraLabel2.AccessibleDescription = ((string)(resources.GetObject("garretraLabel2.AccessibleDescription")));
			this.garretraLabel2.AccessibleName = ((string)(resources.GetObject("garretraLabel2.AccessibleName")));
			this.garretraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("garretraLabel2.Anchor")));
			this.garretraLabel2.AutoSize = ((bool)(resources.GetObject("garretraLabel2.AutoSize")));
			this.garretraLabel2.AutoTextMember = "";
			this.garretraLabel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("garretraLabel2.Dock")));
			this.garretraLabel2.Enabled = ((bool)(resources.GetObject("garretraLabel2.Enabled")));
			this.garretraLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.garretraLabel2.Font = ((System.Drawing.Font)(resources.GetObject("garretraLabel2.Font")));
			this.garretraLabel2.Image = ((System.Drawing.Image)(resources.GetObject("garretraLabel2.Image")));
			this.garretraLabel2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("garretraLabel2.ImageAlign")));
			this.garretraLabel2.ImageIndex = ((int)(resources.GetObject("garretraLabel2.ImageIndex")));
			this.garretraLabel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("garretraLabel2.ImeMode")));
			this.garretraLabel2.Location = ((System.Drawing.Point)(resources.GetObject("garretraLabel2.Location")));
			this.garretraLabel2.Name = "garretraLabel2";
			this.garretraLabel2.Property = null;
			this.garretraLabel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("garretraLabel2.RightToLeft")));
			this.garretraLabel2.Size = ((System.Drawing.Size)(resources.GetObject("garretraLabel2.Size")));
			this.garretraLabel2.TabIndex = ((int)(resources.GetObject("garretraLabel2.TabIndex")));
			this.garretraLabel2.Text = resources.GetString("garretraLabel2.Text");
			this.garretraLabel2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("garretraLabel2.TextAlign")));
			this.garretraLabel2.Visible = ((bool)(resources.GetObject("garretraLabel2.Visible")));
			// 
			// matricesToShowCtl
			// 
			this.matricesToShowCtl.AccessibleDescription = ((string)(resources.GetObject("matricesToShowCtl.AccessibleDescription")));
			this.matricesToShowCtl.AccessibleName = ((string)(resources.GetObject("matricesToShowCtl.AccessibleName")));
			this.matricesToShowCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("matricesToShowCtl.Anchor")));
			this.matricesToShowCtl.AutoEnableDisable = false;
			this.matricesToShowCtl.AutoScroll = ((bool)(resources.GetObject("matricesToShowCtl.AutoScroll")));
			this.matricesToShowCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("matricesToShowCtl.AutoScrollMargin")));
			this.matricesToShowCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("matricesToShowCtl.AutoScrollMinSize")));
			this.matricesToShowCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("matricesToShowCtl.BackgroundImage")));
			this.matricesToShowCtl.CheckBoxProperty = null;
			this.matricesToShowCtl.Checked = true;
			this.matricesToShowCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("matricesToShowCtl.Dock")));
			this.matricesToShowCtl.Enabled = ((bool)(resources.GetObject("matricesToShowCtl.Enabled")));
			this.matricesToShowCtl.Font = ((System.Drawing.Font)(resources.GetObject("matricesToShowCtl.Font")));
			this.matricesToShowCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("matricesToShowCtl.ImeMode")));
			this.matricesToShowCtl.Location = ((System.Drawing.Point)(resources.GetObject("matricesToShowCtl.Location")));
			this.matricesToShowCtl.Name = "matricesToShowCtl";
			this.matricesToShowCtl.OnlyShowControlsForSelectedItem = false;
			this.matricesToShowCtl.Property = null;
			this.matricesToShowCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("matricesToShowCtl.RightToLeft")));
			this.matricesToShowCtl.Size = ((System.Drawing.Size)(resources.GetObject("matricesToShowCtl.Size")));
			this.matricesToShowCtl.TabIndex = ((int)(resources.GetObject("matricesToShowCtl.TabIndex")));
			this.matricesToShowCtl.Text = resources.GetString("matricesToShowCtl.Text");
			this.matricesToShowCtl.Visible = ((bool)(resources.GetObject("matricesToShowCtl.Visible")));
			// 
			// AdvancedModelPanel
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.matricesToShowCtl,
																			this.garretraPlainGroupBox1,
																			this.garretraPlainGroupBox3});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "AdvancedModelPanel";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
			this.Title = resources.GetString("$this.Title");
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.garretraPlainGroupBox1.ResumeLayout(false);
			this.garretraPlainGroupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region -- Update Control Properties --
		protected override void UpdateControlProperties()
		{
			// Each string key must match a name in the model state's property collection.
			Framework.PropertyCollection theProperties = Model.State.Properties;
            generalEstimableFunctionsCtl.Property = theProperties["ShowGeneralEstimableFunctions"];
			estimableFunctionsToShowCtl.Property = theProperties["EGroup"];
			aliasingCtl.Property = theProperties["Aliasing"];			
			matricesToShowCtl.Property = theProperties["MatricesToShow"];
			zetaCtl.Property = theProperties["Zeta"];
			singularCtl.Property = theProperties["Singular"];
			toleranceCtl.Property = theProperties["Tolerance"];
		}
		#endregion
	}
}
