namespace GARRETRA.EG.Tasks.MixedModels
{
	public partial class MeansPlotsPanel
	{
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeansPlotsPanel));
			this._MainEffects = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this._TwoWayEffects = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRACheckBoxGroup();
			this.garretraPlainGroupBox1 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAPlainGroupBox();
			this.garretraLabel1 = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRALabel();
			this.errorBarHeightCtl = new GARRETRA.EG.Tasks.Framework.SmartControls.GARRETRAComboBox();
			this.garretraPlainGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _MainEffects
			// 
			this._MainEffects.Location = new System.Drawing.Point(8, 8);
			this._MainEffects.Name = "_MainEffects";
			this._MainEffects.Property = null;
			this._MainEffects.Size = new System.Drawing.Size(440, 80);
			this._MainEffects.TabIndex = 0;
			// 
			// _TwoWayEffects
			// 
			this._TwoWayEffects.Location = new System.Drawing.Point(8, 96);
			this._TwoWayEffects.Name = "_TwoWayEffects";
			this._TwoWayEffects.Property = null;
			this._TwoWayEffects.Size = new System.Drawing.Size(440, 80);
			this._TwoWayEffects.TabIndex = 1;
			// 
			// garretraPlainGroupBox1
			// 
			this.garretraPlainGroupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																this.garretraLabel1,
																this.errorBarHeightCtl});
			this.garretraPlainGroupBox1.Location = new System.Drawing.Point(8, 184);
			this.garretraPlainGroupBox1.Name = "garretraPlainGroupBox1";
			this.garretraPlainGroupBox1.Property = null;
			this.garretraPlainGroupBox1.Size = new System.Drawing.Size(440, 64);
			this.garretraPlainGroupBox1.TabIndex = 2;
			this.garretraPlainGroupBox1.TabStop = false;
			this.garretraPlainGroupBox1.Text = resources.GetString("garretraPlainGroupBox1.Text");
			// 
			// garretraLabel1
			// 
			this.garretraLabel1.Location = new System.Drawing.Point(12, 26);
			this.garretraLabel1.Name = "garretraLabel1";
			this.garretraLabel1.Property = null;
			this.garretraLabel1.Size = new System.Drawing.Size(240, 20);
			this.garretraLabel1.TabIndex = 0;
			this.garretraLabel1.Text = resources.GetString("garretraLabel1.Text");
			// 
			// errorBarHeightCtl
			// 
			this.errorBarHeightCtl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorBarHeightCtl.Location = new System.Drawing.Point(260, 24);
			this.errorBarHeightCtl.Name = "errorBarHeightCtl";
			this.errorBarHeightCtl.Property = null;
			this.errorBarHeightCtl.Size = new System.Drawing.Size(120, 21);
			this.errorBarHeightCtl.TabIndex = 1;
			// 
			// MeansPlotsPanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						this._MainEffects,
						this._TwoWayEffects,
						this.garretraPlainGroupBox1});
			this.Name = "MeansPlotsPanel";
			this.Size = new System.Drawing.Size(460, 260);
			this.Title = resources.GetString("$this.Title");
			this.garretraPlainGroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
