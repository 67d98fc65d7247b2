// Stand-in for the server/library catalogue (SDS.Model): a library of a server, which is a folder
// of member files on this machine.
using System.IO;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// A library: its name, the libref it is assigned under (empty when not assigned) and its folder.
	/// </summary>
	public class Library : Base
	{
		private string m_strLibref;
		private string m_strFolder;

		internal Library(string strName, string strLibref, string strFolder) : base(strName)
		{
			m_strLibref = strLibref;
			m_strFolder = strFolder;
		}

		public bool IsAssigned
		{
			get { return m_strLibref.Length > 0; }
		}

		/// <summary>
		/// The code that assigns the library's folder under its libref (its name when it has none),
		/// without the closing semicolon.
		/// </summary>
		public string LibnameStatement
		{
			get { return string.Format("LIBNAME {0} \"{1}\"", IsAssigned ? m_strLibref : Name, m_strFolder); }
		}

		internal string Libref
		{
			get { return m_strLibref; }
		}

		internal string Folder
		{
			get { return m_strFolder; }
		}

		/// <summary>
		/// The path of a member file, found whatever the case of its name; null when there is none.
		/// </summary>
		internal string FindMemberFile(string strMember)
		{
			if (Directory.Exists(m_strFolder))
			{
				foreach (string strFile in Directory.GetFiles(m_strFolder, "*.csv"))
				{
					if (string.Compare(Path.GetFileNameWithoutExtension(strFile), strMember, true) == 0)
					{
						return strFile;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The libref of a library of the server, named by its library name or its libref.
		/// </summary>
		/// <exception cref="COMException">The server or the assigned library is unknown.</exception>
		public static string LibrefFromName(string strServer, string strLibName)
		{
			Library lib = Server.Find(strServer).FindLibrary(strLibName);
			if (null == lib || !lib.IsAssigned)
			{
				throw new COMException(string.Format("Library {0} is not assigned on server {1}", strLibName, strServer));
			}
			return lib.Libref;
		}

		/// <summary>
		/// The libref of the first of the named libraries that is assigned on the server. When none
		/// is, WORK if bWorkIfNone is set, otherwise an empty string.
		/// </summary>
		public static string FindFirstLibref(string strServer, string[] names, bool bWorkIfNone)
		{
			Server s = Server.Find(strServer);
			foreach (string strName in names)
			{
				Library lib = s.FindLibrary(strName.Trim());
				if (null != lib && lib.IsAssigned)
				{
					return lib.Libref;
				}
			}
			return bWorkIfNone ? "WORK" : string.Empty;
		}
	}
}
