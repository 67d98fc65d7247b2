using System;
using System.Data.Common;

namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// An open name of the servers' namespace, split into its parts. The forms are
	/// GARRETRA:\Dataset\server\library\member,
	/// GARRETRA:\{File|Folder|Table}\server[root]&lt;delimiter&gt;short path (for a Table the
	/// last part of the short path is the table's name) and, for an OLAP cube,
	/// GARRETRA:\Cube\ followed by a connection string with the keys Provider, Provider String,
	/// Data Source (the OLAP server), Initial Catalog, Cube, User ID and Password.
	/// </summary>
	public class OpenName : GARRETRA.EG.Utilities.OpenName
	{
		private string m_strType = string.Empty;
		private string m_strLibrary = string.Empty;
		private string m_strDataset = string.Empty;
		private string m_strRoot = string.Empty;
		private string m_strDelimiter = string.Empty;
		private string m_strShortPath = string.Empty;
		private DbConnectionStringBuilder m_CubeParts = new DbConnectionStringBuilder();

		public OpenName(string strOpenName) : base(strOpenName)
		{
			if (GetNamespace(strOpenName) == eNamespace.SDS)
			{
				string strRest = strOpenName.Substring(SERVER_NAMESPACE_PREFIX.Length);
				int nSlash = strRest.IndexOf('\\');
				m_strType = nSlash < 0 ? strRest : strRest.Substring(0, nSlash);
				strRest = nSlash < 0 ? string.Empty : strRest.Substring(nSlash + 1);
				if (string.Compare(m_strType, "Cube", true) == 0)
				{
					m_CubeParts.ConnectionString = strRest;
					m_Server = CubePart("Data Source");
					return;
				}
				int nRoot = strRest.IndexOf('[');
				int nRootEnd = nRoot < 0 ? -1 : strRest.IndexOf(']', nRoot);
				if (nRootEnd < 0)
				{
					string[] parts = (strRest + "\\\\").Split('\\');
					m_Server = parts[0];
					m_strLibrary = parts[1];
					m_strDataset = parts[2];
				}
				else
				{
					m_Server = strRest.Substring(0, nRoot);
					m_strRoot = strRest.Substring(nRoot + 1, nRootEnd - nRoot - 1);
					strRest = strRest.Substring(nRootEnd + 1);
					m_strDelimiter = strRest.Length > 0 ? strRest.Substring(0, 1) : string.Empty;
					m_strShortPath = strRest.Length > 0 ? strRest.Substring(1) : string.Empty;
				}
			}
		}

		/// <summary>
		/// The catalogue class of the kind of object named, such as File or Dataset; null for a
		/// kind the catalogue has no class for.
		/// </summary>
		public Type Type
		{
			get { return typeof(Base).Assembly.GetType(typeof(Base).Namespace + "." + m_strType); }
		}

		/// <summary>
		/// The catalogue object the name names, as the broker makes it; null when the catalogue
		/// holds none.
		/// </summary>
		public object SDSObject
		{
			get { return null == Type ? null : new Broker().CreateObject(Type, m_OpenName); }
		}

		public string LibraryName
		{
			get { return m_strLibrary; }
		}

		public string DatasetName
		{
			get { return m_strDataset; }
		}

		public string FolderRoot
		{
			get { return m_strRoot; }
		}

		public string PathDelimiter
		{
			get { return m_strDelimiter; }
		}

		public string ShortPath
		{
			get { return m_strShortPath; }
		}

		public Folder.eHostType HostType
		{
			get { return Folder.eHostType.Native; }
		}

		/// <summary>
		/// The name of the table a Table open name names; empty for other names.
		/// </summary>
		public string TableName
		{
			get
			{
				if (string.Compare(m_strType, "Table", true) != 0)
				{
					return string.Empty;
				}
				int nLast = m_strDelimiter.Length > 0 ? m_strShortPath.LastIndexOf(m_strDelimiter[0]) : -1;
				return m_strShortPath.Substring(nLast + 1);
			}
		}

		public string ProviderName
		{
			get { return CubePart("Provider"); }
		}

		public string ProviderString
		{
			get { return CubePart("Provider String"); }
		}

		public string CatalogName
		{
			get { return CubePart("Initial Catalog"); }
		}

		public string CubeName
		{
			get { return CubePart("Cube"); }
		}

		public string UserName
		{
			get { return CubePart("User ID"); }
		}

		public string Password
		{
			get { return CubePart("Password"); }
		}

		private string CubePart(string strKey)
		{
			object value;
			return m_CubeParts.TryGetValue(strKey, out value) ? (string)value : string.Empty;
		}
	}
}
