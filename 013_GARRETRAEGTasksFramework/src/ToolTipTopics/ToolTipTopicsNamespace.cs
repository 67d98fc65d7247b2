namespace GARRETRA.EG.Tasks.Framework.ToolTipTopics
{
	/// <summary>
	/// The tasks import this namespace of the framework but use none of its types; this class
	/// only makes the namespace exist.
	/// </summary>
	internal static class ToolTipTopicsNamespace
	{
	}
}
