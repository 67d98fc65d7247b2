// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interfaces of its objects,
// as far as part 004 uses them. There is no metadata server on this machine: the classes that stand
// for server objects refuse with a COMException (see MetadataServerClass).
using System.Collections;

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

	/// <summary>
	/// Metadata objects, such as the members of an association.
	/// </summary>
	public interface IMetadataCollection : IEnumerable
	{
		int Count { get; }

		object Item(int nIndex);
	}

	/// <summary>
	/// A repository of a metadata server. GetObjectsOfType gives an IMetadataCollection.
	/// </summary>
	public interface IRepository
	{
		string Id { get; }

		string Name { get; }

		object GetObjectsOfType(string strType, object reserved, string strXPath, string strTemplate, int nFlags, int nReserved);

		object GetMetadataObject(string strType, string strId, object reserved, string strTemplate, int nFlags, int nReserved);

		object CreateMetadataObject(string strType, object reserved);
	}

	/// <summary>
	/// A metadata server reached through an OMI connection, and its repositories.
	/// </summary>
	public interface IMetadataServer
	{
		SASOMI.IOMI OMI { get; set; }

		int Count { get; }

		object Item(int nIndex);

		object DefaultRepository { get; }
	}

	public interface IEntity
	{
	}

	/// <summary>
	/// A stored process: its own property group with its parameters.
	/// </summary>
	public interface Entity : IEntity, PropertyGroup
	{
	}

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

	public interface PropertyType
	{
	}

	public enum ConfigTypes
	{
		String,
		Integer,
		Float,
		Enumerated
	}

	/// <summary>
	/// The constraints on a property's value: a list of values, a string length or a range. A
	/// bound is set when its value is not null.
	/// </summary>
	public interface PropertyConfig
	{
		ConfigTypes Type { get; set; }

		int EnumCount { get; }

		bool EnumOthersAllowed { get; set; }

		string EnumMaxSelections { get; set; }

		string EnumMinSelections { get; set; }

		bool EnumMaxSelSet { get; }

		bool EnumMinSelSet { get; }

		string StringLengthMax { get; set; }

		string StringLengthMin { get; set; }

		bool StringLengthMaxSet { get; }

		bool StringLengthMinSet { get; }

		string MaxValue { get; set; }

		string MinValue { get; set; }

		string Increment { get; set; }

		bool MaxValueSet { get; }

		bool MinValueSet { get; }

		bool IncrementSet { get; }

		bool MaxIsExclusive { get; set; }

		bool MinIsExclusive { get; set; }

		string GetEnumValue(int nIndex);

		string GetEnumLabel(string strValue, object reserved);

		void AddEnumValue(string strValue, string strLabel, object reserved);
	}
}
