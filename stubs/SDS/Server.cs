// Stand-in for the server/library catalogue (SDS.Model): a statistics server named in
// stubs/catalogue.xml. Every server is this machine; it keeps the librefs assigned on it.
using System.IO;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// A server and its libraries, those of the catalogue and those assigned since.
	/// </summary>
	public class Server : Base
	{
		/// <summary>
		/// How the program talks to a server.
		/// </summary>
		public enum eProtocol
		{
			ProtocolCOM,
			ProtocolIOM,
			ProtocolTCPIP
		}

		private Collection m_lstLibraries = new Collection();
		private int m_nLastLibref = 0;
		private int m_nLastMember = 0;

		internal Server(string strName) : base(strName)
		{
		}

		/// <summary>
		/// A server of this machine is never a mainframe.
		/// </summary>
		public bool IsMVS
		{
			get { return false; }
		}

		/// <summary>
		/// The machine the server runs on: this one.
		/// </summary>
		public string HostName
		{
			get { return "localhost"; }
		}

		/// <summary>
		/// A server of this machine is reached through COM.
		/// </summary>
		public eProtocol Protocol
		{
			get { return eProtocol.ProtocolCOM; }
		}

		public Collection Libraries(Base.eOrigin origin)
		{
			return m_lstLibraries;
		}

		/// <exception cref="COMException">The catalogue names no such server.</exception>
		internal static Server Find(string strServer)
		{
			Server s = Root.Current.Servers[strServer] as Server;
			if (null == s)
			{
				throw new COMException(string.Format("Server {0} is not in the catalogue", strServer));
			}
			return s;
		}

		/// <summary>
		/// The library with this name or libref, or null.
		/// </summary>
		internal Library FindLibrary(string strName)
		{
			Library found = m_lstLibraries[strName] as Library;
			foreach (Library lib in m_lstLibraries.Items)
			{
				if (null == found && string.Compare(lib.Libref, strName, true) == 0)
				{
					found = lib;
				}
			}
			return found;
		}

		internal void AddLibrary(Library lib)
		{
			lib.SetParent(this);
			m_lstLibraries.Add(lib);
		}

		/// <summary>
		/// Assigns a new libref to a folder and returns it.
		/// </summary>
		internal string AssignLibref(string strFolder)
		{
			string strLibref;
			lock (this)
			{
				strLibref = string.Format("LIB{0:00000}", ++m_nLastLibref);
			}
			AddLibrary(new Library(strLibref, strLibref, strFolder));
			return strLibref;
		}

		internal void DeassignLibref(string strLibref)
		{
			m_lstLibraries.Remove(strLibref);
		}

		/// <summary>
		/// A member name of the library that starts with the prefix and that neither exists nor was
		/// given before, such as QURY0001.
		/// </summary>
		internal string NewMemberName(string strLibrary, string strPrefix)
		{
			Library lib = FindLibrary(strLibrary);
			string strMember;
			do
			{
				lock (this)
				{
					strMember = string.Format("{0}{1:0000}", strPrefix, ++m_nLastMember);
				}
			}
			while (null != lib && null != lib.FindMemberFile(strMember));
			return strMember;
		}
	}
}
