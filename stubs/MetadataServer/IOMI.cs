// Stand-in for the metadata server's OMI connection library (SASOMI): the connection, which part 004
// only hands on.
namespace SASOMI
{
	/// <summary>
	/// A connection to a metadata server.
	/// </summary>
	public interface IOMI
	{
	}
}
