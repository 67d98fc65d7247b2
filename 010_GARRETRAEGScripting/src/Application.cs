namespace GARRETRA.EG.Scripting {
	using System;
	using System.Collections.Specialized;
	using System.Reflection;
	using System.Resources;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using GARRETRA.EG.JobManagement;
	using GARRETRA.EG.AddIns.Management;
	using GARRETRA.EG.ProjectElements;
	using GARRETRA.EG.SDS.Model;
	using GARRETRA.EG.DataAccess.Credentials;
	using GARRETRA.EG.DataAccess.CredentialsViews;
	using GARRETRA.EG.Utilities;
	using GARRETRA.EG.Controls.StyleEditor;

	// ---------------------------------------------------------------
	// Global Attributes
	// ---------------------------------------------------------------
	// Prog ID
	[ProgId("SASEGObjectModel.Application")]
	// The module uses plain a dispinterface as default appearance
	[ClassInterface(ClassInterfaceType.None)]
	// Assign a Guid 
	[Guid("0D3524B3-1A92-4c3f-8E5B-F731D551BC45")]
	
	public class Application : ISASEGApplication, IDisposable {
		// ---------------------------------------------------------------
		// GARRETRA EG specific member variables
		// ---------------------------------------------------------------
		// Version	
		private string _version; 
		// Product
		private string _product;
		// The submitter
		private static Submitter _submitter = null;  		
		// The resource manager
		private static ResourceManager _resStrings = new ResourceManager("GARRETRA.EG.Scripting.Strings", Assembly.GetExecutingAssembly());

        SdsCredentialRouter _sdsCredentialRouter = null;

		// Job manager
		private JobManager _jobManager = null;

		// Options object
		private EGOptions _options = null;
		
		// Broker object
		private Broker _broker = null;

		// TaskRegistry object
		private AddInRegistry _taskReg = null;

		// prompt for credentials (true by default)
		private bool _bPromptForCredentials = true;

		// The project
		private Project _prj = null;		

		// ---------------------------------------------------------------
		// Constructor - AutomationObject 
		// ---------------------------------------------------------------
		public Application() {
			_options = new EGOptions();
			// Load must come before the credential settings below, which read from the loaded
			// options.
			_options.Load();
			CredentialManager.Prompt += new PromptEventHandler(PromptUserForCredentials);
			CredentialManager.DatasetPrompt += new DatasetPromptEventHandler(PromptUserForDatasetCredentials);
			CredentialManager.DefaultPersistMode = _options.CredentialPersistMode;
			// The saved user table is loaded only when credentials are kept across sessions.
			if (CredentialManager.DefaultPersistMode == CredentialPersistMode.AcrossSessions)
				CredentialManager.LoadUserTable();
			CredentialManager.LocalAlgorithm = _options.CredentialsLocalAlgorithm;
            _sdsCredentialRouter = new SdsCredentialRouter();
			_jobManager = new JobManager();
			_broker = new Broker();
            _taskReg = new AddInRegistry();
			// _submitter is static, so every new Application replaces the one used by all the
			// static RunElement and RunProcessList calls, including calls made for earlier
			// instances.
			_submitter = new Submitter(_jobManager, _options);
			// The shared location must be set before Read so that built-in tasks are found.
			AddInRegistry.SharedLocation = EGEnvironment.BuiltInTasksFolder;
			_taskReg.Location = Registry.EnterpriseOnly;
			_taskReg.Read();
			// ProjectCollection reads these statics, so they are set only after the registry has
			// been read.
			ProjectCollection.AddInReg = _taskReg;
			ProjectCollection.AppOptions = _options;
			ProjectCollection.JobManager = _jobManager;

			AssemblyAttributes aa = new AssemblyAttributes(this.GetType());
			_product = aa.Product;
			_version = aa.Version;        
   
		}

		// ---------------------------------------------------------------
		// Internal Scripting Runner
		// ---------------------------------------------------------------
		// Run a Stored process
		[ComVisible(false)]
		internal static void RunElement(GARRETRA.EG.ProjectElements.StoredProcess sp) {      
			ProjectCollection EGProject = GARRETRA.EG.Scripting.Project.EGProject;
			// Does nothing when no project is open or no Application has been constructed. Old
			// children are removed first so a re-run replaces the earlier results.
			if (EGProject != null && _submitter != null) {
				EGProject.DeleteStoredProcessChildren(sp);
				try {
					_submitter.Submit(sp, EGProject, false);
				}
				catch (Exception e) {
					string msg = string.Format(GetErrorString("EG_E_RUNFAILED"), sp.Label, e.Message);
					throw new ScriptingException(SASEGReturnCodes.EG_E_RUNFAILED, msg, e);
				}
			}
		}

		[ComVisible(false)]
		internal static void RunElement(GARRETRA.EG.ProjectElements.SubmitableElement se) {
			ProjectCollection EGProject = GARRETRA.EG.Scripting.Project.EGProject;
            // Elements from a different collection than the scripting project are skipped without
            // error.
            if (se.ProjectCollection != EGProject)
                {
                return;
                }

			if (EGProject != null && _submitter != null) {
				// EndTask runs only if BeginTask succeeded. Errors from EndTask are ignored so
				// they cannot hide the original exception.
				bool taskStarted = false;
				try {
					se.BeginTask();
					taskStarted = true;
					// On the first run the job recipe is built. On later runs the previous result
					// children are removed, so results are replaced rather than added.
					if (!se.HasResults()) 
						se.SetupJobRecipe(EGProject);
					else 
						EGProject.DeleteSubmitableElementChildren(se);
					// Publishers that cannot be submitted publish directly and do not go through
					// the submitter.
					if (se is GARRETRA.EG.ProjectElements.PublishAction && ((GARRETRA.EG.ProjectElements.PublishAction)se).thePublisher != null 
						&& !((GARRETRA.EG.ProjectElements.PublishAction)se).thePublisher.IsSubmittable) {
						se.Publish();      
					}
					else {
						_submitter.Submit(se, EGProject, se.SubmitString, false);
                    }
                }
				catch (Exception e) {
					string msg = string.Format(GetErrorString("EG_E_RUNFAILED"), se.Label, e.Message);
					throw new ScriptingException(SASEGReturnCodes.EG_E_RUNFAILED, msg, e);
				}
				finally {
					if (taskStarted == true) {
						try {
							se.EndTask();
						}
						catch {} // do nothing
					}
				}
			}
		}

		// Run a PFD (ie only run actions under PFD)
		[ComVisible(false)]
		internal static void RunElement(PFD pfd) {
			RunProcessList(pfd.GetProcessList(), pfd.Label);
		}
		
		[ComVisible(false)]
		internal static void RunElement(ProjectCollection pc) {
			// The project's process list runs first. Each PFD then runs as its own batch, in
			// element order.
			if (pc != null) {
				// Run the ProcessList
				RunProcessList(pc.GetProcessList(), pc.Label);

				// Run the PFDs
				foreach( GARRETRA.EG.ProjectElements.Element e in pc.GetElementList()) {
					if (e is PFD) RunElement(e as PFD);
				}
			}
		}

		[ComVisible(false)]
		internal static void RunProcessList(System.Collections.ArrayList processList, string label) {
			ProjectCollection EGProject = GARRETRA.EG.Scripting.Project.EGProject;
			System.Collections.ArrayList taskStarted = new System.Collections.ArrayList();
			System.Collections.ArrayList submitableElements = new System.Collections.ArrayList();
			if (EGProject != null) {
				try {
					// Each entry must be a Process. Stored processes are not wrapped in BeginTask
					// and EndTask. Other submittable elements are, and they are recorded right
					// after BeginTask so the finally block ends exactly those.
					foreach (Process p in processList) {
						GARRETRA.EG.ProjectElements.PublishAction se = p.Element as GARRETRA.EG.ProjectElements.PublishAction;
						GARRETRA.EG.ProjectElements.StoredProcess sp = p.Element as GARRETRA.EG.ProjectElements.StoredProcess;
						GARRETRA.EG.ProjectElements.SubmitableElement tempSe = p.Element as GARRETRA.EG.ProjectElements.SubmitableElement;
						if (se != null && se.thePublisher != null 
							&& !se.thePublisher.IsSubmittable) {
							// Need to run this first before submitting
							// as it puts the table in the right place if
							// the input is to a csv or xls table
							RunElement(se);
						}
						else if (sp != null) {
							if (sp.ProjectCollection != null)
								// Uses the element's ProjectCollection so that any children 
								// nodes of Stored process are properly removed if a process is part
								// of a PFD.
								sp.ProjectCollection.DeleteStoredProcessChildren(sp);
							submitableElements.Add(p);
						}
						else if (tempSe != null) {
							tempSe.BeginTask();
							taskStarted.Add(tempSe);
							
							// Prevents a leak where PFD's are submited repeatedly from the API.
							// Only done from the project because the PFD's close routine will issue an endTask,
							// this does not happen when the EG is run from the API.
							if (tempSe.ProjectCollection != null)
								tempSe.ProjectCollection.DeleteSubmitableElementChildren(tempSe);
							submitableElements.Add(p);
						}
					}
					
					// Submit the PFD
					_submitter.Submit(submitableElements, EGProject, false);
				}
				catch(Exception e) {
					string msg = string.Format(GetErrorString("EG_E_RUNFAILED"), label, e.Message);
					throw new ScriptingException(SASEGReturnCodes.EG_E_RUNFAILED, msg, e);
				}
				finally {
					foreach(GARRETRA.EG.ProjectElements.SubmitableElement se in taskStarted) {
						try {
							se.EndTask();
						}
						catch {} // do nothing
					}
				}
			}
		}

		[ComVisible(false)]
		internal static void SaveAs(GARRETRA.EG.ProjectElements.Element element, string fileName) {
			// Elements that are not IExportable are ignored without error.
			if (element is IExportable) {
				try {
					((IExportable)element).Export(fileName);
				}
				catch (Exception e) {
					string msg = string.Format(GetErrorString("EG_E_SAVEASFAILED"), fileName, e.Message);
					throw new ScriptingException(SASEGReturnCodes.EG_E_SAVEASFAILED, msg, e);
				}
			}
		}

		[ComVisible(false)]
		internal static bool SendToMail(GARRETRA.EG.ProjectElements.Element element, string profile, string password, object[] toList, object[] copyList, string subject, string text) {
			bool retVal = false;
			if (element != null && element.CanSendToMailRecipient) {
				// Both arrays must be non-null and hold only strings. Otherwise the foreach throws
				// before any mail is sent.
				StringCollection toStringList = new StringCollection();
				foreach (string to in toList)
					toStringList.Add(to);
				StringCollection copyStringList = new StringCollection();
				foreach (string copy in copyList)
					copyStringList.Add(copy);

				try {
					element.SendToMailRecipient(profile, password, toStringList, copyStringList, subject, text, false);
					retVal = true;
				}
				catch (MapiException me) {
					retVal = (me.MapiError == 0);
					// A MAPI error of 0 counts as success. Code 7 and any unlisted code keep the
					// generic EG_E_SENDMAILFAILED. Exceptions other than MapiException pass
					// through unchanged.
					if (me.MapiError != 0) { // if no error then success
						SASEGReturnCodes seReturnCode = SASEGReturnCodes.EG_E_SENDMAILFAILED;
						switch (me.MapiError) {
							case 1:
								seReturnCode =SASEGReturnCodes.EG_E_MAPI_USER_ABORT;
								break;
							case 2:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_FAILURE;
								break;
							case 3:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_LOGIN_FAILURE;
								break;
							case 4:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_DISK_FULL;
								break;
							case 5:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_INSUFFICIENT_MEMORY;
								break;
							case 6:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_BLK_TOO_SMALL;
								break;
							case 8:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_TOO_MANY_SESSIONS;
								break;
							case 9:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_TOO_MANY_FILES;
								break;
							case 10:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_TOO_MANY_RECIPIENTS;
								break;
							case 11:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_ATTACHMENT_NOT_FOUND;
								break;
							case 12:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_ATTACHMENT_OPEN_FAILURE;
								break;
							case 13:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_ATTACHMENT_WRITE_FAILURE;
								break;
							case 14:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_UNKNOWN_RECIPIENT;
								break;
							case 15:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_BAD_RECIPTYPE;
								break;
							case 16:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_NO_MESSAGES;
								break;
							case 17:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_INVALID_MESSAGE;
								break;
							case 18:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_TEXT_TOO_LARGE;
								break;
							case 19:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_INVALID_SESSION;
								break;
							case 20:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_TYPE_NOT_SUPPORTED;
								break;
							case 21:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_AMBIGUOUS_RECIPIENT;
								break;
							case 22:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_MESSAGE_IN_USE;
								break;
							case 23:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_NETWORK_FAILURE;
								break;
							case 24:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_INVALID_EDITFIELDS;
								break;
							case 25:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_INVALID_RECIPS;
								break;
							case 26:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_NOT_SUPPORTED;
								break;
							case 999:
								seReturnCode = SASEGReturnCodes.EG_E_MAPI_NO_LIBRARY;
								break;
							case 998:
								seReturnCode =SASEGReturnCodes.EG_E_MAPI_INVALID_PARAMETER;
								break;
							case 7:
								// do nothing
								break;
						}
						throw new ScriptingException(seReturnCode);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Get a descriptive error string - passing in a key identifier for one of 
		/// the error values in the Resource strings.resx. Used to get the internationalized 
		/// string for the x class library.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		[ComVisible(false)]
		public static string GetErrorString(string key) {
			// ResourceManager returns null for an unknown key, and string.Format then throws
			// ArgumentNullException, so callers must pass keys that exist.
			return _resStrings.GetString(key);
		}

		// ---------------------------------------------------------------
		// Credential Management Events
		// ---------------------------------------------------------------
		private void PromptUserForCredentials(object reserved, PromptEventArgs e) {
			// The flag is read at prompt time, so changing PromptForCredentials affects the next
			// prompt. When prompting is off, the requester gets null credentials.
			if (_bPromptForCredentials) {
				// The modal dialog blocks the script until the user closes it.
				CredentialsDialog dialog = new CredentialsDialog(e);
				dialog.ShowDialog();
			}
			else
				e.Credentials = null;
		}

		private void PromptUserForDatasetCredentials(object reserved, DatasetPromptEventArgs e) {
			// When prompting is off, the dataset request is left as it came in.
			if (_bPromptForCredentials) {
				CredentialsDialog dialog = new CredentialsDialog(e);
				dialog.ShowDialog();
			}
		}

		// ---------------------------------------------------------------
		// IDisposable methods
		// ---------------------------------------------------------------
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposing) {
			if (!this._disposed) {
				if (disposing) {
					// Only the job manager and broker are released here.
					if (_jobManager != null)
						_jobManager.Dispose();
					if (_broker != null)
						_broker.Dispose();

				}
			}
			_disposed = true;
		}  

		~Application() {
			Dispose(true);
		}

		private bool _disposed = false;


		// ---------------------------------------------------------------
		// ISASEGApplication Methods
		// ---------------------------------------------------------------

		// 1st step - Open a Project - can only do this first
		public ISASEGProject Open(string fileName, string password) {
			// can't open a *.seg file - need to open the package.xml inside
			// this was introduced with the task utility enhanced properties
			if (fileName.ToLower().EndsWith(".seg")) {
				string msg = string.Format(GetErrorString("EG_E_INVALID_PROJECT_FILE"), fileName);
				throw new ScriptingException(SASEGReturnCodes.EG_E_INVALID_PROJECT_FILE, msg);
			}
			else {
				// One Project object is reused for later opens.
				if (_prj == null) {
					_prj = new Project();
					GARRETRA.EG.Scripting.Project.EGProject.DefaultServer = _options.DefaultServer;
				}
				
				// If a password has been provided, add the password to the credentials
				if (password != null && password.Length > 0) {
					GARRETRA.EG.DataAccess.Credentials.PassCredentials passCreds = new PassCredentials();
					passCreds.Password = password;
					CredentialManager.SeedCredentials(new Resource(fileName, fileName, ResourceType.Package, true), passCreds);
				}

				_prj.Open(fileName, password, _jobManager, _options);

				return _prj;
			}
		}

		// Create a New Project
		public ISASEGProject New() {
			// Each call replaces the project returned by the Project property, and the default
			// server is copied again.
			_prj = new Project();
			GARRETRA.EG.Scripting.Project.EGProject.DefaultServer = _options.DefaultServer;
			return _prj;
		}

		// Quit the EG - similiar to calling dispose
		public void Quit() {
			// After Quit the job manager and broker are disposed, so running anything afterwards
			// uses disposed objects.
			Dispose();
		}

		// ---------------------------------------------------------------
		// ISASEGApplication Properties
		// ---------------------------------------------------------------

		// Version
		public string Version {
			get { return _version; }
		}

		// Name/Product
		public string Name {
			get { return _product; }
		}

		// The project
		public ISASEGProject Project {
			get {return _prj; }
		}

		/// <summary>
		/// create .html output file type for project, same as selecting options
		/// </summary>
		public bool GenHTML {
			// These setters change only the in-memory options loaded at construction. Nothing
			// shown here saves them.
			get { return _options.HtmlGenerate; }
			set { _options.HtmlGenerate = value; }
		}

		/// <summary>
		/// create .rtf output file type for project, same as selecting options
		/// </summary>
		public bool GenRTF {
			get { return _options.RtfGenerate; }
			set { _options.RtfGenerate = value; }
		}

		/// <summary>
		/// create .pdf output file type for project, same as selecting options
		/// </summary>
		public bool GenPDF {
			get { return _options.PdfGenerate; }
			set { _options.PdfGenerate = value; }
		}

		/// <summary>
		/// create .lst output file type for project, same as selecting options
		/// </summary>
		public bool GenListing {
			// The listing flag maps to the ShowOutput option.
			get { return _options.ShowOutput; }
			set { _options.ShowOutput = value; }
		}

		/// <summary>
		/// image graph type for project: GIF, JPEG, SASEMF, ACTIVEX, ACTIVEXIMAGE, JAVA, JAVAIMAGE
		/// </summary>
		public string GraphImageFormat {
			get { 
				// A graph device not listed below is returned as an empty string.
				string retVal = string.Empty;
				switch (_options.GraphDevice) {
					case GarretraGraphDevice.ActiveX:
						retVal = "ACTIVEX";
						break;
					case GarretraGraphDevice.Java:
						retVal = "JAVA";
						break;
					case GarretraGraphDevice.JPEG:
						retVal = "JPEG";
						break;
					case GarretraGraphDevice.GIF:
						retVal = "GIF";
						break;
					case GarretraGraphDevice.ActiveXImage:
						retVal = "ACTIVEXIMAGE";
						break;
					case GarretraGraphDevice.JavaImage:
						retVal = "JAVAIMAGE";
						break;
					case GarretraGraphDevice.SASEMF:
						retVal = "SASEMF";
						break;
				}
				return retVal;
			}
			set { 
				// Matching ignores case under the current culture. A null value throws
				// NullReferenceException, and any other name throws a ScriptingException, leaving
				// the option unchanged.
				string tempVal = value.ToUpper(System.Globalization.CultureInfo.CurrentCulture);
				switch (tempVal) {
					case "ACTIVEX":
						_options.GraphDevice = GarretraGraphDevice.ActiveX;
						break;
					case "JAVA":
						_options.GraphDevice = GarretraGraphDevice.Java;
						break;
					case "JPEG":
						_options.GraphDevice = GarretraGraphDevice.JPEG;
						break;
					case "GIF":
						_options.GraphDevice = GarretraGraphDevice.GIF;
						break;
					case "ACTIVEXIMAGE":
						_options.GraphDevice = GarretraGraphDevice.ActiveXImage;
						break;
					case "JAVAIMAGE":
						_options.GraphDevice = GarretraGraphDevice.JavaImage;
						break;
					case "SASEMF":
						_options.GraphDevice = GarretraGraphDevice.SASEMF;
						break;
					default: // error
						string msg = string.Format(GetErrorString("EG_E_INVALID_GRAPH_IMAGE_FORMAT"), value);
						throw new ScriptingException(SASEGReturnCodes.EG_E_INVALID_GRAPH_IMAGE_FORMAT, msg);
				}
				
			}
		}

		/// <summary>
		/// ods style name to be used for pdf generation
		/// </summary>
		public string PDFODSStyle {
			get {return _options.PdfStyle;}
			set {_options.PdfStyle = value;}
		}

		/// <summary>
		/// ods style name to be used for rtf generation
		/// </summary>
		public string RTFODSStyle {
			get {return _options.RtfStyle;}
			set {_options.RtfStyle = value;}
		}

		/// <summary>
		/// ods style name to be used for html generation
		/// </summary>
		public string HTMLODSStyle {
			get {return _options.HtmlStyleName;}
			set {_options.HtmlStyleName = value;}
		}

		/// <summary>
		/// AppOption: is the default task footnote set from task, same as selecting options
		/// </summary>
		public string TaskDefaultFootnote {
			get {return _options.TaskDefaultFootnote;}
			set {_options.TaskDefaultFootnote = value;}
		}
		public bool TaskUseProcSQLForSort {
			get {return _options.TaskSortUseProcSQL;}
			set {_options.TaskSortUseProcSQL = value;}
		}
		public bool TaskCustomCodeBefore {
			get {return _options.InsertGARRETRACodeBeforeTask;}
			set {_options.InsertGARRETRACodeBeforeTask = value;}
		}
		public bool TaskCustomCodeAfter {
			get {return _options.InsertGARRETRACodeAfterTask;}
			set {_options.InsertGARRETRACodeAfterTask = value;}
		}
		public bool CodeCustomCodeBefore {
			get {return _options.InsertGARRETRACodeBeforeCode;}
			set {_options.InsertGARRETRACodeBeforeCode = value;}
		}
		public bool CodeCustomCodeAfter {
			get {return _options.InsertGARRETRACodeAfterCode;}
			set {_options.InsertGARRETRACodeAfterCode = value;}
		}
		public bool CodeDisplayAllGeneratedCode {
			get {return _options.CodeDisplayGARRETRACode;}
			set {_options.CodeDisplayGARRETRACode = value;}
		}

		public bool PromptForCredentials {
			get { return _bPromptForCredentials; }
			set {_bPromptForCredentials = value; }
		}

		public string QueryOutputTableType {
			get { 
				// A query output type not listed below is returned as an empty string.
				string retVal = string.Empty;
				switch (_options.QueryOutputType) {
					case QueryOutputResultSet.Table:
						retVal = "TABLE";
						break;
					case QueryOutputResultSet.Report:
						retVal = "REPORT";
						break;
					case QueryOutputResultSet.View:
						retVal = "VIEW";
						break;
				}
				return retVal;
			}
			set {
				// Matching ignores case. An unknown name throws and leaves the option unchanged.
				string tempVal = value.ToUpper(System.Globalization.CultureInfo.CurrentCulture);
				switch (tempVal) {
					case "TABLE":
						_options.QueryOutputType = QueryOutputResultSet.Table;
						break;
					case "VIEW":
						_options.QueryOutputType = QueryOutputResultSet.View;
						break;
					case "REPORT":
						_options.QueryOutputType = QueryOutputResultSet.Report;
						break;
					default: // error
						string msg = string.Format(GetErrorString("EG_E_INVALID_OUTPUT_TABLE_TYPE"), value);
						throw new ScriptingException(SASEGReturnCodes.EG_E_INVALID_OUTPUT_TABLE_TYPE, msg);
				}	
			}
		}
	}
}
