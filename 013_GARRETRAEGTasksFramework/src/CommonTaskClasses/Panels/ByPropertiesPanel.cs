using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the settings of the BY variables.
	/// </summary>
	public class ByPropertiesPanel : VariablePropertiesPanel
	{
		public ByPropertiesPanel(TaskModel model)
			: base(model)
		{
		}
	}
}
