// Stand-in for the metadata server's repositories (SDS.Metadata): a repository of
// stubs/catalogue.xml. It lists servers of the catalogue; one with a User requires a login, which
// it asks of the LoginHandler that the program plugs in, and it accepts only that user and
// Password.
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

		internal Repository(string strName, eType type, string strUser, string strPassword, string[] serverNames)
		{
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
		/// The repositories of the catalogue are not held by a metadata server.
		/// </summary>
		/// <exception cref="NotSupportedException">Always.</exception>
		public object Connection
		{
			get { throw new NotSupportedException(string.Format("Repository {0} has no metadata server connection", m_strName)); }
		}

		/// <summary>
		/// The repository's name, which identifies it in the catalogue.
		/// </summary>
		public string Parm
		{
			get { return m_strName; }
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
