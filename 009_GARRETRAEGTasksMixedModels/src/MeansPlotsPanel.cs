using System;
using System.ComponentModel;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework.SmartControls;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.MixedModels
{
	/// <summary>
	/// This is the user interface for the Mixed Model task plots options.
	/// </summary>
	public partial class MeansPlotsPanel : GARRETRA.EG.Tasks.CommonTaskClasses.PlotsPanel
	{
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox garretraPlainGroupBox1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel garretraLabel1;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox errorBarHeightCtl;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup _TwoWayEffects;
		private GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup _MainEffects;

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructor
		public MeansPlotsPanel()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit dispose. The base class is
			// always called.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region UpdateControlProperties
		/// <summary>
		/// Updates the controls so they reference the right properties in the task model.
		/// </summary>
		protected override void UpdateControlProperties()
		{
			// The controls are bound by property name. These keys must match the names defined on
			// the task model group behind this panel, or the lookup finds nothing for that
			// control.
			PropertyCollection properties = Property.Properties;
			_MainEffects.Property = properties["PropMainEffectsGroup"];
			_TwoWayEffects.Property = properties["PropTwoWayEffectsGroup"];
			errorBarHeightCtl.Property = properties["StandardErrorBarHeight"];
			garretraPlainGroupBox1.Property = properties["PropPlotOptionsGroup"];
		}
		#endregion

		private void _MainEffects_CheckBoxCheckedChanged(object sender, System.EventArgs e)
		{

		}
	}
}
