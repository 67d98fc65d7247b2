// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of a list of
// metadata objects.
using System.Collections;

namespace GARRETRAMetadata
{
	/// <summary>
	/// Metadata objects, such as the members of an association.
	/// </summary>
	public interface IMetadataCollection : IEnumerable
	{
		int Count { get; }

		object Item(int nIndex);
	}
}
