// Stand-in for the object manager's COM library (GARRETRAObjectManager): the object factory. This
// machine is configured for no metadata server, so it finds none and starts no server.
using System.Runtime.InteropServices;

namespace GARRETRAObjectManager
{
	/// <summary>
	/// The object factory of this machine.
	/// </summary>
	public class ObjectFactoryClass : IObjectFactory
	{
		private bool m_bUseXMLInErrorInfo;

		public bool UseXMLInErrorInfo
		{
			get { return m_bUseXMLInErrorInfo; }
			set { m_bUseXMLInErrorInfo = value; }
		}

		public ServerDef GetOMRServerDef()
		{
			return null;
		}

		/// <exception cref="COMException">Always: no metadata server defines the logical server.</exception>
		public object CreateObjectByLogicalNameAndLogins(string strName, bool bSynchronous, SASOMI.IOMI omi,
			string strRepositoryId, string strLogicalServer, object reserved1, object reserved2, LoginDef login)
		{
			throw new COMException(string.Format("No metadata server defines the logical server {0}", strLogicalServer));
		}
	}
}
