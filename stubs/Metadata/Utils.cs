// Stand-in for the metadata manager's helper library (SDS.Metadata.MetadataManager): part 004 names
// the namespace in its usings and Utils in an alias, and calls nothing of it.
namespace GARRETRA.EG.SDS.Metadata.MetadataManager
{
	/// <summary>
	/// The metadata manager's helpers.
	/// </summary>
	public static class Utils
	{
	}
}
