// Stand-in for the server/library catalogue (SDS.Model): the broker that hands out its objects.
using System;
using GARRETRA.EG.SDS.Metadata;

namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// Entry to the catalogue.
	/// </summary>
	public class Broker : IDisposable
	{
		private Root m_Root;

		/// <summary>
		/// A broker over the servers of the repository active for servers, or over every server
		/// of the catalogue when it names no repository.
		/// </summary>
		public Broker()
		{
			Repository rep = MetadataManager.GetActiveRepository(MetadataManager.GetObjectMapEntry(typeof(Server))) as Repository;
			m_Root = null == rep ? Root.Current : Root.Current.ForRepository(rep);
		}

		public Root Root
		{
			get { return m_Root; }
		}

		/// <summary>
		/// The one metadata manager of the program.
		/// </summary>
		public IMetadataManager MetadataManager
		{
			get { return RepositoryManager.Current; }
		}

		/// <summary>
		/// Lets go of the catalogue.
		/// </summary>
		public void Dispose()
		{
			m_Root = null;
		}

		/// <summary>
		/// Tells the views that show the object to show it anew. The catalogue keeps no views.
		/// </summary>
		public void FireRefreshEvent(Base sdsObject)
		{
		}

		/// <summary>
		/// The server of that name, or null when the type is not Server or the name is unknown.
		/// </summary>
		public object CreateObject(Type type, string strName)
		{
			object obj = null;
			if (typeof(Server) == type)
			{
				obj = Root.Servers[strName];
			}
			return obj;
		}
	}
}
