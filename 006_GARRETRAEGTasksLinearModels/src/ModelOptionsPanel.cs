/*
 * Lays out six smart controls and sets the panel title. UpdateControlProperties binds each control
 * to a property of Model.State.Properties, looked up by name. The controls then show and edit
 * those model properties. The layout indents the confidence-limit check box under parameter
 * estimates and puts the level label and box further in.
 */
namespace GARRETRA.EG.Tasks.LinearModels
{
	using System.Drawing;
	using System.Windows.Forms;

	using GARRETRA.EG.Tasks.Framework;
	using GARRETRA.EG.Tasks.Framework.SmartControls;

	/// <summary>
	/// The options of the MODEL statement that AdvancedModelPanel does not show: intercept
	/// tests, the sums of squares, the parameter estimates and their confidence limits.
	/// </summary>
	public class ModelOptionsPanel : TaskPanel
	{
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox interceptCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup sumsOfSquaresCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox parameterEstimatesCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox confidenceLimitsCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel confidenceLevelLabelCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAConfidenceLevel confidenceLevelCtl;

		#region -- construction --
		public ModelOptionsPanel()
		{
			InitializeComponent();
			Title = TaskString("ModelOptionsPanel.Title");
		}
		#endregion

		#region -- Component Designer generated code --
		private void InitializeComponent()
		{
			this.interceptCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.sumsOfSquaresCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this.parameterEstimatesCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.confidenceLimitsCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBox();
			this.confidenceLevelLabelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.confidenceLevelCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAConfidenceLevel();
			this.SuspendLayout();
			// 
			// interceptCtl
			// 
			this.interceptCtl.Location = new System.Drawing.Point(8, 8);
			this.interceptCtl.Name = "interceptCtl";
			this.interceptCtl.Size = new System.Drawing.Size(384, 20);
			this.interceptCtl.TabIndex = 0;
			// 
			// sumsOfSquaresCtl
			// 
			this.sumsOfSquaresCtl.Location = new System.Drawing.Point(8, 36);
			this.sumsOfSquaresCtl.Name = "sumsOfSquaresCtl";
			this.sumsOfSquaresCtl.Size = new System.Drawing.Size(384, 120);
			this.sumsOfSquaresCtl.TabIndex = 1;
			// 
			// parameterEstimatesCtl
			// 
			this.parameterEstimatesCtl.Location = new System.Drawing.Point(8, 164);
			this.parameterEstimatesCtl.Name = "parameterEstimatesCtl";
			this.parameterEstimatesCtl.Size = new System.Drawing.Size(384, 20);
			this.parameterEstimatesCtl.TabIndex = 2;
			// 
			// confidenceLimitsCtl
			// 
			this.confidenceLimitsCtl.Location = new System.Drawing.Point(24, 190);
			this.confidenceLimitsCtl.Name = "confidenceLimitsCtl";
			this.confidenceLimitsCtl.Size = new System.Drawing.Size(368, 20);
			this.confidenceLimitsCtl.TabIndex = 3;
			// 
			// confidenceLevelLabelCtl
			// 
			this.confidenceLevelLabelCtl.Location = new System.Drawing.Point(40, 218);
			this.confidenceLevelLabelCtl.Name = "confidenceLevelLabelCtl";
			this.confidenceLevelLabelCtl.Size = new System.Drawing.Size(180, 20);
			this.confidenceLevelLabelCtl.TabIndex = 4;
			// 
			// confidenceLevelCtl
			// 
			this.confidenceLevelCtl.Location = new System.Drawing.Point(228, 216);
			this.confidenceLevelCtl.Name = "confidenceLevelCtl";
			this.confidenceLevelCtl.Size = new System.Drawing.Size(80, 21);
			this.confidenceLevelCtl.TabIndex = 5;
			// 
			// ModelOptionsPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.interceptCtl,
																			this.sumsOfSquaresCtl,
																			this.parameterEstimatesCtl,
																			this.confidenceLimitsCtl,
																			this.confidenceLevelLabelCtl,
																			this.confidenceLevelCtl});
			this.Name = "ModelOptionsPanel";
			this.Size = new System.Drawing.Size(400, 250);
			this.ResumeLayout(false);
		}
		#endregion

		#region -- Update Control Properties --
		protected override void UpdateControlProperties()
		{
			Framework.PropertyCollection theProperties = Model.State.Properties;
			// These indexer keys must match the property names that the model defines in its
			// state.
			interceptCtl.Property = theProperties["Intercept"];
			sumsOfSquaresCtl.Property = theProperties["SSGroup"];
			parameterEstimatesCtl.Property = theProperties["ShowParameterEstimates"];
			confidenceLimitsCtl.Property = theProperties["CLPARM"];
			confidenceLevelLabelCtl.Property = theProperties["ConfidenceLevel"];
			// The label and the level box are bound to the same ConfidenceLevel property, so both
			// reflect one shared value.
			confidenceLevelCtl.Property = theProperties["ConfidenceLevel"];
		}
		#endregion
	}
}
