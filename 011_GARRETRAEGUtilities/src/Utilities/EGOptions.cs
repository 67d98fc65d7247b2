namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// The program's options, which it hands to the project model (ProjectCollection.AppOptions).
	/// </summary>
	public class EGOptions
	{
	}
}
