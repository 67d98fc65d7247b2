// Stand-in for the metadata server's COM library (GARRETRAMetadata): the metadata server. Reached
// through an OMI connection (OMIClass) it has the repository of that connection; without one it is
// the metadata server this machine is configured for (RepositoryClass.OpenDefault).
using System.Runtime.InteropServices;

namespace GARRETRAMetadata
{
	/// <summary>
	/// The metadata server of an OMI connection, and its repository.
	/// </summary>
	public class MetadataServerClass : IMetadataServer
	{
		private SASOMI.IOMI m_OMI;

		public SASOMI.IOMI OMI
		{
			get { return m_OMI; }
			set { m_OMI = value; }
		}

		private RepositoryClass Repository
		{
			get { return null == m_OMI ? RepositoryClass.OpenDefault() : ((SASOMI.OMIClass)m_OMI).Repository; }
		}

		/// <summary>
		/// The number of repositories: one, or none when no metadata server is configured.
		/// </summary>
		public int Count
		{
			get { return null == Repository ? 0 : 1; }
		}

		/// <exception cref="COMException">There is no such repository.</exception>
		public object Item(int nIndex)
		{
			if (nIndex != 0)
			{
				throw NotConnected();
			}
			return DefaultRepository;
		}

		/// <exception cref="COMException">No metadata server is configured.</exception>
		public object DefaultRepository
		{
			get
			{
				if (null == Repository)
				{
					throw NotConnected();
				}
				return Repository;
			}
		}

		internal static COMException NotConnected()
		{
			return new COMException("No metadata server is configured on this machine");
		}
	}
}
