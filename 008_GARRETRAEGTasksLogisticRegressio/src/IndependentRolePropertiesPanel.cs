using System;
using System.ComponentModel;
using System.Windows.Forms;

using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.LogisticRegression
{
	/// <summary>
	/// This is a standard Role Properties Panel, which will be displayed
	/// when the user selects a Role in the task panel.
	/// </summary>
    public class IndependentRolePropertiesPanel : RolePropertiesPanel
    {
        private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPropertyGrid garretraPropertyGrid1;
        private GARRETRA.EG.Tasks.Framework.TaskModel _model = null;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.Container components = null;

        public IndependentRolePropertiesPanel(TaskModel model)
            : base(model)
        {
            this._model = model;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

        }

        #region Overloaded Methods Overriden From RolePropertiesPanel
        /// <summary>
        /// Sets the role and associated selected variable.
        /// </summary>
        /// <param name="roleName"></param>
        /// <param name="varName"></param>
        public override void SetRoleAndVariable(string roleName, string varName)
        {
            base.SetRoleAndVariable(roleName, varName);


            // The base call must run first, because it sets the Property read here.
            PropertyGroup p = this.Property as PropertyGroup;
            if (p != null)
            {
                // This name must match the group created in IndependentRoleVariableProperties; if
                // the lookup finds no such group, unitsGroup is null and the next line throws.
                PropertyGroup unitsGroup = p.GetPropertyGroup("UnitsSettings");
                // Replaces the unformatted description set at construction, so the heading names
                // the variable just selected; varName is the only format argument.
                unitsGroup.Description = string.Format( Model.TaskString("UnitsSettings.Description"), varName);
            }
        }


        /// <summary>
        /// This method is called whenever something in the Task Properties changes.
        /// Use it to update your Control Properties.
        /// </summary>
        public override void UpdateControlProperties()
        {
            base.UpdateControlProperties();

            // This might not fire for all objects, so put a check in.
            PropertyGroup p = this.Property as PropertyGroup;
            if (p != null)
            {
                // Any other property type leaves the grid showing the group it was last given.
                garretraPropertyGrid1.Property = p;
            }    
        }



        #endregion


        #region Component Designer generated code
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndependentRolePropertiesPanel));
            this.garretraPropertyGrid1 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPropertyGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // garretraPropertyGrid1
            // 
            resources.ApplyResources(this.garretraPropertyGrid1, "garretraPropertyGrid1");
            this.garretraPropertyGrid1.Name = "garretraPropertyGrid1";
            this.garretraPropertyGrid1.ValidPropertyTypes = new System.Type[] {
                                                                             typeof(GARRETRA.EG.Tasks.Framework.PropertyGroup)};
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // IndependentRolePropertiesPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.label1,
                                                                          this.garretraPropertyGrid1});
            this.Name = "IndependentRolePropertiesPanel";
            this.ResumeLayout(false);
        }


        #endregion
    }
}
