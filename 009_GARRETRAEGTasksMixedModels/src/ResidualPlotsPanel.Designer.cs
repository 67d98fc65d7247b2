namespace GARRETRA.EG.Tasks.MixedModels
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResidualPlotsPanel));
			this._ResidualPlots = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this._RandomResidualPlots = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this.SuspendLayout();
			// 
			// _ResidualPlots
			// 
			this._ResidualPlots.Location = new System.Drawing.Point(8, 8);
			this._ResidualPlots.Name = "_ResidualPlots";
			this._ResidualPlots.Property = null;
			this._ResidualPlots.Size = new System.Drawing.Size(440, 80);
			this._ResidualPlots.TabIndex = 0;
			// 
			// _RandomResidualPlots
			// 
			this._RandomResidualPlots.Location = new System.Drawing.Point(8, 96);
			this._RandomResidualPlots.Name = "_RandomResidualPlots";
			this._RandomResidualPlots.Property = null;
			this._RandomResidualPlots.Size = new System.Drawing.Size(440, 80);
			this._RandomResidualPlots.TabIndex = 1;
			// 
			// ResidualPlotsPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						this._ResidualPlots,
						this._RandomResidualPlots});
			this.Name = "ResidualPlotsPanel";
			this.Size = new System.Drawing.Size(460, 190);
			this.Title = resources.GetString("$this.Title");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
