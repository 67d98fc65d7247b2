// Stand-in for the object manager's COM library (GARRETRAObjectManager), which finds the metadata
// server this machine is configured for and starts the servers it defines: the interface of its
// object factory.
namespace GARRETRAObjectManager
{
	/// <summary>
	/// Finds the configured metadata server and starts the servers its repository defines.
	/// </summary>
	public interface IObjectFactory
	{
		/// <summary>
		/// Whether the COMExceptions of failed starts carry their connection attempts as XML.
		/// </summary>
		bool UseXMLInErrorInfo { set; }

		/// <summary>
		/// The metadata server this machine is configured for; null when none is.
		/// </summary>
		ServerDef GetOMRServerDef();

		/// <summary>
		/// Starts the logical server of the repository under the login, and gives its stored-process
		/// server (IStoredProcessServer) or workspace.
		/// </summary>
		object CreateObjectByLogicalNameAndLogins(string strName, bool bSynchronous, SASOMI.IOMI omi,
			string strRepositoryId, string strLogicalServer, object reserved1, object reserved2, LoginDef login);
	}
}
