/*
 * A Windows Forms task panel with choices for a link function and a distribution, check boxes for
 * which effect, estimate and confidence outputs to show, and a confidence level.
 * InitializeComponent builds the controls and takes their layout and text from the class
 * resources, leaving each control's Property null. The UpdateControlProperties override then binds
 * every control to an entry of Model.State.Properties. The two combo boxes bind to top-level
 * properties, and the other controls bind to properties inside the "PropModelOptionsGroup" group.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.RegistryEditor;
using GARRETRA.EG.Tasks.Framework.ControlsTypeConverters;
using GARRETRA.EG.Tasks.Framework.SmartControls;
using GARRETRA.EG.Tasks.Framework.ToolTipTopics;

namespace GARRETRA.EG.Tasks.GeneralizedLinearModels {
	/// <summary>
	/// Summary description for ModelOptionsPanel.
	/// </summary>
	public class ModelOptionsPanel : TaskPanel {
		/// <summary>
		/// InitializeComponent sets AutoEnableDisable to false and Checked to true on each of the
		/// four group boxes.
		/// </summary>
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox garretraPlainGroupBox4;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox confidenceTwoSidedWaldCheckCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox confidenceTwoSidedCheckCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox garretraPlainGroupBox3;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox estimateCovarianceCheckCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox estimateCorrelationCheckCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox garretraPlainGroupBox2;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel garretraLabel3;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAConfidenceLevel confidenceLevelComboCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox confidencePredictedCheckCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox garretraPlainGroupBox1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox effectsWaldStatCheckCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox effectsContrastsCheckCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox effectsSequetialAnalysisCheckCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel garretraLabel2;
		/// <summary>
		/// The distribution and link combo boxes use DropDownList, so only listed items can be
		/// picked. They and the confidence level combo use Description as both DisplayMember and
		/// ValueMember.
		/// </summary>
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox distributionsComboCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel garretraLabel1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox linkFunctionsComboCtl;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ModelOptionsPanel() {
			// This call is required by the Windows Forms Designer.
			InitializeComponent();
	
			// InitializeComponent already assigns Title from "$this.Title", so this later
			// assignment replaces it with the TaskString text.
			Title = TaskString("ModelOptionsPanel.Title");
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// The components container is released only on explicit disposal, but the base class
			// is disposed in both cases.
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelOptionsPanel));
			this.garretraPlainGroupBox4 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox();
			this.confidenceTwoSidedWaldCheckCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.confidenceTwoSidedCheckCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.garretraPlainGroupBox3 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox();
			this.estimateCovarianceCheckCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.estimateCorrelationCheckCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.garretraPlainGroupBox2 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox();
			this.garretraLabel3 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.confidenceLevelComboCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAConfidenceLevel();
			this.confidencePredictedCheckCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.garretraPlainGroupBox1 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox();
			this.effectsWaldStatCheckCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.effectsContrastsCheckCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.effectsSequetialAnalysisCheckCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.garretraLabel2 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.distributionsComboCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox();
			this.garretraLabel1 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.linkFunctionsComboCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox();
			this.garretraPlainGroupBox4.SuspendLayout();
			this.garretraPlainGroupBox3.SuspendLayout();
			this.garretraPlainGroupBox2.SuspendLayout();
			this.garretraPlainGroupBox1.SuspendLayout();
			this.SuspendLayout();

			// 
			// garretraPlainGroupBox4
			// 
			resources.ApplyResources(this.garretraPlainGroupBox4, "garretraPlainGroupBox4");
			this.garretraPlainGroupBox4.AutoEnableDisable = false;
			this.garretraPlainGroupBox4.Checked = true;
			this.garretraPlainGroupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
																this.confidenceTwoSidedWaldCheckCtl,
																this.confidenceTwoSidedCheckCtl});
			this.garretraPlainGroupBox4.Name = "garretraPlainGroupBox4";
			this.garretraPlainGroupBox4.Property = null;
			// 
			// confidenceTwoSidedWaldCheckCtl
			// 
			resources.ApplyResources(this.confidenceTwoSidedWaldCheckCtl, "confidenceTwoSidedWaldCheckCtl");
			this.confidenceTwoSidedWaldCheckCtl.Name = "confidenceTwoSidedWaldCheckCtl";
			this.confidenceTwoSidedWaldCheckCtl.Property = null;
			this.confidenceTwoSidedWaldCheckCtl.ThemesEnabled = true;
			// 
			// confidenceTwoSidedCheckCtl
			// 
			resources.ApplyResources(this.confidenceTwoSidedCheckCtl, "confidenceTwoSidedCheckCtl");
			this.confidenceTwoSidedCheckCtl.Name = "confidenceTwoSidedCheckCtl";
			this.confidenceTwoSidedCheckCtl.Property = null;
			this.confidenceTwoSidedCheckCtl.ThemesEnabled = true;
			// 
			// garretraPlainGroupBox3
			// 
			resources.ApplyResources(this.garretraPlainGroupBox3, "garretraPlainGroupBox3");
			this.garretraPlainGroupBox3.AutoEnableDisable = false;
			this.garretraPlainGroupBox3.Checked = true;
			this.garretraPlainGroupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																this.estimateCovarianceCheckCtl,
																this.estimateCorrelationCheckCtl});
			this.garretraPlainGroupBox3.Name = "garretraPlainGroupBox3";
			this.garretraPlainGroupBox3.Property = null;
			// 
			// estimateCovarianceCheckCtl
			// 
			resources.ApplyResources(this.estimateCovarianceCheckCtl, "estimateCovarianceCheckCtl");
			this.estimateCovarianceCheckCtl.Name = "estimateCovarianceCheckCtl";
			this.estimateCovarianceCheckCtl.Property = null;
			this.estimateCovarianceCheckCtl.ThemesEnabled = true;
			// 
			// estimateCorrelationCheckCtl
			// 
			resources.ApplyResources(this.estimateCorrelationCheckCtl, "estimateCorrelationCheckCtl");
			this.estimateCorrelationCheckCtl.Name = "estimateCorrelationCheckCtl";
			this.estimateCorrelationCheckCtl.Property = null;
			this.estimateCorrelationCheckCtl.ThemesEnabled = true;
			// 
			// garretraPlainGroupBox2
			// 
			resources.ApplyResources(this.garretraPlainGroupBox2, "garretraPlainGroupBox2");
			this.garretraPlainGroupBox2.AutoEnableDisable = false;
			this.garretraPlainGroupBox2.Checked = true;
			this.garretraPlainGroupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																this.garretraLabel3,
																this.confidenceLevelComboCtl,
																this.confidencePredictedCheckCtl});
			this.garretraPlainGroupBox2.Name = "garretraPlainGroupBox2";
			this.garretraPlainGroupBox2.Property = null;
			// 
			// garretraLabel3
			// 
			resources.ApplyResources(this.garretraLabel3, "garretraLabel3");
			this.garretraLabel3.AutoTextMember = "";
			this.garretraLabel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.garretraLabel3.Name = "garretraLabel3";
			this.garretraLabel3.Property = null;
			// 
			// confidenceLevelComboCtl
			// 
			resources.ApplyResources(this.confidenceLevelComboCtl, "confidenceLevelComboCtl");
			this.confidenceLevelComboCtl.DisplayMember = "Description";
			this.confidenceLevelComboCtl.DropDownWidth = 100;
			this.confidenceLevelComboCtl.Name = "confidenceLevelComboCtl";
			this.confidenceLevelComboCtl.Property = null;
			this.confidenceLevelComboCtl.ValueMember = "Description";
			// 
			// confidencePredictedCheckCtl
			// 
			resources.ApplyResources(this.confidencePredictedCheckCtl, "confidencePredictedCheckCtl");
			this.confidencePredictedCheckCtl.Name = "confidencePredictedCheckCtl";
			this.confidencePredictedCheckCtl.Property = null;
			this.confidencePredictedCheckCtl.ThemesEnabled = true;
			// 
			// garretraPlainGroupBox1
			// 
			resources.ApplyResources(this.garretraPlainGroupBox1, "garretraPlainGroupBox1");
			this.garretraPlainGroupBox1.AutoEnableDisable = false;
			this.garretraPlainGroupBox1.Checked = true;
			this.garretraPlainGroupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																this.effectsWaldStatCheckCtl,
																this.effectsContrastsCheckCtl,
																this.effectsSequetialAnalysisCheckCtl});
			this.garretraPlainGroupBox1.Name = "garretraPlainGroupBox1";
			this.garretraPlainGroupBox1.Property = null;
			// 
			// effectsWaldStatCheckCtl
			// 
			resources.ApplyResources(this.effectsWaldStatCheckCtl, "effectsWaldStatCheckCtl");
			this.effectsWaldStatCheckCtl.Name = "effectsWaldStatCheckCtl";
			this.effectsWaldStatCheckCtl.Property = null;
			this.effectsWaldStatCheckCtl.ThemesEnabled = true;
			// 
			// effectsContrastsCheckCtl
			// 
			resources.ApplyResources(this.effectsContrastsCheckCtl, "effectsContrastsCheckCtl");
			this.effectsContrastsCheckCtl.Name = "effectsContrastsCheckCtl";
			this.effectsContrastsCheckCtl.Property = null;
			this.effectsContrastsCheckCtl.ThemesEnabled = true;
			// 
			// effectsSequetialAnalysisCheckCtl
			// 
			resources.ApplyResources(this.effectsSequetialAnalysisCheckCtl, "effectsSequetialAnalysisCheckCtl");
			this.effectsSequetialAnalysisCheckCtl.Name = "effectsSequetialAnalysisCheckCtl";
			this.effectsSequetialAnalysisCheckCtl.Property = null;
			this.effectsSequetialAnalysisCheckCtl.ThemesEnabled = true;
			// 
			// garretraLabel2
			// 
			resources.ApplyResources(this.garretraLabel2, "garretraLabel2");
			this.garretraLabel2.AutoTextMember = "";
			this.garretraLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.garretraLabel2.Name = "garretraLabel2";
			this.garretraLabel2.Property = null;
			// 
			// distributionsComboCtl
			// 
			resources.ApplyResources(this.distributionsComboCtl, "distributionsComboCtl");
			this.distributionsComboCtl.DisplayMember = "Description";
			this.distributionsComboCtl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.distributionsComboCtl.Name = "distributionsComboCtl";
			this.distributionsComboCtl.Property = null;
			this.distributionsComboCtl.ValueMember = "Description";
			// 
			// garretraLabel1
			// 
			resources.ApplyResources(this.garretraLabel1, "garretraLabel1");
			this.garretraLabel1.AutoTextMember = "";
			this.garretraLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.garretraLabel1.Name = "garretraLabel1";
			this.garretraLabel1.Property = null;
			// 
			// linkFunctionsComboCtl
			// 
			resources.ApplyResources(this.linkFunctionsComboCtl, "linkFunctionsComboCtl");
			this.linkFunctionsComboCtl.DisplayMember = "Description";
			this.linkFunctionsComboCtl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.linkFunctionsComboCtl.Name = "linkFunctionsComboCtl";
			this.linkFunctionsComboCtl.Property = null;
			this.linkFunctionsComboCtl.ValueMember = "Description";
			// 
			// ModelOptionsPanel
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.garretraPlainGroupBox4,
						this.garretraPlainGroupBox3,
						this.garretraPlainGroupBox2,
						this.garretraPlainGroupBox1,
						this.garretraLabel2,
						this.distributionsComboCtl,
						this.garretraLabel1,
						this.linkFunctionsComboCtl});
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
			this.garretraPlainGroupBox4.ResumeLayout(false);
			this.garretraPlainGroupBox3.ResumeLayout(false);
			this.garretraPlainGroupBox2.ResumeLayout(false);
			this.garretraPlainGroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region UpdateControlProperties()
		protected override void UpdateControlProperties() {
			GARRETRA.EG.Tasks.Framework.PropertyCollection properties = Model.State.Properties;
			// The group is fetched with "as". If the entry is not a PropertyGroup, group is null
			// and the first group.Properties access throws.
			PropertyGroup group = properties["PropModelOptionsGroup"] as PropertyGroup;
			linkFunctionsComboCtl.Property = properties["PropLink"];
			distributionsComboCtl.Property = properties["PropDist"];
			// Keys are looked up exactly as written, so each one must match the stored property
			// name character for character.
			effectsSequetialAnalysisCheckCtl.Property = group.Properties["ShowEffectsSequetial"];
			effectsWaldStatCheckCtl.Property = group.Properties["ShowEffectsWaldStat"];
			effectsContrastsCheckCtl.Property = group.Properties["ShowEffectsContrast"];
			estimateCovarianceCheckCtl.Property = group.Properties["ShowEstimateCovariance"];
			estimateCorrelationCheckCtl.Property = group.Properties["ShowEstimateCorrelation"];
			confidenceTwoSidedCheckCtl.Property = group.Properties["ShowConfidenceTwoSided"];
			confidenceTwoSidedWaldCheckCtl.Property = group.Properties["ShowConfidenceTwoSidedWald"];
			confidencePredictedCheckCtl.Property = group.Properties["ShowConfidencePredicted"];
			// The confidence level comes from the options group, not from the top-level collection
			// like PropLink and PropDist.
			confidenceLevelComboCtl.Property = group.Properties["ConfidenceLevel"];
		}
		#endregion
	}
}
