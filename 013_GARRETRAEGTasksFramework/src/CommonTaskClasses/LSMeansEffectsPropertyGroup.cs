using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The least-squares means of class effects: the members part 006 calls. Its settings
	/// include one value for each covariate (PropPerVarGroup), kept in step with the
	/// independent variables.
	/// </summary>
	public class LSMeansEffectsPropertyGroup : PropertyGroup
	{
		public LSMeansEffectsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
			Properties.Add(new PropertyGroup("PropPerVarGroup", this));
		}

		public LSMeansEffectsPropertyGroup(TaskModel model)
			: this(string.Empty, model)
		{
		}

		/// <summary>
		/// Adds the value of a covariate, undefined until the user gives one.
		/// </summary>
		public void AddDoubleProperty(string name)
		{
			PropertyDouble value = new PropertyDouble(name, this);
			value.GARRETRAOption = name;
			value.AllowUndefinedValue = true;
			value.ValueIsUndefined = true;
			GetPropertyGroup("PropPerVarGroup").Properties.Add(value);
		}

		public void RemovePropertyDouble(string name)
		{
			GetPropertyGroup("PropPerVarGroup").Properties.Remove(name);
		}
	}
}
