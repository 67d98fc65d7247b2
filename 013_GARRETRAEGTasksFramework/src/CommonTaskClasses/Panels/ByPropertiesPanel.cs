using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the settings of the BY variables.
	/// </summary>
	public class ByPropertiesPanel : RolePropertiesPanel
	{
		public ByPropertiesPanel(TaskModel model)
			: base(model)
		{
		}
	}
}
