using System;
using System.Collections;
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
    public class DependentRolePropertiesPanel : RolePropertiesPanel
    {
        private System.Windows.Forms.ListBox listBox1;
        private GARRETRA.EG.Tasks.Framework.TaskModel _model = null;
        private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel garretraLabel1;
        private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPropertyGrid garretraPropertyGrid1;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Matches the signature of PopulateDiscreteValues, so that method can be handed to code
        /// that expects this delegate.
        /// </summary>
        public delegate bool DiscreteValuesPopulator(Variable v);

        public DependentRolePropertiesPanel(TaskModel model)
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

        /// <summary>
        /// Fills the list with the discrete values of the variable you pass in.
        /// </summary>
        /// <param name="v">A variable to list the values of</param>
        /// <returns>true if the variable has discrete values</returns>
        public bool PopulateDiscreteValues(Variable v)
        {
            // A null variable counts as having no discrete values, so the list ends up empty and
            // hidden.
            bool hasDiscreteValues = false;
            ArrayList discreteValues=null;

            if (v != null)
            {
               discreteValues = v.DiscreteValues;
               // Only a null DiscreteValues means "none"; an empty list still counts as having
               // values and shows a count of 0.
               hasDiscreteValues = (discreteValues!=null);
            }

            // Cleared on every call so levels from the previously shown variable never linger,
            // even when nothing new is added.
            listBox1.Items.Clear();
            if (hasDiscreteValues)
            {
                foreach (object o in  discreteValues) 
                    listBox1.Items.Add(o.ToString());
                
                // The level count and the variable name are passed to the ResponseLevelsLabel
                // format in that order.
                garretraLabel1.Text = string.Format(Model.TaskString("ResponseLevelsLabel"), discreteValues.Count, v.Name);  
            }

            // The label and list are shown or hidden together, so the label never describes a list
            // that isn't there.
            garretraLabel1.Visible = hasDiscreteValues;
            listBox1.Visible = hasDiscreteValues;

            return hasDiscreteValues;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DependentRolePropertiesPanel));
            this.garretraPropertyGrid1 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPropertyGrid();
            this.garretraLabel1 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // garretraPropertyGrid1
            // 
            resources.ApplyResources(this.garretraPropertyGrid1, "garretraPropertyGrid1");
            this.garretraPropertyGrid1.Name = "garretraPropertyGrid1";
            this.garretraPropertyGrid1.ValidPropertyTypes = new System.Type[] {
                                                                             typeof(GARRETRA.EG.Tasks.Framework.PropertyGroup)};
            // 
            // garretraLabel1
            // 
            resources.ApplyResources(this.garretraLabel1, "garretraLabel1");
            this.garretraLabel1.AutoTextMember = "";
            this.garretraLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.garretraLabel1.Name = "garretraLabel1";
            this.garretraLabel1.Property = null;
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            // 
            // DependentRolePropertiesPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.listBox1,
                                                                           this.garretraLabel1,
                                                                           this.garretraPropertyGrid1});
            this.Name = "DependentRolePropertiesPanel";
            this.ResumeLayout(false);
        }


        #endregion
    }
}
