// Stand-in for the metadata server's OMI connection library (SASOMI): a connection to the metadata
// server that holds a repository file (GARRETRAMetadata.RepositoryClass).
namespace SASOMI
{
	/// <summary>
	/// A connection to the metadata server of a repository file.
	/// </summary>
	public class OMIClass : IOMI
	{
		private GARRETRAMetadata.RepositoryClass m_Repository;

		public OMIClass(string strFile)
		{
			m_Repository = GARRETRAMetadata.RepositoryClass.Open(strFile);
		}

		public GARRETRAMetadata.RepositoryClass Repository
		{
			get { return m_Repository; }
		}
	}
}
