namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A property without a value or code: a label and a condition for a part of a panel.
	/// </summary>
	public class PropertyNull : Property
	{
		public PropertyNull(string name, TaskModel model)
			: base(name, model)
		{
		}

		public PropertyNull(string name, PropertyGroup owner)
			: base(name, owner)
		{
		}
	}
}
