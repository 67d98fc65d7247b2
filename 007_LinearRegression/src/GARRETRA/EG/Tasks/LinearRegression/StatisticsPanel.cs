/*
 * Builds an options panel of three checkbox groups, with a confidence-level dropdown and its label
 * nested inside the estimate group. InitializeComponent reads layout, text and accessibility
 * values from the class's resources. UpdateControlProperties then binds each control to a named
 * entry in the model state's property collection.
 */
namespace GARRETRA.EG.Tasks.LinearRegression
{
    using GARRETRA.EG.Tasks.Framework;
    using GARRETRA.EG.Tasks.Framework.SmartControls;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class StatisticsPanel : TaskPanel
    {
        private GARRETRACheckBoxGroup diagnosticsCtl;
        private GARRETRACheckBoxGroup correlationsOptionsCtl;
        private GARRETRACheckBoxGroup estimateOptionsCtl;
        private GARRETRAConfidenceLevel confidenceLevelCtl;
        private GARRETRALabel confidenceLevelLabelCtl;
        private System.ComponentModel.IContainer components = null;

        public StatisticsPanel()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) 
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

        /// <summary>
        /// Layout is suspended on the estimate group and the panel before their children are added,
        /// and resumed only after every property is set.
        /// </summary>
        private void InitializeComponent() 
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StatisticsPanel));
            this.diagnosticsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
            this.correlationsOptionsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
            this.estimateOptionsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
            this.confidenceLevelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAConfidenceLevel();
            this.confidenceLevelLabelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
            this.estimateOptionsCtl.SuspendLayout();
            base.SuspendLayout();
            this.diagnosticsCtl.AccessibleDescription = ((string)(resources.GetObject("diagnosticsCtl.AccessibleDescription")));
            this.diagnosticsCtl.AccessibleName = ((string)(resources.GetObject("diagnosticsCtl.AccessibleName")));
            this.diagnosticsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("diagnosticsCtl.Anchor")));
            this.diagnosticsCtl.AutoEnableDisable = false;
            this.diagnosticsCtl.AutoScroll = ((bool)(resources.GetObject("diagnosticsCtl.AutoScroll")));
            this.diagnosticsCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("diagnosticsCtl.AutoScrollMargin")));
            this.diagnosticsCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("diagnosticsCtl.AutoScrollMinSize")));
            this.diagnosticsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("diagnosticsCtl.BackgroundImage")));
            this.diagnosticsCtl.Checked = true;
            this.diagnosticsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("diagnosticsCtl.Dock")));
            this.diagnosticsCtl.Enabled = ((bool)(resources.GetObject("diagnosticsCtl.Enabled")));
            this.diagnosticsCtl.Font = ((System.Drawing.Font)(resources.GetObject("diagnosticsCtl.Font")));
            this.diagnosticsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("diagnosticsCtl.ImeMode")));
            this.diagnosticsCtl.Location = ((System.Drawing.Point)(resources.GetObject("diagnosticsCtl.Location")));
            this.diagnosticsCtl.Name = "diagnosticsCtl";
            this.diagnosticsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("diagnosticsCtl.RightToLeft")));
            this.diagnosticsCtl.Size = ((System.Drawing.Size)(resources.GetObject("diagnosticsCtl.Size")));
            this.diagnosticsCtl.TabIndex = ((int)(resources.GetObject("diagnosticsCtl.TabIndex")));
            this.diagnosticsCtl.Text = resources.GetString("diagnosticsCtl.Text");
            this.diagnosticsCtl.Visible = ((bool)(resources.GetObject("diagnosticsCtl.Visible")));
            this.correlationsOptionsCtl.AccessibleDescription = ((string)(resources.GetObject("correlationsOptionsCtl.AccessibleDescription")));
            this.correlationsOptionsCtl.AccessibleName = ((string)(resources.GetObject("correlationsOptionsCtl.AccessibleName")));
            this.correlationsOptionsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("correlationsOptionsCtl.Anchor")));
            this.correlationsOptionsCtl.AutoEnableDisable = false;
            this.correlationsOptionsCtl.AutoScroll = ((bool)(resources.GetObject("correlationsOptionsCtl.AutoScroll")));
            this.correlationsOptionsCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("correlationsOptionsCtl.AutoScrollMargin")));
            this.correlationsOptionsCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("correlationsOptionsCtl.AutoScrollMinSize")));
            this.correlationsOptionsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("correlationsOptionsCtl.BackgroundImage")));
            this.correlationsOptionsCtl.Checked = true;
            this.correlationsOptionsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("correlationsOptionsCtl.Dock")));
            this.correlationsOptionsCtl.Enabled = ((bool)(resources.GetObject("correlationsOptionsCtl.Enabled")));
            this.correlationsOptionsCtl.Font = ((System.Drawing.Font)(resources.GetObject("correlationsOptionsCtl.Font")));
            this.correlationsOptionsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("correlationsOptionsCtl.ImeMode")));
            this.correlationsOptionsCtl.Location = ((System.Drawing.Point)(resources.GetObject("correlationsOptionsCtl.Location")));
            this.correlationsOptionsCtl.Name = "correlationsOptionsCtl";
            this.correlationsOptionsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("correlationsOptionsCtl.RightToLeft")));
            this.correlationsOptionsCtl.Size = ((System.Drawing.Size)(resources.GetObject("correlationsOptionsCtl.Size")));
            this.correlationsOptionsCtl.TabIndex = ((int)(resources.GetObject("correlationsOptionsCtl.TabIndex")));
            this.correlationsOptionsCtl.Text = resources.GetString("correlationsOptionsCtl.Text");
            this.correlationsOptionsCtl.Visible = ((bool)(resources.GetObject("correlationsOptionsCtl.Visible")));
            this.estimateOptionsCtl.AccessibleDescription = ((string)(resources.GetObject("estimateOptionsCtl.AccessibleDescription")));
            this.estimateOptionsCtl.AccessibleName = ((string)(resources.GetObject("estimateOptionsCtl.AccessibleName")));
            this.estimateOptionsCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("estimateOptionsCtl.Anchor")));
            this.estimateOptionsCtl.AutoEnableDisable = false;
            this.estimateOptionsCtl.AutoScroll = ((bool)(resources.GetObject("estimateOptionsCtl.AutoScroll")));
            this.estimateOptionsCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("estimateOptionsCtl.AutoScrollMargin")));
            this.estimateOptionsCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("estimateOptionsCtl.AutoScrollMinSize")));
            this.estimateOptionsCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("estimateOptionsCtl.BackgroundImage")));
            this.estimateOptionsCtl.Checked = true;
            this.estimateOptionsCtl.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.confidenceLevelLabelCtl,
            this.confidenceLevelCtl});
            this.estimateOptionsCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("estimateOptionsCtl.Dock")));
            this.estimateOptionsCtl.Enabled = ((bool)(resources.GetObject("estimateOptionsCtl.Enabled")));
            this.estimateOptionsCtl.Font = ((System.Drawing.Font)(resources.GetObject("estimateOptionsCtl.Font")));
            this.estimateOptionsCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("estimateOptionsCtl.ImeMode")));
            this.estimateOptionsCtl.Location = ((System.Drawing.Point)(resources.GetObject("estimateOptionsCtl.Location")));
            this.estimateOptionsCtl.Name = "estimateOptionsCtl";
            this.estimateOptionsCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("estimateOptionsCtl.RightToLeft")));
            this.estimateOptionsCtl.Size = ((System.Drawing.Size)(resources.GetObject("estimateOptionsCtl.Size")));
            this.estimateOptionsCtl.TabIndex = ((int)(resources.GetObject("estimateOptionsCtl.TabIndex")));
            this.estimateOptionsCtl.Text = resources.GetString("estimateOptionsCtl.Text");
            this.estimateOptionsCtl.Visible = ((bool)(resources.GetObject("estimateOptionsCtl.Visible")));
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
            this.confidenceLevelLabelCtl.AccessibleDescription = ((string)(resources.GetObject("confidenceLevelLabelCtl.AccessibleDescription")));
            this.confidenceLevelLabelCtl.AccessibleName = ((string)(resources.GetObject("confidenceLevelLabelCtl.AccessibleName")));
            this.confidenceLevelLabelCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("confidenceLevelLabelCtl.Anchor")));
            this.confidenceLevelLabelCtl.AutoSize = ((bool)(resources.GetObject("confidenceLevelLabelCtl.AutoSize")));
            this.confidenceLevelLabelCtl.AutoTextMember = "";
            this.confidenceLevelLabelCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("confidenceLevelLabelCtl.Dock")));
            this.confidenceLevelLabelCtl.Enabled = ((bool)(resources.GetObject("confidenceLevelLabelCtl.Enabled")));
            this.confidenceLevelLabelCtl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.confidenceLevelLabelCtl.Font = ((System.Drawing.Font)(resources.GetObject("confidenceLevelLabelCtl.Font")));
            this.confidenceLevelLabelCtl.Image = ((System.Drawing.Image)(resources.GetObject("confidenceLevelLabelCtl.Image")));
            this.confidenceLevelLabelCtl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("confidenceLevelLabelCtl.ImageAlign")));
            this.confidenceLevelLabelCtl.ImageIndex = ((int)(resources.GetObject("confidenceLevelLabelCtl.ImageIndex")));
            this.confidenceLevelLabelCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("confidenceLevelLabelCtl.ImeMode")));
            this.confidenceLevelLabelCtl.Location = ((System.Drawing.Point)(resources.GetObject("confidenceLevelLabelCtl.Location")));
            this.confidenceLevelLabelCtl.Name = "confidenceLevelLabelCtl";
            this.confidenceLevelLabelCtl.Property = null;
            this.confidenceLevelLabelCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("confidenceLevelLabelCtl.RightToLeft")));
            this.confidenceLevelLabelCtl.Size = ((System.Drawing.Size)(resources.GetObject("confidenceLevelLabelCtl.Size")));
            this.confidenceLevelLabelCtl.TabIndex = ((int)(resources.GetObject("confidenceLevelLabelCtl.TabIndex")));
            this.confidenceLevelLabelCtl.Text = resources.GetString("confidenceLevelLabelCtl.Text");
            this.confidenceLevelLabelCtl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("confidenceLevelLabelCtl.TextAlign")));
            this.confidenceLevelLabelCtl.Visible = ((bool)(resources.GetObject("confidenceLevelLabelCtl.Visible")));
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.estimateOptionsCtl,
            this.correlationsOptionsCtl,
            this.diagnosticsCtl});
            this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "StatisticsPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
            this.Title = resources.GetString("$this.Title");
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            this.estimateOptionsCtl.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        protected override void UpdateControlProperties() 
        {
            PropertyCollection properties = base.Model.State.Properties;
            this.estimateOptionsCtl.Property = properties["Properties_EstimateOptions"];
            this.confidenceLevelLabelCtl.Property = properties["Properties_ConfidenceLevel"];
            // The label and the dropdown are bound to the same confidence-level property.
            this.confidenceLevelCtl.Property = properties["Properties_ConfidenceLevel"];
            this.correlationsOptionsCtl.Property = properties["Properties_CorrelationsOptions"];
            this.diagnosticsCtl.Property = properties["Properties_Diagnostics"];
        }
    }
}
