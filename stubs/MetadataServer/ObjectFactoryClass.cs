// Stand-in for the object manager's COM library (GARRETRAObjectManager): the object factory. The
// metadata server it is configured for is the default repository file (RepositoryClass.OpenDefault),
// whose root names the server's Machine, Port, Protocol and ClassIdentifier. It starts a logical
// server of a repository: a stored-process server or a workspace server (by the logical server's
// ClassIdentifier) on the machine of its server component, whose FileSystem attribute names the
// folder (relative to the repository file) that stands for the server's file system. A logical
// server with Logins (Login objects with a UserID and a Password) starts only under one of them.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using GARRETRA.EG;
using GARRETRAMetadata;

namespace GARRETRAObjectManager
{
	/// <summary>
	/// The object factory of this machine.
	/// </summary>
	public class ObjectFactoryClass : IObjectFactory
	{
		private const string STORED_PROCESS_SERVER = "15931E31-667F-11D5-8804-00C04F35AC8C";
		private const int LOGICAL_SERVER_NOT_FOUND = -2147213311;
		private const int LOGIN_FAILED = -2147023570;
		private bool m_bUseXMLInErrorInfo;

		public bool UseXMLInErrorInfo
		{
			get { return m_bUseXMLInErrorInfo; }
			set { m_bUseXMLInErrorInfo = value; }
		}

		public ServerDef GetOMRServerDef()
		{
			RepositoryClass rep = RepositoryClass.OpenDefault();
			if (null == rep)
			{
				return null;
			}
			ServerDef def = new ServerDef();
			def.MachineDNSName = rep.ServerAttribute("Machine");
			def.Port = int.Parse(rep.ServerAttribute("Port"));
			def.Protocol = rep.ServerAttribute("Protocol");
			def.ClassIdentifier = rep.ServerAttribute("ClassIdentifier");
			return def;
		}

		/// <exception cref="COMException">The repository has no such logical server (error code
		/// -2147213311), or the login doesn't fit it (-2147023570, with the connection attempt as
		/// XML when UseXMLInErrorInfo is set).</exception>
		public object CreateObjectByLogicalNameAndLogins(string strName, bool bSynchronous, SASOMI.IOMI omi,
			string strRepositoryId, string strLogicalServer, object reserved1, object reserved2, LoginDef login)
		{
			RepositoryClass rep = null == omi ? RepositoryClass.OpenDefault() : ((SASOMI.OMIClass)omi).Repository;
			IMetadataObject server = null;
			foreach (IMetadataObject candidate in (IMetadataCollection)rep.GetObjectsOfType("LogicalServer", null, string.Empty, string.Empty, 0, 0))
			{
				server = (null == server && candidate.Name == strLogicalServer) ? candidate : server;
			}
			if (null == server || rep.Id != strRepositoryId)
			{
				throw new COMException(string.Format("Logical server {0} not found", strLogicalServer), LOGICAL_SERVER_NOT_FOUND);
			}
			IMetadataObject component = (IMetadataObject)server.GetAssociationMemberByIndex("UsingComponents", 0);
			string strMachine = ((IMetadataObject)component.GetAssociationMemberByIndex("AssociatedMachine", 0)).Name;
			CheckLogin(server, login, strMachine);
			string strFiles = null;
			try
			{
				strFiles = Path.Combine(rep.Folder, component.GetAttribute("FileSystem"));
			}
			catch (ArgumentException)
			{
			}
			IWorkspace workspace = new Workspace(strMachine, null == strFiles ? null : new FileService(strFiles));
			return server.GetAttribute("ClassIdentifier") == STORED_PROCESS_SERVER
				? (object)new GARRETRAStoredProcess.StoredProcessServer(workspace) : workspace;
		}

		private void CheckLogin(IMetadataObject server, LoginDef login, string strMachine)
		{
			IMetadataCollection logins;
			try
			{
				logins = (IMetadataCollection)server.GetAssociation("Logins");
			}
			catch (ArgumentException)
			{
				return;
			}
			foreach (IMetadataObject accepted in logins)
			{
				if (null != login && string.Compare(accepted.GetAttribute("UserID"), login.LoginName, true) == 0
					&& accepted.GetAttribute("Password") == login.Password)
				{
					return;
				}
			}
			string strUser = null == login ? string.Empty : login.LoginName;
			string strMessage = string.Format("Login of {0} to {1} failed", strUser, server.Name);
			if (m_bUseXMLInErrorInfo)
			{
				strMessage = string.Format("<connectionAttempts><connectionAttempt><status>0x8007052e</status><saslogin>{0}</saslogin>"
					+ "<sasdomain/><sasserver>{1}</sasserver><sasmachinednsname>{2}</sasmachinednsname><description>{3}</description>"
					+ "</connectionAttempt></connectionAttempts>", SecurityElement.Escape(strUser), SecurityElement.Escape(server.Name),
					SecurityElement.Escape(strMachine), SecurityElement.Escape(strMessage));
			}
			throw new COMException(strMessage, LOGIN_FAILED);
		}
	}
}
