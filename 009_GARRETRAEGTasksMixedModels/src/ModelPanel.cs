/*
 * Lays out a model-effects control and an intercept check box from the panel's resources, and sets
 * the title from a task string. Both controls start with a null Property, and
 * UpdateControlProperties later binds them to named properties of the model state.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GARRETRA.EG.Controls;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.MixedModels
{
	public class ModelPanel : TaskPanel
	{
		private SASGLMModel glmModelCtl;
		private GARRETRACheckBox _Intercept;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructor

		public ModelPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Title
			Title = TaskString("ModelPanel.Title");
		}
		#endregion

		#region Dispose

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

		#endregion

		#region Designer Generated Code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ModelPanel));
            this.glmModelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.SASGLMModel();
            this._Intercept = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
            this.SuspendLayout();
            // 
            // glmModelCtl
            // 
            this.glmModelCtl.AccessibleDescription = ((string)(resources.GetObject("glmModelCtl.AccessibleDescription")));
            this.glmModelCtl.AccessibleName = ((string)(resources.GetObject("glmModelCtl.AccessibleName")));
            this.glmModelCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("glmModelCtl.Anchor")));
            this.glmModelCtl.AutoScroll = ((bool)(resources.GetObject("glmModelCtl.AutoScroll")));
            this.glmModelCtl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("glmModelCtl.AutoScrollMargin")));
            this.glmModelCtl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("glmModelCtl.AutoScrollMinSize")));
            this.glmModelCtl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("glmModelCtl.BackgroundImage")));
            this.glmModelCtl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("glmModelCtl.Dock")));
            this.glmModelCtl.Enabled = ((bool)(resources.GetObject("glmModelCtl.Enabled")));
            this.glmModelCtl.Font = ((System.Drawing.Font)(resources.GetObject("glmModelCtl.Font")));
            this.glmModelCtl.ForceNotVisible = false;
            this.glmModelCtl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("glmModelCtl.ImeMode")));
            this.glmModelCtl.Location = ((System.Drawing.Point)(resources.GetObject("glmModelCtl.Location")));
            this.glmModelCtl.Name = "glmModelCtl";
            this.glmModelCtl.Property = null;
            this.glmModelCtl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("glmModelCtl.RightToLeft")));
            this.glmModelCtl.Size = ((System.Drawing.Size)(resources.GetObject("glmModelCtl.Size")));
            this.glmModelCtl.TabIndex = ((int)(resources.GetObject("glmModelCtl.TabIndex")));
            this.glmModelCtl.Visible = ((bool)(resources.GetObject("glmModelCtl.Visible")));
            // 
            // _Intercept
            // 
            this._Intercept.AccessibleDescription = ((string)(resources.GetObject("_Intercept.AccessibleDescription")));
            this._Intercept.AccessibleName = ((string)(resources.GetObject("_Intercept.AccessibleName")));
            this._Intercept.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_Intercept.Anchor")));
            this._Intercept.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("_Intercept.Appearance")));
            this._Intercept.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_Intercept.BackgroundImage")));
            this._Intercept.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_Intercept.CheckAlign")));
            this._Intercept.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_Intercept.Dock")));
            this._Intercept.Enabled = ((bool)(resources.GetObject("_Intercept.Enabled")));
            this._Intercept.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_Intercept.FlatStyle")));
            this._Intercept.Font = ((System.Drawing.Font)(resources.GetObject("_Intercept.Font")));
            this._Intercept.ForceNotVisible = false;
            this._Intercept.Image = ((System.Drawing.Image)(resources.GetObject("_Intercept.Image")));
            this._Intercept.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_Intercept.ImageAlign")));
            this._Intercept.ImageIndex = ((int)(resources.GetObject("_Intercept.ImageIndex")));
            this._Intercept.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_Intercept.ImeMode")));
            this._Intercept.Location = ((System.Drawing.Point)(resources.GetObject("_Intercept.Location")));
            this._Intercept.Name = "_Intercept";
            this._Intercept.Property = null;
            this._Intercept.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_Intercept.RightToLeft")));
            this._Intercept.Size = ((System.Drawing.Size)(resources.GetObject("_Intercept.Size")));
            this._Intercept.TabIndex = ((int)(resources.GetObject("_Intercept.TabIndex")));
            this._Intercept.Text = resources.GetString("_Intercept.Text");
            this._Intercept.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_Intercept.TextAlign")));
            this._Intercept.ThemesEnabled = true;
            this._Intercept.Visible = ((bool)(resources.GetObject("_Intercept.Visible")));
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
                                                                          this._Intercept,
                                                                          this.glmModelCtl});
            this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ModelPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            this.ResumeLayout(false);

        }
		#endregion

		#region UpdateControlProperties
		/// <summary>
		/// Reads the state's property collection on each call and rebinds both controls by key,
		/// replacing the null Property set during layout.
		/// </summary>
		override protected void UpdateControlProperties()
		{
			PropertyCollection properties = Model.State.Properties;

            glmModelCtl.Property = properties["GLMEffects"];
			_Intercept.Property = properties["PropIncludeIntercept"];
		}
		#endregion
	}
}
