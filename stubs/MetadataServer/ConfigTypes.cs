// Stand-in for the metadata server's COM library (GARRETRAMetadata): the kinds of constraints on a
// property's value.
namespace GARRETRAMetadata
{
	public enum ConfigTypes
	{
		String,
		Integer,
		Float,
		Enumerated
	}
}
