using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// Radio buttons bound to an option list: one for each option, the one selected checked;
	/// choosing one selects its option alone.
	/// </summary>
	public class GARRETRARadioButtonGroup : GARRETRACheckBoxGroup
	{
		protected override ButtonBase CreateOptionButton()
		{
			return new RadioButton();
		}
	}
}
