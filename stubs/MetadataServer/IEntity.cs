// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of an entity of
// a repository.
namespace GARRETRAMetadata
{
	public interface IEntity
	{
	}
}
