/*
 * Windows Forms panel, built on the shared plots panel, that shows the residual plot options as
 * two check-box groups. UpdateControlProperties binds each group to a property group looked up by
 * key in the bound property's collection. The keys must match the groups created by
 * ResidualPlotsPropertyGroup, and the second group is bound to the Pearson group.
 */
using System.Windows.Forms;

using GARRETRA.EG.Controls;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.AddIn;
using GARRETRA.EG.Tasks.Framework.Controls;
using GARRETRA.EG.Tasks.Framework.SmartControls;
using GARRETRA.EG.Tasks.Framework.Html;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.Tasks.GeneralizedLinearModels
{
	public partial class ResidualPlotsPanel : GARRETRA.EG.Tasks.CommonTaskClasses.PlotsPanel
	{
		/// <summary>
		/// Holds designer-created components, released in Dispose only when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup _ResidualPlots;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup _RandomResidualPlots;

		public ResidualPlotsPanel() : base()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		protected override void UpdateControlProperties()
		{
			GARRETRA.EG.Tasks.Framework.PropertyCollection pc = Property.Properties;
			_ResidualPlots.Property = pc["Properties_PredictedResidualPlots"];
			_RandomResidualPlots.Property = pc["Properties_PearsonResidualPlots"];
		}
	}
}
