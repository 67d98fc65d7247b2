// Stand-in for the server/library catalogue (SDS.Model): its root, read from the catalogue file.
// The file is catalogue.xml beside the program's assemblies (the stubs project copies it there with
// its data folders), or the file that the environment variable GARRETRAEG_CATALOGUE names. It also
// names the metadata repositories (SDS.Metadata.Repository), each with the servers it defines and
// the repository file of the metadata server that holds it, if one does.
using System;
using System.Collections;
using System.IO;
using System.Xml;
using GARRETRA.EG.SDS.Metadata;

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
		private ArrayList m_lstRepositories = new ArrayList();

		private Root()
		{
		}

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
			foreach (XmlElement xRep in doc.DocumentElement.SelectNodes("Repository"))
			{
				ArrayList serverNames = new ArrayList();
				foreach (XmlElement xServer in xRep.SelectNodes("Server"))
				{
					serverNames.Add(xServer.GetAttribute("Name"));
				}
				m_lstRepositories.Add(new Repository(xRep.GetAttribute("Name"),
					(Repository.eType)Enum.Parse(typeof(Repository.eType), xRep.GetAttribute("Type")),
					xRep.GetAttribute("User"), xRep.GetAttribute("Password"),
					(string[])serverNames.ToArray(typeof(string)),
					xRep.HasAttribute("Metadata") ? Path.Combine(strFolder, xRep.GetAttribute("Metadata")) : null));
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

		internal ArrayList Repositories
		{
			get { return m_lstRepositories; }
		}

		/// <summary>
		/// The servers of the catalogue that a repository defines.
		/// </summary>
		internal Root ForRepository(Repository rep)
		{
			Root root = new Root();
			foreach (string strName in rep.ServerNames)
			{
				Base s = m_lstServers[strName];
				if (null != s)
				{
					root.m_lstServers.Add(s);
				}
			}
			return root;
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
