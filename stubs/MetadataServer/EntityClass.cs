// Stand-in for the metadata server's COM library (GARRETRAMetadata): a stored process of a
// repository (a ClassifierMap) seen as its property group. Its parameters are held as the
// repository holds them: the stored process's first Properties member has a PrimaryPropertyGroup
// (a PropertyGroup), whose PropertySets (PropertySet) hold the group's properties as
// SetProperties and whose SubpropertyGroups are its subgroups, the same way down. A property's
// constraints are the StoredText of its StoredConfiguration (a TextStore). Properties and groups
// added are written when the stored process is added to the repository or updated.
using System;
using System.Collections;
using System.Xml;

namespace GARRETRAMetadata
{
	/// <summary>
	/// A stored process: a metadata object that is its own property group.
	/// </summary>
	public class EntityClass : MetadataObject, Entity
	{
		private ArrayList m_lstNewProperties = new ArrayList();
		private ArrayList m_lstNewGroups = new ArrayList();

		/// <summary>
		/// A new stored process, which no repository holds yet.
		/// </summary>
		public EntityClass() : base(new XmlDocument().CreateElement("ClassifierMap"))
		{
			Element.SetAttribute("TransformRole", "StoredProcess");
		}

		/// <summary>
		/// Makes this the stored process that the metadata object is.
		/// </summary>
		public void LoadFromMetadata(MetadataObject metadataObject)
		{
			SetHeld(metadataObject.Repository, metadataObject.Element);
			m_lstNewProperties.Clear();
			m_lstNewGroups.Clear();
		}

		/// <summary>
		/// The names of the associations that have members (a string[]).
		/// </summary>
		public object AssociationNames
		{
			get
			{
				ArrayList names = new ArrayList();
				foreach (XmlElement association in Element.ChildNodes)
				{
					names.Add(association.LocalName);
				}
				return names.ToArray(typeof(string));
			}
		}

		public object GetMetadataObject()
		{
			return new MetadataObject(Repository, Element);
		}

		public string Label
		{
			get { return Element.GetAttribute("Label"); }
			set { Element.SetAttribute("Label", value); }
		}

		public bool Expert
		{
			get { return Element.GetAttribute("IsExpert") == "1"; }
			set { Element.SetAttribute("IsExpert", value ? "1" : "0"); }
		}

		public bool Visible
		{
			get { return Element.GetAttribute("IsVisible") != "0"; }
			set { Element.SetAttribute("IsVisible", value ? "1" : "0"); }
		}

		public bool Modifiable
		{
			get { return Element.GetAttribute("IsModifiable") != "0"; }
			set { Element.SetAttribute("IsModifiable", value ? "1" : "0"); }
		}

		/// <summary>
		/// The properties of the stored process's own group (a PropertyCollection of PropertyClass).
		/// </summary>
		public object GetProperties(int nFlags)
		{
			MetadataObject group = PrimaryGroup(false);
			ArrayList properties = null == group ? new ArrayList() : ReadProperties(group);
			properties.AddRange(m_lstNewProperties);
			return new PropertyCollection(properties);
		}

		public void AddProperty(Property property)
		{
			m_lstNewProperties.Add(property);
		}

		public void AddPropertyGroup(PropertyGroup group)
		{
			m_lstNewGroups.Add(group);
		}

		/// <summary>
		/// Enumerates the subgroups (PropertyGroupClass).
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			MetadataObject group = PrimaryGroup(false);
			ArrayList groups = null == group ? new ArrayList() : ReadGroups(group);
			groups.AddRange(m_lstNewGroups);
			return groups.GetEnumerator();
		}

		public override object AddToRepository(IRepository repository)
		{
			((RepositoryClass)repository).Hold(this);
			WriteNew();
			return base.AddToRepository(repository);
		}

		public override void UpdateRepository()
		{
			if (null != Repository)
			{
				WriteNew();
			}
			base.UpdateRepository();
		}

		/// <summary>
		/// Writes the properties and groups added since the stored process was read.
		/// </summary>
		private void WriteNew()
		{
			if (m_lstNewProperties.Count + m_lstNewGroups.Count > 0)
			{
				MetadataObject group = PrimaryGroup(true);
				foreach (PropertyClass property in m_lstNewProperties)
				{
					WriteProperty(group, property);
				}
				foreach (PropertyGroupClass subgroup in m_lstNewGroups)
				{
					WriteGroup(group, subgroup);
				}
				m_lstNewProperties.Clear();
				m_lstNewGroups.Clear();
			}
		}

		/// <summary>
		/// The stored process's own property group; null, unless made, when it has none.
		/// </summary>
		private MetadataObject PrimaryGroup(bool bMake)
		{
			try
			{
				IMetadataObject owner = (IMetadataObject)GetAssociationMemberByIndex("Properties", 0);
				return (MetadataObject)owner.GetAssociationMemberByIndex("PrimaryPropertyGroup", 0);
			}
			catch (ArgumentException)
			{
				if (!bMake)
				{
					return null;
				}
			}
			MetadataObject property = New("Property");
			property.Name = "Parameters";
			AddAssociation("Properties", property, false);
			MetadataObject group = New("PropertyGroup");
			group.Name = Label;
			property.AddAssociation("PrimaryPropertyGroup", group, false);
			return group;
		}

		private MetadataObject New(string strType)
		{
			return (MetadataObject)Repository.CreateMetadataObject(strType, null);
		}

		private void WriteProperty(MetadataObject group, PropertyClass property)
		{
			MetadataObject set;
			try
			{
				set = (MetadataObject)group.GetAssociationMemberByIndex("PropertySets", 0);
			}
			catch (ArgumentException)
			{
				set = New("PropertySet");
				group.AddAssociation("PropertySets", set, false);
			}
			MetadataObject stored = New("Property");
			set.AddAssociation("SetProperties", stored, false);
			property.Write(stored);
		}

		private void WriteGroup(MetadataObject parent, PropertyGroupClass group)
		{
			MetadataObject stored = New("PropertyGroup");
			stored.Name = group.Name;
			stored.Description = group.Description;
			stored.SetAttribute("IsVisible", group.Visible ? "1" : "0");
			stored.SetAttribute("IsExpert", group.Expert ? "1" : "0");
			parent.AddAssociation("SubpropertyGroups", stored, false);
			foreach (PropertyClass property in (PropertyCollection)group.GetProperties(0))
			{
				WriteProperty(stored, property);
			}
			foreach (PropertyGroupClass subgroup in group)
			{
				WriteGroup(stored, subgroup);
			}
		}

		private static ArrayList ReadProperties(MetadataObject group)
		{
			ArrayList properties = new ArrayList();
			foreach (IMetadataObject set in Members(group, "PropertySets"))
			{
				foreach (MetadataObject property in Members(set, "SetProperties"))
				{
					properties.Add(PropertyClass.Read(property));
				}
			}
			return properties;
		}

		private static ArrayList ReadGroups(MetadataObject group)
		{
			ArrayList groups = new ArrayList();
			foreach (MetadataObject stored in Members(group, "SubpropertyGroups"))
			{
				PropertyGroupClass subgroup = new PropertyGroupClass(stored.Id);
				subgroup.Name = stored.Name;
				subgroup.Description = stored.Description;
				subgroup.Visible = stored.Element.GetAttribute("IsVisible") != "0";
				subgroup.Expert = stored.Element.GetAttribute("IsExpert") == "1";
				foreach (PropertyClass property in ReadProperties(stored))
				{
					subgroup.AddProperty(property);
				}
				foreach (PropertyGroupClass child in ReadGroups(stored))
				{
					subgroup.AddPropertyGroup(child);
				}
				groups.Add(subgroup);
			}
			return groups;
		}

		/// <summary>
		/// The members of the association, none when it has none.
		/// </summary>
		private static IEnumerable Members(IMetadataObject owner, string strAssociation)
		{
			try
			{
				return (IEnumerable)owner.GetAssociation(strAssociation);
			}
			catch (ArgumentException)
			{
				return new object[0];
			}
		}
	}
}
