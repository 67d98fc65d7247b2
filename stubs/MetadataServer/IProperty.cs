// Stand-in for the metadata-server COM library (GARRETRAMetadata): a property of a metadata
// object, such as a parameter of a stored process.
namespace GARRETRAMetadata
{
	public interface IProperty
	{
		string Name { get; }

		string Label { get; }

		string DefaultValue { get; }

		string Description { get; }

		string Type { get; }

		string Value { get; set; }

		bool Expert { get; }

		bool Required { get; }

		bool Modifiable { get; }

		bool Visible { get; }
	}
}
