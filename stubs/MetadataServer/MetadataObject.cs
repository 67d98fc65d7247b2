// Stand-in for the metadata server's COM library (GARRETRAMetadata): an object of a repository
// (RepositoryClass), or a new one that no repository holds yet. An object the repository holds
// is its element in the repository file; UpdateRepository, AddToRepository and
// DeleteFromRepository write the file.
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml;

namespace GARRETRAMetadata
{
	/// <summary>
	/// An object of a metadata repository. It is also a PropertyType, the kind of object a
	/// property's OwningType is.
	/// </summary>
	public class MetadataObject : IMetadataObject, PropertyType
	{
		private RepositoryClass m_Repository = null;
		private XmlElement m_Element;
		private bool m_bHeld = false;
		private Hashtable m_htPending = new Hashtable();

		/// <summary>
		/// A new object of the element's type with a new id.
		/// </summary>
		internal MetadataObject(XmlElement element)
		{
			m_Element = element;
			m_Element.SetAttribute("Id", Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant());
		}

		/// <summary>
		/// The object that the repository holds as the element.
		/// </summary>
		internal MetadataObject(RepositoryClass repository, XmlElement element)
		{
			SetHeld(repository, element);
		}

		internal XmlElement Element
		{
			get { return m_Element; }
		}

		internal RepositoryClass Repository
		{
			get { return m_Repository; }
		}

		internal bool IsHeldBy(RepositoryClass repository)
		{
			return m_bHeld && m_Repository == repository && null != m_Element.ParentNode;
		}

		internal void SetHeld(RepositoryClass repository, XmlElement element)
		{
			m_Repository = repository;
			m_Element = element;
			m_bHeld = true;
		}

		/// <summary>
		/// The member of that id that was associated with this object while no repository held
		/// this object; null for another.
		/// </summary>
		internal MetadataObject Pending(string strId)
		{
			return (MetadataObject)m_htPending[strId];
		}

		public string Id
		{
			get { return m_Element.GetAttribute("Id"); }
		}

		public string Name
		{
			get { return m_Element.GetAttribute("Name"); }
			set { m_Element.SetAttribute("Name", value); }
		}

		public string Description
		{
			get { return m_Element.GetAttribute("Desc"); }
			set { m_Element.SetAttribute("Desc", value); }
		}

		public string Type
		{
			get { return m_Element.LocalName; }
		}

		/// <exception cref="ArgumentException">The object has no such attribute.</exception>
		public string GetAttribute(string strName)
		{
			if (!m_Element.HasAttribute(strName))
			{
				throw new ArgumentException(string.Format("{0} {1} has no attribute {2}", Type, Id, strName));
			}
			return m_Element.GetAttribute(strName);
		}

		public void SetAttribute(string strName, string strValue)
		{
			m_Element.SetAttribute(strName, strValue);
		}

		/// <summary>
		/// The members of the association, in the order they were added.
		/// </summary>
		/// <exception cref="ArgumentException">The association has no members.</exception>
		public object GetAssociation(string strName)
		{
			ArrayList members = new ArrayList();
			XmlElement association = m_Element[strName];
			if (null != association)
			{
				foreach (XmlElement reference in association.ChildNodes)
				{
					MetadataObject member = Pending(reference.GetAttribute("Id"));
					XmlElement e = null == m_Repository ? null : m_Repository.Find(reference.GetAttribute("Id"));
					if (null == member && null != e)
					{
						member = new MetadataObject(m_Repository, e);
					}
					if (null != member)
					{
						members.Add(member);
					}
				}
			}
			if (members.Count == 0)
			{
				throw new ArgumentException(string.Format("{0} {1} has no association {2}", Type, Id, strName));
			}
			return new MetadataCollection(members);
		}

		/// <exception cref="ArgumentException">The association has no member at that index.</exception>
		public object GetAssociationMemberByIndex(string strName, int nIndex)
		{
			IMetadataCollection members = (IMetadataCollection)GetAssociation(strName);
			if (nIndex < 0 || nIndex >= members.Count)
			{
				throw new ArgumentException(string.Format("{0} {1} has no member {2} of {3}", Type, Id, nIndex, strName));
			}
			return members.Item(nIndex);
		}

		/// <exception cref="ArgumentException">The association has no member of that name.</exception>
		public object GetAssociationMemberByName(string strName, string strMember)
		{
			foreach (IMetadataObject member in (IMetadataCollection)GetAssociation(strName))
			{
				if (member.Name == strMember)
				{
					return member;
				}
			}
			throw new ArgumentException(string.Format("{0} {1} has no member {2} in {3}", Type, Id, strMember, strName));
		}

		/// <summary>
		/// Adds the member (once); when the repository holds this object, it holds the member too
		/// and the inverse association is set.
		/// </summary>
		public void AddAssociation(string strName, IMetadataObject member, bool bUnique)
		{
			MetadataObject obj = (MetadataObject)member;
			RepositoryClass.AddReference(m_Element, strName, obj.Id);
			if (m_bHeld)
			{
				m_Repository.Hold(obj);
				m_Repository.AddInverse(m_Element, strName, obj.Element);
			}
			else
			{
				m_htPending[obj.Id] = obj;
			}
		}

		public void RemoveAllAssociationMembers(string strName)
		{
			XmlElement association = m_Element[strName];
			if (null != association)
			{
				foreach (XmlElement reference in association.ChildNodes)
				{
					if (m_bHeld)
					{
						m_Repository.RemoveInverse(m_Element, strName, m_Repository.Find(reference.GetAttribute("Id")));
					}
				}
				m_Element.RemoveChild(association);
			}
		}

		/// <summary>
		/// Takes the member out of the association.
		/// </summary>
		public void RemoveAssociationMember(string strName, IMetadataObject member)
		{
			RepositoryClass.RemoveReference(m_Element, strName, member.Id);
			if (m_bHeld)
			{
				m_Repository.RemoveInverse(m_Element, strName, m_Repository.Find(member.Id));
			}
		}

		public void DeleteFromRepository()
		{
			if (m_bHeld && null != m_Element.ParentNode)
			{
				m_Repository.Delete(m_Element);
			}
		}

		public virtual void UpdateRepository()
		{
			if (m_bHeld)
			{
				m_Repository.Save();
			}
		}

		/// <summary>
		/// Everything is read when asked for, so there is nothing to read again; an object that the
		/// repository no longer holds is refused.
		/// </summary>
		/// <exception cref="COMException">The object was deleted from the repository (Source SASOMI.OMI).</exception>
		public void Requery(string strTemplate, int nFlags, int nReserved)
		{
			if (m_bHeld && null == m_Element.ParentNode)
			{
				COMException e = new COMException(string.Format("The repository no longer holds {0} {1}", Type, Id));
				e.Source = "SASOMI.OMI";
				throw e;
			}
		}

		public void QueryAssociation(string strName, string strTemplate, int nFlags, int nReserved)
		{
			Requery(strTemplate, nFlags, nReserved);
		}

		/// <summary>
		/// Adds the object to the repository and gives the object stored there.
		/// </summary>
		public virtual object AddToRepository(IRepository repository)
		{
			RepositoryClass rep = (RepositoryClass)repository;
			rep.Hold(this);
			rep.Save();
			return new MetadataObject(rep, m_Element);
		}

		public void TraceDump(int nLevel)
		{
			Trace.WriteLine(m_Element.OuterXml);
		}
	}
}
