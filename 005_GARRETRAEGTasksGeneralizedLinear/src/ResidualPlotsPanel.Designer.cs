namespace GARRETRA.EG.Tasks.GeneralizedLinearModels
{
	public partial class ResidualPlotsPanel
	{
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._ResidualPlots = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this._RandomResidualPlots = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this.SuspendLayout();
			// 
			// _ResidualPlots
			// 
			this._ResidualPlots.AutoEnableDisable = false;
			this._ResidualPlots.Checked = true;
			this._ResidualPlots.Location = new System.Drawing.Point(8, 8);
			this._ResidualPlots.Name = "_ResidualPlots";
			this._ResidualPlots.Property = null;
			this._ResidualPlots.Size = new System.Drawing.Size(376, 96);
			this._ResidualPlots.TabIndex = 0;
			// 
			// _RandomResidualPlots
			// 
			this._RandomResidualPlots.AutoEnableDisable = false;
			this._RandomResidualPlots.Checked = true;
			this._RandomResidualPlots.Location = new System.Drawing.Point(8, 112);
			this._RandomResidualPlots.Name = "_RandomResidualPlots";
			this._RandomResidualPlots.Property = null;
			this._RandomResidualPlots.Size = new System.Drawing.Size(376, 96);
			this._RandomResidualPlots.TabIndex = 1;
			// 
			// ResidualPlotsPanel
			// 
			this.Controls.Add(this._ResidualPlots);
			this.Controls.Add(this._RandomResidualPlots);
			this.Name = "ResidualPlotsPanel";
			this.Size = new System.Drawing.Size(392, 320);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
