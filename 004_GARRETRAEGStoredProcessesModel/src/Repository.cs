/*
 * Connects to a metadata server, caches the metadata it needs for stored processes, and writes
 * directory metadata back to it. connectToOMS tries one or two connection routes in order. Each
 * successful route sets CurrentMetadataServer and RepositoryMetadataObject, and setting the
 * repository fills the execution server and DAV server tables. The folder tree and its
 * case-insensitive path lookup table are built on first use, or rebuilt on refresh;
 * GetIDFromFullPath and GetStoredProcesses read folder metadata through that table. ValidateServer
 * opens server objects and retries with stored or entered credentials, using login details parsed
 * from the COM error message. Nearly every member needs a connected repository, so connectToOMS
 * has to run first.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Resources;
using System.Diagnostics;
using System.Xml;
using System.Collections;

using System.Windows.Forms;
using GARRETRAObjectManager;

using GARRETRA.EG.Utilities;
using GARRETRA.EG.SDS.Metadata;
using GARRETRA.EG.AddIns;

using Credentials = GARRETRA.EG.DataAccess.Credentials;
using SDS = GARRETRA.EG.SDS.Model;

namespace GARRETRA.EG.StoredProcesses.Model
{
    /// <summary>
    /// Class used to communicate with GARRETRA Object Management System 
    /// to access stored processes.
    /// </summary>
    public class Repository
    {
        /// <summary>
        /// Separator between path segments in the tree lookup keys, such as "//Repo/Sales/Report";
        /// GetDelimiter returns it as a one-character string.
        /// </summary>
        public const char   c_delimiterChar     = '/';
        public const string c_delimiterString   = "/";
        /// <summary>
        /// Prefix of every lookup path: the repository node's key is this string followed by the
        /// repository name, for example "//Repo".
        /// </summary>
        public const string c_rootString        = "//";

        /// <summary>
        /// Null until the RM property first runs; it is then built once and reused.
        /// </summary>
        private ResourceManager m_rm;
        /// <summary>
        /// Hidden root built by getMetadataTrees. Its single child is the repository node. The lazy
        /// getters take null here to mean the tree has not been built yet.
        /// </summary>
        private TreeNode m_metadataRootNode;
        /// <summary>
        /// Maps full paths to NodeWrapper objects. It is created with case-insensitive hashing and
        /// comparison, and is replaced as a whole on each rebuild.
        /// </summary>
        private Hashtable m_treeNodesHashtable;
        /// <summary>
        /// Maps each logical server's metadata Id to a ServerWrapper; it is refilled whenever a new
        /// repository object is set.
        /// </summary>
        private Hashtable m_executionServerTable;
        /// <summary>
        /// Maps each DAV server component's metadata Id to a ServerWrapper; it is refilled together
        /// with the execution server table.
        /// </summary>
        private Hashtable m_davServerTable;

        private GARRETRAMetadata.IRepository         m_repositoryMetadataObject;
        private GARRETRAMetadata.IMetadataServer     m_currentMetadataServer;
        /// <summary>
        /// Only connectToOmsUsingMetadataDLL sets this; the SDS route leaves any earlier value in
        /// place.
        /// </summary>
        private ServerDef                       m_currentMetadataServerDef;

        /// <summary>
        /// Read only by ValidateServer: when true and no credentials are stored for the server, it
        /// throws ApplicationUserCancelException instead of letting the credential manager ask.
        /// </summary>
        private bool                            m_suppressCredentialsPrompting;

        private Hashtable                       m_credentials;

        /// <summary>
        /// Resource lookup for the "Translate" base name in this class's assembly, created on first
        /// access.
        /// </summary>
        private ResourceManager RM
        {
            get
            {
                if (m_rm == null)
                {
                    m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", GetType().Assembly);
                }

                return m_rm;
            }
        }
        /// <summary>
        /// Returns the localized text for a key; every message and caption shown to the user in
        /// this class goes through it.
        /// </summary>
        private string r(string key)
        {
            return RM.GetString(key);
        }

        /// <summary>
        /// Gets/Sets the current server metadata root object.
        /// </summary>
        /// <remarks>
        /// When this object is set, the execution and DAV server tables are initialized.
        /// </remarks>
        public GARRETRAMetadata.IRepository RepositoryMetadataObject
        {
            get { return m_repositoryMetadataObject; }
            // Setting a new non-null repository object runs two metadata queries right away, so
            // this setter can fail on server errors.
            set
            {
                // The tables are reloaded only when the object actually changes. Assigning the
                // same repository again leaves them as they are, and so does clearing it.
                if (m_repositoryMetadataObject != value && value != null)
                {
                    // The field is assigned before the loaders run, because both of them query
                    // through RepositoryMetadataObject.
                    m_repositoryMetadataObject = value;
                    this.getExecutionServers();
                    this.getDAVServers();
                }
                else
                {
                    // Reached for null or for the same object. Both server tables keep whatever
                    // they held before.
                    m_repositoryMetadataObject = value;
                }
            }
        }

        /// <summary>
        /// Sets a flag that suppresses the interactive prompting for user
        /// credentials.  Throws exceptions when credentials are required.
        /// </summary>
        public bool SuppressCredentialsPrompting
        {
            get { return this.m_suppressCredentialsPrompting; }
            set { this.m_suppressCredentialsPrompting = value; }
        }

        /// <summary>
        /// Gets/Sets the current metadata server object.
        /// </summary>
        public GARRETRAMetadata.IMetadataServer CurrentMetadataServer
        {
            get{return m_currentMetadataServer;}
            set{m_currentMetadataServer = value;}
        }

        /// <summary>
        /// Gets the current repository delimiter value.
        /// </summary>
        public string GetDelimiter
        {
            // Always "/", built from c_delimiterChar.
            get { return c_delimiterChar.ToString(); }
        }

        /// <summary>
        /// Gets/Sets the current metadata server definition.
        /// </summary>
        public ServerDef CurrentMetadataServerDef
        {
            get { return m_currentMetadataServerDef; }
            set { m_currentMetadataServerDef = value; }
        }

        public Hashtable Credentials
        {
            get { return m_credentials; }
            set { m_credentials = value; }
        }

        /// <summary>
        /// Gets the treeviewnode of the root of the repository tree.
        /// </summary>
        public TreeNode MetadataTree
        {
            get
            {
                // getMetadataTrees(false) builds the tree only when the root is still null; it
                // needs RepositoryMetadataObject to be set.
                if(m_metadataRootNode == null)
                {
                    this.getMetadataTrees(false);
                }
                return m_metadataRootNode;
            }
        }

        /// <summary>
        /// Gets the lookup table of tree nodes directly from the GARRETRA Metadata tree.
        /// These nodes are _not_ the same as the display tree in the UI.
        /// </summary>
        /// <remarks>
        /// Use this treenoded lookup table extract the children of tree nodes.
        /// </remarks>
        public Hashtable TreeNodesLookupTable
        {
            get
            {
                // getMetadataTrees creates the root node and this table together, so a null here
                // triggers the same full build as MetadataTree does.
                if (this.m_treeNodesHashtable == null)
                {
                    this.getMetadataTrees(false);
                }
                return this.m_treeNodesHashtable;
            }
        }

        /// <summary>
        ///     Gets the lookup table of execution servers on the current repository.
        /// </summary>
        public Hashtable ExecutionServerLookupTable
        {
            get
            {
                // Normally already filled by the RepositoryMetadataObject setter; this covers
                // access before a repository change.
                if (this.m_executionServerTable == null)
                {
                    this.getExecutionServers();
                }
                return this.m_executionServerTable;
            }
        }

        /// <summary>
        ///     Gets the lookup table of DAV servers on the current repository.
        /// </summary>
        public Hashtable DAVServerLookupTable
        {
            get
            {
                // Same lazy fill as the execution table, using getDAVServers.
                if (this.m_davServerTable == null)
                {
                    this.getDAVServers();
                }
                return this.m_davServerTable;
            }
        }

        private AppNotification m_notification;
        public AppNotification Notification
        {
            get { return this.m_notification; }
        }
    
        /// <summary>
        /// The GARRETRA Object Manager object
        /// </summary>
        private IObjectFactory      m_objectFactory;
        public IObjectFactory GARRETRAObjectFactory 
        {
            get 
            {
                // Created on first use. UseXMLInErrorInfo is set to true, and ValidateServer sets
                // it again before each call.
                if(m_objectFactory == null)
                {
                    m_objectFactory = new ObjectFactoryClass();
                    m_objectFactory.UseXMLInErrorInfo = true;
                }
                return m_objectFactory;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Repository()
        {
            // The notification object lives as long as the repository; connectToOMS uses it to
            // show progress and error dialogs.
            this.m_notification = new AppNotification();
            this.m_suppressCredentialsPrompting = false;
        }

        /// <summary>
        /// Defaults to the SDS route alone, with no fallback, and does not reconnect when already
        /// connected.
        /// </summary>
        public void connectToOMS()
        {
            connectToOMS(EConnectToOmsUsing.SDS);
        }

        public void connectToOMS(EConnectToOmsUsing eConnectWith)
        {
            // Does not force a reconnect, so an existing connection is kept.
            connectToOMS(eConnectWith, false);
        }

        /// <summary>
        /// Establishes the connection to a specific repository.
        /// </summary>
        public void connectToOMS(EConnectToOmsUsing eConnectWith, bool forceReconnect)
        {
            // Opens a progress notification; the finally block at the end of this method always
            // closes it, even when an exception is thrown.
            this.m_notification.SendSPNotification(
                r("Connecting to default Metadata Server..."),
                "", 0, 0, EApplicationNotification.BeginNotification);

            // A NotSupportedException raised anywhere in this block is swallowed. The method then
            // returns normally, even if no connection was made.
            try
            {
                // Don't re-connect if we are already connected to the server
                if (this.RepositoryMetadataObject == null || this.CurrentMetadataServer == null)
                {
                    // A missing repository or server object always forces a full connect. With
                    // both present and forceReconnect false, the method only opens and closes the
                    // notification.
                    forceReconnect = true;
                }

                // Establish the connection.
                if (forceReconnect)
                {
                    // Both objects are cleared first so the loop below can tell a success by both
                    // being non-null. Clearing the repository through its setter leaves the old
                    // server tables in place.
                    this.RepositoryMetadataObject = null;
                    this.CurrentMetadataServer = null;
                    // Builds the order of routes to try. MetadataDLL_First gives [MetadataDLL,
                    // SDS], SDS_First gives [SDS, MetadataDLL], and MetadataDLL or SDS alone gives
                    // a single entry.
                    ArrayList connectOrder = new ArrayList();

                    if (eConnectWith == EConnectToOmsUsing.MetadataDLL_First || eConnectWith == EConnectToOmsUsing.MetadataDLL)
                    {
                        connectOrder.Add(EConnectToOmsUsing.MetadataDLL);
                        if (eConnectWith == EConnectToOmsUsing.MetadataDLL_First)
                        {
                            connectOrder.Add(EConnectToOmsUsing.SDS);
                        }
                    }

                    if (eConnectWith == EConnectToOmsUsing.SDS_First || eConnectWith == EConnectToOmsUsing.SDS)
                    {
                        connectOrder.Add(EConnectToOmsUsing.SDS);
                        if (eConnectWith == EConnectToOmsUsing.SDS_First)
                        {
                            connectOrder.Add(EConnectToOmsUsing.MetadataDLL);
                        }
                    }

                    // errors[i] holds the exception from the route at connectOrder[i]. It stays
                    // null for a route that succeeded, returned quietly, or was never tried.
                    Exception[] errors = new Exception[connectOrder.Count];

                    for (int i = 0; i < connectOrder.Count; i++)
                    {
                        // The second route runs only when the first left the server or the
                        // repository null.
                        if (this.m_currentMetadataServer != null && this.m_repositoryMetadataObject != null)
                        {
                            break;
                        }

                        switch ((EConnectToOmsUsing)connectOrder[i])
                        {
                            case EConnectToOmsUsing.MetadataDLL:
                                try
                                {
                                    // The exception is captured instead of thrown so that the next
                                    // route in connectOrder still gets its turn.
                                    this.connectToOmsUsingMetadataDLL();
                                }
                                catch (Exception ex)
                                {
                                    errors[i] = ex;
                                }
                                break;

                            case EConnectToOmsUsing.SDS:
                                try 
                                {
                                    // Same capture for the SDS route; that route can also return
                                    // quietly with nothing set, leaving errors[i] null.
                                    this.connectToOmsUsingSDS();
                                }
                                catch (Exception ex)
                                {
                                    errors[i] = ex;
                                }
                                break;
                            default:
                                // Only MetadataDLL and SDS are ever added to connectOrder, so this
                                // case is not reached.
                                Trace.Assert(false, "Unexpected case found in connectToOMS");
                                break;
                        }
                    }

                    // If after all of that we don't have connections, then throw away the user.
                    if (this.m_repositoryMetadataObject == null || this.m_currentMetadataServer == null)
                    {
                        // Only the first recorded error matters, because both branches below
                        // throw. An ApplicationGenericException is rethrown as it is; any other
                        // error is shown in a message box and then turned into a user-cancel
                        // termination exception.
                        for(int i = 0; i < errors.Length; i++)
                        {
                            if(errors[i] != null)
                            {
                                if(errors[i] is ApplicationGenericException)
                                {
                                    throw errors[i];
                                }

                                this.m_notification.InvokeMessageBox(
                                    r("Could not connect to metadata server"),
                                    r("Enterprise Guide"),
                                    errors[i].Message,
                                    UtilErrorDialog.EButtons.OK,
                                    EApplicationNotification.MessageBox);

                                throw new ApplicationTerminateUserCancelException(
                                    false,
                                    true,
                                    false,
                                    EExceptionType.UserCancel,
                                    "",
                                    "",
                                    "",
                                    0,
                                    null);
                            }
                        }
                        // Reached when every route failed without throwing, for example when the
                        // SDS connection could not be cast to an OMI object.
                        throw new ApplicationTerminateOMSErrorException(
                            true,
                            true,
                            false,
                            EExceptionType.Error,
                            r("Metadata server error"),
                            r("Repository or Metadata server object is null"),
                            "",
                            0,
                            null);
                    }
                }
            }
            catch(NotSupportedException)
            {
                //do nothing
            }
            finally
            {
                // Close the notification
                this.m_notification.EndNotification();
            }
        }

        private void connectToOmsUsingSDS()
        {
            GARRETRA.EG.SDS.Model.Broker sdsBroker = new GARRETRA.EG.SDS.Model.Broker();
            // Takes the active remote repository from the SDS layer. Its Parm value is later
            // compared with the Ids of the server's repositories to pick the matching one.
            GARRETRA.EG.SDS.Metadata.IRepository sdsRepository = sdsBroker.MetadataManager.GetActiveRepository(GARRETRA.EG.SDS.Metadata.Repository.eType.Remote);
            SASOMI.IOMI omi = null;
            try
            {
                // If this cast raises NotSupportedException, omi stays null and the method returns
                // without setting anything. connectToOMS then reports the generic metadata server
                // error.
                omi = (SASOMI.IOMI)sdsRepository.Connection;
            }
            catch(NotSupportedException)
            {
                // do nothing
            }
            if (omi != null)
            {
                try
                {
                    // The new server object is given the SDS connection, then enumerated through
                    // Count and Item to find repositories.
                    this.CurrentMetadataServer = new GARRETRAMetadata.MetadataServerClass();
                    CurrentMetadataServer.OMI = omi;

                    bool foundRepository = false;
                    for (int i = 0; i < CurrentMetadataServer.Count; i++)
                    {
                        GARRETRAMetadata.IRepository repository = (GARRETRAMetadata.IRepository)CurrentMetadataServer.Item(i);
                        // Matching is by exact Id equality with the SDS repository's Parm value;
                        // the first match wins.
                        if (repository.Id == sdsRepository.Parm)
                        {
                            // Assigning through the property loads the execution server and DAV
                            // server tables. The folder tree is left to be built lazily later.
                            this.RepositoryMetadataObject = (GARRETRAMetadata.IRepository)CurrentMetadataServer.Item(i);
                            foundRepository = true;
                            break;
                        }
                    }

                    // When no Id matches, CurrentMetadataServer stays set but the repository stays
                    // null. The exception thrown here is recorded by connectToOMS as this route's
                    // error.
                    if (!foundRepository)
                    {
                        throw new ApplicationTerminateOMSErrorException(
                            true,
                            true,
                            false,
                            EExceptionType.Error,
                            r("Metadata server error"),
                            r("Repository not found"),
                            String.Format(r("Enterprise Guide was not able to locate the default repository"), sdsRepository.Parm),
                            0,
                            null);
                    }
                }
                catch(NotSupportedException)
                {
                    // do nothing
                }
            }
        }

        private void connectToOmsUsingMetadataDLL()
        {
            // Both objects are reset first, so a failure part-way through leaves the repository
            // null and connectToOMS treats this route as failed.
            this.CurrentMetadataServer = new GARRETRAMetadata.MetadataServerClass();
            this.RepositoryMetadataObject = null;
            try 
            {
                GARRETRAObjectManager.ObjectFactoryClass oFactory = new GARRETRAObjectManager.ObjectFactoryClass();
                // The server definition is stored in CurrentMetadataServerDef before the null
                // check, so a missing definition also leaves that property null.
                this.CurrentMetadataServerDef = ((IObjectFactory)oFactory).GetOMRServerDef();
                ServerDef serverDef = this.CurrentMetadataServerDef;

                if (serverDef == null)
                {
                    throw new ApplicationTerminateOMSErrorException(
                        true,
                        true,
                        false,
                        EExceptionType.Error,
                        r("Metadata server error"),
                        r("Default metadata server configuration file not found."),
                        r("The GARRETRA Object Manager could not locate a metadata configuration file. Please use the Enterprise Gui"),
                        0,
                        null);
                }

                // Takes the server's default repository and sets it through the property, which
                // loads the server tables. Unlike the SDS route, this route then rebuilds the
                // folder tree at once.
                this.RepositoryMetadataObject = (GARRETRAMetadata.IRepository)CurrentMetadataServer.DefaultRepository;
                getMetadataTrees(true);  
            } 
            catch (ArgumentException argEx)
            {
                // Argument errors are wrapped in a configuration error exception that keeps the
                // original as its inner exception.
                throw new ApplicationTerminateOMSErrorException(
                    true,
                    true,
                    false,
                    EExceptionType.Error,
                    r("Potential configuration error"),
                    r("The GARRETRA Object manager was unable to establish a connection to the GARRETRA Metadata Server."),
                    r("A connection to the default metadata server could not be made. This could be caused by a missing def"),
                    0,
                    argEx);
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                // COM errors go to AppModel.HandleOMSConnectionErrors. If that call returns
                // without throwing, the repository stays null, and connectToOMS moves on to the
                // next route or reports failure.
                AppModel.HandleOMSConnectionErrors(comEx);
            }
        }

        /// <summary>
        /// Turns an open name into a tree path and resolves it; returns an empty string when no
        /// stored process is found.
        /// </summary>
        public string GetIDFromOpenName(string OpenName)
        {
            string path = this.openNameToFullPath(OpenName);
            return GetIDFromFullPath(path);
        }

        public string GetIDFromOpenName(string OpenName, out GARRETRAMetadata.MetadataObject spObj)
        {
            string openNamePath = this.openNameToFullPath(OpenName);
            return GetIDFromFullPath(openNamePath, out spObj); 
        }

        /// <summary>
        /// Needs RepositoryMetadataObject to be set, since its Name starts the path. String.Replace
        /// is case-sensitive, so a prefix written in other casing is not removed and its parts
        /// become extra path segments.
        /// </summary>
        private string openNameToFullPath(string openName)
        {
            // This turns an open name into a tree path. For example, "GARRETRA:\StoredProcess\Stored
            // Processes\Sales\Report" on repository "Foundation" becomes
            // "//Foundation/Sales/Report". An open name without that prefix keeps all of its
            // segments.
            string openNamePath = c_rootString
                + RepositoryMetadataObject.Name
                + c_delimiterString
                + openName.Replace("GARRETRA:\\StoredProcess\\Stored Processes\\", "").Replace("\\", "/");
            
            return openNamePath;
        }

        /// <summary>
        /// Convenience overload that throws away the resolved metadata object.
        /// </summary>
        public string GetIDFromFullPath(string FullPath)
        {
            GARRETRAMetadata.MetadataObject mObj = null;
            return GetIDFromFullPath(FullPath, out mObj);
        }

        /// <summary>
        /// Splits the path into a folder path and a member name, finds the folder in the lookup
        /// table, and asks the server for that folder's members. If the name is missing, it
        /// refreshes the whole tree and tries once more.
        /// </summary>
        public string GetIDFromFullPath(string FullPath, out GARRETRAMetadata.MetadataObject spObj)
        {
            // spObj stays null on every path that does not find the member.
            spObj = null;
            // Trace: "//Repo/Sales/Report" has its last "/" at index 12, giving directoryPath
            // "//Repo/Sales" and nameOfRecord "Report".
            int lastIndex = FullPath.LastIndexOf("/");

            string directoryPath = "";
            string nameOfRecord = "";
            string retVal = "";

            // Requires a "/" after the "//" prefix. For "//Repo" the last "/" is at index 1, so
            // the method returns "" without any lookup.
            if (lastIndex > 2)
            {
                directoryPath = FullPath.Substring(0, lastIndex);
                nameOfRecord = FullPath.Substring(lastIndex + 1);

                // Make sure that we know about this object.
                if (this.TreeNodesLookupTable.Contains(directoryPath))
                {
                    try
                    {
                        // The folder key is matched case-insensitively, because of how the lookup
                        // table was created.
                        NodeWrapper currentNode = (NodeWrapper)this.TreeNodesLookupTable[directoryPath];
                        if (currentNode.MetadataObject != null)
                        {
                            // This template asks the server for the folder's Members and
                            // ParentTree associations, so the name lookup below sees current
                            // membership rather than cached data.
                            string ClassifierXML = "<Templates>" +
								                        "<ClassifierMap Name=\"\" Desc=\"\">" +
								                            "<Trees/>" +
								                        "</ClassifierMap>" +
								                     "<Tree Name=\"\">" +
								                        "<Members/>" +
								                        "<ParentTree/>" +
								                     "</Tree></Templates>";

                            currentNode.MetadataObject.Requery(ClassifierXML, 0, 0);
                            // The code treats an ArgumentException from this lookup as meaning the
                            // name is not among the members; that exception leads to the
                            // refresh-and-retry path below.
                            spObj = (GARRETRAMetadata.MetadataObject)currentNode.MetadataObject.GetAssociationMemberByName("Members", nameOfRecord);
                            retVal = spObj.Id;
                        }
                    }
                    catch (ArgumentException)
                    {
                        // Refresh the tree and see if the metadata object is in there now
                        // (metadata objects can be added after we refresh our metadata cache)
                        RefreshMetadataTrees();

                        // After the rebuild the folder itself may have disappeared; in that case,
                        // or if the second lookup throws, the method returns "".
                        if (this.TreeNodesLookupTable.Contains(directoryPath))
                        {
                            NodeWrapper currentNode = (NodeWrapper)this.TreeNodesLookupTable[directoryPath];
                            try
                            {
                                if(currentNode.MetadataObject != null)
                                {
                                    string ClassifierXML = "<Templates>" +
                                                                "<ClassifierMap Name=\"\" Desc=\"\">" +
                                                                    "<Trees/>" +
                                                                "</ClassifierMap>" +
                                                             "<Tree Name=\"\">" +
                                                                "<Members/>" +
                                                                "<ParentTree/>" +
                                                             "</Tree></Templates>";

                                    currentNode.MetadataObject.Requery(ClassifierXML, 0, 0);
                                    spObj = (GARRETRAMetadata.MetadataObject)currentNode.MetadataObject.GetAssociationMemberByName("Members", nameOfRecord);
                                    retVal = spObj.Id;
                                }
                            }
                            catch(ArgumentException)
                            {
                                //return null
                            }
                        }

                        
                    }
                } 
            }

            // Returns the member's metadata Id, or "" when the path is too short, the folder is
            // unknown, or the member was not found.
            return retVal;
        }

        /// <summary>
        /// Forces a complete rebuild. NodeWrappers and TreeNodes that callers still hold belong to
        /// the old tree afterwards.
        /// </summary>
        public void RefreshMetadataTrees()
        {
            getMetadataTrees(true);
        }

        private void getMetadataTrees(bool forceRefresh)
        {
            // Without forceRefresh an existing tree is reused, and nothing is queried.
            if(this.m_metadataRootNode != null && !forceRefresh)
            {
                return;
            }

            this.m_metadataRootNode          = new TreeNode("Metadata Root - do not display in tree");
            // Case-insensitive keys mean "//Repo/Sales" and "//repo/SALES" name the same entry.
            this.m_treeNodesHashtable        = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());

            // Template for each Tree object: name, description and type, plus its parent tree, its
            // subtrees and its members' names and Ids.
            const string Template = "<Templates>" +
                                        "<Tree Name=\"\" Desc=\"\" TreeType=\"\" >" +
                                            "<ParentTree Name=\"\" Desc=\"\" ></ParentTree>" +
                                            "<SubTrees Name=\"\" Desc=\"\" TreeType=\"\"></SubTrees>" +
                                            "<Members Name=\"\" Desc=\"\" Id=\"\"/>" +
                                        "</Tree>" +
                                    "</Templates>";

            GARRETRAMetadata.IRepository Repository = this.RepositoryMetadataObject;
            string rootPath = c_rootString + Repository.Name;
            // The repository node uses image index 2 and root folders use 0; deeper folders are
            // created without an image index.
            TreeNode rootNode = new TreeNode(Repository.Name,2,2);
            // The repository's wrapper is created with no tree metadata object, and IsRepository
            // marks it so that GetStoredProcesses rejects it.
            NodeWrapper rootNodeWrapper = new NodeWrapper(Repository,null,rootNode,rootPath);
            rootNodeWrapper.IsRepository = true;
            // The repository node is stored under "//" plus the repository name, which is the
            // prefix of every other key in the table.
            this.m_treeNodesHashtable.Add(rootPath,rootNodeWrapper);
            this.m_metadataRootNode.Nodes.Add(rootNode);
            rootNode.Tag = rootNodeWrapper;

            // We are only interested in getting the folders that are BIP folders.
            GARRETRAMetadata.IMetadataCollection rootLevel = (GARRETRAMetadata.IMetadataCollection)
                Repository.GetObjectsOfType("Tree",
                                            null,
                                            "*[@treetype='BIP Folder'][SoftwareComponents/SoftwareComponent[@Name = 'BIP Service']]",
                                            Template,
                                            0,0);
            TreeNode currentNode;
            // Each folder returned by the query above becomes a root folder keyed
            // "//Repo/FolderName". It is flagged IsRootFolder, tagged on its TreeNode, and then
            // has its subfolders walked recursively.
            foreach(GARRETRAMetadata.MetadataObject tObj in rootLevel)
            {
                currentNode = new TreeNode(tObj.Name,0,0);
                rootNode.Nodes.Add(currentNode);
                // The variable is reused for each folder's wrapper; the repository wrapper is
                // already held by the table and by rootNode.Tag.
                rootNodeWrapper =  new NodeWrapper(Repository,tObj,currentNode,rootPath + "/"+tObj.Name);
                rootNodeWrapper.IsRootFolder = true;
                this.m_treeNodesHashtable.Add(rootPath + "/"+tObj.Name,rootNodeWrapper);
                // Writes each root folder path to the trace output.
                Trace.WriteLine(rootPath + "/"+tObj.Name);
                currentNode.Tag = rootNodeWrapper;
                this.getSubNodes(tObj,currentNode,Repository,rootPath + "/"+tObj.Name);
            }
        }

        /// <summary>
        /// Recursively populates nodes in a treeview with child subnodes 
        /// copied from a metadata node.
        /// </summary>
        /// <param name="mObj"></param>
        /// <param name="parent"></param>
        /// <param name="repository"></param>
        /// <param name="parentPath"></param>
        private void getSubNodes(GARRETRAMetadata.MetadataObject mObj,TreeNode parent,GARRETRAMetadata.IRepository repository, string parentPath)
        {
            GARRETRAMetadata.IMetadataCollection directory = null;
            try
            {
                // The code treats an ArgumentException from GetAssociation as a folder with no
                // SubTrees association, and stops descending there.
                directory = (GARRETRAMetadata.IMetadataCollection)((GARRETRAMetadata.IMetadataObject)mObj).GetAssociation("SubTrees");
            }
            catch (ArgumentException)
            {
                return;
            }


            foreach(GARRETRAMetadata.MetadataObject tObj in directory)
            {
                // Subfolder nodes are created without image indices, unlike the repository and
                // root folder nodes.
                TreeNode currentNode = new TreeNode(tObj.Name);
                parent.Nodes.Add(currentNode);
                string currentPath = parentPath +"/"+ tObj.Name;
                NodeWrapper node = new NodeWrapper(repository,tObj,currentNode,currentPath);
                // A subfolder whose path is already in the table (ignoring case) still appears in
                // the UI tree, but it gets no Tag and no table entry, and its children are not
                // walked.
                if(!this.m_treeNodesHashtable.Contains(currentPath))
                {
                    this.m_treeNodesHashtable.Add(currentPath,node);
                    currentNode.Tag = node;
                    // Recursion depth equals folder nesting depth; each call extends the path by
                    // "/" and the subfolder name.
                    this.getSubNodes(tObj,currentNode,repository,currentPath);
                }
            }
        }

        /// <summary>
        /// Returns a list of stored process objects for a particular directory from the server.
        /// </summary>
        /// <param name="w">The AppNode containing the directory that will be queried.</param>
        /// <returns></returns>
        /// <remarks>A Hashtable of nonassociated MetaDataObjects.  This is used to filter out
        /// un-needed associations.  Might come up with another way of doing this if it is 
        /// too taxing on the server.</remarks>
        public Hashtable GetStoredProcesses(
            NodeWrapper         w,
            bool                isCaseInsensitive,
            bool                ignoreDuplicates)
        {
            // Don't  know why we are being called without a node...
            if (w == null)
            { 
                return null; 
            }

            // We don't expect to get repository nodes on the call.
            if (w.IsRepository)
            {
                return null;
            }

            GARRETRAMetadata.IMetadataObject     mObj;
            GARRETRAMetadata.IMetadataCollection collection      = null;

            // We set up a hashtable to hold our results.
            Hashtable           listing                     = new Hashtable();

            // The wrapper's metadata object is requeried in place, so its cached associations are
            // overwritten.
            mObj = w.MetadataObject;

            // This template loads each member's TransformRole, which the filter below reads to
            // pick out stored processes.
            const string TemplateXML ="<Templates><Tree Name=\"\" TreeType=\"\" >" +
									        "<Members/>" +
									        "</Tree><ClassifierMap Name=\"\" TransformRole=\"\">" +
									        "</ClassifierMap></Templates>";

            try
            {
                mObj.Requery(TemplateXML, 0, 0);
                collection = (GARRETRAMetadata.IMetadataCollection)mObj.GetAssociation("Members");
            }
            catch(System.Exception exception)
            {
                // The switch compares the exception's exact runtime type name, so subclasses of
                // the listed types fall to the default branch.
                switch (exception.GetType().ToString())
                {
                    case "System.ArgumentException":
                        // With collection still null, the method returns an empty table instead of
                        // null.
                        break;

                    case "System.Runtime.InteropServices.COMException":
                        // Only COM errors from this source get the out-of-sync dialog. The method
                        // returns null whichever answer is chosen; a Yes answer rebuilds the tree
                        // first.
                        if (exception.Source == "SASOMI.OMI")
                        {
                            string dialogCaption            = r("Enterprise Guide");
                            string dialogMessage            = r("The stored process editor may be out of sync with");
                            string dialogDetails            = r("This condition can happen when information relatin");

                            UtilErrorDialog.EDialogResult dialogResult =
                                ((RemoteAppStoredProcess)AppModel.Application).Notification.InvokeMessageBox(
                                    dialogMessage, 
                                    dialogCaption, 
                                    dialogDetails, 
                                    UtilErrorDialog.EButtons.YESNO, 
                                    EApplicationNotification.MessageBox);

                            if (dialogResult == UtilErrorDialog.EDialogResult.YES)
                            {
                                RefreshMetadataTrees();
                            }

                            return null;
                        }

                        // Other COM errors fail the debug assertion and are then rethrown to the
                        // caller.
                        Trace.Assert(false, "Failure retrieving stored processes", exception.Message);
                        throw exception;

                    default:
                        Trace.Assert(false, "Failure retrieving stored processes", exception.Message);
                        throw exception;
                }
            }


            // Remember to check for a <b><c>null</c></b> collection.

            // Go through the collection checking for the correct
            //      metatype before we add it to the new
            //      collection. At this point we can discard all
            //      the other types.
            if (collection != null)
            {
                foreach(GARRETRAMetadata.MetadataObject storedProcess in collection)
                {
                    // The code treats an ArgumentException from GetAttribute as a member with no
                    // TransformRole; such members are skipped silently by the catch that closes
                    // this loop.
                    try
                    {
                        // Only members whose TransformRole is exactly "StoredProcess" are listed;
                        // folders and other member types are dropped.
                        if (storedProcess.GetAttribute("TransformRole") == "StoredProcess")
                        {
                            string storedProcessName    = String.Empty;

                            try
                            {
                                storedProcessName       = storedProcess.Name;

                                if (isCaseInsensitive)
                                {
                                    // With isCaseInsensitive, the names "Report" and "report" both
                                    // become the key "report".
                                    storedProcessName   = storedProcessName.ToLower();
                                }
                                // The key is the name, possibly lower-cased, and the value is the
                                // metadata object. A second object with the same key makes
                                // Hashtable.Add throw, and the first entry stays in the table.
                                listing.Add(storedProcessName, storedProcess);
                            }
                            catch(System.ArgumentException exception)
                            {
                                if (! ignoreDuplicates)
                                {
                                    throw exception;
                                }
                            }
                        }
                    }
                    catch(System.ArgumentException){}
                }
            }

           // Returns a table keyed by stored process name; it is empty when the folder has no
           // stored process members.
           return listing;
        }

        /// <summary>
        /// Populates the Hashtable with DAV Servers
        /// </summary>
        private void getDAVServers()
        {
            // The table is replaced before querying, so a failed query leaves an empty or partly
            // filled table instead of the previous one.
            this.m_davServerTable = new Hashtable();
            // Template loading each DAV server component's name, description and data packages,
            // together with their directories and properties.
            const string Template = "<Templates>" +
										"<ServerComponent Name=\"\" Desc=\"\">"+
										    "<DataPackages/>" +
										    "</ServerComponent>" +
										"<Directory Name=\"\" DirectoryName=\"\" Desc=\"\">" +
										    "<Properties/>" +
										    "<SubDirectories/>" +
										    "</Directory>" +
										"<Property Name=\"\" PropertyName=\"\" Desc=\"\">" +
										    "</Property></Templates>";
                                                                                
            const string QUERY_FOR_DAV_SERVER = 
                "*[@ClassIdentifier = 'DAC0D7F0-10DA-11D6-8816-AA0004006D06']";

            // Asks the repository for ServerComponent objects whose ClassIdentifier matches the
            // query above.
            var servers = (GARRETRAMetadata.IMetadataCollection)this.RepositoryMetadataObject
                .GetObjectsOfType("ServerComponent", null, QUERY_FOR_DAV_SERVER, Template, 8192, 0);
            foreach (GARRETRAMetadata.IMetadataObject serverComponent in servers)
            {
                string name = serverComponent.Name;
                string maxSPVersion;
                string productName;
                try
                {
                    // A component without a ProductName attribute gets the localized
                    // unknown-product text.
                    productName = serverComponent.GetAttribute("ProductName");
                }
                catch(ArgumentException)
                {
                    productName = r("<unknown product>");
                }

                try
                {
                    maxSPVersion = serverComponent.GetAttribute("SoftwareVersion");
                    // The version text is converted only as a check, and the result is discarded.
                    // If the check throws ArgumentException, the stored text becomes the localized
                    // "No version".
                    AppModel.ConvertToDecimal(maxSPVersion); //verify
                }
                catch(ArgumentException)
                {
                    maxSPVersion = r("No version");
                }

                ServerWrapper w = new ServerWrapper(serverComponent, name, productName, maxSPVersion, EServerType.DAVServer);
                // Keyed by the component's metadata Id; Hashtable.Add throws if the same Id
                // appears twice.
                this.m_davServerTable.Add(serverComponent.Id, w);

            }
        }

        /// <summary>
        /// Populates the Hashtable with execution servers.
        /// </summary>
        private void getExecutionServers()
        {
            // Replaced before querying, like the DAV table.
            this.m_executionServerTable = new Hashtable();
            const string Template = "<Templates>" +
										"<LogicalServer Name=\"\" Desc=\"\">" +
										    "<UsingComponents/>" +
										    "<UsedByComponents/>" +
										    "</LogicalServer>" +
										"<ServerContext Name=\"\" Desc=\"\">" +
										    "<DataPackages/>" +
										    "</ServerContext>" +
										"<Directory Name=\"\" Desc=\"\">" +
										    "<Properties/>" +
										    "</Directory>" +
										"<Property Name=\"\" Desc=\"\">" +
										    "</Property></Templates>";
                                                                                
            // Selects logical servers whose ClassIdentifier is either of the two values that the
            // switch below maps to server types.
            const string QUERY_FOR_LOGICAL_SERVER =
                "*[@ClassIdentifier = '15931E31-667F-11D5-8804-00C04F35AC8C" +
                "' OR @ClassIdentifier = '440196D4-90F0-11D0-9F41-00A024BB830C" + "']";

            var spExecutionServers = (GARRETRAMetadata.IMetadataCollection)this.RepositoryMetadataObject
                .GetObjectsOfType("LogicalServer", null, QUERY_FOR_LOGICAL_SERVER, Template, 8192, 0);
            foreach(GARRETRAMetadata.IMetadataObject logicalServer in spExecutionServers)
            {
                EServerType serverType = EServerType.UnknownServer;
                try
                {
                    string classId = logicalServer.GetAttribute("ClassIdentifier");
                    // Each known identifier is mapped to a server type. Any other identifier, or a
                    // server with no ClassIdentifier attribute, is skipped; continue inside this
                    // switch moves on to the next server in the foreach.
                    switch (classId)
                    {
                        case "15931E31-667F-11D5-8804-00C04F35AC8C":
                            serverType = EServerType.StoredProcessServer;
                            break;
                        case "440196D4-90F0-11D0-9F41-00A024BB830C":
                            serverType = EServerType.WorkspaceServer;
                            break;
                        default:
                            continue;
                    }
                } 
                catch (ArgumentException)
                {
                    //must not be one of these
                    continue;
                }
                // Only the first component in UsingComponents is read; its attributes supply the
                // product name and version.
                GARRETRAMetadata.IMetadataObject storedProcessServerComponent 
                    = (GARRETRAMetadata.IMetadataObject)logicalServer.GetAssociationMemberByIndex("UsingComponents",0);
                // Stays 0 when the version attribute is missing, and such a server is then left
                // out by the version check below.
                double spcVersion = 0;
                string name = logicalServer.Name;
                string version;
                string productName;
                try
                {
                    // The localized "Server" text is appended to the component's product name.
                    productName = storedProcessServerComponent.GetAttribute("ProductName") + r("Server");
                }
                catch(ArgumentException)
                {
                    productName = r("<unknown product>");
                }

                try
                {
                    version = storedProcessServerComponent.GetAttribute("SoftwareVersion");
                    spcVersion = AppModel.ConvertToDecimal(version);
                }
                catch(ArgumentException)
                {
                    version = r("No version");
                }

                // Only servers at version 9.1 or later are listed. A version converting to 9.2 is
                // kept, while one converting to 9.0, or a missing version leaving 0, is dropped.
                if (spcVersion >= 9.1) 
                {
                    ServerWrapper w = new ServerWrapper(logicalServer, name, productName, version, serverType);
                    // Keyed by the logical server's metadata Id, with the server type chosen
                    // above.
                    this.m_executionServerTable.Add(logicalServer.Id, w);
                }

            }
        }

        /// <summary>
        /// Instantiates a server's workspace.
        /// </summary>
        /// <param name="logicalServerName">The logical name of the server to connect to.</param>
        public IWorkspace GetServerWorkspace(string logicalServerName)
        {
            object workspaceObj = null;
            // ValidateServer may show credential prompts or throw a user-cancel, warning or COM
            // exception before anything is returned.
            workspaceObj = this.ValidateServer(logicalServerName);

            IWorkspace oWs = null;
            // A stored process server object hands back its ServerWorkSpace; any other object is
            // cast directly to IWorkspace.
            if(workspaceObj is GARRETRAStoredProcess.IStoredProcessServer)
            {
                GARRETRAStoredProcess.IStoredProcessServer sps = (GARRETRAStoredProcess.IStoredProcessServer)workspaceObj;
                oWs = (IWorkspace)sps.ServerWorkSpace;
            }
            else
            {
                oWs = (IWorkspace)workspaceObj;
            }

            return oWs;
        }

        public void ResetAllCachedCredentials()
        {
            // Clears every credential held by the credential manager, so the next ValidateServer
            // call finds none stored for its server.
            GARRETRA.EG.DataAccess.Credentials.CredentialManager.Clear();
        }

        /// <summary>
        /// Starts a workspace server.
        /// </summary>
        /// <param name="logicalServerName">The name of the logical server to connect to.</param>
        /// <returns>A Workspace or storedprocessserver object.</returns>
        private object ValidateServer(string logicalServerName)
        {
            // Creates the server object through the object factory with no login first. If that
            // fails with a credentials error, it repeats the call with stored or entered user
            // names and passwords until it succeeds or an exception ends the loop.
            object workSpaceObj = null;
            LoginDef loginPackage = null;
            string serverName = string.Empty;

            try
            {
                this.GARRETRAObjectFactory.UseXMLInErrorInfo = true;

                // First attempt, using the current metadata server's OMI connection and repository
                // Id, with no login definition.
                workSpaceObj = this.GARRETRAObjectFactory.CreateObjectByLogicalNameAndLogins(
                    "",
                    true,
                    this.CurrentMetadataServer.OMI,
                    this.RepositoryMetadataObject.Id, 
                    logicalServerName,
                    null, null, null);

                return workSpaceObj;
            }
            catch(System.Runtime.InteropServices.COMException comEx)
            {
                // The error is parsed before the code check below, so serverName and any login
                // details are available to the retry loop.
                loginPackage = this.CheckForCredentialsError(comEx, out serverName);

                // OMI Doesn't give us any more information other than "Logical Servername Not Found."
                if(-2147213311 == comEx.ErrorCode)
                {
                    // This error code always ends in a warning exception, even when login details
                    // were found in the message.
                    throw new ApplicationWarningException(
                        true,
                        true,
                        true,
                        EExceptionType.Warning,
                        r("Enterprise Guide"),
                        r("Enterprise Guide could not locate the execution se"),
                        r("Enterprise Guide could not locate the execution se~1"),
                        0,
                        comEx);                        
                }

                // Could not locate login package, so rethrow the exception
                if (loginPackage == null)
                {
                    // A COM error with no login details is rethrown, keeping its original stack
                    // trace.
                    throw;
                }
            }

            // Reach here if we have a login package
            // Test to see whether we have stored credentials.
            Credentials.Resource garretraAuthResource = new Credentials.Resource(
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "sps:{0}", serverName),
                serverName,
                GARRETRA.EG.DataAccess.Credentials.ResourceType.Server,
                true);

            // Stored credentials are looked up under the key "sps:" plus the server name; for a
            // server name of "host1" the key is "sps:host1". With prompting suppressed and nothing
            // stored, the method cancels before the loop starts.
            if (!GARRETRA.EG.DataAccess.Credentials.CredentialManager.HaveCredentials(garretraAuthResource))
            {
                if (this.m_suppressCredentialsPrompting)
                {
                    throw new ApplicationUserCancelException();
                }
            }

            // The loop ends only by break after a successful connection or by an exception: a user
            // cancel, or a COM error without login details.
            bool tryToAuthenticate = true;
            while (tryToAuthenticate)
            {
                // Construct the Credentials object each time in case the state of the 
                // resource changed after the exception was thrown.
                Credentials.Resource garretraAuthResource2 = new Credentials.Resource(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "sps:{0}", serverName),
                    logicalServerName, 
                    GARRETRA.EG.DataAccess.Credentials.ResourceType.Server,
                    true);

                try
                {
                    Credentials.UserPassCredentials creds = 
                        (Credentials.UserPassCredentials)
                        GARRETRA.EG.DataAccess.Credentials.CredentialManager.GetCredentials(garretraAuthResource2);
                    // Credentials count as usable only with a non-null password and a non-empty
                    // user name; other entries are removed and the loop asks again.
                    if (creds.Password != null && creds.UserName != null && creds.UserName.Length > 0)
                    {
                        // The name and password go into the login package parsed from the error;
                        // the domain found there is kept.
                        loginPackage.LoginName = creds.UserName;
                        loginPackage.Password = creds.Password;

                        try
                        {
                            this.GARRETRAObjectFactory.UseXMLInErrorInfo = true;

                            // Retries the same creation call, now passing the filled login package
                            // as the last argument.
                            workSpaceObj = this.GARRETRAObjectFactory.CreateObjectByLogicalNameAndLogins(
                                "",
                                true,
                                this.CurrentMetadataServer.OMI,
                                this.RepositoryMetadataObject.Id, 
                                logicalServerName,
                                null, null, loginPackage);

                            break;
                        }
                        catch(System.Runtime.InteropServices.COMException comEx)
                        {
                            // A failed retry is parsed again, which may change serverName and
                            // therefore the next resource key. The credentials just tried are
                            // removed so they are not offered a second time.
                            loginPackage = this.CheckForCredentialsError(comEx, out serverName);
                            GARRETRA.EG.DataAccess.Credentials.CredentialManager.Remove(garretraAuthResource2);

                            // Couldn't find a login package in the exception, so rethrow
                            if (loginPackage == null)
                            {
                                throw;
                            }
                        }
                    }
                    else
                    {
                        GARRETRA.EG.DataAccess.Credentials.CredentialManager.Remove(garretraAuthResource2);
                    }
                }
                catch(Credentials.CredentialException)
                {
                    // User hit the cancel button
                    throw new ApplicationUserCancelException();
                }

            }

            // Returns the object created inside the retry loop.
            return workSpaceObj;
        }

        /// <summary>
        /// Determine if a LoginDef object describes a username/password that is needed to
        /// connect to a server.
        /// </summary>
        /// <param name="ex">The Exception object to look in.</param>
        /// <param name="machineDnsName">OUT value to contain the server name that needs the login def.</param>
        /// <returns>A LoginDef object with login-related information, or null if none could be found in the exception object.</returns>
        private LoginDef CheckForCredentialsError(System.Runtime.InteropServices.COMException ex, out string machineDnsName)
        {
            ILoginDef result = null;
            machineDnsName = string.Empty;
            // Only these two COM error codes are inspected; any other code returns null and leaves
            // machineDnsName empty.
            if (-2147213310 == ex.ErrorCode || // ORGMW- or PORT_ACCESSAUTH_FAIL
                -2147023570 == ex.ErrorCode)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, parsing the message does not load any external resources
                // referenced by the XML.
                xmlDoc.XmlResolver = null;
                // The exception message is expected to be XML whose root is connectionAttempts,
                // holding one connectionAttempt element per attempt.
                xmlDoc.LoadXml(ex.Message);

                XmlNode root = xmlDoc["connectionAttempts"];
                if (root != null)
                {
                    foreach (XmlNode child in root.ChildNodes)
                    {
                        if (child.Name == "connectionAttempt")
                        {
                            XmlNode status = child["status"];
                            if (status != null)
                            {
                                // Each attempt's status text is lower-cased and trimmed, then
                                // compared with two fixed codes; attempts with other statuses are
                                // passed over.
                                if ("0x8007052e" == status.InnerText.ToLower(System.Globalization.CultureInfo.InvariantCulture).Trim() || // ORGMW-
									"0x80042001" == status.InnerText.ToLower(System.Globalization.CultureInfo.InvariantCulture).Trim())   // PORT_ACCESSAUTH_FAIL
                                {
                                    // A login definition is created only for a matching attempt.
                                    // It takes the login name and domain when those child elements
                                    // are present.
                                    result = new LoginDef();
                                    status = child["saslogin"];
                                    if (status != null)
                                    {
                                        result.LoginName = status.InnerText;
                                    }

                                    status = child["sasdomain"];
                                    if (status != null)
                                    {
                                        result.DomainName = status.InnerText;
                                    }

                                    status = child["sasserver"];
                                    if (status != null)
                                    {
                                        machineDnsName = status.InnerText;
                                    }

                                    status = child["sasmachinednsname"];
                                    if (status != null)
                                    {
                                        // The server name comes from the sasserver element;
                                        // sasmachinednsname is used only when sasserver is missing
                                        // or empty.
                                        if (machineDnsName == null || machineDnsName.Length == 0)
                                        {
                                            machineDnsName = status.InnerText;
                                        }
                                    }

                                    // Stops at the first matching attempt, so later attempts never
                                    // override its details.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Null when no attempt matched, telling callers that no credentials are involved.
            return (LoginDef)result;
        }

        public void DeleteDirectoryFromMetadata(GARRETRAMetadata.IMetadataObject mObj)
        {
            //dont delete connected directories
            try
            {
                // The code treats an ArgumentException from this call as a directory without a
                // Files association; only that case falls through to the deletion below.
                GARRETRAMetadata.IMetadataCollection files = (GARRETRAMetadata.IMetadataCollection)mObj.GetAssociation("Files");
                //directory has associated files so dont delete
                string dialogMessage
                    = r("Cannot delete from Metadata Server");
                string dialogDetails
                    = string.Format(r("There are 0 stored processes associated with this directory. If a directory is associated with exi"),
                    files.Count);
                string dialogTitle
                    = r("You cannot delete a directory if it is being used by existing stored processes.");

                // Any Files association that is found, whatever its count, leads to this warning,
                // and nothing is deleted.
                throw new ApplicationWarningException(
                    true,
                    false,
                    true,
                    EExceptionType.Warning,
                    dialogMessage,
                    dialogTitle,
                    dialogDetails,
                    0,
                    null);
                        
            }
            catch (ArgumentException)
            {
                // Removes the directory from the repository, then has the application reload its
                // execution server directories.
                mObj.DeleteFromRepository();
                ((RemoteAppStoredProcess)AppModel.Application).RefreshExecutionServerDirectories();
            }
        }

        /// <summary>
        /// Writes three linked objects to the repository in order. First a PropertyType, then a
        /// Property owned by that type, then a Directory that points to the Property and to the
        /// parent server. Each is saved before the next is created, so the later associations point
        /// at the saved objects.
        /// </summary>
        public GARRETRAMetadata.IMetadataObject AddDirectoryToMetadata(string directoryName, string directoryDescription, GARRETRAMetadata.IMetadataObject parentServer, DirectoryWrapper.EDirectoryType eDirectoryType)
        {
            GARRETRAMetadata.IRepository rep = this.RepositoryMetadataObject;

            GARRETRAMetadata.MetadataObject ptObj = (GARRETRAMetadata.MetadataObject)rep.CreateMetadataObject("PropertyType", null);
            // Every object is named "DIR-" plus the directory name; EditDirectoryInMetadata keeps
            // the Directory object's name in the same form.
            ptObj.Name = "DIR-"+directoryName;
            ptObj.Description = directoryDescription;
            ptObj.SetAttribute("SQLType", "12");
            // The object returned by AddToRepository replaces the local one, so the Property's
            // OwningType association below points at the saved PropertyType.
            ptObj = (GARRETRAMetadata.MetadataObject)ptObj.AddToRepository(rep);


            GARRETRAMetadata.MetadataObject pObj = (GARRETRAMetadata.MetadataObject)rep.CreateMetadataObject("Property",null);
            pObj.Name = "DIR-"+directoryName;
            pObj.Description = directoryDescription;
            string directoryRole = string.Empty;

            // Only the two listed directory types get a role; any other type stores an empty
            // PropertyRole.
            switch (eDirectoryType)
            {
                case DirectoryWrapper.EDirectoryType.GARRETRACodeDirectory:
                    directoryRole = "SPSourceCodeRepository";
                    break;
                case DirectoryWrapper.EDirectoryType.FileArchiveOutputDirectory:
                    directoryRole = "SPPackageFileRepository";
                    break;
            }

            pObj.SetAttribute("PropertyRole", directoryRole);
            pObj.AddAssociation("OwningType",ptObj,true);
            // The saved Property is what the Directory's Properties association refers to.
            pObj = (GARRETRAMetadata.MetadataObject)pObj.AddToRepository(rep);
            

            GARRETRAMetadata.MetadataObject dObj =(GARRETRAMetadata.MetadataObject)rep.CreateMetadataObject("Directory",null);
            dObj.Name = "DIR-"+directoryName;
            dObj.Description = directoryDescription;
            // DirectoryName holds the plain name, while Name carries the "DIR-" prefix.
            dObj.SetAttribute("DirectoryName",directoryName);
            // Links the new directory to the server component it belongs to.
            dObj.AddAssociation("DeployedComponents",parentServer,true);
            dObj.AddAssociation("Properties",pObj,true);
            GARRETRAMetadata.IMetadataObject newMetadataObject = (GARRETRAMetadata.MetadataObject)dObj.AddToRepository(rep);

            ((RemoteAppStoredProcess)AppModel.Application).RefreshExecutionServerDirectories();
            // Returns the saved Directory object after the application has reloaded its execution
            // server directories.
            return newMetadataObject;
        }
        public void EditDirectoryInMetadata(GARRETRAMetadata.IMetadataObject mObj, string directoryName, string directoryDescription)
        {
            // Keeps Name as "DIR-" plus the new name and sets DirectoryName to match, so both
            // fields keep the form that AddDirectoryToMetadata uses.
            mObj.Name = "DIR-"+directoryName;
            mObj.Description = directoryDescription;
            mObj.SetAttribute("DirectoryName",directoryName);
            // Saves the edits to the repository before the application's directory lists are
            // reloaded.
            mObj.UpdateRepository();
            ((RemoteAppStoredProcess)AppModel.Application).RefreshExecutionServerDirectories();
        }
    }
}
