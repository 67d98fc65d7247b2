// Stand-in for the metadata server's COM library (GARRETRAMetadata): a stored process of a
// repository. No metadata server is reachable from this machine, so every member refuses (see
// MetadataServerClass).
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRAMetadata
{
	/// <summary>
	/// A stored process: a metadata object that is its own property group.
	/// </summary>
	/// <exception cref="COMException">From every member.</exception>
	public class EntityClass : MetadataObject, Entity
	{
		/// <summary>
		/// Reads the stored process that the metadata object is.
		/// </summary>
		public void LoadFromMetadata(MetadataObject metadataObject)
		{
			throw MetadataServerClass.NotConnected();
		}

		public object AssociationNames
		{
			get { throw MetadataServerClass.NotConnected(); }
		}

		public object GetMetadataObject()
		{
			throw MetadataServerClass.NotConnected();
		}

		public void RemoveAssociationMember(string strName, IMetadataObject member)
		{
			throw MetadataServerClass.NotConnected();
		}

		public string Label
		{
			get { throw MetadataServerClass.NotConnected(); }
			set { throw MetadataServerClass.NotConnected(); }
		}

		public bool Expert
		{
			get { throw MetadataServerClass.NotConnected(); }
			set { throw MetadataServerClass.NotConnected(); }
		}

		public bool Visible
		{
			get { throw MetadataServerClass.NotConnected(); }
			set { throw MetadataServerClass.NotConnected(); }
		}

		public bool Modifiable
		{
			get { throw MetadataServerClass.NotConnected(); }
			set { throw MetadataServerClass.NotConnected(); }
		}

		public object GetProperties(int nFlags)
		{
			throw MetadataServerClass.NotConnected();
		}

		public void AddProperty(Property property)
		{
			throw MetadataServerClass.NotConnected();
		}

		public void AddPropertyGroup(PropertyGroup group)
		{
			throw MetadataServerClass.NotConnected();
		}

		public IEnumerator GetEnumerator()
		{
			throw MetadataServerClass.NotConnected();
		}
	}
}
