using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the settings of a CLASS variable of a logistic model.
	/// </summary>
	public class LogisticClassPropertiesPanel : RolePropertiesPanel
	{
		public LogisticClassPropertiesPanel(TaskModel model)
			: base(model)
		{
		}
	}
}
