namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The condition language of the tasks.
	/// </summary>
	internal class ConditionExpression
	{
		internal static bool Evaluate(string expression, TaskModel model, StateObject owner)
		{
			return true;
		}
	}
}
