/*
 * Options panel that binds two residual-plot checkbox groups to entries in its property's
 * collection.
 */
using System.ComponentModel;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.MixedModels
{
	/// <summary>
	/// Panel for the residual plot options.
	/// </summary>
	public partial class ResidualPlotsPanel : GARRETRA.EG.Tasks.CommonTaskClasses.PlotsPanel 
	{
		private GARRETRACheckBoxGroup _ResidualPlots;//covariance parameter residuals
		private GARRETRACheckBoxGroup _RandomResidualPlots;
		private System.ComponentModel.IContainer components = null;

		public ResidualPlotsPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{				
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Rebinds the controls to the current property: each checkbox group takes the entry stored
		/// under its key, PropResidualPlots or PropRandomResidualPlots.
		/// </summary>
		protected override void UpdateControlProperties()
		{
			PropertyCollection pm = this.Property.Properties;
			_ResidualPlots.Property = pm["PropResidualPlots"];			
			_RandomResidualPlots.Property = pm["PropRandomResidualPlots"];	
		}
	}
}
