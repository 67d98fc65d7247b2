using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The least-squares means of one class effect.
	/// </summary>
	public class LSMeansEffectsPropertyGroup : PropertyGroup
	{
		public LSMeansEffectsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
		}

		public LSMeansEffectsPropertyGroup(TaskModel model)
			: base(model)
		{
		}

		public void AddDoubleProperty(string name)
		{
		}

		public void RemovePropertyDouble(string name)
		{
		}
	}
}
