// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of a property
// group, as far as part 004 uses it.
using System.Collections;

namespace GARRETRAMetadata
{
	/// <summary>
	/// A group of properties; it enumerates its subgroups.
	/// </summary>
	public interface PropertyGroup : IEnumerable
	{
		string Id { get; }

		string Name { get; set; }

		string Label { get; set; }

		string Description { get; set; }

		bool Expert { get; set; }

		bool Visible { get; set; }

		bool Modifiable { get; set; }

		/// <summary>
		/// The group's properties (a PropertyCollection).
		/// </summary>
		object GetProperties(int nFlags);

		void AddProperty(Property property);

		void AddPropertyGroup(PropertyGroup group);
	}
}
