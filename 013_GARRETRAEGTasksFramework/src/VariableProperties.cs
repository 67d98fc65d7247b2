namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The settings of one variable in a role (the role's VariablePropertiesType); its code
	/// follows the variable's name in the role's statement.
	/// </summary>
	public class VariableProperties : PropertyGroup
	{
		public VariableProperties(string name, TaskModel model)
			: base(name, model)
		{
		}
	}
}
