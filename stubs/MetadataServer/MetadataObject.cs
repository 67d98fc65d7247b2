// Stand-in for the metadata server's COM library (GARRETRAMetadata): an object of a repository. No
// metadata server is reachable from this machine, so every member refuses (see MetadataServerClass).
using System.Runtime.InteropServices;

namespace GARRETRAMetadata
{
	/// <summary>
	/// An object of a metadata repository.
	/// </summary>
	/// <exception cref="COMException">From every member.</exception>
	public class MetadataObject : IMetadataObject
	{
		public string Id
		{
			get { throw MetadataServerClass.NotConnected(); }
		}

		public string Name
		{
			get { throw MetadataServerClass.NotConnected(); }
			set { throw MetadataServerClass.NotConnected(); }
		}

		public string Description
		{
			get { throw MetadataServerClass.NotConnected(); }
			set { throw MetadataServerClass.NotConnected(); }
		}

		public string Type
		{
			get { throw MetadataServerClass.NotConnected(); }
		}

		public string GetAttribute(string strName)
		{
			throw MetadataServerClass.NotConnected();
		}

		public void SetAttribute(string strName, string strValue)
		{
			throw MetadataServerClass.NotConnected();
		}

		public object GetAssociation(string strName)
		{
			throw MetadataServerClass.NotConnected();
		}

		public object GetAssociationMemberByIndex(string strName, int nIndex)
		{
			throw MetadataServerClass.NotConnected();
		}

		public object GetAssociationMemberByName(string strName, string strMember)
		{
			throw MetadataServerClass.NotConnected();
		}

		public void AddAssociation(string strName, IMetadataObject member, bool bUnique)
		{
			throw MetadataServerClass.NotConnected();
		}

		public void RemoveAllAssociationMembers(string strName)
		{
			throw MetadataServerClass.NotConnected();
		}

		public void DeleteFromRepository()
		{
			throw MetadataServerClass.NotConnected();
		}

		public void UpdateRepository()
		{
			throw MetadataServerClass.NotConnected();
		}

		public void Requery(string strTemplate, int nFlags, int nReserved)
		{
			throw MetadataServerClass.NotConnected();
		}

		public void QueryAssociation(string strName, string strTemplate, int nFlags, int nReserved)
		{
			throw MetadataServerClass.NotConnected();
		}

		/// <summary>
		/// Adds the object to the repository and gives the object stored there.
		/// </summary>
		public object AddToRepository(IRepository repository)
		{
			throw MetadataServerClass.NotConnected();
		}

		public void TraceDump(int nLevel)
		{
			throw MetadataServerClass.NotConnected();
		}
	}
}
