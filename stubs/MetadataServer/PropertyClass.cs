// Stand-in for the metadata server's COM library (GARRETRAMetadata): a property made on this
// machine, before it is added to a group. No metadata server is reachable from this machine, so
// UpdateRepository refuses (see MetadataServerClass).
using System.Runtime.InteropServices;

namespace GARRETRAMetadata
{
	/// <summary>
	/// A property; its Id is empty until a repository holds it, and its SQL type is its type's.
	/// </summary>
	public class PropertyClass : Property
	{
		public string Id
		{
			get { return string.Empty; }
		}

		public string Name { get; set; }

		public string Label { get; set; }

		public string Description { get; set; }

		public string DefaultValue { get; set; }

		public bool Required { get; set; }

		public bool Visible { get; set; }

		public bool Modifiable { get; set; }

		public bool Expert { get; set; }

		public PropertyType OwningType { get; set; }

		public int SQLType
		{
			get { return null == OwningType ? 0 : int.Parse(((IMetadataObject)OwningType).GetAttribute("SQLType")); }
		}

		public object Configuration { get; set; }

		/// <exception cref="COMException">Always.</exception>
		public void UpdateRepository()
		{
			throw MetadataServerClass.NotConnected();
		}
	}
}
