// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of the type of a
// property.
namespace GARRETRAMetadata
{
	public interface PropertyType
	{
	}
}
