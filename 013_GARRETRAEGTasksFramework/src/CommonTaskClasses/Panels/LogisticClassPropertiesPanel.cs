using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the settings of a CLASS variable of a logistic model (its coding style).
	/// </summary>
	public class LogisticClassPropertiesPanel : VariablePropertiesPanel
	{
		public LogisticClassPropertiesPanel(TaskModel model)
			: base(model)
		{
		}
	}
}
