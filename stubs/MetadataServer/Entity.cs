// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of a stored
// process of a repository.
namespace GARRETRAMetadata
{
	/// <summary>
	/// A stored process: its own property group with its parameters.
	/// </summary>
	public interface Entity : IEntity, PropertyGroup
	{
	}
}
