// Stand-in for the metadata server's COM library (GARRETRAMetadata): a repository of the metadata
// server, kept in an XML file on this machine (see README.md "File formats"). Each object is an
// element named after its type, with its attributes (Id, Name, Desc, ...) and one child per
// association that holds a <Ref Id="..."/> for each member. Associating two objects also sets the
// inverse association where the pair is known (a folder's Members and a stored process's Trees,
// ...). Filters of GetObjectsOfType are XPath, applied to each object of the type with its
// associations' members beneath it; names are compared without regard to case.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace GARRETRAMetadata
{
	/// <summary>
	/// A repository file: its objects, made, changed and deleted for real. One instance per file.
	/// </summary>
	public class RepositoryClass : IRepository
	{
		private const string METADATA_VARIABLE = "GARRETRAEG_METADATA";

		/// <summary>
		/// Association pairs: each name is the inverse of the other; a type before a name limits the
		/// pair to associations of objects of that type.
		/// </summary>
		private static readonly string[] INVERSES = {
			"SubTrees=ParentTree", "Tree.Members=Trees", "Group.Members=Groups", "UsingComponents=UsedByComponents",
			"DataPackages=DeployedComponents", "Files=Directories", "OwningType=TypedProperties", "ComputeLocations=ComputeTasks" };

		private static Hashtable s_htOpen = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private string m_strFile;
		private XmlDocument m_Doc = new XmlDocument();
		private Hashtable m_htById = new Hashtable();

		private RepositoryClass(string strFile)
		{
			m_strFile = strFile;
			m_Doc.Load(strFile);
			foreach (XmlElement e in m_Doc.DocumentElement.ChildNodes)
			{
				m_htById[e.GetAttribute("Id")] = e;
			}
		}

		/// <summary>
		/// The repository of the file, read on first use.
		/// </summary>
		public static RepositoryClass Open(string strFile)
		{
			lock (s_htOpen)
			{
				strFile = Path.GetFullPath(strFile);
				if (!s_htOpen.Contains(strFile))
				{
					s_htOpen[strFile] = new RepositoryClass(strFile);
				}
				return (RepositoryClass)s_htOpen[strFile];
			}
		}

		/// <summary>
		/// The repository of the metadata server this machine is configured for: the file that the
		/// environment variable GARRETRAEG_METADATA names, else the first repository of the
		/// catalogue that has one; null when there is none.
		/// </summary>
		public static RepositoryClass OpenDefault()
		{
			string strFile = Environment.GetEnvironmentVariable(METADATA_VARIABLE);
			if (null == strFile || strFile.Length == 0)
			{
				strFile = GARRETRA.EG.SDS.Metadata.Repository.FirstMetadataFile;
			}
			return null == strFile ? null : Open(strFile);
		}

		public string Id
		{
			get { return m_Doc.DocumentElement.GetAttribute("Id"); }
		}

		public string Name
		{
			get { return m_Doc.DocumentElement.GetAttribute("Name"); }
		}

		/// <summary>
		/// An attribute of the repository file's root, such as Machine or Port of its server.
		/// </summary>
		internal string ServerAttribute(string strName)
		{
			return m_Doc.DocumentElement.GetAttribute(strName);
		}

		internal string Folder
		{
			get { return Path.GetDirectoryName(m_strFile); }
		}

		/// <summary>
		/// The objects of the type that the XPath filter (may be empty) keeps, as an
		/// IMetadataCollection.
		/// </summary>
		/// <exception cref="System.Xml.XPath.XPathException">The filter is not XPath.</exception>
		public object GetObjectsOfType(string strType, object reserved, string strXPath, string strTemplate, int nFlags, int nReserved)
		{
			ArrayList found = new ArrayList();
			lock (this)
			{
				XmlDocument view = new XmlDocument();
				XmlElement root = (XmlElement)view.AppendChild(view.CreateElement("objects"));
				Hashtable htObjects = new Hashtable();
				foreach (XmlElement e in m_Doc.DocumentElement.SelectNodes(strType))
				{
					XmlElement v = (XmlElement)root.AppendChild(CopyAttributes(e, view));
					htObjects[v] = e;
					foreach (XmlElement association in e.ChildNodes)
					{
						XmlElement va = (XmlElement)v.AppendChild(view.CreateElement(association.LocalName.ToLowerInvariant()));
						foreach (XmlElement member in Members(association))
						{
							va.AppendChild(CopyAttributes(member, view));
						}
					}
				}
				XmlNodeList selected = (null == strXPath || strXPath.Length == 0) ? root.ChildNodes : root.SelectNodes(LowerNames(strXPath));
				foreach (XmlNode v in selected)
				{
					if (htObjects.Contains(v))
					{
						found.Add(new MetadataObject(this, (XmlElement)htObjects[v]));
					}
				}
			}
			return new MetadataCollection(found);
		}

		/// <exception cref="COMException">The repository has no object of that type and id.</exception>
		public object GetMetadataObject(string strType, string strId, object reserved, string strTemplate, int nFlags, int nReserved)
		{
			XmlElement e = Find(strId);
			if (null == e || e.LocalName != strType)
			{
				throw new COMException(string.Format("The repository {0} has no {1} with the id {2}", Name, strType, strId));
			}
			return new MetadataObject(this, e);
		}

		/// <summary>
		/// A new object with a new id, which the repository holds once it is added to the
		/// repository or associated with an object the repository holds.
		/// </summary>
		public object CreateMetadataObject(string strType, object reserved)
		{
			return new MetadataObject(m_Doc.CreateElement(strType));
		}

		internal XmlElement Find(string strId)
		{
			lock (this)
			{
				XmlElement e = null == strId ? null : (XmlElement)m_htById[strId];
				return (null != e && e.ParentNode == m_Doc.DocumentElement) ? e : null;
			}
		}

		/// <summary>
		/// The objects that the association element refers to and the repository holds.
		/// </summary>
		internal ArrayList Members(XmlElement association)
		{
			ArrayList members = new ArrayList();
			foreach (XmlElement reference in association.ChildNodes)
			{
				XmlElement member = Find(reference.GetAttribute("Id"));
				if (null != member)
				{
					members.Add(member);
				}
			}
			return members;
		}

		/// <summary>
		/// Makes the repository hold the object, and each object it refers to that it doesn't hold
		/// yet, and sets the inverse associations.
		/// </summary>
		internal void Hold(MetadataObject obj)
		{
			lock (this)
			{
				if (obj.IsHeldBy(this))
				{
					return;
				}
				XmlElement e = obj.Element.OwnerDocument == m_Doc ? obj.Element : (XmlElement)m_Doc.ImportNode(obj.Element, true);
				m_Doc.DocumentElement.AppendChild(e);
				m_htById[e.GetAttribute("Id")] = e;
				obj.SetHeld(this, e);
				foreach (XmlElement association in e.ChildNodes)
				{
					foreach (XmlElement reference in association.ChildNodes)
					{
						MetadataObject member = obj.Pending(reference.GetAttribute("Id"));
						if (null != member)
						{
							Hold(member);
						}
						AddInverse(e, association.LocalName, Find(reference.GetAttribute("Id")));
					}
				}
			}
		}

		internal void AddInverse(XmlElement owner, string strAssociation, XmlElement member)
		{
			string strInverse = Inverse(owner.LocalName, strAssociation);
			if (null != member && null != strInverse)
			{
				AddReference(member, strInverse, owner.GetAttribute("Id"));
			}
		}

		internal void RemoveInverse(XmlElement owner, string strAssociation, XmlElement member)
		{
			string strInverse = Inverse(owner.LocalName, strAssociation);
			if (null != member && null != strInverse)
			{
				RemoveReference(member, strInverse, owner.GetAttribute("Id"));
			}
		}

		/// <summary>
		/// Removes the object and every reference to it, and writes the file.
		/// </summary>
		internal void Delete(XmlElement e)
		{
			lock (this)
			{
				string strId = e.GetAttribute("Id");
				foreach (XmlElement reference in m_Doc.DocumentElement.SelectNodes(string.Format("*/*/Ref[@Id = '{0}']", strId)))
				{
					XmlElement association = (XmlElement)reference.ParentNode;
					association.RemoveChild(reference);
					if (!association.HasChildNodes)
					{
						association.ParentNode.RemoveChild(association);
					}
				}
				m_Doc.DocumentElement.RemoveChild(e);
				m_htById.Remove(strId);
				Save();
			}
		}

		internal void Save()
		{
			lock (this)
			{
				m_Doc.Save(m_strFile);
			}
		}

		internal static void AddReference(XmlElement owner, string strAssociation, string strId)
		{
			XmlElement association = owner[strAssociation];
			if (null == association)
			{
				association = (XmlElement)owner.AppendChild(owner.OwnerDocument.CreateElement(strAssociation));
			}
			if (null == association.SelectSingleNode(string.Format("Ref[@Id = '{0}']", strId)))
			{
				XmlElement reference = (XmlElement)association.AppendChild(owner.OwnerDocument.CreateElement("Ref"));
				reference.SetAttribute("Id", strId);
			}
		}

		internal static void RemoveReference(XmlElement owner, string strAssociation, string strId)
		{
			XmlElement association = owner[strAssociation];
			XmlNode reference = null == association ? null : association.SelectSingleNode(string.Format("Ref[@Id = '{0}']", strId));
			if (null != reference)
			{
				association.RemoveChild(reference);
				if (!association.HasChildNodes)
				{
					owner.RemoveChild(association);
				}
			}
		}

		private static string Inverse(string strType, string strAssociation)
		{
			foreach (string strPair in INVERSES)
			{
				string[] names = strPair.Split('=');
				string[] first = names[0].Split('.');
				string strFirst = first[first.Length - 1];
				if (strAssociation == strFirst && (first.Length == 1 || first[0] == strType))
				{
					return names[1];
				}
				if (strAssociation == names[1])
				{
					return strFirst;
				}
			}
			return null;
		}

		private static XmlElement CopyAttributes(XmlElement e, XmlDocument view)
		{
			XmlElement copy = view.CreateElement(e.LocalName.ToLowerInvariant());
			foreach (XmlAttribute a in e.Attributes)
			{
				copy.SetAttribute(a.LocalName.ToLowerInvariant(), a.Value);
			}
			return copy;
		}

		/// <summary>
		/// The filter with its names (all but the quoted values) in lower case, so that OR and AND
		/// are XPath's or and and.
		/// </summary>
		private static string LowerNames(string strXPath)
		{
			StringBuilder sb = new StringBuilder();
			char cQuote = '\0';
			foreach (char c in strXPath)
			{
				cQuote = (cQuote == '\0' && (c == '\'' || c == '"')) ? c : (c == cQuote ? '\0' : cQuote);
				sb.Append(cQuote == '\0' ? char.ToLowerInvariant(c) : c);
			}
			return sb.ToString();
		}
	}
}
