// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of an object of
// a metadata repository, as far as part 004 uses it (MetadataObject, over a repository file).
namespace GARRETRAMetadata
{
	/// <summary>
	/// An object of a metadata repository. GetAttribute and the association getters throw
	/// ArgumentException when there is no such attribute, association or member.
	/// </summary>
	public interface IMetadataObject
	{
		string Id { get; }

		string Name { get; set; }

		string Description { get; set; }

		string Type { get; }

		string GetAttribute(string strName);

		void SetAttribute(string strName, string strValue);

		/// <summary>
		/// The members of an association (an IMetadataCollection).
		/// </summary>
		object GetAssociation(string strName);

		object GetAssociationMemberByIndex(string strName, int nIndex);

		object GetAssociationMemberByName(string strName, string strMember);

		void AddAssociation(string strName, IMetadataObject member, bool bUnique);

		void RemoveAllAssociationMembers(string strName);

		void DeleteFromRepository();

		void UpdateRepository();

		void Requery(string strTemplate, int nFlags, int nReserved);

		void QueryAssociation(string strName, string strTemplate, int nFlags, int nReserved);
	}
}
