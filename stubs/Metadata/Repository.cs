// Stand-in for the metadata server's repositories (SDS.Metadata): a repository of
// stubs/catalogue.xml. It lists servers of the catalogue; one with a User requires a login, which
// it asks of the LoginHandler that the program plugs in, and it accepts only that user and
// Password. One with a Metadata file is held by the metadata server of that repository file
// (GARRETRAMetadata.RepositoryClass); its Connection is the OMI connection to it.
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.SDS.Metadata
{
	/// <summary>
	/// A repository: its name, its type, the servers it defines and the login it requires.
	/// </summary>
	public class Repository : IRepository
	{
		public enum eType
		{
			Local,
			Remote
		}

		private static RepositoryLoginHandler s_LoginHandler = null;
		private string m_strName;
		private eType m_Type;
		private string m_strUser;
		private string m_strPassword;
		private string[] m_ServerNames;
		private bool m_bConnected = false;
		private string m_strMetadataFile;

		internal Repository(string strName, eType type, string strUser, string strPassword, string[] serverNames, string strMetadataFile)
		{
			m_strMetadataFile = strMetadataFile;
			m_strName = strName;
			m_Type = type;
			m_strUser = strUser;
			m_strPassword = strPassword;
			m_ServerNames = serverNames;
		}

		/// <summary>
		/// Answers the logins that repositories ask for.
		/// </summary>
		public static RepositoryLoginHandler LoginHandler
		{
			set { s_LoginHandler = value; }
		}

		public string Name
		{
			get { return m_strName; }
		}

		public eType Type
		{
			get { return m_Type; }
		}

		/// <summary>
		/// The OMI connection to the metadata server that holds the repository.
		/// </summary>
		/// <exception cref="NotSupportedException">No metadata server holds the repository.</exception>
		public object Connection
		{
			get
			{
				if (null == MetadataFile)
				{
					throw new NotSupportedException(string.Format("Repository {0} has no metadata server connection", m_strName));
				}
				return new SASOMI.OMIClass(MetadataFile);
			}
		}

		/// <summary>
		/// The repository's id on its metadata server; the name, which identifies it in the
		/// catalogue, when no metadata server holds it.
		/// </summary>
		public string Parm
		{
			get { return null == MetadataFile ? m_strName : GARRETRAMetadata.RepositoryClass.Open(MetadataFile).Id; }
		}

		/// <summary>
		/// The repository file of the metadata server that holds the repository (the file that
		/// GARRETRAEG_METADATA names instead, when it names one); null for none.
		/// </summary>
		internal string MetadataFile
		{
			get
			{
				string strFile = Environment.GetEnvironmentVariable("GARRETRAEG_METADATA");
				return (null == m_strMetadataFile || null == strFile || strFile.Length == 0) ? m_strMetadataFile : strFile;
			}
		}

		/// <summary>
		/// The repository file of the first repository of the catalogue that has one; null for none.
		/// </summary>
		public static string FirstMetadataFile
		{
			get
			{
				foreach (Repository rep in GARRETRA.EG.SDS.Model.Root.Current.Repositories)
				{
					if (null != rep.MetadataFile)
					{
						return rep.MetadataFile;
					}
				}
				return null;
			}
		}

		internal string[] ServerNames
		{
			get { return m_ServerNames; }
		}

		/// <summary>
		/// Logs in, once, to a repository that requires it: asks the LoginHandler again after a
		/// user or password that doesn't fit.
		/// </summary>
		/// <exception cref="COMException">The login was cancelled, or nothing answers it.</exception>
		internal void Connect()
		{
			lock (this)
			{
				while (!m_bConnected && m_strUser.Length > 0)
				{
					string strUser = string.Empty;
					string strPassword = string.Empty;
					if (null == s_LoginHandler || !s_LoginHandler(m_strName, ref strUser, ref strPassword))
					{
						throw new COMException(string.Format("Login to repository {0} cancelled", m_strName));
					}
					m_bConnected = string.Compare(strUser, m_strUser, true) == 0 && strPassword == m_strPassword;
				}
			}
		}
	}
}
