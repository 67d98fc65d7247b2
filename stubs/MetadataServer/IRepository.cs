// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of a repository
// of the metadata server, as far as part 004 uses it (RepositoryClass, a repository file).
namespace GARRETRAMetadata
{
	/// <summary>
	/// A repository of a metadata server. GetObjectsOfType gives an IMetadataCollection.
	/// </summary>
	public interface IRepository
	{
		string Id { get; }

		string Name { get; }

		object GetObjectsOfType(string strType, object reserved, string strXPath, string strTemplate, int nFlags, int nReserved);

		object GetMetadataObject(string strType, string strId, object reserved, string strTemplate, int nFlags, int nReserved);

		object CreateMetadataObject(string strType, object reserved);
	}
}
