// Stand-in for the metadata server's COM library (GARRETRAMetadata): the metadata server. No metadata
// server is reachable from this machine, so it has no repositories, and the objects that stand for
// server objects refuse with the COMException it makes.
using System.Runtime.InteropServices;

namespace GARRETRAMetadata
{
	/// <summary>
	/// The metadata server of an OMI connection.
	/// </summary>
	public class MetadataServerClass : IMetadataServer
	{
		private SASOMI.IOMI m_OMI;

		public SASOMI.IOMI OMI
		{
			get { return m_OMI; }
			set { m_OMI = value; }
		}

		public int Count
		{
			get { return 0; }
		}

		/// <exception cref="COMException">Always: there is no repository.</exception>
		public object Item(int nIndex)
		{
			throw NotConnected();
		}

		/// <exception cref="COMException">Always: there is no repository.</exception>
		public object DefaultRepository
		{
			get { throw NotConnected(); }
		}

		internal static COMException NotConnected()
		{
			return new COMException("No metadata server is reachable from this machine");
		}
	}
}
