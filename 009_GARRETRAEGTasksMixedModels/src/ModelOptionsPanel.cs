/*
 * Lays out the model options of the mixed models task as labels, drop-down lists, check boxes,
 * check-box groups and numeric edits, and binds each control to a property of the task state. The
 * constructor builds the controls and sets the panel title from a task string.
 * UpdateControlProperties, an override of TaskPanel, looks up properties by name in the state's
 * top-level collection and in the PropModelOptionsGroup and PropAdvancedOptions groups, and hands
 * each control its property.
 */
using System.ComponentModel;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.MixedModels
{
	/// <summary>
	/// The options of the MODEL and PROC MIXED statements: estimation method, degrees of freedom,
	/// hypothesis test types, parameter estimates with their confidence limits, the intercept
	/// test, the estimable functions and the tuning parameters.
	/// </summary>
	public class ModelOptionsPanel : TaskPanel
	{
		private GARRETRALabel estimationMethodLabel;
		private GARRETRAComboBox methodCtl;
		private GARRETRALabel degreesOfFreedomLabel;
		private GARRETRAComboBox ddfmCtl;
		private GARRETRALabel hypothesisTestLabel;
		private GARRETRACheckBoxGroup hypothesisCtl;
		private GARRETRACheckBox showParameterEstimatesCtl;
		private GARRETRACheckBox confidenceLimitsCtl;
		private GARRETRAConfidenceLevel confidenceLevelCtl;
		private GARRETRACheckBox interceptCtl;
		private GARRETRALabel estimableFunctionsLabel;
		private GARRETRACheckBoxGroup estimableFunctionsCtl;
		private GARRETRACheckBox tuningParametersCtl;
		/// <summary>
		/// zetaLabel has no resource text. It is bound to PropZetaLabel in the advanced group
		/// instead.
		/// </summary>
		private GARRETRALabel zetaLabel;
		private GARRETRANumericEdit zetaCtl;
		private GARRETRALabel singularLabel;
		private GARRETRANumericEdit singularCtl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ModelOptionsPanel()
		{
			// This call is required by the Windows Forms Designer.
			InitializeComponent();

			// The title is set after InitializeComponent and read by key from the task's strings.
			Title = TaskString("ModelOptionsPanel.Title");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is released only on an explicit Dispose (disposing true).
			// When called from a finalizer, managed components are left alone.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs whether or not disposing is set.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelOptionsPanel));
			this.estimationMethodLabel = new GARRETRALabel();
			this.methodCtl = new GARRETRAComboBox();
			this.degreesOfFreedomLabel = new GARRETRALabel();
			this.ddfmCtl = new GARRETRAComboBox();
			this.hypothesisTestLabel = new GARRETRALabel();
			this.hypothesisCtl = new GARRETRACheckBoxGroup();
			this.showParameterEstimatesCtl = new GARRETRACheckBox();
			this.confidenceLimitsCtl = new GARRETRACheckBox();
			this.confidenceLevelCtl = new GARRETRAConfidenceLevel();
			this.interceptCtl = new GARRETRACheckBox();
			this.estimableFunctionsLabel = new GARRETRALabel();
			this.estimableFunctionsCtl = new GARRETRACheckBoxGroup();
			this.tuningParametersCtl = new GARRETRACheckBox();
			this.zetaLabel = new GARRETRALabel();
			this.zetaCtl = new GARRETRANumericEdit();
			this.singularLabel = new GARRETRALabel();
			this.singularCtl = new GARRETRANumericEdit();
			this.SuspendLayout();
			// 
			// estimationMethodLabel
			// 
			this.estimationMethodLabel.Location = new System.Drawing.Point(8, 10);
			this.estimationMethodLabel.Name = "estimationMethodLabel";
			this.estimationMethodLabel.Size = new System.Drawing.Size(200, 20);
			this.estimationMethodLabel.TabIndex = 0;
			this.estimationMethodLabel.Text = resources.GetString("estimationMethodLabel.Text");
			// 
			// methodCtl
			// 
			this.methodCtl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.methodCtl.Location = new System.Drawing.Point(216, 8);
			this.methodCtl.Name = "methodCtl";
			this.methodCtl.Size = new System.Drawing.Size(232, 21);
			this.methodCtl.TabIndex = 1;
			// 
			// degreesOfFreedomLabel
			// 
			this.degreesOfFreedomLabel.Location = new System.Drawing.Point(8, 38);
			this.degreesOfFreedomLabel.Name = "degreesOfFreedomLabel";
			this.degreesOfFreedomLabel.Size = new System.Drawing.Size(200, 20);
			this.degreesOfFreedomLabel.TabIndex = 2;
			this.degreesOfFreedomLabel.Text = resources.GetString("degreesOfFreedomLabel.Text");
			// 
			// ddfmCtl
			// 
			this.ddfmCtl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddfmCtl.Location = new System.Drawing.Point(216, 36);
			this.ddfmCtl.Name = "ddfmCtl";
			this.ddfmCtl.Size = new System.Drawing.Size(232, 21);
			this.ddfmCtl.TabIndex = 3;
			// 
			// hypothesisTestLabel
			// 
			this.hypothesisTestLabel.Location = new System.Drawing.Point(8, 68);
			this.hypothesisTestLabel.Name = "hypothesisTestLabel";
			this.hypothesisTestLabel.Size = new System.Drawing.Size(440, 20);
			this.hypothesisTestLabel.TabIndex = 4;
			this.hypothesisTestLabel.Text = resources.GetString("hypothesisTestLabel.Text");
			// 
			// hypothesisCtl
			// 
			this.hypothesisCtl.Location = new System.Drawing.Point(8, 90);
			this.hypothesisCtl.Name = "hypothesisCtl";
			this.hypothesisCtl.Size = new System.Drawing.Size(440, 84);
			this.hypothesisCtl.TabIndex = 5;
			// 
			// showParameterEstimatesCtl
			// 
			this.showParameterEstimatesCtl.Location = new System.Drawing.Point(8, 180);
			this.showParameterEstimatesCtl.Name = "showParameterEstimatesCtl";
			this.showParameterEstimatesCtl.Size = new System.Drawing.Size(440, 22);
			this.showParameterEstimatesCtl.TabIndex = 6;
			// 
			// confidenceLimitsCtl
			// 
			this.confidenceLimitsCtl.Location = new System.Drawing.Point(24, 204);
			this.confidenceLimitsCtl.Name = "confidenceLimitsCtl";
			this.confidenceLimitsCtl.Size = new System.Drawing.Size(200, 22);
			this.confidenceLimitsCtl.TabIndex = 7;
			// 
			// confidenceLevelCtl
			// 
			this.confidenceLevelCtl.Location = new System.Drawing.Point(232, 204);
			this.confidenceLevelCtl.Name = "confidenceLevelCtl";
			this.confidenceLevelCtl.Size = new System.Drawing.Size(96, 21);
			this.confidenceLevelCtl.TabIndex = 8;
			// 
			// interceptCtl
			// 
			this.interceptCtl.Location = new System.Drawing.Point(8, 230);
			this.interceptCtl.Name = "interceptCtl";
			this.interceptCtl.Size = new System.Drawing.Size(440, 22);
			this.interceptCtl.TabIndex = 9;
			// 
			// estimableFunctionsLabel
			// 
			this.estimableFunctionsLabel.Location = new System.Drawing.Point(8, 260);
			this.estimableFunctionsLabel.Name = "estimableFunctionsLabel";
			this.estimableFunctionsLabel.Size = new System.Drawing.Size(440, 20);
			this.estimableFunctionsLabel.TabIndex = 10;
			this.estimableFunctionsLabel.Text = resources.GetString("estimableFunctionsLabel.Text");
			// 
			// estimableFunctionsCtl
			// 
			this.estimableFunctionsCtl.Location = new System.Drawing.Point(8, 282);
			this.estimableFunctionsCtl.Name = "estimableFunctionsCtl";
			this.estimableFunctionsCtl.Size = new System.Drawing.Size(440, 108);
			this.estimableFunctionsCtl.TabIndex = 11;
			// 
			// tuningParametersCtl
			// 
			this.tuningParametersCtl.Location = new System.Drawing.Point(8, 396);
			this.tuningParametersCtl.Name = "tuningParametersCtl";
			this.tuningParametersCtl.Size = new System.Drawing.Size(440, 22);
			this.tuningParametersCtl.TabIndex = 12;
			// 
			// zetaLabel
			// 
			this.zetaLabel.Location = new System.Drawing.Point(24, 424);
			this.zetaLabel.Name = "zetaLabel";
			this.zetaLabel.Size = new System.Drawing.Size(200, 20);
			this.zetaLabel.TabIndex = 13;
			// 
			// zetaCtl
			// 
			this.zetaCtl.Location = new System.Drawing.Point(232, 422);
			this.zetaCtl.Name = "zetaCtl";
			this.zetaCtl.Size = new System.Drawing.Size(120, 20);
			this.zetaCtl.TabIndex = 14;
			// 
			// singularLabel
			// 
			this.singularLabel.Location = new System.Drawing.Point(24, 450);
			this.singularLabel.Name = "singularLabel";
			this.singularLabel.Size = new System.Drawing.Size(200, 20);
			this.singularLabel.TabIndex = 15;
			this.singularLabel.Text = resources.GetString("singularLabel.Text");
			// 
			// singularCtl
			// 
			this.singularCtl.Location = new System.Drawing.Point(232, 448);
			this.singularCtl.Name = "singularCtl";
			this.singularCtl.Size = new System.Drawing.Size(120, 20);
			this.singularCtl.TabIndex = 16;
			// 
			// ModelOptionsPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.estimationMethodLabel,
						this.methodCtl,
						this.degreesOfFreedomLabel,
						this.ddfmCtl,
						this.hypothesisTestLabel,
						this.hypothesisCtl,
						this.showParameterEstimatesCtl,
						this.confidenceLimitsCtl,
						this.confidenceLevelCtl,
						this.interceptCtl,
						this.estimableFunctionsLabel,
						this.estimableFunctionsCtl,
						this.tuningParametersCtl,
						this.zetaLabel,
						this.zetaCtl,
						this.singularLabel,
						this.singularCtl});
			this.Name = "ModelOptionsPanel";
			this.Size = new System.Drawing.Size(460, 476);
			this.ResumeLayout(false);
		}
		#endregion

		#region UpdateControlProperties
		/// <summary>
		/// Binds each control to its property of the task's state: the method and the degrees of
		/// freedom are top-level option lists, the labels, parameter estimates and confidence
		/// limits are in PropModelOptionsGroup, and the estimable functions and tuning parameters
		/// in PropAdvancedOptions.
		/// </summary>
		protected override void UpdateControlProperties()
		{
			// The as casts give null when the name is missing or the entry is not a PropertyGroup.
			// Both options and advanced are dereferenced below, so each group must exist in the
			// state.
			GARRETRA.EG.Tasks.Framework.PropertyCollection properties = Model.State.Properties;
			PropertyGroup options = properties["PropModelOptionsGroup"] as PropertyGroup;
			PropertyGroup advanced = properties["PropAdvancedOptions"] as PropertyGroup;

			estimationMethodLabel.Property = options.Properties["PropEstimationMethodLabel"];
			// Unlike the labels, the method and degrees-of-freedom lists bind to top-level
			// entries, not to entries of options.
			methodCtl.Property = properties["PropMethod"];
			degreesOfFreedomLabel.Property = options.Properties["PropDegreesOfFreedomLabel"];
			ddfmCtl.Property = properties["PropDDFM"];
			hypothesisTestLabel.Property = options.Properties["PropHypothesisTestLabel"];
			// The check-box group binds to the whole top-level HypothesisGroup entry.
			hypothesisCtl.Property = properties["HypothesisGroup"];
			showParameterEstimatesCtl.Property = options.Properties["ShowParameterEstimates"];
			confidenceLimitsCtl.Property = options.Properties["CL"];
			confidenceLevelCtl.Property = options.Properties["ConfidenceLevel"];
			interceptCtl.Property = properties["Intercept"];
			estimableFunctionsLabel.Property = options.Properties["PropEstimableFunctionsLabel"];
			// This control gets the entire PropAdvancedOptions group rather than one entry in it.
			estimableFunctionsCtl.Property = advanced;
			// The tuning check box binds at the top level, while the zeta and singular controls
			// bind into the advanced group.
			tuningParametersCtl.Property = properties["PropTuningParameters"];
			zetaLabel.Property = advanced.Properties["PropZetaLabel"];
			zetaCtl.Property = advanced.Properties["PropZeta"];
			// singularLabel gets no Property here. Its text comes from the resource string set in
			// InitializeComponent.
			singularCtl.Property = advanced.Properties["PropSingular"];
		}
		#endregion
	}
}
