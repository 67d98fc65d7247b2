// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of the metadata
// server (MetadataServerClass).
namespace GARRETRAMetadata
{
	/// <summary>
	/// A metadata server reached through an OMI connection, and its repositories.
	/// </summary>
	public interface IMetadataServer
	{
		SASOMI.IOMI OMI { get; set; }

		int Count { get; }

		object Item(int nIndex);

		object DefaultRepository { get; }
	}
}
