/*
 * Shows the options panel for a weight role: one check box inside a group box, with its layout,
 * text and state read from this class's resources. After the base class refreshes its controls,
 * the check box is bound to the boolean "Normalize" property of the role's property group.
 */
namespace GARRETRA.EG.Tasks.LogisticRegression
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using GARRETRA.EG.Tasks.Framework;
    using GARRETRA.EG.Tasks.Framework.SmartControls;

    public class WeightRolePropertiesPanel : GARRETRA.EG.Tasks.Framework.RolePropertiesPanel
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox normalizeCtl;
        private GARRETRA.EG.Tasks.Framework.TaskModel _model;
        private System.ComponentModel.Container components = null;

        public WeightRolePropertiesPanel(GARRETRA.EG.Tasks.Framework.TaskModel model) : base(model)
        {
            this._model = model;
            this.InitializeComponent();
        }

        public override void SetRoleAndVariable(string roleName, string varName)
        {
            base.SetRoleAndVariable(roleName, varName);
        }

        public override void UpdateControlProperties()
        {
            base.UpdateControlProperties();
            // The cast gives null when the base property is not a PropertyGroup; the check box
            // then keeps its earlier binding, which is null after initialization.
            GARRETRA.EG.Tasks.Framework.PropertyGroup property = base.Property as GARRETRA.EG.Tasks.Framework.PropertyGroup;
            if (property != null)
            {
                // The name must match the "Normalize" property added in
                // WeightRoleVariableProperties.
                this.normalizeCtl.Property = property.GetPropertyBool("Normalize");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every control setting comes from resources tied to this type. Layout is suspended on the
        /// group box and the panel while properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager manager = new ResourceManager(typeof(WeightRolePropertiesPanel));
            this.normalizeCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.normalizeCtl.AccessibleDescription = ((string)(manager.GetObject("normalizeCtl.AccessibleDescription")));
            this.normalizeCtl.AccessibleName = ((string)(manager.GetObject("normalizeCtl.AccessibleName")));
            this.normalizeCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("normalizeCtl.Anchor")));
            this.normalizeCtl.Appearance = ((System.Windows.Forms.Appearance)(manager.GetObject("normalizeCtl.Appearance")));
            this.normalizeCtl.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("normalizeCtl.BackgroundImage")));
            this.normalizeCtl.CheckAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("normalizeCtl.CheckAlign")));
            this.normalizeCtl.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("normalizeCtl.Dock")));
            this.normalizeCtl.Enabled = ((bool)(manager.GetObject("normalizeCtl.Enabled")));
            this.normalizeCtl.FlatStyle = ((System.Windows.Forms.FlatStyle)(manager.GetObject("normalizeCtl.FlatStyle")));
            this.normalizeCtl.Font = ((System.Drawing.Font)(manager.GetObject("normalizeCtl.Font")));
            this.normalizeCtl.Image = ((System.Drawing.Image)(manager.GetObject("normalizeCtl.Image")));
            this.normalizeCtl.ImageAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("normalizeCtl.ImageAlign")));
            this.normalizeCtl.ImageIndex = ((int)(manager.GetObject("normalizeCtl.ImageIndex")));
            this.normalizeCtl.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("normalizeCtl.ImeMode")));
            this.normalizeCtl.Location = ((System.Drawing.Point)(manager.GetObject("normalizeCtl.Location")));
            this.normalizeCtl.Name = "normalizeCtl";
            this.normalizeCtl.Property = null;
            this.normalizeCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("normalizeCtl.RightToLeft")));
            this.normalizeCtl.Size = ((System.Drawing.Size)(manager.GetObject("normalizeCtl.Size")));
            this.normalizeCtl.TabIndex = ((int)(manager.GetObject("normalizeCtl.TabIndex")));
            this.normalizeCtl.Text = manager.GetString("normalizeCtl.Text");
            this.normalizeCtl.TextAlign = ((System.Drawing.ContentAlignment)(manager.GetObject("normalizeCtl.TextAlign")));
            this.normalizeCtl.ThemesEnabled = true;
            this.normalizeCtl.Visible = ((bool)(manager.GetObject("normalizeCtl.Visible")));
            this.groupBox1.AccessibleDescription = ((string)(manager.GetObject("groupBox1.AccessibleDescription")));
            this.groupBox1.AccessibleName = ((string)(manager.GetObject("groupBox1.AccessibleName")));
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("groupBox1.Anchor")));
            this.groupBox1.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("groupBox1.BackgroundImage")));
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] { this.normalizeCtl });
            this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("groupBox1.Dock")));
            this.groupBox1.Enabled = ((bool)(manager.GetObject("groupBox1.Enabled")));
            this.groupBox1.Font = ((System.Drawing.Font)(manager.GetObject("groupBox1.Font")));
            this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("groupBox1.ImeMode")));
            this.groupBox1.Location = ((System.Drawing.Point)(manager.GetObject("groupBox1.Location")));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("groupBox1.RightToLeft")));
            this.groupBox1.Size = ((System.Drawing.Size)(manager.GetObject("groupBox1.Size")));
            this.groupBox1.TabIndex = ((int)(manager.GetObject("groupBox1.TabIndex")));
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = manager.GetString("groupBox1.Text");
            this.groupBox1.Visible = ((bool)(manager.GetObject("groupBox1.Visible")));
            base.AccessibleDescription = ((string)(manager.GetObject("$this.AccessibleDescription")));
            base.AccessibleName = ((string)(manager.GetObject("$this.AccessibleName")));
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(manager.GetObject("$this.Anchor")));
            this.AutoScroll = ((bool)(manager.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(manager.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(manager.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(manager.GetObject("$this.BackgroundImage")));
            base.Controls.AddRange(new System.Windows.Forms.Control[] { this.groupBox1 });
            this.Dock = ((System.Windows.Forms.DockStyle)(manager.GetObject("$this.Dock")));
            base.Enabled = ((bool)(manager.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(manager.GetObject("$this.Font")));
            base.ImeMode = ((System.Windows.Forms.ImeMode)(manager.GetObject("$this.ImeMode")));
            base.Location = ((System.Drawing.Point)(manager.GetObject("$this.Location")));
            base.Name = "WeightRolePropertiesPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(manager.GetObject("$this.RightToLeft")));
            base.Size = ((System.Drawing.Size)(manager.GetObject("$this.Size")));
            base.TabIndex = ((int)(manager.GetObject("$this.TabIndex")));
            base.Visible = ((bool)(manager.GetObject("$this.Visible")));
            this.groupBox1.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
