// Stand-in for the server/library catalogue (SDS.Model): its root, read from the catalogue file.
// The file is catalogue.xml beside the program's assemblies (the stubs project copies it there with
// its data folders), or the file that the environment variable GARRETRAEG_CATALOGUE names.
using System;
using System.IO;
using System.Xml;

namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// The servers of the catalogue.
	/// </summary>
	public class Root
	{
		private const string CATALOGUE_VARIABLE = "GARRETRAEG_CATALOGUE";
		private static Root s_Current = null;
		private Collection m_lstServers = new Collection();
		private string m_strFirstServer = string.Empty;

		private Root(string strFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(strFile);
			string strFolder = Path.GetDirectoryName(Path.GetFullPath(strFile));
			foreach (XmlElement xServer in doc.DocumentElement.SelectNodes("Server"))
			{
				Server s = new Server(xServer.GetAttribute("Name"));
				foreach (XmlElement xLib in xServer.SelectNodes("Library"))
				{
					s.AddLibrary(new Library(xLib.GetAttribute("Name"), xLib.GetAttribute("Libref"),
						Path.Combine(strFolder, xLib.GetAttribute("Path"))));
				}
				m_lstServers.Add(s);
				if (m_strFirstServer.Length == 0)
				{
					m_strFirstServer = s.Name;
				}
			}
		}

		public Collection Servers
		{
			get { return m_lstServers; }
		}

		/// <summary>
		/// The catalogue, read on first use.
		/// </summary>
		internal static Root Current
		{
			get
			{
				lock (typeof(Root))
				{
					if (null == s_Current)
					{
						string strFile = Environment.GetEnvironmentVariable(CATALOGUE_VARIABLE);
						if (null == strFile || strFile.Length == 0)
						{
							strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.xml");
						}
						s_Current = new Root(strFile);
					}
					return s_Current;
				}
			}
		}

		/// <summary>
		/// The first server of the catalogue.
		/// </summary>
		internal string FirstServer
		{
			get { return m_strFirstServer; }
		}
	}
}
