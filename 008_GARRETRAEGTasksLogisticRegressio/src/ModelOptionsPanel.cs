/*
 * Builds a Windows Forms options panel for a logistic regression task and links its controls to
 * the task model's settings. InitializeComponent creates each control and reads its layout, text
 * and state from the class's resources. It then nests the controls into two group boxes inside the
 * panel. UpdateControlProperties points each smart control at a named entry in the model state's
 * property collection, so it depends on the constructor having built the controls first.
 */
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.LogisticRegression
{
    public class ModelOptionsPanel : GARRETRA.EG.Tasks.Framework.TaskPanel
    {
        private GARRETRAConfidenceLevel confidenceLevelCtl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private GARRETRACheckBoxGroup statisticsCtl;
        private GARRETRARadioButtonGroup linkFunctionCtl;
        private GARRETRACheckBoxGroup confLimitsParamsCtl;
        private GARRETRACheckBoxGroup condOddsRatiosCtl;
        private GARRETRAStringEdit pprobsCtl;
        private GARRETRACheckBox ctableCtl;
        private GARRETRALabel pprobsLabelCtl;
        private GARRETRALabel cutpointsExampleLabelCtl;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ModelOptionsPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Components are released only when disposing is true, while base.Dispose runs in both
            // cases.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ModelOptionsPanel));
            this.label1 = new System.Windows.Forms.Label();
            this.confidenceLevelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAConfidenceLevel();
            this.statisticsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
            this.linkFunctionCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRARadioButtonGroup();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pprobsLabelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
            this.ctableCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
            this.pprobsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAStringEdit();
            this.cutpointsExampleLabelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.condOddsRatiosCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
            this.confLimitsParamsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();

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

            this.confidenceLevelCtl.AccessibleDescription = ((string)(resources.GetObject("confidenceLevelCtl.AccessibleDescription")));
            this.confidenceLevelCtl.AccessibleName = ((string)(resources.GetObject("confidenceLevelCtl.AccessibleName")));
            this.confidenceLevelCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("confidenceLevelCtl.Anchor")));
            this.confidenceLevelCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("confidenceLevelCtl.BackgroundImage")));
            this.confidenceLevelCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("confidenceLevelCtl.Dock")));
            this.confidenceLevelCtl.DropDownWidth = 100;
            this.confidenceLevelCtl.Enabled = ((bool)(resources.GetObject("confidenceLevelCtl.Enabled")));
            this.confidenceLevelCtl.Font = ((System.Drawing.Font)(resources.GetObject("confidenceLevelCtl.Font")));
            this.confidenceLevelCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("confidenceLevelCtl.ImeMode")));
            this.confidenceLevelCtl.IntegralHeight = ((bool)(resources.GetObject("confidenceLevelCtl.IntegralHeight")));
            this.confidenceLevelCtl.ItemHeight = ((int)(resources.GetObject("confidenceLevelCtl.ItemHeight")));
            this.confidenceLevelCtl.Location = ((System.Drawing.Point)(resources.GetObject("confidenceLevelCtl.Location")));
            this.confidenceLevelCtl.MaxDropDownItems = ((int)(resources.GetObject("confidenceLevelCtl.MaxDropDownItems")));
            this.confidenceLevelCtl.MaxLength = ((int)(resources.GetObject("confidenceLevelCtl.MaxLength")));
            this.confidenceLevelCtl.Name = "confidenceLevelCtl";
            this.confidenceLevelCtl.Property = null;
            this.confidenceLevelCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("confidenceLevelCtl.RightToLeft")));
            this.confidenceLevelCtl.Size = ((System.Drawing.Size)(resources.GetObject("confidenceLevelCtl.Size")));
            this.confidenceLevelCtl.TabIndex = ((int)(resources.GetObject("confidenceLevelCtl.TabIndex")));
            this.confidenceLevelCtl.Text = resources.GetString("confidenceLevelCtl.Text");
            this.confidenceLevelCtl.Visible = ((bool)(resources.GetObject("confidenceLevelCtl.Visible")));

            this.statisticsCtl.AccessibleDescription = ((string)(resources.GetObject("statisticsCtl.AccessibleDescription")));
            this.statisticsCtl.AccessibleName = ((string)(resources.GetObject("statisticsCtl.AccessibleName")));
            this.statisticsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("statisticsCtl.Anchor")));
            this.statisticsCtl.AutoEnableDisable = false;
            this.statisticsCtl.AutoScroll = ((bool)(resources.GetObject("statisticsCtl.AutoScroll")));
            this.statisticsCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("statisticsCtl.AutoScrollMargin")));
            this.statisticsCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("statisticsCtl.AutoScrollMinSize")));
            this.statisticsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statisticsCtl.BackgroundImage")));
            this.statisticsCtl.Checked = true;
            this.statisticsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("statisticsCtl.Dock")));
            this.statisticsCtl.Enabled = ((bool)(resources.GetObject("statisticsCtl.Enabled")));
            this.statisticsCtl.Font = ((System.Drawing.Font)(resources.GetObject("statisticsCtl.Font")));
            this.statisticsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("statisticsCtl.ImeMode")));
            this.statisticsCtl.Location = ((System.Drawing.Point)(resources.GetObject("statisticsCtl.Location")));
            this.statisticsCtl.Name = "statisticsCtl";
            this.statisticsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("statisticsCtl.RightToLeft")));
            this.statisticsCtl.Size = ((System.Drawing.Size)(resources.GetObject("statisticsCtl.Size")));
            this.statisticsCtl.SubLabel = resources.GetString("statisticsCtl.SubLabel");
            this.statisticsCtl.TabIndex = ((int)(resources.GetObject("statisticsCtl.TabIndex")));
            this.statisticsCtl.Text = resources.GetString("statisticsCtl.Text");
            this.statisticsCtl.Visible = ((bool)(resources.GetObject("statisticsCtl.Visible")));

            this.linkFunctionCtl.AccessibleDescription = ((string)(resources.GetObject("linkFunctionCtl.AccessibleDescription")));
            this.linkFunctionCtl.AccessibleName = ((string)(resources.GetObject("linkFunctionCtl.AccessibleName")));
            this.linkFunctionCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("linkFunctionCtl.Anchor")));
            this.linkFunctionCtl.AutoEnableDisable = false;
            this.linkFunctionCtl.AutoScroll = ((bool)(resources.GetObject("linkFunctionCtl.AutoScroll")));
            this.linkFunctionCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("linkFunctionCtl.AutoScrollMargin")));
            this.linkFunctionCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("linkFunctionCtl.AutoScrollMinSize")));
            this.linkFunctionCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("linkFunctionCtl.BackgroundImage")));
            this.linkFunctionCtl.Checked = true;
            this.linkFunctionCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("linkFunctionCtl.Dock")));
            this.linkFunctionCtl.Enabled = ((bool)(resources.GetObject("linkFunctionCtl.Enabled")));
            this.linkFunctionCtl.Font = ((System.Drawing.Font)(resources.GetObject("linkFunctionCtl.Font")));
            this.linkFunctionCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("linkFunctionCtl.ImeMode")));
            this.linkFunctionCtl.Location = ((System.Drawing.Point)(resources.GetObject("linkFunctionCtl.Location")));
            this.linkFunctionCtl.Name = "linkFunctionCtl";
            this.linkFunctionCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("linkFunctionCtl.RightToLeft")));
            this.linkFunctionCtl.Size = ((System.Drawing.Size)(resources.GetObject("linkFunctionCtl.Size")));
            this.linkFunctionCtl.SubLabel = resources.GetString("linkFunctionCtl.SubLabel");
            this.linkFunctionCtl.TabIndex = ((int)(resources.GetObject("linkFunctionCtl.TabIndex")));
            this.linkFunctionCtl.Text = resources.GetString("linkFunctionCtl.Text");
            this.linkFunctionCtl.Visible = ((bool)(resources.GetObject("linkFunctionCtl.Visible")));

            this.groupBox1.AccessibleDescription = ((string)(resources.GetObject("groupBox1.AccessibleDescription")));
            this.groupBox1.AccessibleName = ((string)(resources.GetObject("groupBox1.AccessibleName")));
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
            this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pprobsLabelCtl,
            this.ctableCtl,
            this.pprobsCtl,
            this.cutpointsExampleLabelCtl});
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

            this.pprobsLabelCtl.AccessibleDescription = ((string)(resources.GetObject("pprobsLabelCtl.AccessibleDescription")));
            this.pprobsLabelCtl.AccessibleName = ((string)(resources.GetObject("pprobsLabelCtl.AccessibleName")));
            this.pprobsLabelCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pprobsLabelCtl.Anchor")));
            this.pprobsLabelCtl.AutoSize = ((bool)(resources.GetObject("pprobsLabelCtl.AutoSize")));
            this.pprobsLabelCtl.AutoTextMember = "";
            this.pprobsLabelCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pprobsLabelCtl.Dock")));
            this.pprobsLabelCtl.Enabled = ((bool)(resources.GetObject("pprobsLabelCtl.Enabled")));
            this.pprobsLabelCtl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.pprobsLabelCtl.Font = ((System.Drawing.Font)(resources.GetObject("pprobsLabelCtl.Font")));
            this.pprobsLabelCtl.Image = ((System.Drawing.Image)(resources.GetObject("pprobsLabelCtl.Image")));
            this.pprobsLabelCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pprobsLabelCtl.ImageAlign")));
            this.pprobsLabelCtl.ImageIndex = ((int)(resources.GetObject("pprobsLabelCtl.ImageIndex")));
            this.pprobsLabelCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pprobsLabelCtl.ImeMode")));
            this.pprobsLabelCtl.Location = ((System.Drawing.Point)(resources.GetObject("pprobsLabelCtl.Location")));
            this.pprobsLabelCtl.Name = "pprobsLabelCtl";
            this.pprobsLabelCtl.Property = null;
            this.pprobsLabelCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pprobsLabelCtl.RightToLeft")));
            this.pprobsLabelCtl.Size = ((System.Drawing.Size)(resources.GetObject("pprobsLabelCtl.Size")));
            this.pprobsLabelCtl.TabIndex = ((int)(resources.GetObject("pprobsLabelCtl.TabIndex")));
            this.pprobsLabelCtl.Text = resources.GetString("pprobsLabelCtl.Text");
            this.pprobsLabelCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("pprobsLabelCtl.TextAlign")));
            this.pprobsLabelCtl.Visible = ((bool)(resources.GetObject("pprobsLabelCtl.Visible")));

            this.ctableCtl.AccessibleDescription = ((string)(resources.GetObject("ctableCtl.AccessibleDescription")));
            this.ctableCtl.AccessibleName = ((string)(resources.GetObject("ctableCtl.AccessibleName")));
            this.ctableCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ctableCtl.Anchor")));
            this.ctableCtl.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ctableCtl.Appearance")));
            this.ctableCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ctableCtl.BackgroundImage")));
            this.ctableCtl.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ctableCtl.CheckAlign")));
            this.ctableCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ctableCtl.Dock")));
            this.ctableCtl.Enabled = ((bool)(resources.GetObject("ctableCtl.Enabled")));
            this.ctableCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ctableCtl.FlatStyle")));
            this.ctableCtl.Font = ((System.Drawing.Font)(resources.GetObject("ctableCtl.Font")));
            this.ctableCtl.Image = ((System.Drawing.Image)(resources.GetObject("ctableCtl.Image")));
            this.ctableCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ctableCtl.ImageAlign")));
            this.ctableCtl.ImageIndex = ((int)(resources.GetObject("ctableCtl.ImageIndex")));
            this.ctableCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ctableCtl.ImeMode")));
            this.ctableCtl.Location = ((System.Drawing.Point)(resources.GetObject("ctableCtl.Location")));
            this.ctableCtl.Name = "ctableCtl";
            this.ctableCtl.Property = null;
            this.ctableCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ctableCtl.RightToLeft")));
            this.ctableCtl.Size = ((System.Drawing.Size)(resources.GetObject("ctableCtl.Size")));
            this.ctableCtl.TabIndex = ((int)(resources.GetObject("ctableCtl.TabIndex")));
            this.ctableCtl.Text = resources.GetString("ctableCtl.Text");
            this.ctableCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ctableCtl.TextAlign")));
            this.ctableCtl.ThemesEnabled = true;
            this.ctableCtl.Visible = ((bool)(resources.GetObject("ctableCtl.Visible")));

            this.pprobsCtl.AccessibleDescription = ((string)(resources.GetObject("pprobsCtl.AccessibleDescription")));
            this.pprobsCtl.AccessibleName = ((string)(resources.GetObject("pprobsCtl.AccessibleName")));
            this.pprobsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pprobsCtl.Anchor")));
            this.pprobsCtl.AutoSize = ((bool)(resources.GetObject("pprobsCtl.AutoSize")));
            this.pprobsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pprobsCtl.BackgroundImage")));
            this.pprobsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pprobsCtl.Dock")));
            this.pprobsCtl.Enabled = ((bool)(resources.GetObject("pprobsCtl.Enabled")));
            this.pprobsCtl.Font = ((System.Drawing.Font)(resources.GetObject("pprobsCtl.Font")));
            this.pprobsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pprobsCtl.ImeMode")));
            this.pprobsCtl.Location = ((System.Drawing.Point)(resources.GetObject("pprobsCtl.Location")));
            this.pprobsCtl.MaxLength = ((int)(resources.GetObject("pprobsCtl.MaxLength")));
            this.pprobsCtl.Multiline = ((bool)(resources.GetObject("pprobsCtl.Multiline")));
            this.pprobsCtl.Name = "pprobsCtl";
            this.pprobsCtl.PasswordChar = ((char)(resources.GetObject("pprobsCtl.PasswordChar")));
            this.pprobsCtl.Property = null;
            this.pprobsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pprobsCtl.RightToLeft")));
            this.pprobsCtl.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("pprobsCtl.ScrollBars")));
            this.pprobsCtl.Size = ((System.Drawing.Size)(resources.GetObject("pprobsCtl.Size")));
            this.pprobsCtl.TabIndex = ((int)(resources.GetObject("pprobsCtl.TabIndex")));
            this.pprobsCtl.Text = resources.GetString("pprobsCtl.Text");
            this.pprobsCtl.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("pprobsCtl.TextAlign")));
            this.pprobsCtl.Visible = ((bool)(resources.GetObject("pprobsCtl.Visible")));
            this.pprobsCtl.WordWrap = ((bool)(resources.GetObject("pprobsCtl.WordWrap")));

            this.cutpointsExampleLabelCtl.AccessibleDescription = ((string)(resources.GetObject("cutpointsExampleLabelCtl.AccessibleDescription")));
            this.cutpointsExampleLabelCtl.AccessibleName = ((string)(resources.GetObject("cutpointsExampleLabelCtl.AccessibleName")));
            this.cutpointsExampleLabelCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cutpointsExampleLabelCtl.Anchor")));
            this.cutpointsExampleLabelCtl.AutoSize = ((bool)(resources.GetObject("cutpointsExampleLabelCtl.AutoSize")));
            this.cutpointsExampleLabelCtl.AutoTextMember = "";
            this.cutpointsExampleLabelCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cutpointsExampleLabelCtl.Dock")));
            this.cutpointsExampleLabelCtl.Enabled = ((bool)(resources.GetObject("cutpointsExampleLabelCtl.Enabled")));
            this.cutpointsExampleLabelCtl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cutpointsExampleLabelCtl.Font = ((System.Drawing.Font)(resources.GetObject("cutpointsExampleLabelCtl.Font")));
            this.cutpointsExampleLabelCtl.Image = ((System.Drawing.Image)(resources.GetObject("cutpointsExampleLabelCtl.Image")));
            this.cutpointsExampleLabelCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cutpointsExampleLabelCtl.ImageAlign")));
            this.cutpointsExampleLabelCtl.ImageIndex = ((int)(resources.GetObject("cutpointsExampleLabelCtl.ImageIndex")));
            this.cutpointsExampleLabelCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cutpointsExampleLabelCtl.ImeMode")));
            this.cutpointsExampleLabelCtl.Location = ((System.Drawing.Point)(resources.GetObject("cutpointsExampleLabelCtl.Location")));
            this.cutpointsExampleLabelCtl.Name = "cutpointsExampleLabelCtl";
            this.cutpointsExampleLabelCtl.Property = null;
            this.cutpointsExampleLabelCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cutpointsExampleLabelCtl.RightToLeft")));
            this.cutpointsExampleLabelCtl.Size = ((System.Drawing.Size)(resources.GetObject("cutpointsExampleLabelCtl.Size")));
            this.cutpointsExampleLabelCtl.TabIndex = ((int)(resources.GetObject("cutpointsExampleLabelCtl.TabIndex")));
            this.cutpointsExampleLabelCtl.Text = resources.GetString("cutpointsExampleLabelCtl.Text");
            this.cutpointsExampleLabelCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cutpointsExampleLabelCtl.TextAlign")));
            this.cutpointsExampleLabelCtl.Visible = ((bool)(resources.GetObject("cutpointsExampleLabelCtl.Visible")));

            this.groupBox2.AccessibleDescription = ((string)(resources.GetObject("groupBox2.AccessibleDescription")));
            this.groupBox2.AccessibleName = ((string)(resources.GetObject("groupBox2.AccessibleName")));
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox2.Anchor")));
            this.groupBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox2.BackgroundImage")));
            this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.condOddsRatiosCtl,
            this.confLimitsParamsCtl,
            this.confidenceLevelCtl,
            this.label1});
            this.groupBox2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox2.Dock")));
            this.groupBox2.Enabled = ((bool)(resources.GetObject("groupBox2.Enabled")));
            this.groupBox2.Font = ((System.Drawing.Font)(resources.GetObject("groupBox2.Font")));
            this.groupBox2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox2.ImeMode")));
            this.groupBox2.Location = ((System.Drawing.Point)(resources.GetObject("groupBox2.Location")));
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox2.RightToLeft")));
            this.groupBox2.Size = ((System.Drawing.Size)(resources.GetObject("groupBox2.Size")));
            this.groupBox2.TabIndex = ((int)(resources.GetObject("groupBox2.TabIndex")));
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = resources.GetString("groupBox2.Text");
            this.groupBox2.Visible = ((bool)(resources.GetObject("groupBox2.Visible")));

            this.condOddsRatiosCtl.AccessibleDescription = ((string)(resources.GetObject("condOddsRatiosCtl.AccessibleDescription")));
            this.condOddsRatiosCtl.AccessibleName = ((string)(resources.GetObject("condOddsRatiosCtl.AccessibleName")));
            this.condOddsRatiosCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("condOddsRatiosCtl.Anchor")));
            this.condOddsRatiosCtl.AutoEnableDisable = false;
            this.condOddsRatiosCtl.AutoScroll = ((bool)(resources.GetObject("condOddsRatiosCtl.AutoScroll")));
            this.condOddsRatiosCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("condOddsRatiosCtl.AutoScrollMargin")));
            this.condOddsRatiosCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("condOddsRatiosCtl.AutoScrollMinSize")));
            this.condOddsRatiosCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("condOddsRatiosCtl.BackgroundImage")));
            this.condOddsRatiosCtl.Checked = true;
            this.condOddsRatiosCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("condOddsRatiosCtl.Dock")));
            this.condOddsRatiosCtl.Enabled = ((bool)(resources.GetObject("condOddsRatiosCtl.Enabled")));
            this.condOddsRatiosCtl.Font = ((System.Drawing.Font)(resources.GetObject("condOddsRatiosCtl.Font")));
            this.condOddsRatiosCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("condOddsRatiosCtl.ImeMode")));
            this.condOddsRatiosCtl.Location = ((System.Drawing.Point)(resources.GetObject("condOddsRatiosCtl.Location")));
            this.condOddsRatiosCtl.Name = "condOddsRatiosCtl";
            this.condOddsRatiosCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("condOddsRatiosCtl.RightToLeft")));
            this.condOddsRatiosCtl.Size = ((System.Drawing.Size)(resources.GetObject("condOddsRatiosCtl.Size")));
            this.condOddsRatiosCtl.SubLabel = resources.GetString("condOddsRatiosCtl.SubLabel");
            this.condOddsRatiosCtl.TabIndex = ((int)(resources.GetObject("condOddsRatiosCtl.TabIndex")));
            this.condOddsRatiosCtl.Text = resources.GetString("condOddsRatiosCtl.Text");
            this.condOddsRatiosCtl.Visible = ((bool)(resources.GetObject("condOddsRatiosCtl.Visible")));

            this.confLimitsParamsCtl.AccessibleDescription = ((string)(resources.GetObject("confLimitsParamsCtl.AccessibleDescription")));
            this.confLimitsParamsCtl.AccessibleName = ((string)(resources.GetObject("confLimitsParamsCtl.AccessibleName")));
            this.confLimitsParamsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("confLimitsParamsCtl.Anchor")));
            this.confLimitsParamsCtl.AutoEnableDisable = false;
            this.confLimitsParamsCtl.AutoScroll = ((bool)(resources.GetObject("confLimitsParamsCtl.AutoScroll")));
            this.confLimitsParamsCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("confLimitsParamsCtl.AutoScrollMargin")));
            this.confLimitsParamsCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("confLimitsParamsCtl.AutoScrollMinSize")));
            this.confLimitsParamsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("confLimitsParamsCtl.BackgroundImage")));
            this.confLimitsParamsCtl.Checked = true;
            this.confLimitsParamsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("confLimitsParamsCtl.Dock")));
            this.confLimitsParamsCtl.Enabled = ((bool)(resources.GetObject("confLimitsParamsCtl.Enabled")));
            this.confLimitsParamsCtl.Font = ((System.Drawing.Font)(resources.GetObject("confLimitsParamsCtl.Font")));
            this.confLimitsParamsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("confLimitsParamsCtl.ImeMode")));
            this.confLimitsParamsCtl.Location = ((System.Drawing.Point)(resources.GetObject("confLimitsParamsCtl.Location")));
            this.confLimitsParamsCtl.Name = "confLimitsParamsCtl";
            this.confLimitsParamsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("confLimitsParamsCtl.RightToLeft")));
            this.confLimitsParamsCtl.Size = ((System.Drawing.Size)(resources.GetObject("confLimitsParamsCtl.Size")));
            this.confLimitsParamsCtl.SubLabel = resources.GetString("confLimitsParamsCtl.SubLabel");
            this.confLimitsParamsCtl.TabIndex = ((int)(resources.GetObject("confLimitsParamsCtl.TabIndex")));
            this.confLimitsParamsCtl.Text = resources.GetString("confLimitsParamsCtl.Text");
            this.confLimitsParamsCtl.Visible = ((bool)(resources.GetObject("confLimitsParamsCtl.Visible")));

            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.groupBox1,
            this.linkFunctionCtl,
            this.statisticsCtl,
            this.groupBox2});
            this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ModelOptionsPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
            this.Title = resources.GetString("$this.Title");
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Reads this.Model.State.Properties directly, so Model and its State must be set before
        /// this runs; each call rebinds every control to its entry.
        /// </summary>
        protected override void UpdateControlProperties()
        {
            PropertyCollection properties = this.Model.State.Properties;

            statisticsCtl.Property = properties["Properties_Statistics"];
            ctableCtl.Property = properties["Properties_CTABLE"];
            pprobsLabelCtl.Property = properties["Properties_PPROB"];
            // The edit box and both labels share the "Properties_PPROB" entry, so all three show
            // one setting.
            pprobsCtl.Property = properties["Properties_PPROB"];
            cutpointsExampleLabelCtl.Property = properties["Properties_PPROB"];
            linkFunctionCtl.Property = properties["Properties_LinkFunction"];
            confLimitsParamsCtl.Property = properties["Properties_ConfLimitsParams"];
            condOddsRatiosCtl.Property = properties["Properties_CondOddsRatios"];
            confidenceLevelCtl.Property = properties["Properties_ConfidenceLevel"];
        }
    }
}
