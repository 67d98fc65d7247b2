using GARRETRA.EG.AddIns.Management;
using GARRETRA.EG.AddIns;
using GARRETRA.EG.DataAccess.Credentials;
using GARRETRA.EG.Utilities;
using GARRETRAMetadata;
using SASOMI;
using GARRETRAStoredProcess;
using System;
using System.Reflection;
using System.Resources;
using System.Text;

namespace GARRETRA.EG.StoredProcesses.Model
{
    /// <summary>
    /// Resolves saved jobs in the shared metadata repository. Every public entry point creates
    /// AppModel.Repository on first use and connects before any lookup.
    /// </summary>
    public class StoredProcessModelUtilities : IStoredProcessModelUtilities
    {
        private ResourceManager m_rm;
        private ResourceManager RM
        {
            get
            {
                if (m_rm == null)
                {
                    // Created lazily on first string lookup and reused after that. Keys are looked
                    // up in the Translate resources of this assembly.
                    m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", GetType().Assembly);
                }
                return m_rm;
            }
        }
        
        private string r(string key)
        {
            return RM.GetString(key);
        }
        
        /// <summary>
        /// Returns whatever the repository resolves for the open name. Unlike the overloads below,
        /// it never falls back to a stored process id.
        /// </summary>
        public string GetStoredProcessIDFromOpenName(string OpenName)
        {
            if (AppModel.Repository == null)
            {
                AppModel.Repository = new Repository();   
            }

            AppModel.Repository.connectToOMS();

            return AppModel.Repository.GetIDFromOpenName(OpenName);
        }

        /// <summary>
        /// Returns the stored process object that corresponds to the
        /// Stored process id and the number of total parameters
        /// and number of expert parameters within that stored process.
        /// </summary>
        /// <param name="Id">The stored process id.</param>
        /// <param name="entity">The stored process object.</param>
        /// <param name="totalParamCount">The number of total parameters.</param>
        /// <param name="expertParamCount">The number of expert parameters.</param>
        [System.Obsolete("GetStoredProcessEntity(Id, out entity, out totalParamCount, out expertParamCount) has been replaced by a version that also accepts an SDS OpenName as a parameter. Please update your code accordingly", false)]
        public void GetStoredProcessEntity(string Id, out IEntity entity, out int totalParamCount, out int expertParamCount)
        {
            // An empty open name skips the open-name lookup, so Id is loaded directly.
            GetStoredProcessEntity(String.Empty, Id, out entity, out totalParamCount, out expertParamCount);
        }

        public void GetStoredProcessEntity(string OpenName, string storedProcessId, out IEntity entity, out int totalParamCount, out int expertParamCount)
        {
            if (AppModel.Repository == null)
            {
                AppModel.Repository = new Repository();
            }

            AppModel.Repository.connectToOMS();

            // The null second argument is passed as-is. Load happens only after the id is settled
            // below.
            RemoteAppStoredProcess spe = new RemoteAppStoredProcess(AppModel.Repository, null);

            String ActualID = String.Empty;

            // Only a non-empty open name is looked up. An empty one leaves ActualID empty so the
            // fallback below applies.
            if (OpenName != String.Empty)
            {
                ActualID = AppModel.Repository.GetIDFromOpenName(OpenName);
            }

            // Falls back to storedProcessId when no open name was given or the lookup returned an
            // empty id. A resolved open name always wins over the id passed in.
            if (ActualID == String.Empty)
            {
                ActualID = storedProcessId;
            }

            spe.loadFromOMS(ActualID);

            entity = spe.SPEntity;
            // Both out counts must be assigned before returning, so they start at zero. A stored
            // process with no parameters reports 0 and 0.
            totalParamCount = 0;
            expertParamCount = 0;
            // Each parameter adds one to the total, and expert ones also add one to the expert
            // count. For example, 5 parameters with 2 expert give 5 and 2, so expertParamCount
            // never exceeds totalParamCount.
            foreach (SPParameter parameter in spe.Parameters.Values)
            {
                totalParamCount++;
                if (parameter.IsExpert)
                {
                    expertParamCount++;
                }
            }
        }
        /// <summary>
        /// Retrieves a ServerInformation object with information about the ServerComponent object
        /// and it's associations. This returns information about the first linked server and first
        /// ServerComponent for the Stored Process Entity.
        /// </summary>
        /// <param name="OpenName">The SDS open name of the stored process.</param>
        /// <param name="storedProcessId">The stored process id, used when the open name does not resolve.</param>
        /// <returns>The ServerInformation object that contains logical server name, server type,
        /// associated machine, etc. This information may be null if either the Database or Objectspawner
        /// servers are not found.</returns>
        public ServerInformation GetServerInformation(String OpenName, string storedProcessId)
        {
            try
            {

                if (AppModel.Repository == null)
                {
                    AppModel.Repository = new Repository();
                }

                AppModel.Repository.connectToOMS();
            }
            catch (Exception e)
            {
                // Any failure to create or connect the repository reaches callers as an
                // ArgumentException, with the original kept as the inner exception.
                throw new ArgumentException(r("Error connecting to repository"), e); 
            }

            String ActualID = String.Empty;

            // Same resolution rule as GetStoredProcessEntity: the resolved open name first, then
            // storedProcessId when it is empty.
            if (OpenName != String.Empty)
            {
                ActualID = AppModel.Repository.GetIDFromOpenName(OpenName);
            }

            if (ActualID == String.Empty)
            {
                ActualID = storedProcessId;
            }

            return getServerInformation(ActualID);
        }

        /// <summary>
        /// Retrieves a ServerInformation object with information about the ServerComponent object
        /// and it's associations. This returns information about the first linked server and first
        /// ServerComponent for the Stored Process Entity.
        /// </summary>
        /// <param name="Id">The stored process id.</param>
        /// <returns>The ServerInformation object that contains logical server name, server type,
        /// associated machine, etc. This information may be null if either the Database or Objectspawner
        /// servers are not found.</returns>
        [System.Obsolete("GetServerInformation(String Id) has been replaced by a version that also accepts an SDS OpenName as a parameter. Please update your code accordingly", false)]
        public ServerInformation GetServerInformation(String Id)
        {
            return getServerInformation(Id);
        }

        /// <summary>
        /// Connects again on its own, because the obsolete overload reaches here without going
        /// through the connection step above.
        /// </summary>
        private ServerInformation getServerInformation(String Id)
        {
            MetadataObject spObj = null;

            try
            {
                if (AppModel.Repository == null)
                {
                    AppModel.Repository = new Repository();
                }

                AppModel.Repository.connectToOMS();
            }
            catch (Exception e)
            {
                throw new ArgumentException(r("Error connecting to repository"), e); 
            }
                    
            try
            {
                // The template limits the request to these attributes and associations. It follows
                // ClassifierMap to its ComputeLocations, then to the logical server's components,
                // then to their machine, so the walk below needs no further lookups.
                string templateXML = "<Templates>" +
                "<ClassifierMap Name=\"\" Desc=\"\">"   +
                  "<ComputeLocations/>"             +
                "</ClassifierMap>"                  +
                "<LogicalServer Name=\"\" ClassIdentifier=\"\" Desc=\"\">"  +
                  "<UsingComponents/>"              +
                "</LogicalServer>"                  +
                "<ServerComponent Name=\"\" Desc=\"\" ProductName=\"\" SoftwareVersion=\"\" Vendor=\"\">" +
                  "<AssociatedMachine/>"            +
                "</ServerComponent>"                +
                "<Machine Name=\"\" Desc=\"\"></Machine>" +
                "</Templates>";

                spObj = (MetadataObject)AppModel.Repository.RepositoryMetadataObject.GetMetadataObject("ClassifierMap", Id ,null, templateXML, 0, 0);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // Only COM errors from the metadata call are turned into this terminate exception.
                // Other exceptions propagate unchanged.
                throw new ApplicationTerminateOMSErrorException(true,
                                                                true,
                                                                false,
                                                                EExceptionType.Error,
                                                                r("Could not load stored process from metadata."),
                                                                r("The stored process you are trying to access could"),
                                                                r("The stored process manager was unable to load the"),
                                                                0,
                                                                e);
            }                        
            return GetServerInformation(spObj);
        }

        private ServerInformation GetServerInformation(MetadataObject spObj)
        {
            // These defaults are what gets reported when the association walk below stops early.
            EServerType serverType = EServerType.NoServer;
            IMetadataObject serverObj = null;
            IMetadataObject serverComponentObj = null;
            IMetadataObject associatedMachineObj = null;

            string productName = "";
            string softwareVersion = "";
            string vendor = "";
            string physicalMachine = "";

            try
            {
                // should only be one linked server
                serverObj = (IMetadataObject)((IMetadataObject) spObj).GetAssociationMemberByIndex("ComputeLocations", 0);
                
                // Maps the server's class identifier to a server type. Any identifier not listed
                // becomes UnknownServer rather than an error.
                switch (serverObj.GetAttribute("ClassIdentifier"))
                {
                    case "15931E31-667F-11D5-8804-00C04F35AC8C" :
                        serverType = EServerType.StoredProcessServer;
                        break;
                    case "440196D4-90F0-11D0-9F41-00A024BB830C" :
                        serverType = EServerType.WorkspaceServer;
                        break;

                    default: 
                        serverType = EServerType.UnknownServer;
                        break;
                }

                // Only the first component of the logical server is read. Product, version, vendor
                // and machine all come from it.
                serverComponentObj = (IMetadataObject)serverObj.GetAssociationMemberByIndex("UsingComponents", 0);

                productName     = serverComponentObj.GetAttribute("ProductName");
                softwareVersion = serverComponentObj.GetAttribute("SoftwareVersion");
                vendor          = serverComponentObj.GetAttribute("Vendor");

                associatedMachineObj = (IMetadataObject)serverComponentObj.GetAssociationMemberByIndex("AssociatedMachine", 0);
                physicalMachine = associatedMachineObj.Name;
            }
            catch (ArgumentException) { }
            
            // This is a flag test. Any type that shares a bit with InvalidExecutionServers rejects
            // the stored process, including types left at their defaults by an early stop.
            if ((serverType & EServerType.InvalidExecutionServers) != 0)
            {
                throw new ArgumentException(r("Server information not available or invalid Stored"));
            }

            // The logical server name is taken from serverObj, not from the component or the
            // machine.
            ServerInformation si = new ServerInformation( serverObj.Name, 
                                                            serverType,
                                                            productName, 
                                                            softwareVersion, 
                                                            vendor, 
                                                            physicalMachine );
            return si;
        }
    }

}
