/*
 * Models one stored process while it is being authored. Its definition (name, keywords, execution
 * server, code file, output package type and parameter tree) is loaded from a metadata repository
 * into fields, edited, and written back. The write either updates the existing entity in place or
 * builds a new one. The code text itself lives on the execution server and is read and written
 * through a workspace file service. Status and error flags are recomputed from the fields on every
 * request and decide whether every required setting is present. saveToOMS orders the steps:
 * metadata first, then the code file, then an optional web page.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Xml.Serialization;

using GARRETRA.EG.AddIns;
using GARRETRA.EG.AddIns.Management;
using GARRETRA.EG.SDS.Model;
using SDSUtils = GARRETRA.EG.SDS.Metadata.MetadataManager.Utils;
using GARRETRA.EG.Utilities;

using GARRETRAMetadata;
using GARRETRAObjectManager;
using SASOMI;
using GARRETRAStoredProcess;

namespace GARRETRA.EG.StoredProcesses.Model {
	public class RemoteAppStoredProcess : RemoteAppBase {

        #region Structures
            /// <summary>
            /// Remembers the ids and output type chosen in a session so the next session can start
            /// from them. The constructor parses the XML that SerializeMe writes, using an
            /// XmlSerializer for this same type, so the public fields and the parameterless
            /// constructor are what that round trip relies on.
            /// </summary>
            [Serializable()]
            public class SPManagerDefaults {
                public string Version;
                public string MetadataLocationId;
                public string ExecutionServerId;
                public string ExecutionServerPathId;
                public RemoteAppStoredProcess.EResultPackageType OutputType;

                /// <summary>
                /// Empty ids mean that nothing was chosen, and None means that no output package is
                /// produced.
                /// </summary>
                public void ClearSettings () {
                    Version = "1.0";
                    MetadataLocationId = string.Empty;
                    ExecutionServerId = string.Empty;
                    ExecutionServerPathId = string.Empty;
                    OutputType = EResultPackageType.None;
                    }

                public SPManagerDefaults () {
                    ClearSettings();
                    }

                /// <summary>
                /// Writes every public field as XML into a string. The RemoteAppStoredProcess
                /// constructor reads this exact format back.
                /// </summary>
                public string SerializeMe () {
                    System.Xml.Serialization.XmlSerializer serializeDefaults = new System.Xml.Serialization.XmlSerializer (typeof(RemoteAppStoredProcess.SPManagerDefaults));

                    StringWriter sw = new StringWriter ();
                    serializeDefaults.Serialize (sw, this);

                    return sw.ToString ();
                    }
                }
            /// <summary>
            /// Each permanent kind shares the 0x0100 bit and adds one bit of its own. For example,
            /// Permanent_DAVlocation 0x0110 is 0x0100 combined with 0x0010. The rest of this class
            /// compares these values with equality, never with masks, and Defined is zero, not
            /// None.
            /// </summary>
            [Flags]
            public enum EResultPackageType {
                Defined							= 0x0000,
                None							= 0x0001,
                Streaming						= 0x0002,
                Transient						= 0x0004,
                Permanent						= 0x0100,
                Permanent_DAVlocation			= 0x0110,
                Permanent_PersonalRepository	= 0x0120,
                Permanent_FileSystemArchive		= 0x0140
                }

            /// <summary>
            /// Required bits sit in the low word and optional bits in the high bits.
            /// AppContainsAllRequiredFields masks the computed status with RequiredObjects and asks
            /// that all nine required bits be set.
            /// </summary>
            [Flags]
            public enum EStoredProcessStatus {
                ClearAllFlags = 0x0000,
                NameDefined = 0x00000001,
                MetadataLocationDefined = 0x00000002,
                LogicalExecutionServerDefined = 0x00000004,
                GARRETRACodeFileNameDefined = 0x00000008,
                GARRETRACodeFileNameValid = 0x00000010,
                SourceFileLocationDefined = 0x00000020,
                OutputPackagesConfigured = 0x00000040,
                WebPageRequirementsMet = 0x00000080,
                GARRETRACodeSupplied = 0x00000100,
                RequiredObjects = NameDefined | MetadataLocationDefined | LogicalExecutionServerDefined | GARRETRACodeFileNameDefined | GARRETRACodeFileNameValid | SourceFileLocationDefined |
                                                  OutputPackagesConfigured | WebPageRequirementsMet | GARRETRACodeSupplied,
                GroupsDefined = 0x08000000,
                ParametersDefined = 0x10000000,
                KeywordsDefined = 0x20000000,
                DescriptionDefined = 0x40000000,
                OptionalObjects = GroupsDefined | ParametersDefined | KeywordsDefined | DescriptionDefined,
                }

            /// <summary>
            /// The low bits pair one for one with the required status bits: NameUndefined 0x1
            /// matches NameDefined 0x1, and so on up to 0x100. The output-package problems start at
            /// 0x10000. ClearAllFlags and NoErrors are both zero.
            /// </summary>
            [Flags]
            public enum EStoredProcessErrors {
                ClearAllFlags = 0x0000,
                NoErrors = 0x0000,
                NameUndefined =                 0x00000001,
                MetadataLocationUndefined =     0x00000002,
                LogicalExecutionServerUndefined=0x00000004,
                GARRETRACodeFileNameUndefined =      0x00000008,
                GARRETRACodeFileNameInvalid =        0x000000010,
                SourceFileLocationUndefined=    0x00000020,
                OutputPackagesNotConfigured =   0x00000040,
                WebPageRequirementsNotMet =     0x00000080,
                GARRETRACodeNotSupplied=             0x00000100,

                DAVServerUndefined =            0x00010000,
                DAVBasePathUndefined =          0x00020000,
                DAVCollectionUndefined =		0x00040000,
                PersonalRepositoryUndefined=	0x00080000,
                ArchivePathUndefined =          0x00100000,
                ArchiveNameUndefined =          0x00200000,

                UnknownOutputType =             0x00400000,
                }

			#endregion Structures

		#region constructors
		/// <summary>
		/// Shortcut for the case with no serialized remote app settings; the base class receives
		/// null.
		/// </summary>
		public RemoteAppStoredProcess (Repository repository, string serializedStoredProcessDefaults) 
			: this (repository, serializedStoredProcessDefaults, null) {
			}


		public RemoteAppStoredProcess (Repository repository, string serializedStoredProcessDefaults, string serializedRemoteAppSettings) 
			: base (serializedRemoteAppSettings) {
			c_BufferSize = 8192;				// declare before calls to initializeme!!!!
			m_repository = repository;
			// Type table that maps a type name and an SQL type to a parameter type. Parameter
			// loading and saving both look types up here.
			ParameterDataTypes = new SPParameterTypes(repository);
			// Connection details are copied into RAMSettings only when the repository has a
			// current metadata server; otherwise they keep whatever the base constructor set.
			if (m_repository.CurrentMetadataServerDef != null) {
                RAMSettings.MachineDNSName = (string)m_repository.CurrentMetadataServerDef.MachineDNSName;
				RAMSettings.Port = m_repository.CurrentMetadataServerDef.Port;
                RAMSettings.Protocol = m_repository.CurrentMetadataServerDef.Protocol.ToString();
                RAMSettings.ClassIdentifier = m_repository.CurrentMetadataServerDef.ClassIdentifier;
				RAMSettings.RepositoryName = m_repository.RepositoryMetadataObject.Name;
				RAMSettings.RepositoryId = m_repository.RepositoryMetadataObject.Id;
				}
            // These are reset before the defaults are read, so a failed or absent deserialization
            // leaves no output type and no tree or server.
            ResultPackageType = EResultPackageType.None;
			m_currentSPTree = null;
			m_originalSPTree = null;
			SPExecutionLogicalServer = null;

			// Saved defaults are used only when a non-empty string is supplied; null or empty
			// falls through to fresh defaults.
			if ((serializedStoredProcessDefaults != null) && (serializedStoredProcessDefaults.Length > 0)) {
				XmlSerializer deserializeDefaults = new XmlSerializer (typeof(SPManagerDefaults));
				StringReader sr = new StringReader (serializedStoredProcessDefaults);
				try {
					m_spmDefaults = (SPManagerDefaults)deserializeDefaults.Deserialize (sr);
					ResultPackageType = m_spmDefaults.OutputType;

					string	template = "<Templates>\n\t<Tree Name=\"\">\t</Tree>\t</Templates>";

					try {
						// The tree is fetched twice so that the current and the original tree are
						// separate objects. updateExistingOmsStoredProcess compares their ids to
						// decide whether to move the stored process. A failed lookup leaves both
						// trees null.
						m_currentSPTree = getMetadataObjectFromId(m_spmDefaults.MetadataLocationId, "Tree", template);
						m_originalSPTree = getMetadataObjectFromId(m_spmDefaults.MetadataLocationId, "Tree", template);
                        }
					catch (ArgumentException) {
						}
					try {
						template = "<Templates>\n\t<LogicalServer Name=\"\">"
						+								"\t\t<ComputeTasks/>"
						+								"\t\t<UsedByComponents/>"
						+								"\t\t<UsingComponents/>"
						+								"\t\t<UsingPrototype/>"
						+								"\t\t</LogicalServer></Templates>";
						// Assigning the logical server through its property clears the code
						// directory and derives the server context. The directory must therefore
						// be assigned after this line, or the setter would wipe it. If the server
						// lookup throws, the directory is not loaded either.
						SPExecutionLogicalServer = getMetadataObjectFromId(m_spmDefaults.ExecutionServerId, "LogicalServer", template);

						template = "<Templates>\n\t<Directory Name=\"\" DirectoryName=\"\" IsRelative=\"\">"
						+ "       <Parent/>"
						+ "       <DeployedComponents/>"
						+ "\t\t</Directory></Templates>";
						SPCodeDirectory = getMetadataObjectFromId(m_spmDefaults.ExecutionServerPathId, "Directory", template);
						}
					catch (ArgumentException) {
						}
					}
				catch (ArgumentException) {
					}
				catch (InvalidOperationException) {
					// XmlSerializer signals unreadable XML with InvalidOperationException. The
					// user is told, and fresh defaults replace the bad ones.
					Notification.InvokeMessageBox(r("The stored process defaults saved with the project"), r("Project data error"),
						r("The stored process manager was unable to interpret"), UtilErrorDialog.EButtons.Ignore, EApplicationNotification.MessageBox);
					m_spmDefaults = new SPManagerDefaults();
					}
				}
			else {
				m_spmDefaults = new SPManagerDefaults();
				}
			Name = string.Empty;
			m_serverType = EServerType.NoServer;
			m_SPEntity = null;
			OriginalSAScode = string.Empty;
			m_keywords = string.Empty;
			m_originalKeywords = new Hashtable();
			m_originalDuplicateKeywords = new ArrayList();
			// A placeholder id from a running counter. loadFromOMS and saveNewStoredProcessToOMS
			// replace it with the repository id.
			Id = "Stored Process #" + AppModel.GetNextUniqueValue().ToString ();
			m_IdOfStoredProcessToOverwrite = string.Empty;
			Parameters = new Hashtable ();
			ParameterGroups = new HierarchicalHashtable ();
			// The general group is keyed by the placeholder id and becomes both the root group and
			// the first entry of ParameterGroups. Parameters added before any load therefore have
			// a root to hang from.
			SPParameterGroup spParameterGroup = new SPParameterGroup (null, Id);
			spParameterGroup.Name = AppModel.r ("GeneralGroup");
			ParameterGroups.Add (spParameterGroup);
			RootGroup = spParameterGroup;
			}
		#endregion

		#region utilities
		/// <summary>
		/// Fetches one object by type and id. The template lists the attributes and associations to
		/// return with it. A null result and a COMException both become an ArgumentException
		/// (carrying the COM error, if any), so callers only catch one exception type.
		/// </summary>
		private MetadataObject getMetadataObjectFromId (string Id, string type, string template) {
			MetadataObject returnObject = null;
			bool accessError = false;
			Exception exception = null;
			try {
				returnObject = (MetadataObject)m_repository.RepositoryMetadataObject.GetMetadataObject (type, Id, null, template, 0, 0);
				if (returnObject == null)
					accessError = true;
				}
			catch (COMException e) {
				exception = e;
				accessError = true;
				}
			if (accessError) {
				throw new ArgumentException (r ("Metadata access error"), exception);
				}
			return returnObject;
			}
		#endregion

		#region OMS
		/// <summary>
		/// Loads by id, path and name from the saved settings. The cached code text is restored
		/// afterwards, because the load itself never sets OriginalSAScode.
		/// </summary>
		public void loadFromOMS (RemoteAppMgrSettings RAMSettings) {
			loadFromOMS (RAMSettings.AppId, RAMSettings.AppRepositoryFullPath, RAMSettings.AppName);
			OriginalSAScode = RAMSettings.OriginalSAScode;
			}

		/// <summary>
		/// Empty path and name skip the path lookup and go straight to the fetch by id.
		/// </summary>
		public void loadFromOMS (string Id) {
			loadFromOMS (Id, string.Empty, string.Empty);
			}

		public void loadFromOMS (string Id, string fullPath, string name) {
			MetadataObject omsObject = null;
			string error = string.Empty;
			// The path lookup is tried only when both path and name are non-empty; it looks up
			// path + "/" + name. When it finds nothing, the object is fetched by id as a
			// ClassifierMap instead.
			if ((name != null) && (name.Length > 0) && (fullPath != null) && (fullPath.Length > 0)) {
				Repository.GetIDFromFullPath (fullPath + "/" + name, out omsObject);
				}
			if (omsObject == null) {
				try {
					string template = "<Templates>\n<ClassifierMap Name=\"\" Desc=\"\"></ClassifierMap></Templates>";
					omsObject = (MetadataObject)m_repository.RepositoryMetadataObject.GetMetadataObject ("ClassifierMap", Id, null, template, 0, 0);

					} 
				catch (COMException comException) {
					throw new ApplicationTerminateOMSErrorException(true, true, false, EExceptionType.Error, 
						r("Could not load stored process from metadata."),
						r("The stored process you are trying to access could"),
						r(	"The stored process manager was unable to load the"),
						0, comException);
					}
				}
			// Reached when the path lookup failed and the fetch by id returned null. Both this
			// case and a COM failure end the application path with a terminate exception.
			if (omsObject == null) {
				throw new ApplicationTerminateOMSErrorException(true, true, false, EExceptionType.Error, 
					r("Could not load stored process from metadata."), 
					r("The stored process you are trying to access could"),
					r("The stored process manager was unable to load the"),
					0, null);
				}
			GARRETRAMetadata.EntityClass entity = new GARRETRAMetadata.EntityClass ();
			entity.LoadFromMetadata (omsObject);
			loadFromOMS (entity);
			}


		/// <summary>
		/// Rebuilds every field from an entity. The progress notification is opened here and closed
		/// at the end of the method.
		/// </summary>
		public void loadFromOMS (GARRETRAMetadata.EntityClass entity) {
			// Input streams are rebuilt only when the output type turns out to be streaming; for
			// any other type they stay null.
			m_inputStreams = null;
			m_SPEntity = entity;
			Notification.SendSPNotification(r("Loading stored process from Metadata Server"), "", 0, 0, EApplicationNotification.BeginNotification);
			string template = 
"<Templates>\n\t<ClassifierMap Name=\"\" Desc=\"\">"
+"\t\t<ComputeLocations/>"
+"\t\t<SourceCode/>"
+"\t\t<ClassifierTargets/>"
+"\t\t<ClassifierSources/>"
+"\t\t<PrimaryPropertyGroup/>"
+"\t\t<Trees/>"
+"\t\t<Keywords/>"
+"\t\t</ClassifierMap>"
+"\t<LogicalServer Name=\"\">"
+"\t\t<ComputeTasks/>"
+"\t\t<UsedByComponents/>"
+"\t\t<UsingComponents/>"
+"\t\t<UsingPrototype/>"
+"\t\t</LogicalServer>"
+"\t<Prototype Name=\"\">"
+"\t\t</Prototype>"
+"\t<File Name=\"\" FileName=\"\">"
+"\t\t<Directories/>"
+"\t\t</File>"
+ "\t<Directory Name=\"\" DirectoryName=\"\" IsRelative=\"\">"
+ "       <Parent/>"
+ "       <DeployedComponents/>"
+ "\t\t</Directory>"
+"\t<Report Name=\"\" ReportType=\"\">"
+"\t\t<Properties/>"
+"\t\t<ReportLocation/>"
+"\t\t</Report>"
+"\t<ArchiveFile Name=\"\" FileName=\"\" IsARelativeName=\"\">"
+"\t\t<Directories/>"
+"\t\t</ArchiveFile>"
+"\t<PropertyGroup Name=\"\">"
+"\t\t<SubPropertyGroups/>"
+"\t\t<GroupedProperties/>"
+"\t\t</PropertyGroup>"
+"\t<Property Name=\"\" PropertyName=\"\" DefaultValue=\"\" Desc=\"\">"
+"\t\t<OwningType/>"
+"\t\t<StoredConfiguration/>"
+"\t\t</Property>"

+"\t<PropertyType Name=\"\" SQLType=\"\">"
+"\t\t</PropertyType>"

+"\t<ServerComponent Name=\"\">"
+"\t\t</ServerComponent>"

+"\t<Keyword Name=\"\">"
+"\t\t</Keyword>"

+"\t<Stream Name=\"\">"
+"       <Properties/>"
+"\t\t</Stream>"

+"\t<TextStore Name=\"\" StoredText=\"\">"
+"\t\t</TextStore>"
+"\t<Tree Name=\"\">"
+"\t\t</Tree>"

+ "</Templates>";

			// The template names the object types and associations that the getEntity_ helpers and
			// the parameter loader read from this entity.
			m_SPEntity.Requery (template, 0, 0);
			Id = m_SPEntity.Id;
            // The resolved repository id is written back into the settings so later saves refer to
            // the same object.
            RAMSettings.AppResolvedId = Id;

			// Each helper catches its own metadata errors. A missing association therefore resets
			// only its part of the model and never stops the load.
			getEntity_nameAndDescription();
			getEntity_garretraCodeInfo();
			getEntity_outputPackages();

			ISASTaskStoredProcessParameter[] taskSelectedParameters = null;
			try {
				// Parameters and groups are cleared first, so a reload never mixes old entries
				// with new ones.
				Parameters.Clear ();
				ParameterGroups.Clear ();
				loadRecursivePropertyGroups ((PropertyGroup)m_SPEntity, null, this);
				// For task-based stored processes, the task's selected parameters are matched by
				// macro name against the variable names of the loaded, non-deleted parameters.
				// Hashtable.Add throws ArgumentException on a repeated variable name, and that
				// exception lands in the catch below.
				if (IsDerivedFromTask) {
					Task.SelectedParameters (ref taskSelectedParameters);
					Hashtable taskParameters = new Hashtable ();
					foreach (SPParameter parameter in Parameters.Values) {
						if (!parameter.IsDeleted) {
							taskParameters.Add (parameter.GARRETRAVariableName, parameter);
							}
						}

                    foreach (ISASTaskStoredProcessParameter taskParameter in taskSelectedParameters) {
						if (taskParameters.Contains (taskParameter.MacroName)) {
							// the macro parameter is still in the stored process metadata ...
							SPParameter spParameter = (SPParameter)taskParameters [taskParameter.MacroName];
							spParameter.TaskKey = taskParameter.Key;			// ... set the task parameter key
							spParameter.IsTaskParameter = true;					// ... identify the parameter as a task parameter
							}
						}
					}
				}
			catch (ArgumentException) {
				// When the parameter tree cannot be read, a root group named after the entity
				// label is added so that a root group still exists.
				SPParameterGroup parentGroup = new SPParameterGroup ((PropertyGroup)m_SPEntity, Id);
				parentGroup.Name = m_SPEntity.Label;
				RootGroup = parentGroup;
				ParameterGroups.Add (parentGroup);
				}
			Notification.EndNotification();
			}

		/// <summary>
		/// Name and description are copied as they are. Keywords are turned into a comma-and-space
		/// list and cached so saveKeywordsToMetadata can tell additions from removals.
		/// </summary>
		private void getEntity_nameAndDescription() {
			Name = m_SPEntity.Name;
			Description = m_SPEntity.Description;
			m_keywords = string.Empty;
			// The caches are replaced only when they are missing or already hold entries; an empty
			// cache is reused.
			if ((m_originalKeywords == null) || (m_originalKeywords.Count > 0))
				m_originalKeywords = new Hashtable();
			if ((m_originalDuplicateKeywords == null) || (m_originalDuplicateKeywords.Count > 0))
				m_originalDuplicateKeywords = new ArrayList();
			try {
				IMetadataCollection keywords = (IMetadataCollection)m_SPEntity.GetAssociation ("Keywords");
				StringBuilder sb = new StringBuilder ();
				bool first = true;
				// Names are trimmed, and the first occurrence of each distinct name wins, compared
				// case-sensitively by the Hashtable. For example, keywords "a", " b", "a" and ""
				// give m_keywords "a, b". The second "a" and the blank one go to the duplicates
				// list, which the next save deletes from the repository.
				foreach (IMetadataObject keyword in keywords) {
					string key = keyword.Name.Trim ();
					if (key.Length > 0 && !m_originalKeywords.Contains (key)) {
						m_originalKeywords.Add (key, keyword);
						if (!first) {
							sb.Append (", ");
							}
						else {
							first = false;
							}
						sb.Append (key);
						}
					else {
						m_originalDuplicateKeywords.Add (keyword);
						}
					}
				m_keywords = sb.ToString ();
				}
			catch (ArgumentException) {
				}
			}

		/// <summary>
		/// Reads the execution server, the metadata tree, and the source file with its directory.
		/// Each lookup has its own fallback, so one missing association does not hide the others.
		/// </summary>
		private void getEntity_garretraCodeInfo () {
			try {
				// Only the first compute location is used. Assigning it through the property also
				// clears the code directory.
				SPExecutionLogicalServer = (IMetadataObject)m_SPEntity.GetAssociationMemberByIndex ("ComputeLocations", 0);
				ServerWrapper executionServer = (ServerWrapper)Repository.ExecutionServerLookupTable [SPExecutionLogicalServer.Id];
				// A server missing from the lookup table is turned into the same exception as a
				// missing association, so both reset the server type to NoServer.
				if (executionServer == null)
					throw new ArgumentException ("Execution server not found in repository");
				ServerType = executionServer.ServerType;
				}
			catch (ArgumentException) {
				SPExecutionLogicalServer = null;
				ServerType = EServerType.NoServer;
				}
			m_currentSPTree = null;
			m_originalSPTree = null;

			try {
				m_currentSPTree = (IMetadataObject)m_SPEntity.GetAssociationMemberByIndex ("Trees", 0);
				// Unlike the constructor, both tree fields point at the same object here, so their
				// ids agree until the user picks another tree.
				m_originalSPTree = m_currentSPTree;
				}
			catch (ArgumentException) {
				}

			IMetadataObject sourceCode = null;
			SPCodeDirectory = null;
			SPSourceCodeFileName = string.Empty;
			// The source file is read only when the server type has a bit in
			// ValidExecutionServers. The directory lookup is nested so that the file name survives
			// a missing directory.
			if ((ServerType & EServerType.ValidExecutionServers) != 0) {
				try {
					sourceCode = (IMetadataObject)m_SPEntity.GetAssociationMemberByIndex ("SourceCode", 0);
					SPSourceCodeFileName = sourceCode.GetAttribute ("FileName");
					try {
						SPCodeDirectory = (IMetadataObject)sourceCode.GetAssociationMemberByIndex ("Directories", 0);
						}
					catch (ArgumentException) {
						}
					}
				catch (ArgumentException) {
					}
				}
            }

		/// <summary>
		/// Maps the first ClassifierTargets report to a ResultPackageType and loads the options for
		/// that type. When no report exists, the catch sets None and leaves the options untouched.
		/// </summary>
		void getEntity_outputPackages() {
			try {
				IMetadataObject report = (IMetadataObject)m_SPEntity.GetAssociationMemberByIndex ("ClassifierTargets", 0);
				string reportType = report.GetAttribute ("ReportType");

				// The SPNewInstance property counts as set only when its DefaultValue is exactly
				// "1". Any other value, or no property at all, gives false. The file-system
				// archive branch below can still turn it on.
				MetadataObject property = getAssociationObjectByAttribute (report, "Properties", "PropertyName", "SPNewInstance");
				if (property != null) {
					string value = ((IMetadataObject)property).GetAttribute ("DefaultValue");
					if (value == "1") {
						PermanentOutputOptions.NewInstance = true;
						}
					else {
						PermanentOutputOptions.NewInstance = false;
						}
					}
				else {
					PermanentOutputOptions.NewInstance = false;
					}

				// Each report type string maps to exactly one enum value. An unknown string
				// asserts and falls back to None.
				switch (reportType) {
					case "SPResultsNone":
						ResultPackageType = EResultPackageType.None;
						break;
					case "SPResultsTransientPackage":
						ResultPackageType = EResultPackageType.Transient;
						break;
					case "SPResultsPermanentFilePackage":
						ResultPackageType = EResultPackageType.Permanent_FileSystemArchive;
						getEntity_permanentResultsFileSystemArchive (report);
						break;
					case "SPResultsPermanentWebdavPRPackage":
						ResultPackageType = EResultPackageType.Permanent_PersonalRepository;
						getEntity_permanentResultsWebdavPRConfiguration (report);
						break;
					case "SPResultsPermanentWebdavPackage":
						ResultPackageType = EResultPackageType.Permanent_DAVlocation;
						getEntity_permanentResultsWebdavPackage (report);
						break;
					case "SPResultsStream":
						ResultPackageType = EResultPackageType.Streaming;
						getEntity_streamingResultsConfiguration ();
						break;
					default:
						Trace.Assert (false, "Output type not recognized", "The Stored Process Manager does not recognize " + reportType + 
							" as a valid output option.  The stored process output type will be set to 'None'");
						ResultPackageType = EResultPackageType.None;
						break;
					}
                // Options set during the load must not count as user edits; otherwise
                // updateEntity_outputPackages would rewrite an unchanged report.
                PermanentOutputOptions.IsDirty = false;
				}
			catch (ArgumentException) {
				ResultPackageType = EResultPackageType.None;
				}
			}

		/// <summary>
		/// The collection path comes from the directory. The base path is the directory's parent,
		/// and the server context is the parent's first deployed component. A failure midway keeps
		/// whatever was set before it.
		/// </summary>
		private void getEntity_permanentResultsWebdavPackage (IMetadataObject report) {
			try {
				IMetadataObject directory = (IMetadataObject)report.GetAssociationMemberByIndex ("ReportLocation", 0);
				PermanentOutputOptions.DavCollectionPath = directory.GetAttribute ("DirectoryName");
				IMetadataObject parent = (IMetadataObject)directory.GetAssociationMemberByIndex ("Parent", 0);
				PermanentOutputOptions.BasePath = parent;
				IMetadataObject serverContext = (IMetadataObject)parent.GetAssociationMemberByIndex ("DeployedComponents", 0);
				PermanentOutputOptions.ServerContext = serverContext;
				}
			catch (ArgumentException) {
				}
			}

		/// <summary>
		/// Only the relative collection path is stored for the personal repository type.
		/// </summary>
		private void getEntity_permanentResultsWebdavPRConfiguration (IMetadataObject report) {
			try {
				IMetadataObject directory = (IMetadataObject)report.GetAssociationMemberByIndex ("ReportLocation", 0);
				PermanentOutputOptions.PersonalCollectionPath = directory.GetAttribute ("DirectoryName");
				}
			catch (ArgumentException) {
				}
			}

		/// <summary>
		/// The location is either a directory or an archive file. A directory means a new instance
		/// per run, so the directory itself becomes the archive path. An archive file gives both
		/// the name and the first directory. updateEntity_outputPackages_updatePermanentFilePackage
		/// writes the same two shapes.
		/// </summary>
		private void getEntity_permanentResultsFileSystemArchive (IMetadataObject report) {
			try {
				IMetadataObject archiveFile = (IMetadataObject)report.GetAssociationMemberByIndex ("ReportLocation", 0);
				if (archiveFile.Type.ToLower() == "directory") {
					PermanentOutputOptions.ArchivePath = archiveFile;						// display partial path
					PermanentOutputOptions.NewInstance = true;
					}
				else {
					PermanentOutputOptions.ArchiveName = archiveFile.GetAttribute ("FileName");
					PermanentOutputOptions.ArchivePath = (IMetadataObject)archiveFile.GetAssociationMemberByIndex ("Directories", 0);		// display partial path
					}
				}
			catch (ArgumentException) {
				}
			}

		/// <summary>
		/// Builds the stream table keyed by stream id, one entry per ClassifierSources member.
		/// Repeated ids are kept once, and a source whose lookup fails is skipped without stopping
		/// the others.
		/// </summary>
		private void getEntity_streamingResultsConfiguration () {
			m_inputStreams = new Hashtable ();
			try {
				IMetadataCollection collection = (IMetadataCollection)m_SPEntity.GetAssociation ("ClassifierSources");
				foreach (IMetadataObject source in collection) {
					try {
						IMetadataObject stream = (IMetadataObject)source.GetAssociationMemberByIndex ("ReportLocation", 0);
						string id = (string)stream.Id;
						if (!m_inputStreams.Contains (id)) {
							InputStreamWrapper isw = new InputStreamWrapper (stream);
							m_inputStreams.Add (id, isw);
							}
						}
					catch (ArgumentException) {
						}
					}
				}
			catch (ArgumentException) {
				}
			}

		/// <summary>
		/// Name and description are assigned only when they differ. Keywords are then reconciled
		/// against the cache built at load time.
		/// </summary>
		private void updateEntity_nameAndDescription () {
			if (m_SPEntity.Name != Name) {
				m_SPEntity.Name = Name;
				}
			if (m_SPEntity.Description != Description) {
				m_SPEntity.Description = Description;
				}
			saveKeywordsToMetadata (false);
			}

		/// <summary>
		/// Brings the compute location, source file and code directory of the existing entity into
		/// line with the fields. SPExecutionLogicalServer and SPCodeDirectory must be non-null
		/// here, because their ids are read without checks.
		/// </summary>
		private void updateEntity_garretraCodeInfo () {
			IMetadataObject executionLogicalServer = null;
			try {
#pragma warning disable 219
				Array dummy = (Array)m_SPEntity.AssociationNames;
#pragma warning restore 219
				executionLogicalServer = (IMetadataObject)m_SPEntity.GetAssociationMemberByIndex ("ComputeLocations", 0);
				}
			catch (ArgumentException) {
				}
			Notification.AdvanceBar();
			IMetadataObject sourceFile = null;
			try {
				sourceFile = (IMetadataObject)m_SPEntity.GetAssociationMemberByIndex ("SourceCode", 0);
				}
			catch (ArgumentException) {
				}
			Notification.AdvanceBar();
			// When the server changed, or none was stored, the old location is removed. The old
			// source file is detached and deleted, so the block below creates a fresh File object
			// for the new server.
			if (executionLogicalServer == null || executionLogicalServer.Id != SPExecutionLogicalServer.Id) {
				try {
					if (executionLogicalServer != null) {
						m_SPEntity.RemoveAssociationMember ("ComputeLocations", executionLogicalServer);
						}
					}
				catch (ArgumentException) {
					}
				try {
					m_SPEntity.RemoveAllAssociationMembers ("SourceCode");
					if (sourceFile != null)
						sourceFile.DeleteFromRepository ();
					sourceFile = null;
					}
				catch (ArgumentException) {
					}
				SPExecutionLogicalServer.UpdateRepository ();
				m_SPEntity.AddAssociation ("ComputeLocations", SPExecutionLogicalServer, false);
				m_SPEntity.UpdateRepository ();
				}
			Notification.AdvanceBar();
			// A missing source file gets a new File with a relative name. An existing one has only
			// its FileName rewritten, and only when it changed.
			if (sourceFile == null) {
				sourceFile = (IMetadataObject)m_repository.RepositoryMetadataObject.CreateMetadataObject ("File", null);
				sourceFile.Name = Name + " source code file";
				sourceFile.Description = Name + " source code file";
				sourceFile.SetAttribute ("IsARelativeName", "1");
				sourceFile.SetAttribute ("FileName", SPSourceCodeFileName);
				m_SPEntity.AddAssociation ("SourceCode", sourceFile, false);
				}
			else {
				string sourceFileName = string.Empty;
				try {
					sourceFileName = sourceFile.GetAttribute ("FileName");
					}
				catch (ArgumentException) {
					}
				if (SPSourceCodeFileName != sourceFileName) {
					sourceFile.SetAttribute ("FileName", SPSourceCodeFileName);
					}
				}
			Notification.AdvanceBar();
			IMetadataObject directory = null;
			try {
				directory = (IMetadataObject)sourceFile.GetAssociationMemberByIndex ("Directories", 0);
				}
			catch (ArgumentException) {
				}
			Notification.AdvanceBar();
			// The directory association is replaced only when none exists or it points at another
			// directory.
			if (directory == null || directory.Id != SPCodeDirectory.Id) {
				try {
					sourceFile.RemoveAllAssociationMembers ("Directories");
					}
				catch (ArgumentException) {
					}
				sourceFile.AddAssociation ("Directories", SPCodeDirectory, false);
				}
			Notification.AdvanceBar();
			}

		/// <summary>
		/// Rewrites the report only when the stored type differs from ResultPackageType, when the
		/// permanent options were edited, or when the output is streaming. A stored "SPResultsNone"
		/// report, an unknown type or a missing report always counts as changed.
		/// </summary>
		private void updateEntity_outputPackages () {
			IMetadataObject report = null;
			bool report_reset = false;
			string reportType = string.Empty;

			try {
				report = (IMetadataObject)m_SPEntity.GetAssociationMemberByIndex ("ClassifierTargets", 0);
				reportType = report.GetAttribute ("ReportType");
				switch (reportType) {
					case "SPResultsNone":
						report_reset = true;
						break;
					case "SPResultsTransientPackage":
						report_reset = ResultPackageType != EResultPackageType.Transient;
						break;
					case "SPResultsPermanentFilePackage":
						report_reset = ResultPackageType != EResultPackageType.Permanent_FileSystemArchive;
						break;
					case "SPResultsPermanentWebdavPRPackage":
						report_reset = ResultPackageType != EResultPackageType.Permanent_PersonalRepository;
						break;
					case "SPResultsPermanentWebdavPackage":
						report_reset = ResultPackageType != EResultPackageType.Permanent_DAVlocation;
						break;
					case "SPResultsStream":
						report_reset = ResultPackageType != EResultPackageType.Streaming;
						break;
					default:
						report_reset = true;
						break;
					}
				}
			catch (ArgumentException) {
				report_reset = true;
				}

			// Streaming reports always go through, so edits to the input streams are written even
			// when the type and options are unchanged.
			if (!report_reset && ! PermanentOutputOptions.IsDirty && reportType != "SPResultsStream")
				return;
			Notification.AdvanceBar();
			// Old locations are detached first. Non-directory objects are deleted, while directory
			// objects are only detached and stay in the repository.
			if (report != null) {
				try {
					IMetadataCollection oldReportLocations = (IMetadataCollection)report.GetAssociation ("ReportLocation");
					report.RemoveAllAssociationMembers ("ReportLocation");
					foreach (IMetadataObject omsObject in oldReportLocations) {
						if (omsObject.Type.ToLower () != "directory") {
							omsObject.DeleteFromRepository ();
							}
						}
					}
				catch (ArgumentException) {
					}
				}
			// With no output, an existing report is detached and deleted. When there was no
			// report, nothing is left to do.
			if (ResultPackageType == EResultPackageType.None) {
				if (report != null) {
					m_SPEntity.RemoveAllAssociationMembers("ClassifierTargets");
					report.DeleteFromRepository ();
					return;
					}
				}
			else {
				if (report == null) {
					report = (MetadataObject)m_repository.RepositoryMetadataObject.CreateMetadataObject ("Report", null);
					m_SPEntity.AddAssociation ("ClassifierTargets", report, false);
					}
				report.Name = Name + " output type";
				report.Description = Name + " output type";

				// Same mapping as configureEntity_outputPackages. Each permanent type writes a
				// fresh location object, because the old ones were detached above.
				switch (ResultPackageType) {
					case EResultPackageType.None:
						reportType = string.Empty;
						PermanentOutputOptions.NewInstance = false;
						break;
					case EResultPackageType.Streaming:
						reportType = "SPResultsStream";
						updateEntity_outputPackages_updateStreams (report);
						PermanentOutputOptions.NewInstance = false;
						break;
					case EResultPackageType.Transient:
						reportType = "SPResultsTransientPackage";
						PermanentOutputOptions.NewInstance = false;
						break;
					case EResultPackageType.Permanent_DAVlocation:
						reportType = "SPResultsPermanentWebdavPackage";
						updateEntity_outputPackages_updateWebdavPackage (report);
						break;
					case EResultPackageType.Permanent_FileSystemArchive:
						reportType = "SPResultsPermanentFilePackage";
						updateEntity_outputPackages_updatePermanentFilePackage (report);
						break;
					case EResultPackageType.Permanent_PersonalRepository:
						reportType = "SPResultsPermanentWebdavPRPackage";
						updateEntity_outputPackages_updatePersonalRepository (report);
						break;
					default:
						Trace.Assert (false, "Output type not supported", "Output type not supported");
						reportType = string.Empty;
						break;
					}
				// An empty type asserts and stops before ReportType is written, so the report
				// keeps its previous type attribute.
				if (reportType == string.Empty) {
					Trace.Assert (false, "Configuration error in updateEntity_OutputPackages", 
						"Configuration error in updateEntity_OutputPackages. Report type is not being properly set.");
					return;
					}
				updateEntity_outputPackages_newInstanceFlag (report);
				report.SetAttribute ("ReportType", reportType);
				}
			return;
			}

		/// <summary>
		/// Makes sure the report has a "_WEBOUT" output stream, then applies each input stream
		/// wrapper to metadata. InputStreams must be non-null at this point. It is filled when a
		/// streaming report is loaded, or by the InputStreams setter.
		/// </summary>
		void updateEntity_outputPackages_updateStreams (IMetadataObject report) {
			MetadataObject objStream = getAssociationObjectByAttribute (report, "ReportLocation", "Name", "_WEBOUT");
			if (objStream == null) {
				objStream = (MetadataObject)m_repository.RepositoryMetadataObject.CreateMetadataObject ("Stream", null);
				objStream.Name = "_WEBOUT";
				report.AddAssociation ("ReportLocation", objStream, false);
				}
			IRepository omsRepository = m_repository.RepositoryMetadataObject;
			foreach (InputStreamWrapper isw in m_inputStreams.Values) {
				// Existing deleted streams are removed. New streams become a Report of type
				// "SPInputStream" holding a Stream and are attached as ClassifierSources. Existing
				// edited streams get their name, description and MultiPass flag updated and
				// committed.
				if (!isw.IsNewStream && isw.IsDeleted) {
					isw.MetadataObject.DeleteFromRepository ();
					}
				else if (isw.IsNewStream) {
					MetadataObject objSource = (MetadataObject)omsRepository.CreateMetadataObject ("Report", null);
					objSource.Name = isw.Name;
					objSource.Description = isw.Description;
					objSource.SetAttribute ("ReportType", "SPInputStream");
					MetadataObject objStreamSource = (MetadataObject)omsRepository.CreateMetadataObject ("Stream", null);
					objStreamSource.Name = isw.Name;
					objStreamSource.Description = isw.Description;
					objSource.AddAssociation ("ReportLocation", objStreamSource, false);

					// The MultiPass property carries DefaultValue "1" and a PropertyType with
					// SQLType "12", the same typing used for the SPNewInstance property.
					if (isw.IsMultiPassReadAllowed) {
						MetadataObject objProperty = (MetadataObject)omsRepository.CreateMetadataObject ("Property", null);
						objProperty.SetAttribute ("DefaultValue", "1");
						objProperty.SetAttribute ("PropertyName", "MultiPass");
						objProperty.Name = "MultiPass";
						MetadataObject objPropertyType = (MetadataObject)omsRepository.CreateMetadataObject ("PropertyType", null);
						objPropertyType.Name = "SP Property Type";
						objPropertyType.SetAttribute ("SQLType", "12");
						objProperty.AddAssociation ("OwningType", objPropertyType, false);
						objStreamSource.AddAssociation ("Properties", objProperty, false);
						}
					m_SPEntity.AddAssociation ("ClassifierSources", objSource, false);
					}
				else if (isw.IsDirty) {
					isw.MetadataObject.Name = isw.Name;
					isw.MetadataObject.Description = isw.Description;
					MetadataObject objMultiPassProperty = getAssociationObjectByAttribute (isw.MetadataObject, "Properties", "PropertyName", "MultiPass");
					if (isw.IsMultiPassReadAllowed) {
						if (objMultiPassProperty == null) {
							objMultiPassProperty = (MetadataObject)omsRepository.CreateMetadataObject ("Property", null);
							objMultiPassProperty.SetAttribute ("PropertyName", "MultiPass");
							objMultiPassProperty.Name = "MultiPass";
							MetadataObject objPropertyType = (MetadataObject)omsRepository.CreateMetadataObject ("PropertyType", null);
							objMultiPassProperty.AddAssociation ("OwningType", objPropertyType, false);
							isw.MetadataObject.AddAssociation ("Properties", objMultiPassProperty, false);
							}
						// Multi-pass is switched by the DefaultValue: "1" turns it on and "0"
						// turns it off. The property object is never removed.
						objMultiPassProperty.SetAttribute ("DefaultValue", "1");
						}
					else {
						if (objMultiPassProperty != null) {
							objMultiPassProperty.SetAttribute ("DefaultValue", "0");
							}
						}
					isw.MetadataObject.UpdateRepository ();
					}
				}
			}

		/// <summary>
		/// Only the personal repository and DAV types carry an SPNewInstance property. The
		/// file-system archive expresses new instances through its location type instead.
		/// </summary>
		void updateEntity_outputPackages_newInstanceFlag (IMetadataObject report) {
			bool newInstanceIsSupported = false;
			if (ResultPackageType == EResultPackageType.Permanent_PersonalRepository) {
				newInstanceIsSupported = true;
				}
			else if (ResultPackageType == EResultPackageType.Permanent_DAVlocation) {
				newInstanceIsSupported = true;
				}
			MetadataObject objProperty = getAssociationObjectByAttribute (report, "Properties", "PropertyName", "SPNewInstance");

			// A flag that is wanted but absent is created only for a supported type. A present
			// property is deleted when the type no longer supports it or the flag is off. A
			// present, wanted, supported property is left unchanged.
			if (PermanentOutputOptions.NewInstance && objProperty == null) {
				if (newInstanceIsSupported) {
					IRepository omsRepository = m_repository.RepositoryMetadataObject;
					objProperty = (MetadataObject) omsRepository.CreateMetadataObject ("Property", null);
					objProperty.Name = "SPNewInstance";
					objProperty.Description = Name + " new instance flag";
					objProperty.SetAttribute ("PropertyName", "SPNewInstance");
					objProperty.SetAttribute ("DefaultValue", "1");
					MetadataObject objPropertyType = (MetadataObject)omsRepository.CreateMetadataObject ("PropertyType", null);
					objPropertyType.Name = "SP Property Type";
					objPropertyType.SetAttribute ("SQLType", "12");
					objProperty.AddAssociation ("OwningType", objPropertyType, false);
					report.AddAssociation ("Properties", objProperty, false);
					}
				}
			else if (objProperty != null) {
				if (!newInstanceIsSupported || !PermanentOutputOptions.NewInstance) {
					objProperty.DeleteFromRepository ();
					}
				}
			}

		/// <summary>
		/// Each save builds a new relative Directory under BasePath. It is named from the stored
		/// process and tagged with a FileSystemType property of "WebDAV".
		/// </summary>
		private void updateEntity_outputPackages_updateWebdavPackage (IMetadataObject report) {
			IRepository omsRepository = m_repository.RepositoryMetadataObject;
			MetadataObject omsDirectory = (MetadataObject) omsRepository.CreateMetadataObject ("Directory", null);
			omsDirectory.Name = Name + " output package";
			omsDirectory.Description = Name + " output package";
			omsDirectory.SetAttribute ("DirectoryName", PermanentOutputOptions.DavCollectionPath);
			omsDirectory.SetAttribute ("IsRelative", "1");
			omsDirectory.AddAssociation ("Parent", PermanentOutputOptions.BasePath, false);

			MetadataObject objFileSystem = (MetadataObject) m_repository.RepositoryMetadataObject.CreateMetadataObject ("Property", null);
			objFileSystem.Name = "FileSystemType";
			objFileSystem.SetAttribute ("PropertyName", "FileSystemType");
			objFileSystem.SetAttribute ("DefaultValue", "WebDAV");
			MetadataObject objProtype = (MetadataObject) m_repository.RepositoryMetadataObject.CreateMetadataObject ("PropertyType", null);
			objProtype.SetAttribute ("SQLType", "12");
			objProtype.Name = "SP Property Type";
			objFileSystem.AddAssociation ("OwningType", objProtype, false);
			omsDirectory.AddAssociation ("Properties", objFileSystem, false);

			report.AddAssociation ("ReportLocation", omsDirectory, false);
			}

		/// <summary>
		/// With NewInstance set, the chosen archive directory itself becomes the location.
		/// Otherwise a new relative ArchiveFile with the chosen name is placed in that directory.
		/// getEntity_permanentResultsFileSystemArchive tells the two apart by the location's type.
		/// </summary>
		private void updateEntity_outputPackages_updatePermanentFilePackage (IMetadataObject report) {
			IRepository omsRepository = m_repository.RepositoryMetadataObject;
			if (PermanentOutputOptions.NewInstance) {
				report.AddAssociation ("ReportLocation", PermanentOutputOptions.ArchivePath, false);
				}
			else {
				MetadataObject omsArchiveFile = (MetadataObject)omsRepository.CreateMetadataObject ("ArchiveFile", null);
				omsArchiveFile.Name = Name + " output package";
				omsArchiveFile.Description = Name + " output package";
				omsArchiveFile.SetAttribute ("FileName", PermanentOutputOptions.ArchiveName);
				omsArchiveFile.SetAttribute ("IsARelativeName", "1");
				omsArchiveFile.AddAssociation ("Directories", PermanentOutputOptions.ArchivePath, false);
				report.AddAssociation ("ReportLocation", omsArchiveFile, false);
				}
			}

		/// <summary>
		/// The personal repository location is a relative Directory with no parent.
		/// </summary>
		private void updateEntity_outputPackages_updatePersonalRepository (IMetadataObject report) {
			IRepository omsRepository = m_repository.RepositoryMetadataObject;
			MetadataObject omsDirectory = (MetadataObject)omsRepository.CreateMetadataObject ("Directory", null);
			omsDirectory.Name = Name + " output package";
			omsDirectory.Description = Name + " output package";
			omsDirectory.SetAttribute ("DirectoryName", PermanentOutputOptions.PersonalCollectionPath);
			omsDirectory.SetAttribute ("IsRelative", "1");
			report.AddAssociation ("ReportLocation", omsDirectory, false);
			}

		/// <summary>
		/// Order: name and keywords, code location, output packages, then a commit. After that the
		/// parameter tree is rebuilt and committed again, and finally the tree membership moves if
		/// the user picked another tree. The first progress bar spans 12 steps.
		/// </summary>
		void updateExistingOmsStoredProcess () {
			try {
				Notification.SendSPNotification(r("Saving stored process..."), "", 12, 1, EApplicationNotification.BeginNotification);
				Notification.AdvanceBar();
				IRepository omsRepository = m_repository.RepositoryMetadataObject;
				updateEntity_nameAndDescription ();
				updateEntity_garretraCodeInfo ();
				updateEntity_outputPackages ();
                Notification.AdvanceBar();
                m_SPEntity.UpdateRepository ();
                Notification.FinishBar();
                uglyUpdateParameters ();
                m_SPEntity.UpdateRepository ();
                // Membership is moved only when both trees are known and their ids differ;
                // otherwise the entity stays where it is.
                if (OriginalSPTree != null && SPTree != null && OriginalSPTree.Id != SPTree.Id) {
                    configureEntity_metadataLocation ((MetadataObject)m_SPEntity.GetMetadataObject ());
                    }
				Notification.FinishBar();
				}
			catch (NotSupportedException err) {
				Trace.Assert(false, "Error in updating existing stored process");
				throw err;
				}
			finally {
				Notification.EndNotification();
				}
			}

        /// <summary>
        /// Parameters are not compared with what is stored. The whole property tree is deleted, the
        /// entity is reloaded by id, and every in-memory parameter and group is added again.
        /// </summary>
        private void uglyUpdateParameters() {
            int propertyCount = 0;
            IMetadataObject metadataObject = null;
            IMetadataObject omsPrimaryPropertyGroup = null;
            try {
                metadataObject = (IMetadataObject)m_SPEntity.GetAssociationMemberByIndex ("Properties", 0);
                omsPrimaryPropertyGroup = (IMetadataObject)metadataObject.GetAssociationMemberByIndex ("PrimaryPropertyGroup", 0);
                countRecursiveProperties (omsPrimaryPropertyGroup, ref propertyCount);
                }
            catch (ArgumentException) {
                }
            // The bar is sized from the counted properties plus the in-memory parameters and
            // groups, with eight extra steps.
            Notification.SendSPNotification(r("Saving stored process parameters..."), "", propertyCount + Parameters.Count + ParameterGroups.Count + 8, 1, EApplicationNotification.BeginNotification);

            if (omsPrimaryPropertyGroup != null) {
                deleteRecursiveProperties (this, omsPrimaryPropertyGroup);
                m_SPEntity.UpdateRepository ();
                }
            Notification.AdvanceBar();

            string template = "<Templates>\n<ClassifierMap Name=\"\" Desc=\"\"></ClassifierMap></Templates>";
			MetadataObject storedProcessObject = null;
			try {
				// The entity is reloaded after the deletions so that it reflects the repository
				// before new properties are attached. A failed reload ends the operation with a
				// terminate exception.
				storedProcessObject = getMetadataObjectFromId(m_SPEntity.Id, "ClassifierMap", template);
				}
			catch (ArgumentException) {
				throw new ApplicationTerminateOMSErrorException(true, true, false, EExceptionType.Error, 
					r("Could not load stored process from metadata."), 
					r("The stored process you are trying to access could"),
					r("The stored process manager was unable to load the"), 
					0, null);
				}
			m_SPEntity.LoadFromMetadata (storedProcessObject);
			addRecursiveProperties ( m_SPEntity);
            }
		#endregion
		#region read and write GARRETRA code

		/// <summary>
		/// Dropping the entity makes IsUpdatingExistingStoredProcess false, so the next saveToOMS
		/// creates a new stored process instead of updating this one.
		/// </summary>
		public void disassociateFromExistingStoredProcess () {
			m_SPEntity = null;
			}

		/// <summary>
		/// Reads the code file from the execution server into ServerSideGARRETRACode. The server
		/// workspace is chosen by the logical server's name. The full path comes from the code
		/// directory's DirectoryName and the file name.
		/// </summary>
		public void ReadCodeFromStoredProcessServer () {
			if (SPExecutionLogicalServer == null) {
				Notification.InvokeMessageBox(r("This stored process has no associated execution se"), r("Metadata error"),
					string.Empty, UtilErrorDialog.EButtons.OK, EApplicationNotification.MessageBox);
				return;
				}
			Notification.SendSPNotification(r("Reading GARRETRA code ..."), "", GeneratedSAScode.Length, 1, EApplicationNotification.BeginNotification);
			try {
				IWorkspace workspace = m_repository.GetServerWorkspace (SPExecutionLogicalServer.Name);
				ITextStream textStream = null;
				string FileRef = null;
				string fileDevice = "DISK";
				string Options = "";
				String directoryName = String.Empty;

				string outputFilePath = String.Empty;
                try {
					// A missing code directory is raised as ArgumentException so it takes the same
					// warning path as a missing DirectoryName attribute.
					if (SPCodeDirectory == null) {
						throw new ArgumentException ();
						}
					directoryName = SPCodeDirectory.GetAttribute ("DirectoryName");
                    outputFilePath = ((IFileService)workspace.FileService).FullName(SPSourceCodeFileName, directoryName);
					}
				catch (ArgumentException metadataException) {
					Notification.EndNotification();
					throw new ApplicationWarningException(true, false, true, EExceptionType.Warning, r("Metadata error"),
						r("DirectoryName attribute was not found in the metad"),
						r("The DirectoryName attribute was not found in the m"), 0, metadataException);
					}
				try {
					IFileref fileref = 
						((IFileService)workspace.FileService).AssignFileref  ("", fileDevice, outputFilePath, Options, out FileRef);
					IFileInfo fileInfo = (IFileInfo)fileref;
					// A StatusValue of 0 is treated as an existing, readable file and 6 as a
					// missing one. Any other status leaves ServerSideGARRETRACode unchanged.
					if (fileInfo.StatusValue == 0) {
						Notification.SetBar (2, (int)fileInfo.Filesize);
						textStream = fileref.OpenTextStream (StreamOpenMode.StreamOpenModeForReading, c_BufferSize);
						textStream.Separator = c_crlf;
						StringBuilder sb = new StringBuilder ();
						string data = "";
						int progress = 0;
						// Reads chunks of c_BufferSize characters until a read returns nothing.
						// Progress advances by the buffer size, not by the characters actually
						// read.
						do {
							data = textStream.Read (c_BufferSize);
							sb.Append (data);
							progress += c_BufferSize;
							Notification.SetBar (progress);
							} while (data.Length > 0);
						Notification.FinishBar();
						// A trailing newline is added to the text read. The path is recorded so
						// that a later write to the same file skips the duplicate-file warning.
						ServerSideGARRETRACode = sb.ToString () + Environment.NewLine;
						OriginalFilePath = outputFilePath;
						}
					else if (fileInfo.StatusValue == 6) {
                        // With cached code, the generated text stands in for the missing file so
                        // that the next write puts it back. Without cached code, the user is told
                        // the file is gone.
                        if (OriginalSAScode != null && OriginalSAScode.Length > 0) {
							// we have cached code, we can update the server
                            ServerSideGARRETRACode = GeneratedSAScode;
							}
						else {
							string title = r("Missing GARRETRA code file");
							string mainInstructions = r("The source code previously associated with this st");
							string content = String.Format(r("The file '{0}' that was previously associated with"), SPSourceCodeFileName, directoryName);
							Notification.InvokeMessageBox(mainInstructions, title, content, UtilErrorDialog.EButtons.OK, EApplicationNotification.MessageBox);
							}
						}
					}
				catch (COMException fileServiceException) {
					ObjectManagerErrorInfo omsException = new ObjectManagerErrorInfo (fileServiceException.Message, ObjectManagerErrorInfo.EServerType.StoredProcessServer);
					throw new ApplicationWarningException (true, false, true, EExceptionType.Warning, r("Stored process server file service error"),
						r("The file could not be copied to the specified loca"),
						omsException.ErrorMessage, omsException.ErrorId, fileServiceException);
					}
				finally {
					// The stream is closed and the fileref released on every path, including COM
					// errors.
					if (textStream != null)
						textStream.Close ();
					if (FileRef != null)
						((IFileService)workspace.FileService).DeassignFileref (FileRef);
					}
				}
			catch (NotImplementedException) {
				}
			finally {
				Notification.EndNotification();
				}
			}

		/// <summary>
		/// Writes the generated code to the execution server. When no code is available it returns
		/// at once.
		/// </summary>
		public void WriteCodeToStoredProcessServer () {
			if ( ! IsGARRETRACodeAvailable)
				return;
			Notification.SendSPNotification(r("Saving GARRETRA code ..."), "", GeneratedSAScode.Length, 1, EApplicationNotification.BeginNotification);
			IWorkspace workspace = null;
			try {
				// If no workspace can be opened, the user sees a message box and the method
				// returns normally without writing and without throwing.
				workspace = m_repository.GetServerWorkspace (SPExecutionLogicalServer.Name);
				}
			catch (COMException exception) {
				Notification.EndNotification();
				ObjectManagerErrorInfo omsException = new ObjectManagerErrorInfo (exception.Message, ObjectManagerErrorInfo.EServerType.StoredProcessServer);
				string title = r("Enterprise Guide");
				string mainInstructions = r("Enterprise Guide was unable to establish a connect");
				string content = String.Format(r("There was an error accessing GARRETRA code files on the~1"), omsException.ErrorMessage);
				((RemoteAppStoredProcess)AppModel.Application).Notification.InvokeMessageBox(mainInstructions, title, content, UtilErrorDialog.EButtons.Ignore, EApplicationNotification.MessageBox);
				return;
				}

			ITextStream textStream = null;
			string FileRef = null;
			string fileDevice = "DISK";
			string Options = "";

			string directoryName = String.Empty;

			string outputFilePath = String.Empty;
			try {
				directoryName = SPCodeDirectory.GetAttribute ("DirectoryName");
                outputFilePath = ((IFileService)workspace.FileService).FullName(SPSourceCodeFileName, directoryName);
				}
			catch (ArgumentException metadataException) {
				Notification.EndNotification();
				throw new ApplicationWarningException(true, false, true, EExceptionType.Warning, r("Metadata error"),
					r("DirectoryName attribute was not found in the metad"),
					r("The DirectoryName attribute was not found in the m"), 0, metadataException);
				}
			try {
				IFileref fileref =
					((IFileService)workspace.FileService).AssignFileref ("", fileDevice, outputFilePath, Options, out FileRef);

				IFileInfo fileInfo = (IFileInfo)fileref;

				// Yes is the default, so the file is written unless the duplicate warning below
				// asks otherwise.
				UtilErrorDialog.EDialogResult userChoice = UtilErrorDialog.EDialogResult.Yes;

				if (!IgnoreDuplicateFileWarningForSAScode) {
					if (OriginalFilePath == null || OriginalFilePath != outputFilePath) {			// if it's not us overwriting ourselves then check
						// Status 0 means the file already exists. Cancel aborts the whole save
						// through ApplicationUserCancelException, and No skips the write without
						// failing.
						if (fileInfo.StatusValue == 0) {
							string title = r("Duplicate file warning");
							string mainInstructions = string.Format(r("A GARRETRA code file named {0} already exists on the ex"), SPSourceCodeFileName);
							String content = String.Format(r("The file '{0}' already exists on the execution ser"), SPSourceCodeFileName, directoryName);
							userChoice = Notification.InvokeMessageBox(mainInstructions, title, content, UtilErrorDialog.EButtons.Cancel | UtilErrorDialog.EButtons.No | UtilErrorDialog.EButtons.Yes, EApplicationNotification.MessageBox);
							if (userChoice == UtilErrorDialog.EDialogResult.Cancel) {
								throw new ApplicationUserCancelException ();
								}
							}
						}
					}

				if (userChoice == UtilErrorDialog.EDialogResult.Yes) {
					textStream = fileref.OpenTextStream (StreamOpenMode.StreamOpenModeForWriting, c_BufferSize);
					textStream.Separator = c_crlf;
					// The generated code is refreshed before it is read, so the file gets the
					// current text.
					UpdateGeneratedGARRETRACode ();

					string code = GeneratedSAScode;
					int progress     = 0;
					// ReadLine drops line terminators, and lines are sent in batches of 100 with
					// one final flush for the rest. For example, 250 lines flush at 100 and 200,
					// and the last 50 go out after the loop. Progress counts characters without
					// line breaks.
					using (StringReader lines = new StringReader (code)) {
						string line = lines.ReadLine();

						StringCollection lineCollection = new StringCollection ();
						while (line != null) {
							progress += line.Length;
							lineCollection.Add (line);			// we collect a set of lines -> then flush it when we have 100 lines
							if (lineCollection.Count >= 100) {
								flushLines (lineCollection, textStream);
								Notification.SetBar (progress);
								}
							line = lines.ReadLine();
							}
						flushLines (lineCollection, textStream);
						}
					}
				else {
					Notification.FinishBar();
					}
				}
			catch (COMException exception) {
				ObjectManagerErrorInfo omsException = new ObjectManagerErrorInfo (exception.Message, ObjectManagerErrorInfo.EServerType.StoredProcessServer);
				throw new ApplicationWarningException (true, false, true, EExceptionType.Warning, r("Stored process server file service error"),
					r("The file could not be copied to the specified loca"),
					omsException.ErrorMessage, omsException.ErrorId, exception);
				}
			finally {
				if (textStream != null)
					textStream.Close ();
				if (FileRef != null)
					((IFileService)workspace.FileService).DeassignFileref (FileRef);
				Notification.EndNotification();
				}
			}

		private void flushLines (StringCollection stringCollection, ITextStream iTextStream) {
			if (stringCollection.Count > 0) {
				// WriteLines takes its argument by ref as an Array, so the collection is copied
				// into a string[] first. COM write errors are passed on to the caller, and the
				// batch is cleared only after a successful write.
				Array lines = new string [stringCollection.Count]; 
				stringCollection.CopyTo ((string[])lines, 0);
				Array linesActuallyWritten;
				iTextStream.WriteLines (ref lines, out linesActuallyWritten);
				stringCollection.Clear ();
				}
			}

		void logIt (string s) {
			s = "";
			}
		#endregion
		#region saving

		/// <summary>
		/// Saves the current state of the application model into an Open Metadata Repository
		/// </summary>
		/// <returns>Integer flags indicating the outcome of the save operation.</returns>
		public ESaveStoredProcessResult saveToOMS() {
			// Each stage that succeeds adds its flag to the result. A cancel returns the flags
			// gathered so far, and a warning carries them in its Status before it is rethrown.
			ESaveStoredProcessResult result = ESaveStoredProcessResult.Reset;
			try {
				if (IsUpdatingExistingStoredProcess) {
					updateExistingOmsStoredProcess();
					}
				else {
					saveNewStoredProcessToOMS();
					}
				// Set only when the metadata stage returned without an exception; the folder
				// refresh below is part of the same try.
				result |= ESaveStoredProcessResult.MetadataSuccessful;

				// tell SDS that the object has changed
				string path = FullMetadataPath.Replace ('/', '\\');

				// The path has the form "\\root\rest". The first segment is removed and the rest
				// mapped under the Stored Processes folder. For example "\\Foundation\A\B" becomes
				// "GARRETRA:\OMFolder\Stored Processes\A\B".
				if (path.StartsWith(@"\\")  && path.Length > 2)
					{
					// The search starts at index 2 to skip the leading "\\". A path with no
					// further backslash has no segment to map, and no refresh is fired.
					int separatorIndex = path.IndexOf(@"\", 2);
					if (separatorIndex != -1)
						{
						string xpathMinusForwardSlashes = path.Substring(separatorIndex+1);
						string lname = string.Format ("GARRETRA:\\OMFolder\\Stored Processes\\{0}", xpathMinusForwardSlashes);
						GARRETRA.EG.SDS.Model.OpenName name = new GARRETRA.EG.SDS.Model.OpenName (lname);
						// Only an OMFolder gets a refresh event; any other object, or null, is
						// ignored.
						OMFolder item = name.SDSObject as OMFolder;
						if (item != null)
							{
							new GARRETRA.EG.SDS.Model.Broker().FireRefreshEvent(item);
							}
						}
					}
				}
			catch (COMException e) {
				ObjectManagerErrorInfo omsException = new ObjectManagerErrorInfo(e.Message, ObjectManagerErrorInfo.EServerType.StoredProcessServer);
				throw new ApplicationWarningException(
					true, false, true, EExceptionType.Warning,
					r("Enterprise Guide"),
					r("The stored process authoring component encountered"),
					omsException.ErrorMessage, omsException.ErrorId, e);
				}
			catch (NotSupportedException e) {
				Trace.Assert (false, "Exception caught in saveToOMS: " + e.Message, e.StackTrace);
				throw e;
				}
			// A COM failure during the metadata stage has already thrown, so the code is written
			// only after the metadata save succeeded.
			try {
				WriteCodeToStoredProcessServer();
				result |= ESaveStoredProcessResult.GARRETRACodeSuccessful;
				}
			catch (ApplicationUserCancelException) {
				result |= ESaveStoredProcessResult.UserCanceled;
				return result;
				}
			catch (ApplicationWarningException e) {
				e.Status = (int)result;
				throw e;
				}
			// When no web interface is requested, WebPageSuccessful is still added, because there
			// was nothing to generate.
			try {
				if (RAMSettings.CreateWebInterface) {
					generateWebPage();
					}
				result |= ESaveStoredProcessResult.WebPageSuccessful;
				}
			catch (ApplicationUserCancelException) {
				result |= ESaveStoredProcessResult.UserCanceled;
				return result;
				}
			catch (ApplicationWarningException e) {
				e.Status = (int)result;
				throw e;
				}
			return result;
			}

		/// <summary>
		/// For a new entity, keywords are saved with true, which empties the caches so every listed
		/// keyword is created and none is deleted.
		/// </summary>
		private void configureEntity_nameAndDescription () {
			m_SPEntity.Name = Name;
			m_SPEntity.Description = Description;

			saveKeywordsToMetadata (true);
			Notification.AdvanceBar();
			}

		/// <summary>
		/// Builds the compute location and a new relative source File inside the code directory.
		/// The server and the directory must both be set.
		/// </summary>
		private void configureEntity_garretraCodeInfo () {
			IRepository omsRepository = m_repository.RepositoryMetadataObject;
			m_SPEntity.AddAssociation ("ComputeLocations", SPExecutionLogicalServer, false);

			MetadataObject sourceFile = (MetadataObject) omsRepository.CreateMetadataObject ("File", null);
			sourceFile.Name = Name + " source code file";
			sourceFile.Description = Name + " source code file";
			sourceFile.SetAttribute ("FileName", SPSourceCodeFileName);
			sourceFile.SetAttribute ("IsARelativeName", "1");
			sourceFile.AddAssociation ("Directories", SPCodeDirectory, false);
			m_SPEntity.AddAssociation ("SourceCode", sourceFile, false);
			Notification.AdvanceBar();
			}

		/// <summary>
		/// None creates no report at all. Every other type builds a new Report, fills its location
		/// through the same helpers the update path uses, and then attaches it.
		/// </summary>
		private void configureEntity_outputPackages () {
			if (ResultPackageType == EResultPackageType.None)
				return;
			string reportType;
			IRepository omsRepository = m_repository.RepositoryMetadataObject;
			MetadataObject report = (MetadataObject)omsRepository.CreateMetadataObject("Report", null);
			report.TraceDump (0);
			report.Name = Name + " output type";
			report.Description = Name + " output type";

			switch (ResultPackageType) {
				case EResultPackageType.None:
					reportType = string.Empty;
					PermanentOutputOptions.NewInstance = false;
					break;
				case EResultPackageType.Streaming:
					reportType = "SPResultsStream";
					updateEntity_outputPackages_updateStreams (report);
					PermanentOutputOptions.NewInstance = false;
					break;
				case EResultPackageType.Transient:
					reportType = "SPResultsTransientPackage";
					PermanentOutputOptions.NewInstance = false;
					break;
				case EResultPackageType.Permanent_DAVlocation:
					reportType = "SPResultsPermanentWebdavPackage";
					updateEntity_outputPackages_updateWebdavPackage (report);
					break;
				case EResultPackageType.Permanent_FileSystemArchive:
					reportType = "SPResultsPermanentFilePackage";
					updateEntity_outputPackages_updatePermanentFilePackage (report);
					break;
				case EResultPackageType.Permanent_PersonalRepository:
					reportType = "SPResultsPermanentWebdavPRPackage";
					updateEntity_outputPackages_updatePersonalRepository (report);
					break;
				default:
					Trace.Assert (false, "Output type not supported", "Output type not supported");
					reportType = string.Empty;
					PermanentOutputOptions.NewInstance = false;
					break;
				}
			// The new-instance flag is applied before the report is attached. A report whose type
			// came out empty is never attached.
			updateEntity_outputPackages_newInstanceFlag (report);
			if (reportType == string.Empty) {
				Trace.Assert (false, "Configuration error in updateEntity_OutputPackages", "Configuration error in updateEntity_OutputPackages. Report type is not being properly set.");
				}
			else {
				report.SetAttribute ("ReportType", reportType);
				report.TraceDump(0);
				m_SPEntity.AddAssociation ("ClassifierTargets", report, false);
				}
			Notification.AdvanceBar();
			}


		/// <summary>
		/// Detaches the stored process from all trees, commits, then adds it to SPTree as a member.
		/// When the stored process has no trees, the first step's exceptions are swallowed.
		/// </summary>
		private void configureEntity_metadataLocation (MetadataObject storedProcessObject) {
			try {
				string template = "<Templates>\n\t<ClassifierMap Name=\"\" Desc=\"\">\t\t<Trees/>\t\t</ClassifierMap></Templates>";
				storedProcessObject.QueryAssociation ("Trees", template, 0, 0);
				MetadataCollection oldTrees = (MetadataCollection)storedProcessObject.GetAssociation ("Trees");
				if (oldTrees != null) {
					storedProcessObject.RemoveAllAssociationMembers ("Trees");
					storedProcessObject.UpdateRepository ();
					}
				}
			catch (ArgumentException) {
				}
			catch (NullReferenceException) {
				}
			if (SPTree != null) {
				// OMS won't update if we don't requery from the tree side
				try {
					string template = "<Templates>\n\t<ClassifierMap Name=\"\" Desc=\"\">\t\t<Trees/>\t\t</ClassifierMap>"
						+			"\t<Tree Name=\"\">"
						+ "\t\t<Members/>"
						+ "\t\t<ParentTree/>"
						+ "\t\t</Tree></Templates>";
					// SPTree is replaced by the re-fetched object, which carries its Members
					// association.
					SPTree = getMetadataObjectFromId (SPTree.Id, "Tree", template);
					SPTree.AddAssociation ("Members", storedProcessObject, false);
					SPTree.UpdateRepository ();
					}
				catch (ArgumentException) {
					}
				}
			Notification.AdvanceBar();
			}

		/// <summary>
		/// Reconciles the comma-separated keyword text with the cache. Pass one creates Keyword
		/// objects for new names. Pass two removes every listed name from the cache, so only names
		/// the user deleted remain, and those are deleted along with the cached duplicates.
		/// </summary>
		private void saveKeywordsToMetadata (bool newStoredProcess) {
			// first add them ...
			int startingPosition = 0;
			int commaPosition = 0;
			// The added comma ends the last keyword so every name is found by IndexOf. The comma
			// stays in m_keywords, and the empty segment it leaves later is skipped by the length
			// check. Example: cache {a, b} and text "b, c" create c. Pass two then leaves only a,
			// which is deleted.
			m_keywords += ",";			// done to simplify the algorithm
			bool updatedRepositoryWithKeywords = false;
			if (newStoredProcess) {
				m_originalKeywords = new Hashtable ();
				m_originalDuplicateKeywords = new ArrayList ();
				}
			do {
				commaPosition = m_keywords.IndexOf (",", startingPosition);
				if (commaPosition != -1) {
					string keyword = m_keywords.Substring (startingPosition, commaPosition - startingPosition).Trim ();
					startingPosition = commaPosition + 1;
					if (keyword.Length > 0 && !m_originalKeywords.Contains (keyword)) {
						IMetadataObject metadataKeyword = null;
						metadataKeyword = (IMetadataObject)m_repository.RepositoryMetadataObject.CreateMetadataObject ("Keyword", null);
						metadataKeyword.Name = keyword;
						m_SPEntity.AddAssociation ("Keywords", metadataKeyword, false);
						m_originalKeywords.Add (keyword, metadataKeyword);
						updatedRepositoryWithKeywords = true;
						}
					}
				} while (commaPosition != -1);

			// Existing entities are committed once, and only when keywords were added. New
			// entities are committed later, when they are added to the repository.
			if (!newStoredProcess) {
				if (updatedRepositoryWithKeywords) {
					m_SPEntity.UpdateRepository ();
					}
				}

			// now see if any of the original ones have been deleted
			startingPosition = commaPosition = 0;

			do {
				commaPosition = m_keywords.IndexOf (",", startingPosition);
				if (commaPosition != -1) {
					string keyword = m_keywords.Substring (startingPosition, commaPosition - startingPosition).Trim ();
					startingPosition = commaPosition + 1;
					if (m_originalKeywords.Contains (keyword)) {
						m_originalKeywords.Remove (keyword);
						}
					}
				} while (commaPosition != -1);

			foreach (IMetadataObject keywordObject in m_originalKeywords.Values) {
				keywordObject.DeleteFromRepository ();
				}

			foreach (IMetadataObject keywordObject in m_originalDuplicateKeywords) {
				keywordObject.DeleteFromRepository ();
				}
			}

		/// <summary>
		/// Creates a new entity from the fields. When an id to overwrite is set, that stored
		/// process is deleted first, under its own progress notification.
		/// </summary>
		private void saveNewStoredProcessToOMS () {
			try {
				logIt ("*************************");
				logIt ("");
				logIt ("Save new stored process ");
				IRepository omsRepository = m_repository.RepositoryMetadataObject;

				if (StoredProcessToOverwrite.Length > 0) {
					Notification.SendSPNotification(r("Overwriting existing stored process..."), "", 7, 1, EApplicationNotification.BeginNotification);
					DeleteStoredProcess (StoredProcessToOverwrite, Repository);
					Notification.EndNotification ();
					}

				Notification.SendSPNotification(r("Saving stored process..."), "", 7, 1, EApplicationNotification.BeginNotification);
				m_SPEntity = null;
				m_SPEntity = new GARRETRAMetadata.EntityClass ();
				configureEntity_nameAndDescription ();
				logIt ("saved name and description");
				configureEntity_garretraCodeInfo ();
				logIt ("saved garretra code info");
				configureEntity_outputPackages ();
				logIt ("saved output packages");
				Notification.FinishBar();

				Notification.SendSPNotification(r("Saving stored process parameters..."), "", Parameters.Count + ParameterGroups.Count + 10, 1, EApplicationNotification.BeginNotification);
				addRecursiveProperties (m_SPEntity);
				logIt ("saved properties");
				// AddToRepository returns the created object. Its id replaces the placeholder and
				// is the object linked into the tree.
				MetadataObject metadataObject = (MetadataObject)m_SPEntity.AddToRepository (omsRepository);
				logIt ("added to repository");
				Id = metadataObject.Id;
                configureEntity_metadataLocation (metadataObject);
				logIt ("associated with metadata tree");
				Notification.FinishBar();
				}
			catch (NotSupportedException e) {
				Trace.Assert(false, "Error saving new stored process");
				throw e;
				}
			finally {
				Notification.EndNotification();
				}
			}

		/// <summary>
		/// Copies name, description, parameters and web settings into a WebPageCreator. The program
		/// name is left empty. CheckForHtmlOverwrite decides how an existing HTML file is handled.
		/// </summary>
		private void generateWebPage() {
			WebPageCreator webPageCreator = new WebPageCreator(Notification);
			webPageCreator.Description = Description;
			webPageCreator.HTMLFileName = RAMSettings.HTMLFileName;
			webPageCreator.HTMLFilePath = RAMSettings.HTMLFilePath;
			webPageCreator.HTTPMethod = RAMSettings.HTTPMethod;
			webPageCreator.Name = Name;
			webPageCreator.ParameterGroups = ParameterGroups;
			webPageCreator.Parameters = Parameters;
			webPageCreator.WebProgramName = "";
			webPageCreator.FullMetadataPath = FullMetadataPath;
			webPageCreator.RepositoryName = RAMSettings.RepositoryName;
			webPageCreator.WebURL = RAMSettings.WebURL;
			webPageCreator.generateWebPage( WebPageCreator.WebPageType.StoredProcess, CheckForHtmlOverwrite);
			}
		#endregion
		#region loading or adding stored process properties and property groups

		/// <summary>
		/// Builds the group and parameter tree depth-first: subgroups first, then the group's own
		/// properties. The root group (parent null) takes the metadata label, or a fallback text
		/// when the label is empty. Child groups take the name and the visible and expert flags.
		/// </summary>
		private SPParameterGroup loadRecursivePropertyGroups (PropertyGroup omsGroup, SPParameterGroup parent, RemoteAppStoredProcess sp) {
			SPParameterGroup spGroup = new SPParameterGroup (omsGroup, omsGroup.Id);

            if (parent == null) {
				if (omsGroup.Label == null || omsGroup.Label.Length == 0) {
					spGroup.Name = r("<Group name not found in metadata>");
					}
				else {
					spGroup.Name = omsGroup.Label;
					}
				sp.RootGroup = spGroup;
				sp.ParameterGroups.Add ((HierarchicalHashtableElement)spGroup, (string)null);
				}
			else {
				spGroup.Name = omsGroup.Name;
				spGroup.IsVisible = omsGroup.Visible;
				spGroup.IsExpert = omsGroup.Expert;
				parent.AddChild (spGroup, sp.ParameterGroups);
				}

			try {
				foreach (PropertyGroup omsSubGroup in omsGroup) {
					loadRecursivePropertyGroups (omsSubGroup, spGroup, sp);
					}
				}
			catch (ArgumentException) {
				}
			try {
				PropertyCollection omsProperties = (PropertyCollection)omsGroup.GetProperties(0);
				foreach (Property omsProperty in omsProperties) {
					// An ArgumentException anywhere in this loop, including a repeated id from
					// Hashtable.Add, stops loading the remaining properties of this group.
					SPParameter spProperty = new SPParameter (omsProperty);
					spProperty.Id = omsProperty.Id;
					sp.Parameters.Add (spProperty.Id, spProperty);
					spProperty.Name = omsProperty.Label;
					spProperty.Description = omsProperty.Description;
					spProperty.IsExpert = omsProperty.Expert;
					spProperty.IsModifiable = omsProperty.Modifiable;
					spProperty.IsVisible = omsProperty.Visible;
					spProperty.IsRequired = omsProperty.Required;
					spProperty.GARRETRAVariableName = omsProperty.Name;
					// Stored line breaks are "\n" and are shown as c_crlf. addUpdateParameter
					// converts them back on save.
					spProperty.DefaultValue = omsProperty.DefaultValue.Replace ("\n", c_crlf);
					spProperty.SetGroupID(spGroup.Id, sp);
					spProperty.ParameterType = ParameterDataTypes[((IMetadataObject)omsProperty.OwningType).Name, omsProperty.SQLType];
					spProperty.EnumeratedPairs = null;
					if (omsProperty.Configuration != null) {
						PropertyConfig omsConfig = (PropertyConfig)omsProperty.Configuration;
						// Enumerated lists come in three shapes: others allowed (single selection
						// with string-length bounds), a minimum or maximum selection count
						// (multiple selection), or plain single selection.
						if (omsConfig.Type == ConfigTypes.Enumerated && omsConfig.EnumCount > 0) {
							spProperty.ConstraintType = SPParameterType.EConstraintTypes.EnumeratedList;
							if (omsConfig.EnumOthersAllowed) {
								spProperty.ListOptionType = SPParameterType.EListOptionTypes.SingleSelectionOthersAllowed;
								if (omsConfig.StringLengthMaxSet) {
									spProperty.ListOptionMaximum = AppModel.ConvertToInt32 (omsConfig.StringLengthMax);
									}
								else {
									// An unset maximum is stored as int.MinValue, an unset minimum
									// as int.MaxValue and an unset increment as 0.
									// addUpdateParameter tests for exactly these values, so they
									// must not change on one side only.
									spProperty.ListOptionMaximum = int.MinValue;
									}
								if (omsConfig.StringLengthMinSet) {
									spProperty.ListOptionMinimum = AppModel.ConvertToInt32 (omsConfig.StringLengthMin);
									}
								else {
									spProperty.ListOptionMinimum = int.MaxValue;
									}
								}
							else if (omsConfig.EnumMaxSelSet || omsConfig.EnumMinSelSet) {
								spProperty.ListOptionType = SPParameterType.EListOptionTypes.MultipleSelection;
								if (omsConfig.EnumMaxSelSet) {
									spProperty.ListOptionMaximum = AppModel.ConvertToInt32 (omsConfig.EnumMaxSelections);
									}
								else {
									spProperty.ListOptionMaximum = int.MinValue;
									}
								if (omsConfig.EnumMinSelSet) {
									spProperty.ListOptionMinimum = AppModel.ConvertToInt32 (omsConfig.EnumMinSelections);
									}
								else {
									spProperty.ListOptionMinimum = int.MaxValue;
									}
								}
							else {
								spProperty.ListOptionType = SPParameterType.EListOptionTypes.SingleSelection;
								spProperty.ListOptionMaximum = int.MinValue;
								spProperty.ListOptionMinimum = int.MaxValue;
								}
							// Column 1 holds the value and column 0 the label, which is looked up
							// by that value.
							spProperty.EnumeratedPairs = new string [omsConfig.EnumCount, 2];
							for (int i = 0; i < omsConfig.EnumCount; ++i) {
								spProperty.EnumeratedPairs [i, 1] = omsConfig.GetEnumValue (i);
								spProperty.EnumeratedPairs [i, 0] = omsConfig.GetEnumLabel (spProperty.EnumeratedPairs [i, 1], null);
								}
							}
						else if ((omsConfig.StringLengthMaxSet || omsConfig.StringLengthMinSet) && omsConfig.Type == ConfigTypes.String) {
							spProperty.ConstraintType = SPParameterType.EConstraintTypes.StringLength;
							if (omsConfig.StringLengthMaxSet) {
								spProperty.StringLengthMaximum = AppModel.ConvertToInt32 (omsConfig.StringLengthMax);
								}
							else {
								spProperty.StringLengthMaximum = int.MinValue;
								}
							if (omsConfig.StringLengthMinSet) {
								spProperty.StringLengthMinimum = AppModel.ConvertToInt32 (omsConfig.StringLengthMin);
								}
							else {
								spProperty.StringLengthMinimum = int.MaxValue;
								}
							}
						else if (omsConfig.Type == ConfigTypes.Integer)	{
							spProperty.ConstraintType = SPParameterType.EConstraintTypes.IntegerRange;
							if (omsConfig.MaxValueSet) {
								spProperty.IntegerRangeMaximum = AppModel.ConvertToInt32 (omsConfig.MaxValue);
								}
							else {
								spProperty.IntegerRangeMaximum = int.MinValue;
								}
							if (omsConfig.MinValueSet) {
								spProperty.IntegerRangeMinimum = AppModel.ConvertToInt32 (omsConfig.MinValue);
								}
							else {
								spProperty.IntegerRangeMinimum = int.MaxValue;
								}
							if (omsConfig.IncrementSet) {
								spProperty.IntegerRangeIncrement = AppModel.ConvertToInt32 (omsConfig.Increment);
								}
							else {
								spProperty.IntegerRangeIncrement = 0;
								}
							}
						else if (omsConfig.Type == ConfigTypes.Float) {
							spProperty.ConstraintType = SPParameterType.EConstraintTypes.FloatingPointRange;
							if (omsConfig.MaxValueSet) {
								spProperty.FloatRangeMaximum = AppModel.ConvertToDecimal (omsConfig.MaxValue);
								spProperty.FloatRangeMaximumExclusive = omsConfig.MaxIsExclusive;
								}
							else {
								spProperty.FloatRangeMaximum = double.MinValue;
								spProperty.FloatRangeMaximumExclusive = false;
								}
							if (omsConfig.MinValueSet) {
								spProperty.FloatRangeMinimum = AppModel.ConvertToDecimal (omsConfig.MinValue);
								spProperty.FloatRangeMinimumExclusive = omsConfig.MinIsExclusive;
								}
							else {
								spProperty.FloatRangeMinimum = double.MaxValue;
								spProperty.FloatRangeMinimumExclusive = false;
								}
							if (omsConfig.IncrementSet) {
								spProperty.FloatRangeIncrement = AppModel.ConvertToDecimal (omsConfig.Increment);
								}
							else {
								spProperty.FloatRangeIncrement = 0;
								}
							}
						}
					// Cleared last, so values set while loading do not count as user edits.
					spProperty.IsDirty = false;
					}
				}
			catch (ArgumentException) {
				}
			return spGroup;
			}

		/// <summary>
		/// Counts objects for sizing a progress bar. It adds one per group that has PropertySets,
		/// the size of each set, and one per subgroup after recursing into it. Example: a set of 3
		/// properties and one subgroup with a set of 2 give 1+3, then 1+2, then 1, which is 8.
		/// </summary>
		public void countRecursiveProperties (IMetadataObject propertyGroup, ref int count) {
			try {
				IMetadataCollection innerPropertyGroups = (IMetadataCollection) propertyGroup.GetAssociation ("PropertySets");
				count = count + 1;
				foreach (IMetadataObject innerGroup in innerPropertyGroups) {
					try {
						IMetadataCollection actualProperties = (IMetadataCollection) innerGroup.GetAssociation ("SetProperties");
						count = count + actualProperties.Count;
						}
					catch (ArgumentException) {
						}
					}
				}
			catch (ArgumentException) {
				}
			try {
				IMetadataCollection omsSubpropertyGroups = (IMetadataCollection) propertyGroup.GetAssociation ("SubpropertyGroups");
				foreach (IMetadataObject omsSubpropertyGroup in omsSubpropertyGroups) {
					countRecursiveProperties (omsSubpropertyGroup, ref count);
					count = count +1;
					}
				}
			catch (ArgumentException) {
				}
			}

		/// <summary>
		/// Writes the root group's parameters in their linked order, then every child group. The
		/// root group's name becomes the entity label.
		/// </summary>
		public void addRecursiveProperties (GARRETRAMetadata.Entity omsStoredProcess) {
			string parameterId;
			parameterId = RootGroup.FirstParameterID;
			SPParameter parameter;
			omsStoredProcess.Label = RootGroup.Name;
			if (parameterId != null && Parameters.Contains (parameterId)) {
				// The chain follows NextParameterId, and the check at its end stops before a null
				// or unknown id is used as a Hashtable key.
				for (parameter = (SPParameter)Parameters[parameterId];  parameter != null; parameter = (SPParameter)Parameters[parameter.NextParameterId]) {
                    Notification.AdvanceBar();
					addUpdateParameter (parameter, (PropertyGroup)omsStoredProcess, null);
					if (parameter.NextParameterId == null || !Parameters.Contains (parameter.NextParameterId))
						break;
					}
				}
			SPParameterGroup rootGroup = (SPParameterGroup)ParameterGroups [RootGroup.Id];
			if (rootGroup.HasChildren) {
				addRecursiveGroups (rootGroup, (PropertyGroup)omsStoredProcess);
				}
			}

		/// <summary>
		/// Creates metadata groups in sibling order. Each group is attached to its parent before
		/// its parameters and children are added.
		/// </summary>
		private void addRecursiveGroups (SPParameterGroup parentGroup, PropertyGroup parentOmsGroup) {
			for (SPParameterGroup childGroup = (SPParameterGroup)parentGroup.FirstChild; childGroup != null; childGroup = (SPParameterGroup)childGroup.NextSibling) {
				Trace.WriteLine ("=====================");
				Trace.WriteLine (childGroup.Name);
				PropertyGroupClass omsGroup = new PropertyGroupClass ();
				omsGroup.Name = childGroup.Name;
				omsGroup.Visible = childGroup.IsVisible;
				omsGroup.Expert = childGroup.IsExpert;
                parentOmsGroup.AddPropertyGroup(omsGroup);
				if (childGroup.FirstParameterID != null && childGroup.FirstParameterID != string.Empty) {		// skip groups that contain no properties
					addParametersToList (childGroup, omsGroup);
					}
				if (childGroup.HasChildren) {
					addRecursiveGroups (childGroup, omsGroup);
					}	
				if (childGroup.NextSibling == null)
					return;
				}
			}

		/// <summary>
		/// Follows the group's parameter chain. It stops when the lookup yields no parameter or
		/// when the next id is null or empty. Callers pass only groups whose first id is non-empty,
		/// because a null key would make the Hashtable indexer throw.
		/// </summary>
		private void addParametersToList (SPParameterGroup group, PropertyGroup omsGroup) {
			string parameterId = group.FirstParameterID;
			SPParameter parameter = null;
			for (parameterId = group.FirstParameterID;  (parameter = (SPParameter)Parameters[parameterId]) != null; parameterId = parameter.NextParameterId) {
				Trace.WriteLine ("   " + parameter.Name);
				addUpdateParameter (parameter, omsGroup, null);
				if (parameter.NextParameterId == null)
					break;
				if (parameter.NextParameterId == string.Empty) {
					return;
					}
				}
			}

		/// <summary>
		/// With no existing property, a new one is built and added to the group. An existing one is
		/// updated and committed directly. Constraints are written only when the parameter has a
		/// constraint type.
		/// </summary>
		private void addUpdateParameter (SPParameter parameter, PropertyGroup propertyGroup, Property property) {
			IRepository repository = m_repository.RepositoryMetadataObject;
			bool newProperty = false;
			if (property == null) {
				newProperty = true;
				property = new PropertyClass ();
				}

			property.Label = parameter.Name;
			property.Description = parameter.Description;
			property.Name = parameter.GARRETRAVariableName;
			property.Required = parameter.IsRequired;
			property.Visible = parameter.IsVisible;
			property.Modifiable = parameter.IsModifiable;
			property.Expert = parameter.IsExpert;
			property.DefaultValue = parameter.DefaultValue.Replace (c_crlf, "\n");
			property.OwningType = (PropertyType)ParameterDataTypes [parameter.TypeName, parameter.SQLType].OmsObject;

			PropertyConfig propertyConfig = null;
			if (parameter.ConstraintType != SPParameterType.EConstraintTypes.None) {
				propertyConfig = new PropertyConfigClass ();
				}

			switch (parameter.ConstraintType) {
				case SPParameterType.EConstraintTypes.StringLength:
					// Setting a maximum also writes a minimum of "0", which a real minimum below
					// then overrides.
					if (parameter.StringLengthMaximum != int.MinValue) {
						propertyConfig.StringLengthMin = "0";
						propertyConfig.StringLengthMax = parameter.StringLengthMaximum.ToString ();
						}
					if (parameter.StringLengthMinimum != int.MaxValue) {
						propertyConfig.StringLengthMin = parameter.StringLengthMinimum.ToString ();
						}
					break;
				case SPParameterType.EConstraintTypes.IntegerRange:
					propertyConfig.Type = ConfigTypes.Integer;
					if (parameter.IntegerRangeMaximum != int.MinValue) {
						propertyConfig.MaxValue = parameter.IntegerRangeMaximum.ToString ();
						}
					if (parameter.IntegerRangeMinimum != int.MaxValue) {
						propertyConfig.MinValue = parameter.IntegerRangeMinimum.ToString ();
						}
					if (parameter.IntegerRangeIncrement != 0) {
						propertyConfig.Increment = parameter.IntegerRangeIncrement.ToString ();
						}
					break;
				case SPParameterType.EConstraintTypes.FloatingPointRange:
					propertyConfig.Type = ConfigTypes.Float;
					if (parameter.FloatRangeMaximum != double.MinValue) {
						// Invariant formatting keeps "." as the decimal separator whatever the
						// user's locale is.
						propertyConfig.MaxValue = parameter.FloatRangeMaximum.ToString (System.Globalization.NumberFormatInfo.InvariantInfo);
						propertyConfig.MaxIsExclusive = parameter.FloatRangeMaximumExclusive;
						}
					if (parameter.FloatRangeMinimum != double.MaxValue) {
						propertyConfig.MinValue = parameter.FloatRangeMinimum.ToString (System.Globalization.NumberFormatInfo.InvariantInfo);
						propertyConfig.MinIsExclusive = parameter.FloatRangeMinimumExclusive;
						}
					if (parameter.FloatRangeIncrement != 0) {
						propertyConfig.Increment = parameter.FloatRangeIncrement.ToString (System.Globalization.NumberFormatInfo.InvariantInfo);
						}
                    break;
				case SPParameterType.EConstraintTypes.EnumeratedList:
					if (parameter.EnumeratedPairs != null && parameter.EnumeratedPairs.Length > 0) {
						propertyConfig.Type = ConfigTypes.Enumerated;
						switch (parameter.ListOptionType) {
							case SPParameterType.EListOptionTypes.SingleSelection:
								propertyConfig.EnumOthersAllowed = false;
								break;
							case SPParameterType.EListOptionTypes.SingleSelectionOthersAllowed:
								propertyConfig.EnumOthersAllowed = true;
								if (parameter.ListOptionMaximum != int.MinValue) {
									propertyConfig.StringLengthMax = parameter.ListOptionMaximum.ToString ();
									propertyConfig.StringLengthMin = "0";
									}
								if (parameter.ListOptionMinimum != int.MaxValue) {
									propertyConfig.StringLengthMin = parameter.ListOptionMinimum.ToString ();
									}
								break;
							case SPParameterType.EListOptionTypes.MultipleSelection:
								propertyConfig.EnumOthersAllowed = false;
								if (parameter.ListOptionMaximum != int.MinValue) {
									propertyConfig.EnumMaxSelections = parameter.ListOptionMaximum.ToString ();
									}
								if (parameter.ListOptionMinimum != int.MaxValue) {
									propertyConfig.EnumMinSelections = parameter.ListOptionMinimum.ToString ();
									}
								break;
							}
						// For a two-column array, Length divided by Rank gives the row count. For
						// example, three pairs give Length 6 / Rank 2 = 3 rows.
						for (int i = 0; i < parameter.EnumeratedPairs.Length / parameter.EnumeratedPairs.Rank; ++i) {
							StringBuilder value = new StringBuilder (parameter.EnumeratedPairs[i, 1]);
							StringBuilder label = new StringBuilder (parameter.EnumeratedPairs[i, 0]);
							replaceBadCharacters (ref value);
							replaceBadCharacters (ref label);
							propertyConfig.AddEnumValue (value.ToString (), label.ToString (), null);
							}
						}
					break;
				case SPParameterType.EConstraintTypes.None:
					break;
				}

			if (propertyConfig != null) {
				property.Configuration = propertyConfig;
				}
            if (newProperty) {
                if (propertyGroup != null) {
                    propertyGroup.AddProperty(property);
                    }
                }
            else {
                property.UpdateRepository();
                }
			}

		/// <summary>
		/// "&amp;" is replaced first so that the entities added afterwards are not escaped again.
		/// For example, "a&lt;b" becomes "a&amp;lt;b"; if "&amp;" came later, it would turn into
		/// "a&amp;amp;lt;b".
		/// </summary>
		private void replaceBadCharacters(ref StringBuilder sb) {
			sb.Replace ("&", "&amp;");
			sb.Replace (">", "&gt;");
			sb.Replace ("<", "&lt;");
			sb.Replace ("'", "&apos;");
			sb.Replace ("\"", "&quot;");
			}
		#endregion

		/// <summary>
		/// Re-reads the server context and sorts its data packages by the PropertyRole of their
		/// first property into code directories and archive output directories. Packages without
		/// properties, or with any other role, are left out. The server context must be set.
		/// </summary>
		public void RefreshExecutionServerDirectories () {
			string template =
		"<Templates>\n"
		+ "<ServerContext Name=\"\" Desc=\"\" ProductName=\"\" SoftwareVersion=\"\">"
		+ "<DataPackages/>"
		+ "<ServiceTypes/>"
		+ "<UsingComponents/>"
		+ "<UsingPrototype/>"
		+ "</ServerContext>"

		+ "<Directory Name=\"\" DirectoryName = \"\" Desc=\"\">"
		+ "<DeployedComponents/>"
		+ "<Files/>"
		+ "<Properties/>"
		+ "</Directory>"

		+ "<Property Name=\"\" PropertyRole=\"\" Desc=\"\">"
		+ "<AssociatedObject/>"
		+ "<OwningType/>"
		+ "</Property>"

		+ "<PropertyType Name=\"\" SQLType=\"\" Desc=\"\">"
		+ "</PropertyType>"
		+ "</Templates>";

			m_storedProcessExecutionServerContext.Requery (template, 8192, 0);
			m_SPPackageFileRepositories = new DirectoryWrapperCollection ();
			m_SPSourceCodeRepositories = new DirectoryWrapperCollection ();

			try {
				IMetadataCollection dataPackages = (IMetadataCollection)m_storedProcessExecutionServerContext.GetAssociation ("DataPackages");
				foreach (IMetadataObject dataPackage in dataPackages) {
					IMetadataObject property;
					try {
						property = (IMetadataObject)dataPackage.GetAssociationMemberByIndex ("Properties", 0);
						}
					catch (ArgumentException) {
						Trace.WriteLine ("No Properties association found on dataPackage object");
						continue;
						}
					DirectoryWrapper wrapper = new DirectoryWrapper (dataPackage, m_storedProcessExecutionServerContext, m_storedProcessExecutionLogicalServer, DirectoryWrapper.EDirectoryType.Unknown);
					try {
						switch ((string)property.GetAttribute ("PropertyRole")) {
							case "SPSourceCodeRepository":
								wrapper.DirectoryType = DirectoryWrapper.EDirectoryType.GARRETRACodeDirectory;
								m_SPSourceCodeRepositories.Add (wrapper);
								break;
							case "SPPackageFileRepository":
								wrapper.DirectoryType = DirectoryWrapper.EDirectoryType.FileArchiveOutputDirectory;
								m_SPPackageFileRepositories.Add (wrapper);
								break;
							default:
								break;
							}
						}
					catch (ArgumentException) {
						Trace.WriteLine ("No PropertyRole attribute found on property object");
						}
					}
				}
			catch (ArgumentException) {
				Trace.WriteLine ("No DataPackages associated with the selected ServerContext object");
				}
			}

		/// <summary>
		/// Finds execution servers that share hosts with the data sources. The server table is
		/// reset on every call. With no data sources at all, it stays empty and
		/// ShowAllExecutionServers is left unchanged.
		/// </summary>
		public override void ConfigureLibrefs (ArrayList inputDataSources, ArrayList outputDataSources) {
			m_dataServers = new Hashtable ();
			if ((inputDataSources == null || inputDataSources.Count == 0) && (outputDataSources == null || outputDataSources.Count == 0))
				return;
			Hashtable hostNames = new Hashtable ();

			base.ConfigureLibrefs(inputDataSources, outputDataSources, hostNames);
			if (hostNames.Count > 0) {
				matchServers (hostNames);
				}
			// Matching servers restrict the server choice. With none, all servers are shown, and
			// the user is warned unless warnings were switched off.
			if (m_dataServers != null && m_dataServers.Count > 0) {
				RAMSettings.ShowAllExecutionServers = false;
				}
			else {
				RAMSettings.ShowAllExecutionServers = true;
				if (!RAMSettings.IgnoreDataSourceWarnings) {
					string mainInstructions = r("Unable to locate valid execution server");
					string content = r("The data for this stored process is located on a");
					string instructions = r("The data for this stored process is located on a~1");
					UtilErrorDialog.EDialogResult result = Notification.InvokeMessageBox (content, mainInstructions, instructions, 
						UtilErrorDialog.EButtons.Ignore | UtilErrorDialog.EButtons.Cancel | UtilErrorDialog.EButtons.Continue, r("Continue and Ignore"), "",
						EApplicationNotification.MessageBox);
					// Cancel aborts through a terminate exception, and Ignore turns off later
					// warnings. Any other answer continues with all servers shown.
					switch (result) {
						case UtilErrorDialog.EDialogResult.Yes:
							break;
						case UtilErrorDialog.EDialogResult.Cancel:
							throw new ApplicationTerminateUserCancelException ();
						case UtilErrorDialog.EDialogResult.Ignore:
							RAMSettings.IgnoreDataSourceWarnings = true;
							break;
						case UtilErrorDialog.EDialogResult.No:
							break;
						default:
							break;
						}
					}
				}
			}

		/// <summary>
		/// For each host, queries connection objects of the matching type whose HostName equals the
		/// name, its first resolved address or its canonical name. It then records the server
		/// component that uses each connection, keyed by id and stored once.
		/// </summary>
		private void matchServers (Hashtable hostNames) {
			foreach (string hostName in hostNames.Keys) {
				Object o = hostNames [hostName];
				if (o != null) {
					string componentType = string.Empty;
					Server.eProtocol protocol = (Server.eProtocol)o;
					// COM and IOM hosts are looked up as COMConnection; every other protocol,
					// TCP/IP included, is looked up as TCPIPConnection.
					switch (protocol) {
					case Server.eProtocol.ProtocolCOM:
					case Server.eProtocol.ProtocolIOM:
						componentType = "COMConnection";
						break;
					case Server.eProtocol.ProtocolTCPIP:
						componentType = "TCPIPConnection";
						break;
					default:
						componentType = "TCPIPConnection";
						break;
					}
					string template;
					string hostNameFilter;
					string ip = string.Empty;
					string hn = string.Empty;
					try {
						// A host that cannot be resolved is matched by the given name alone. Only
						// the first resolved address is used.
						IPHostEntry ihe = Dns.Resolve(hostName);
						ip = ihe.AddressList[0].ToString ();
						hn = ihe.HostName;
						}
					catch (SocketException) {}
					template = "<Templates>\n"
						+ "  <" + componentType + " Name=\"\" HostName=\"\">"
						+ "    <Source/>"
						+ "    </" + componentType + ">"
						+ "  <ServerComponent Name=\"\" ID=\"\">"
						+ "    <UsedByComponents/>"
						+ "    </ServerComponent>"
						+ "  <LogicalServer Name=\"\" ID=\"\">"
						+ "    </LogicalServer>"
						+ "</Templates>";
					try {
						if (ip.Length > 0) {
							hostNameFilter = string.Format ("*[@HostName = '{0}' OR @HostName = '{1}' OR @HostName = '{2}']", ip, hostName, hn);
							}
						else {
							hostNameFilter = string.Format ("*[@HostName = '{0}']", hostName);
							}
						IMetadataCollection unixServers = (IMetadataCollection)m_repository.RepositoryMetadataObject.GetObjectsOfType (
							  componentType, null, hostNameFilter, template, 8192, 0);

						foreach (IMetadataObject unixServer in unixServers) {
							IMetadataObject connection = null;
							IMetadataObject serverComponent = null;
							try  {
								connection = (IMetadataObject) unixServer.GetAssociationMemberByIndex("Source", 0);
								if (connection != null)
									serverComponent = (IMetadataObject)connection.GetAssociationMemberByIndex ("UsedByComponents", 0);
								}
							catch (ArgumentException) {
								}
							if (serverComponent != null && !m_dataServers.Contains (serverComponent.Id))
								m_dataServers.Add (serverComponent.Id, serverComponent.Name);
							}
						}
					catch (ArgumentException) {
						}
					}
				}
			}

		/// <summary>
		/// True only when every one of the nine required bits is set; the optional bits are
		/// ignored.
		/// </summary>
		public override bool AppContainsAllRequiredFields () {
			EStoredProcessStatus status;
			EStoredProcessErrors errors;
			getStoredProcessStatus (out status, out errors);
			return (status & EStoredProcessStatus.RequiredObjects) == EStoredProcessStatus.RequiredObjects;
		}

		/// <summary>
		/// Recomputes the status and checks that every bit of the argument is set. For example,
		/// NameDefined | MetadataLocationDefined needs both a name and a tree.
		/// </summary>
		public bool ArePrerequisitesMet (EStoredProcessStatus status) {
			return (SPStatus & status) == status;
			}

		/// <summary>
		/// Each required check sets either its status bit or the matching error bit, and the values
		/// are computed fresh from the fields each time. Code counts as supplied when
		/// OriginalSAScode is non-empty.
		/// </summary>
		private void getStoredProcessStatus (out EStoredProcessStatus status, out EStoredProcessErrors errors) {
			status = EStoredProcessStatus.ClearAllFlags;
			errors = EStoredProcessErrors.ClearAllFlags;

			if (Name != null && Name.Length > 0) {
				status |= EStoredProcessStatus.NameDefined;
                }
			else {
				errors |= EStoredProcessErrors.NameUndefined;
				}

			if (m_currentSPTree != null) {
				status |= EStoredProcessStatus.MetadataLocationDefined;
				}
			else {
				errors |= EStoredProcessErrors.MetadataLocationUndefined;
				}

			if (OriginalSAScode != null && OriginalSAScode.Length > 0) {
				status |= EStoredProcessStatus.GARRETRACodeSupplied;
				}
			else {
				errors |= EStoredProcessErrors.GARRETRACodeNotSupplied;
				}

			if (m_storedProcessExecutionLogicalServer != null) {
				status |= EStoredProcessStatus.LogicalExecutionServerDefined;
				}
			else {
				errors |= EStoredProcessErrors.LogicalExecutionServerUndefined;
				}

			if (m_storedProcessDirectory != null) {
				status |= EStoredProcessStatus.SourceFileLocationDefined;
				}
			else {
				errors |= EStoredProcessErrors.SourceFileLocationUndefined;
				}

			if (m_storedProcessFileName != null && m_storedProcessFileName.Length > 0) {
				status |= EStoredProcessStatus.GARRETRACodeFileNameDefined;
				status |= EStoredProcessStatus.GARRETRACodeFileNameValid;		// until something checks it
				}
			else {
				errors |= EStoredProcessErrors.GARRETRACodeFileNameUndefined;
				}

			if (!RAMSettings.CreateWebInterface) {
				status |= EStoredProcessStatus.WebPageRequirementsMet;
				}
			else {
				// The web page needs a file name, a path, a URL and an HTTP method that is exactly
				// "get" or "post" in lower case.
				if (RAMSettings.HTMLFileName.Length > 0 && 
					RAMSettings.HTMLFilePath.Length > 0 &&
					(RAMSettings.HTTPMethod == "get" || RAMSettings.HTTPMethod == "post") &&
					RAMSettings.WebURL.Length > 0) {
					status |= EStoredProcessStatus.WebPageRequirementsMet;
					}
				else {
					errors |= EStoredProcessErrors.WebPageRequirementsNotMet;
					}
				}

			bool resultPackagingValid = true;
			// Only the six concrete types are accepted. Defined and the bare Permanent value reach
			// the default branch and count as unknown. Each permanent type checks its own options,
			// and a missing options object fails all of its checks.
			switch (m_resultPackageType) {
				case EResultPackageType.None:
				case EResultPackageType.Transient:
				case EResultPackageType.Streaming:
					break;
				case EResultPackageType.Permanent_DAVlocation:
					if (m_permanentOutputOptions == null || m_permanentOutputOptions.BasePath == null) {
						errors |= EStoredProcessErrors.DAVBasePathUndefined;
						resultPackagingValid = false;
						}
					if (m_permanentOutputOptions == null || m_permanentOutputOptions.DavCollectionPath == null || m_permanentOutputOptions.DavCollectionPath.Length < 1) {
						errors |= EStoredProcessErrors.DAVCollectionUndefined;
						resultPackagingValid = false;
						}
					break;
				case EResultPackageType.Permanent_FileSystemArchive:
					if (m_permanentOutputOptions == null) {
						errors |= EStoredProcessErrors.ArchiveNameUndefined;
						errors |= EStoredProcessErrors.ArchivePathUndefined;
						resultPackagingValid = false;
						break;
						}
					if (m_permanentOutputOptions.ArchivePath == null) {
						errors |= EStoredProcessErrors.ArchivePathUndefined;
						resultPackagingValid = false;
						}
					if (m_permanentOutputOptions.ArchiveName == null || m_permanentOutputOptions.ArchiveName.Length < 1) {
						errors |= EStoredProcessErrors.ArchiveNameUndefined;
						resultPackagingValid = false;
						}
					break;
				case EResultPackageType.Permanent_PersonalRepository:
					if (m_permanentOutputOptions == null || m_permanentOutputOptions.PersonalCollectionPath == null || m_permanentOutputOptions.PersonalCollectionPath.Length < 1) {
						errors |= EStoredProcessErrors.PersonalRepositoryUndefined;
						resultPackagingValid = false;
						}
					break;
				default:
					errors |= EStoredProcessErrors.UnknownOutputType;
					resultPackagingValid = false;
					break;
				}
			if (resultPackagingValid) {
				status |= EStoredProcessStatus.OutputPackagesConfigured;
				}

			if (Description != null && Description.Length > 0) {
				// The Optional flags never decide AppContainsAllRequiredFields; only the Required
				// flags do.
				status |= EStoredProcessStatus.DescriptionDefined;
				}		

			if (Parameters != null && Parameters.Count > 0) {
				status |= EStoredProcessStatus.ParametersDefined;
				}		
			if (ParameterGroups != null && ParameterGroups.Count > 0) {
				status |= EStoredProcessStatus.GroupsDefined;
				}
			}

        /// <summary>
        /// Copies the current server, tree and directory ids and the output type into the defaults
        /// so that SerializeMe can store them. All three objects must be set.
        /// </summary>
        public void UpdateDefaults () {
			if (m_spmDefaults == null) {
				m_spmDefaults = new SPManagerDefaults ();
				}
			m_spmDefaults.ExecutionServerId = SPExecutionLogicalServer.Id;
			m_spmDefaults.MetadataLocationId = SPTree.Id;
			m_spmDefaults.ExecutionServerPathId = SPCodeDirectory.Id;
			m_spmDefaults.OutputType = ResultPackageType;
			}

		public Repository Repository {
			get {
				return m_repository;
				}
			}

		public SPManagerDefaults SPMDefaults {
			get {
				return m_spmDefaults;
				}
			}

        public EServerType ServerType {
            get {
                return m_serverType;
                }
            set {
                m_serverType = value;
                }
            }

        public EResultPackageType ResultPackageType {
            get {
                return m_resultPackageType;
                }
            set {
                m_resultPackageType = value;
                }
            }

        public DirectoryWrapperCollection SPSourceCodeRepositories {
            get {
                return m_SPSourceCodeRepositories;
                }
            }

		public DirectoryWrapperCollection SPPackageFileRepositories {
			get {
				return m_SPPackageFileRepositories;
				}
			}

        public IMetadataObject SPTree {
            get {
                return m_currentSPTree;
                }
            set {
                m_currentSPTree = value;
                }
            }

		public IMetadataObject OriginalSPTree {
			get {
				return m_originalSPTree;
				}
			set {
				m_originalSPTree = value;
				}
			}
		/// <summary>
		/// An entity is present after a load and after a new save. saveToOMS uses this to choose
		/// between updating and creating.
		/// </summary>
		public bool IsUpdatingExistingStoredProcess {
			get {
				return m_SPEntity != null;
				}
			}

		public IMetadataObject SPCodeDirectory {
			get {
				return m_storedProcessDirectory;
				}
			set {
				m_storedProcessDirectory = value;
				}
			}

		/// <summary>
		/// Scans all tree nodes for the one with SPTree's id. The result is empty when no tree is
		/// set or none matches, and then saveToOMS fires no folder refresh.
		/// </summary>
		public string FullMetadataPath {
			get {
				string returnedFullTree = string.Empty;
				if (SPTree != null) {
					foreach (NodeWrapper wrapper in Repository.TreeNodesLookupTable.Values) {
						if (wrapper.Id == SPTree.Id) {
							returnedFullTree = wrapper.FullPath;
							break;
							}
						}
					}
				return returnedFullTree;
				}
			}

        public string OriginalFilePath {
            get {
                return m_originalFilePath;
                }
            set {
                m_originalFilePath = value;
                }
            }

        public string SPSourceCodeFileName {
            get {
                return m_storedProcessFileName;
                }
            set {
                m_storedProcessFileName = value;
                }
            }

		public GARRETRAMetadata.Entity SPEntity {
			get {
				return m_SPEntity;
				}
			}


		/// <summary>
		/// Scans the association and keeps the last member whose attribute equals the given text. A
		/// missing association gives null.
		/// </summary>
		private static MetadataObject getAssociationObjectByAttribute (IMetadataObject parentObject, string associationType, string attribute, string objectName) {
			MetadataObject returnedObject = null;
			try {
				IMetadataCollection associatedObjects = (IMetadataCollection)parentObject.GetAssociation (associationType);

				foreach (MetadataObject associatedObject in associatedObjects) {
					string att = ((IMetadataObject)associatedObject).GetAttribute (attribute);
					if (att == objectName) {
						returnedObject = associatedObject;
						}
					}
				}
			catch (ArgumentException) {
				}
			return returnedObject;
			}

		public IMetadataObject SPExecutionServerContext {
			get {
				return m_storedProcessExecutionServerContext;
				}
			// Clearing the context also drops both directory lists. Setting one requeries it and
			// rebuilds them.
			set {
				m_storedProcessExecutionServerContext = value;
				if (m_storedProcessExecutionServerContext == null) {
					m_SPPackageFileRepositories = null;
					m_SPSourceCodeRepositories = null;
					}
				else {
					RefreshExecutionServerDirectories ();
					}
				}
			}

		public IMetadataObject SPExecutionLogicalServer {
			get {
				return m_storedProcessExecutionLogicalServer;
				}
			// The same reference or the same id changes nothing. Any other value clears the code
			// directory and derives the server context from the first UsedByComponents member, or
			// null when there is none.
			set {
				if (m_storedProcessExecutionLogicalServer != value) {
					if (value != null) {
						if (m_storedProcessExecutionLogicalServer != null && value.Id == m_storedProcessExecutionLogicalServer.Id) {
							return;
							}
						}
					m_storedProcessExecutionLogicalServer = value;
					m_storedProcessDirectory = null;
					if (m_storedProcessExecutionLogicalServer != null) {
						try {
							SPExecutionServerContext = (IMetadataObject)m_storedProcessExecutionLogicalServer.GetAssociationMemberByIndex ("UsedByComponents", 0);
							}
						catch (ArgumentException) {
							SPExecutionServerContext = null;
							}
						}
					else {
						SPExecutionServerContext = null;
						}
					}
				}
			}

		/// <summary>
		/// Recomputed on every read, so the flags always follow the current fields.
		/// </summary>
		public EStoredProcessStatus SPStatus {
			get {
				EStoredProcessStatus s;
				EStoredProcessErrors e;
				getStoredProcessStatus (out s, out e);
				return s;
				}
			}

		public EStoredProcessErrors SPErrors {
			get {
				EStoredProcessStatus s;
				EStoredProcessErrors e;
				getStoredProcessStatus (out s, out e);
				return e;
				}
			}


		public Hashtable InputStreams {
			get {
				return m_inputStreams;
				}
			set {
				m_inputStreams = value;
				}
			}

		/// <summary>
		/// Created on first use, so callers never get null.
		/// </summary>
		public PermanentOutputWrapper PermanentOutputOptions {
			get {
				if (m_permanentOutputOptions == null) {
					m_permanentOutputOptions = new PermanentOutputWrapper ();
					}
				return m_permanentOutputOptions;
				}
			}

		public Hashtable DataServers {
			get {
				return m_dataServers;
				}
			}

		public string Keywords {
			get {
				return m_keywords;
				}
			set {
				m_keywords = value;
				}
			}

		/// <summary>
		/// A non-empty id makes saveNewStoredProcessToOMS delete that stored process before
		/// creating the new one. The constructor sets it to empty, and it must stay non-null.
		/// </summary>
		public string StoredProcessToOverwrite {
			get {
				return m_IdOfStoredProcessToOverwrite;
				}
			set {
				m_IdOfStoredProcessToOverwrite = value;
				}
			}



		/// <summary>
		/// Removes a stored process and the objects it owns. A failed fetch returns silently. The
		/// source file, output report and input streams are removed first, then the property tree
		/// and its set, and the entity itself last.
		/// </summary>
		public static void DeleteStoredProcess (string Id, Repository repository) {
			MetadataObject omsObject = null;
			try {
				string template = "<Templates>\n\t<ClassifierMap Name=\"\" Desc=\"\">"
					+ "\t\t<ComputeLocations/>"
					+ "\t\t<SourceCode/>"
					+ "\t\t<ClassifierTargets/>"
					+ "\t\t<ClassifierSources/>"
					+ "\t\t<Properties/>"
					+ "\t\t<Trees/>"
					+ "\t\t<Keywords/>"
					+ "\t\t</ClassifierMap>"
					+ "\t<LogicalServer Name=\"\">"
					+ "\t\t<ComputeTasks/>"
					+ "\t\t<UsedByComponents/>"
					+ "\t\t<UsingComponents/>"
					+ "\t\t<UsingPrototype/>"
					+ "\t\t</LogicalServer>"
					+ "\t<Prototype Name=\"\">"
					+ "\t\t</Prototype>"
					+ "\t<File Name=\"\" FileName=\"\">"
					+ "\t\t<Directories/>"
					+ "\t\t</File>"
					+ "\t<Directory Name=\"\" DirectoryName=\"\" IsRelative=\"\">"
					+ "       <Parent/>"
					+ "       <DeployedComponents/>"
					+ "\t\t</Directory>"
					+ "\t<Report Name=\"\" ReportType=\"\">"
					+ "\t\t<Properties/>"
					+ "\t\t<ReportLocation/>"
					+ "\t\t</Report>"
					+ "\t<ArchiveFile Name=\"\" FileName=\"\" IsARelativeName=\"\">"
					+ "\t\t<Directories/>"
					+ "\t\t</ArchiveFile>"
					+ "\t<PropertyGroup Name=\"\">"
					+ "\t\t<SubPropertyGroups/>"
					+ "\t\t<GroupedProperties/>"
					+ "\t\t</PropertyGroup>"

					+ "\t<Property Name=\"\" PropertyName=\"\" DefaultValue=\"\" Desc=\"\">"
					+ "\t\t<OwningType/>"
					+ "\t\t<PrimaryPropertyGroup/>"
					+ "\t\t<StoredConfiguration/>"
					+ "\t\t</Property>"

					+ "\t<PropertyType Name=\"\" SQLType=\"\">"
					+ "\t\t</PropertyType>"

					+ "\t<ServerComponent Name=\"\">"
					+ "\t\t</ServerComponent>"

					+ "\t<Keyword Name=\"\">"
					+ "\t\t</Keyword>"

					+ "\t<Stream Name=\"\">"
					+ "       <Properties/>"
					+ "\t\t</Stream>"

					+ "\t<TextStore Name=\"\" StoredText=\"\">"
					+ "\t\t</TextStore>"
					+ "\t<Tree Name=\"\">"
					+ "\t\t</Tree>"

					+ "</Templates>";

				IRepository omsRepository = repository.RepositoryMetadataObject;
				omsObject = (MetadataObject)omsRepository.GetMetadataObject ("ClassifierMap", Id, null, template, 0, 0);
				}
			catch (COMException) {
				return;
				}

			IMetadataObject sourceFile = null;
			try {
				sourceFile = (IMetadataObject)omsObject.GetAssociationMemberByIndex ("SourceCode", 0);
				if (sourceFile != null)
					sourceFile.DeleteFromRepository ();
				}
			catch (ArgumentException) {
				}
			try {
                IMetadataObject reportOutput = (IMetadataObject)omsObject.GetAssociationMemberByIndex ("ClassifierTargets", 0);
                MetadataObject newInstanceProperty = getAssociationObjectByAttribute (reportOutput, "Properties", "PropertyName", "SPNewInstance");
                if (newInstanceProperty != null)
                    newInstanceProperty.DeleteFromRepository ();
                try {
                    // Here the first report location is deleted whatever its type, directories
                    // included.
                    IMetadataObject reportLocation = (IMetadataObject)reportOutput.GetAssociationMemberByIndex ("ReportLocation", 0);
                    if (reportLocation != null)
                        reportLocation.DeleteFromRepository ();
                    }
				catch (ArgumentException) {
					}
				reportOutput.DeleteFromRepository ();
				}
			catch (ArgumentException) {
				}

			try {
				IMetadataCollection sources = (IMetadataCollection)omsObject.GetAssociation ("ClassifierSources");
				foreach (IMetadataObject source in sources) {
					try {
						IMetadataObject reportSource = (IMetadataObject)source.GetAssociationMemberByIndex ("ReportLocation", 0);
						// The MultiPass property's owning type is deleted before the stream that
						// holds the property.
						MetadataObject multiPassProperty = getAssociationObjectByAttribute (reportSource, "Properties", "PropertyName", "MultiPass");
						if (multiPassProperty != null) {
							IMetadataObject objPropertyType = null;
							objPropertyType = (IMetadataObject)multiPassProperty.GetAssociationMemberByIndex ("OwningType", 0);
							objPropertyType.DeleteFromRepository ();
							}
						reportSource.DeleteFromRepository ();
						}
					catch (ArgumentException) {
						}
					source.DeleteFromRepository ();
					}
				}
			catch (ArgumentException) {
				}


			// The removals are committed, and the object is then reloaded as an entity to reach
			// its property set and primary group.
			omsObject.UpdateRepository ();
			GARRETRAMetadata.EntityClass spEntity = new GARRETRAMetadata.EntityClass ();
			spEntity.LoadFromMetadata (omsObject);
			IMetadataObject properties   = null;
			IMetadataObject primaryGroup = null;
			try {
				properties = (IMetadataObject)spEntity.GetAssociationMemberByIndex ("Properties", 0);
				primaryGroup = (IMetadataObject)properties.GetAssociationMemberByIndex ("PrimaryPropertyGroup", 0);
				}
			catch (ArgumentException) {
				}
			if (properties != null) {
				if (primaryGroup != null) {
					deleteRecursiveProperties (null, primaryGroup);
					primaryGroup.DeleteFromRepository ();
					}

				IMetadataObject owningType = null;
				try {
					owningType = (IMetadataObject)properties.GetAssociationMemberByIndex ("OwningType", 0);
					}
				catch (ArgumentException) {
					}
				properties.DeleteFromRepository ();
				if (owningType != null)
					owningType.DeleteFromRepository ();
				spEntity.UpdateRepository ();
				}
			spEntity.DeleteFromRepository ();
			}

		/// <summary>
		/// Deletes properties, then their sets, then each subgroup after its contents, so children
		/// go before parents. sp is used only to move a progress bar and may be null, as in
		/// DeleteStoredProcess.
		/// </summary>
		static private void deleteRecursiveProperties (RemoteAppStoredProcess sp, IMetadataObject propertyGroup) {
			try {
				IMetadataCollection propertySets = (IMetadataCollection)propertyGroup.GetAssociation ("PropertySets");
				if (sp != null)
					sp.Notification.AdvanceBar ();
				foreach (IMetadataObject propertySet in propertySets) {
					try {
						IMetadataCollection properties   = (IMetadataCollection)propertySet.GetAssociation ("SetProperties");
						foreach (IMetadataObject property in properties) {
							deleteProperty (property);
							if (sp != null)
								sp.Notification.AdvanceBar ();
							}
						propertySet.DeleteFromRepository ();
						if (sp != null)
							sp.Notification.AdvanceBar ();
						}
					catch (ArgumentException) {
						}
					}
				}
			catch (ArgumentException) {
				}

			try {
				IMetadataCollection omsSubpropertyGroups = (IMetadataCollection)propertyGroup.GetAssociation ("SubpropertyGroups");
				foreach (IMetadataObject omsSubpropertyGroup in omsSubpropertyGroups) {
					deleteRecursiveProperties (sp, omsSubpropertyGroup);
					omsSubpropertyGroup.DeleteFromRepository ();
					if (sp != null)
						sp.Notification.AdvanceBar ();
					}
				}
			catch (ArgumentException) {
				}
			}

		/// <summary>
		/// Deletes the property's stored configuration. When the property is the only one typed by
		/// its owning type and querying the type's groups fails, the type is deleted and the
		/// property is left for the caller's deletions. In every other case the property itself is
		/// deleted.
		/// </summary>
		static void deleteProperty (IMetadataObject property) {
			IMetadataObject propertyConfig = null;
			try {
				propertyConfig = (IMetadataObject)property.GetAssociationMemberByIndex ("StoredConfiguration", 0);
				if (propertyConfig != null)
					propertyConfig.DeleteFromRepository ();
				}
			catch (ArgumentException) {
				}
			IMetadataObject propertyType = null;
			try {
				propertyType = (IMetadataObject)property.GetAssociationMemberByIndex ("OwningType", 0);
				string template = "<Templates>\n"
					+ "  <Property Name=\"\" Desc=\"\">"
					+ "    </Property>"
					+ "  <PropertyType Name=\"\" Desc=\"\">"
					+ "    <Groups/>"
					+ "    <TypedProperties/>"
					+ "    </PropertyType>"
					+ "</Templates>";
				propertyType.QueryAssociation ("TypedProperties", template, 0, 0);
                IMetadataCollection typedProperties = (IMetadataCollection)propertyType.GetAssociation("TypedProperties");
                bool deletedAlready = false;
                if (typedProperties != null && typedProperties.Count == 1) {
					try {
						propertyType.QueryAssociation ("Groups", template, 0, 0);
#pragma warning disable 219
                        IMetadataCollection groups = (IMetadataCollection)propertyType.GetAssociation ("Groups");
#pragma warning restore 219
                        }
					catch (ArgumentException) {
						propertyType.DeleteFromRepository ();
						deletedAlready = true;
						}
					catch (NullReferenceException) {
						propertyType.DeleteFromRepository ();
						deletedAlready = true;
						}
					}
                if (! deletedAlready) {
					property.DeleteFromRepository ();
					}
                }
			catch (ArgumentException) {
				}
			catch (NullReferenceException) {
				}
			}

		private ResourceManager RM {
			get {
				// Loaded on first use from the Translate resources in this assembly.
				if (m_rm == null) {
					m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", GetType().Assembly);
					}
				return m_rm;
				}
			}

		/// <summary>
		/// Looks up a display string by key. The keys are the English texts passed in.
		/// </summary>
		private string r (string key) {
			return RM.GetString(key);
			}

		/// <summary>
		/// Set to 8192 in the constructor. It is the chunk size for reads and the buffer size for
		/// opening code streams.
		/// </summary>
		public int c_BufferSize;
		private ResourceManager m_rm;
		private Repository m_repository;
		/// <summary>
		/// Tree chosen now and tree at load time. A differing id makes an update move the stored
		/// process.
		/// </summary>
		private IMetadataObject m_currentSPTree;
		private IMetadataObject m_originalSPTree;
		private IMetadataObject m_storedProcessExecutionLogicalServer;
		private IMetadataObject m_storedProcessExecutionServerContext;
		private EServerType m_serverType;
		private IMetadataObject m_storedProcessDirectory;
		private string m_storedProcessFileName;
        private DirectoryWrapperCollection m_SPSourceCodeRepositories;
		private DirectoryWrapperCollection m_SPPackageFileRepositories;
		private EResultPackageType m_resultPackageType;
		/// <summary>
		/// Null for a stored process not yet saved, which is what IsUpdatingExistingStoredProcess
		/// tests.
		/// </summary>
		private GARRETRAMetadata.EntityClass m_SPEntity;
		private string m_originalFilePath;
		private SPManagerDefaults m_spmDefaults;
		/// <summary>
		/// Input stream wrappers keyed by stream id; null unless the loaded output type is
		/// streaming or the setter supplied a table.
		/// </summary>
		private Hashtable m_inputStreams;
		private PermanentOutputWrapper m_permanentOutputOptions;
		/// <summary>
		/// Matching data server components, id to name, rebuilt on each ConfigureLibrefs call.
		/// </summary>
		private Hashtable m_dataServers;
		private string m_keywords;
		/// <summary>
		/// Keyword name to metadata object, as read at load time. saveKeywordsToMetadata adds to
		/// and removes from it.
		/// </summary>
		private Hashtable m_originalKeywords;
		/// <summary>
		/// Repeated or blank keyword objects found at load time; each one is deleted on the next
		/// save.
		/// </summary>
		private ArrayList m_originalDuplicateKeywords;
		private string m_IdOfStoredProcessToOverwrite;
    }
}
