// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of a property,
// as far as part 004 uses it.
namespace GARRETRAMetadata
{
	/// <summary>
	/// A property of a group, which a stored process offers as a parameter.
	/// </summary>
	public interface Property
	{
		string Id { get; }

		string Name { get; set; }

		string Label { get; set; }

		string Description { get; set; }

		string DefaultValue { get; set; }

		bool Required { get; set; }

		bool Visible { get; set; }

		bool Modifiable { get; set; }

		bool Expert { get; set; }

		/// <summary>
		/// The type of the property, also an IMetadataObject.
		/// </summary>
		PropertyType OwningType { get; set; }

		int SQLType { get; }

		/// <summary>
		/// The constraints on the property's value (a PropertyConfig), or null.
		/// </summary>
		object Configuration { get; set; }

		void UpdateRepository();
	}
}
