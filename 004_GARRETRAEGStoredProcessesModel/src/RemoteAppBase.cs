using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;

using GARRETRAMetadata;

using GARRETRA.EG.AddIns.Management;
using GARRETRA.EG.SDS.Model;
using GARRETRA.EG.SDS.Metadata.MetadataManager;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.StoredProcesses.Model
{
    public abstract class RemoteAppBase
    {
        // Header strings
        private const string c_headerBegin = "/* Begin EG generated code (do not edit this line) */";
        private const string c_headerEnd = "/* End EG generated code (do not edit this line) */";
        private const string c_parmTagStart = "/* start encoded parameters";
        private const string c_parmTagEnd = "# end encoded parameters */";

        // My EOL representation constants
        public const string c_crlf = "\r\n";  // RichTextBox
        public const string c_lf = "\n";

        private ResourceManager m_rm = null;
        private ResourceManager RM
        {
            get
            {
                if (m_rm == null)
                {
                    m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", this.GetType().Assembly);
                }
                return m_rm;
            }
        }
        private string r(string key)
        {
            return RM.GetString(key);
        }

        #region Private Properties

        private RemoteAppMgrSettings m_ramSettings;
        private string m_name;
        private string m_description;
        private string m_Id;

        private string m_originalSAScode;
        private string m_generatedSAScode;
        private string m_serverSideSAScode;

        private SPParameterTypes m_parameterDataTypes;
        
        private Hashtable m_parameters;
        private HierarchicalHashtable m_parameterGroups;
        private SPParameterGroup m_rootGroup;

        // Only valid if this application is defined as being derived from a task
        private AddInProxy m_task;

        private AppNotification m_notification;

        private string eol = Environment.NewLine;
        
        private        bool                                                 m_ignoreDuplicateFileWarningForSAScode = false;
        private        bool                                                 m_htmlOverwriteCheck = true;

        protected int m_maxid = 0;
        
        #endregion

        #region Constructors

        public RemoteAppBase()
            : this(null)
        {
        }

        public RemoteAppBase(string serializedRemoteAppSettings)
        {
            m_ignoreDuplicateFileWarningForSAScode = false;
            this.Notification = new AppNotification();

            if (serializedRemoteAppSettings == null || serializedRemoteAppSettings.Length == 0)
            {
                // Create a new one
                this.RAMSettings = new RemoteAppMgrSettings();
            }
            else
            {
                // Initialize from serialized data
                XmlSerializer s = new XmlSerializer(typeof (RemoteAppMgrSettings));
                StringReader sr = new StringReader(serializedRemoteAppSettings);

                try
                {
                    this.RAMSettings = (RemoteAppMgrSettings) s.Deserialize(sr);
                    m_htmlOverwriteCheck = false;

                    // Fix problem with RichTextBox
                    this.RAMSettings.OriginalSAScode = this.RAMSettings.OriginalSAScode.Replace(c_lf, c_crlf);
                }
                catch (InvalidOperationException)
                {
                    this.Notification.InvokeMessageBox(r("The settings saved with the project are corrupt."), r("Project data error"),
                        r("The remote application manager was unable to inter"),
                        UtilErrorDialog.EButtons.OK, EApplicationNotification.MessageBox);
                    this.RAMSettings = new RemoteAppMgrSettings();
                }
            }
        }
        #endregion

        #region Public Properties
        // This is the application name, it will be transferred to the metadata PropertySetAttribute
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        
        // This is the application description, it will be transferred to the metadata PropertySetAttribute
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
        
        public AppNotification Notification
        {
            get { return m_notification; }
            set { m_notification = value; }
        }

        // This is the serialized progran settings
        public virtual RemoteAppMgrSettings RAMSettings
        {
            get { return m_ramSettings; }
            set { m_ramSettings = value; }
        }
        
        // This is the original GARRETRA code read in from a file or pasted in from an HTML file
        public virtual string OriginalSAScode
        {
            get
            {
                if (m_originalSAScode == null)
                    return String.Empty;
                else
                    return m_originalSAScode;
            }
            set
            {
                if (value != null)
                {
                    m_originalSAScode = value.Replace(c_crlf, c_lf).Replace(c_lf, c_crlf);
                }
            }
        }
        
        public bool IsGARRETRACodeAvailable
        {
            get { return ((m_originalSAScode != null) && (m_originalSAScode.Length>0)); }
        }
        
        // This is the generated GARRETRA code considering all the settings
        public string GeneratedSAScode
        {
            get
            {
                if (m_generatedSAScode == null)
                    return String.Empty;
                else
                    return m_generatedSAScode;
            }
            set
            {
                m_generatedSAScode = value;
            }
        }
        
        // This is hold the Server-side code (typically converted in DBMS syntax)
        public string ServerSideGARRETRACode
        {
            get
            {
                if (m_serverSideSAScode == null)
                    return String.Empty;
                else
                    return m_serverSideSAScode;
            }
            set
            {
                m_serverSideSAScode = value.Replace(c_crlf, c_lf).Replace(c_lf, c_crlf);
            }
        }
        
        public SPParameterTypes ParameterDataTypes
        {
            get { return m_parameterDataTypes; }
            set { m_parameterDataTypes = value; }
        }
        
        public Hashtable Parameters
        {
            get { return m_parameters; }
            set { m_parameters = value; }
        }
        
        public HierarchicalHashtable ParameterGroups
        {
            get { return m_parameterGroups; }
            set { m_parameterGroups = value; }
        }
        
        public SPParameterGroup RootGroup
        {
            get { return m_rootGroup; }
            set { m_rootGroup = value; }
        }
        
        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public AddInProxy Task
        {
            get { return m_task; }
            set { m_task = value; }
        }
        
        // This property simply tells us if an EG Task gave birth to this RemoteAppBase object
        public bool IsDerivedFromTask
        {
            get { return (m_task != null); }
        }

        public bool IgnoreDuplicateFileWarningForSAScode
        {
            get { return m_ignoreDuplicateFileWarningForSAScode; }
            set { m_ignoreDuplicateFileWarningForSAScode = value; }
        }

        // When updating an HTML stored process, the DLL can perform a check to see if we are overwriting
        // the stored proces that we are referencing.  We typically do not want to do this in Java
        public bool CheckForHtmlOverwrite
        {
            get { return m_htmlOverwriteCheck; }
            set { m_htmlOverwriteCheck = value; }
        }
        
        #endregion
        #region Notifications
        //*************************************************************************
        //*************************************************************************

        // Event data for a parameter changed event
        public class SPParameterChangedEventArgs : EventArgs
        {
            public readonly string Id;

            public SPParameterChangedEventArgs(string id)
            {
                Id = id;
            }
        }

        // Notification of a parameter changed event
        public delegate void SPParameterChangedEventHandler
            (Object sender, SPParameterChangedEventArgs args);

        // Storage of the event handlers to be called
        public event SPParameterChangedEventHandler SPParameter_Changed;

        protected virtual void OnSPParameterChanged
            (SPParameterChangedEventArgs e)
        {
            // see if there are any listeners before calling
            if (this.SPParameter_Changed != null)
                this.SPParameter_Changed(this, e);
        }

        // This is how other classes notify listeners of parameter changes
        public void SendParameterChangedNotification(string Id)
        {
            SPParameterChangedEventArgs stpea = new SPParameterChangedEventArgs(Id);
            OnSPParameterChanged(stpea);
        }

		public virtual void ConfigureLibrefs(ArrayList inputDataSources, ArrayList outputDataSources) {
            Hashtable hostNames = new Hashtable();
            ConfigureLibrefs(inputDataSources, outputDataSources, hostNames);
        }

		// This is public for stand-alone applications to use
		public virtual void ConfigureLibrefs(
			ArrayList inputDataSources, ArrayList outputDataSources,
            Hashtable hostNames)
		{
            if (RAMSettings.LibrefData == null || RAMSettings.LibrefData.Count < 1)
            {
                RAMSettings.LibrefData = new ArrayList();
            }

            if ((inputDataSources == null || inputDataSources.Count == 0) &&
				(outputDataSources == null || outputDataSources.Count == 0))
				return;

			if (inputDataSources != null)
                scanDataSources(inputDataSources, ref hostNames, LibrefWrapper.EDatasetType.Input);
			
			if (outputDataSources != null)
                scanDataSources(outputDataSources, ref hostNames, LibrefWrapper.EDatasetType.Output);

            // Check to see if we used more than one server, if so, warn the user that this application may
            // not run correctly
            if (hostNames.Count <= 1)
                return;
            if (RAMSettings.IgnoreDataSourceWarnings == true)
                return;

            StringBuilder message = new StringBuilder();
            message.Append("\r\n\r\n");
            foreach (string hostName in hostNames.Keys)
            {
                message.Append(hostName);
                message.Append(c_crlf);
            }
            message.Append(c_crlf);
            
            UtilErrorDialog.EDialogResult result = this.Notification.InvokeMessageBox(
                r("This application may not run correctly because it"),
                r("Potential data source conflict"),
                String.Format(r("This application references data the following ser"), message.ToString()),
                UtilErrorDialog.EButtons.AbortRetryIgnore, r("Continue and Ignore"), "",
                EApplicationNotification.MessageBox);

            switch (result)
            {
                case UtilErrorDialog.EDialogResult.Abort:
                case UtilErrorDialog.EDialogResult.OK:
                case UtilErrorDialog.EDialogResult.Ignore:
                    return;
                case UtilErrorDialog.EDialogResult.Cancel:
                    throw new ApplicationTerminateUserCancelException();
                case UtilErrorDialog.EDialogResult.Retry:
                    RAMSettings.IgnoreDataSourceWarnings = true;
                    return;
                default:
                    return;
            }
        }
        private void scanDataSources(ArrayList dataSources,
            ref Hashtable hostNames, LibrefWrapper.EDatasetType datasetType)
        {
            // Step 1 - get a hashtable combining all the libnames as indices
            // and the libref objects as the values (maybe we'll need this)
            Broker broker = new Broker();
            Hashtable librefIndicesObjects = new Hashtable();
            foreach (LibrefWrapper lw in RAMSettings.LibrefData)
            {
                if (lw.Libname != null && !librefIndicesObjects.Contains(lw.Libname))
                    librefIndicesObjects.Add(lw.Libname, lw);
            }

            // Scan the datasets
            foreach (Object dataSource in dataSources)
            {
                string libraryName = String.Empty;
                string dsName = String.Empty;
                string dsHost = String.Empty;

                ICanBeInputData icbid = dataSource as ICanBeInputData;
                if (icbid != null)
                {
                    libraryName = icbid.Library;
                    dsName = icbid.Label;
                    dsHost = icbid.Server;

                }
                else
                {
                    string s = dataSource as string;
                    if (s != null)
                    {
                        GARRETRA.EG.SDS.Model.OpenName dsOpenName = new GARRETRA.EG.SDS.Model.OpenName(s);
                        libraryName = dsOpenName.LibraryName;
                        dsName = dsOpenName.DatasetName;
                        dsHost = ((GARRETRA.EG.Utilities.OpenName)dsOpenName).ServerName;
                    }
                    else
                        // Ignore this one, we don't understand it
                        continue;
                }

                if (libraryName == null || libraryName.Length == 0)
                {
                    if (RAMSettings.IgnoreDataSourceWarnings == false)
                    {
                        string title = r("Data not contained in a GARRETRA library");
                        string message = 
                            String.Format(r("The dataset '{0}' is not being accessed through a"), dsName); 
                        string detail = 
                            String.Format(r("The dataset '{0}' is not being accessed through a~1"), dsName);
                        UtilErrorDialog.EDialogResult result = Notification.InvokeMessageBox(message,
                            title, detail,
                            UtilErrorDialog.EButtons.AbortRetryIgnore, r("Continue and Ignore"), "",
                            EApplicationNotification.MessageBox);

                        switch (result)
                        {
                            case UtilErrorDialog.EDialogResult.Abort:
                            case UtilErrorDialog.EDialogResult.OK:
                            case UtilErrorDialog.EDialogResult.Ignore:
                                break;
                            case UtilErrorDialog.EDialogResult.Cancel:
                                throw new ApplicationTerminateUserCancelException();
                            case UtilErrorDialog.EDialogResult.Retry:
                                RAMSettings.IgnoreDataSourceWarnings = true;
                                break;
                            default:
                                break;
                        }
                    }
                }

                // check and see if the library with the same name exists on this server
                if (broker.Root.Servers.Contains(dsHost))
                {
                    Server server = (Server) broker.Root.Servers[dsHost];
                    Collection colLibraries = server.Libraries(Base.eOrigin.Client);
                    if (libraryName != null && colLibraries.Contains(libraryName))
                    {
                        Library lib = (Library) colLibraries[libraryName];

                        if (libraryName != null && !librefIndicesObjects.Contains(libraryName))
                        {
                            LibrefWrapper lw = new LibrefWrapper(libraryName, lib.LibnameStatement, datasetType, server.HostName);
                            RAMSettings.LibrefData.Add(lw);
                            if (libraryName == "SASUSER" || libraryName == "WORK" || libraryName == "SASHELP" || libraryName == "MAPS")
                            {
                                lw.GARRETRABuiltInLibrary = true;
                                lw.IncludeLibref = false;
                                lw.UseCustomLibnameStatement = true;
                                lw.CustomLibnameStatement = r("<GARRETRA built-in library, no LIBNAME statement requir");
                            }
                            this.RAMSettings.AppendLibref = true;
                            librefIndicesObjects.Add(libraryName, lw);
                        }
                        else
                        {
                            if (librefIndicesObjects.Contains(libraryName))
                            {
                                LibrefWrapper lw = (LibrefWrapper) librefIndicesObjects[libraryName];
                                lw.SystemLibnameStatement = lib.LibnameStatement;
                                lw.HostName = server.HostName;
                                lw.DatasetType = datasetType;
                            }
                        }
                    }
                    if (server.HostName != null && !hostNames.Contains(server.HostName))
                        hostNames.Add(server.HostName, server.Protocol);
                }
            }
        }
        #endregion
        #region Parameter Serialization (RecurseGroupsToXML)

        // Create a class to contain all the output data
        public class Group
        {
            public string id;
            public string group;
            public string[] parameters;
            public Group[] subGroups;

            public Group()
            {
            }
        }

        // This function recursively populates a grouping structure
        private void GatherParameters(HierarchicalHashtableElement hhe, Group grp)
        {
            SPParameterGroup spGroup = hhe as SPParameterGroup;
            if (spGroup != null)
            {
                grp.group = spGroup.SaveToXML();
                grp.id = spGroup.Id;
                string paramId = spGroup.FirstParameterID;

                if (paramId != null)
                {
                    // First, count the number of parameters for this group
                    // Loop through each parameter id searching for the next
                    SPParameter param;
                    int len = 0;
                    do
                    {
                        param = (Parameters[paramId] as SPParameter);
                        ++len;
                        paramId = param.NextParameterId;
                    } while (param.Id != spGroup.LastParameterID);

                    // Now, create space for the parameters and create them
                    grp.parameters = new string[len];

                    paramId = spGroup.FirstParameterID;
                    len = 0;
                    do
                    {
                        param = (Parameters[paramId] as SPParameter);
                        grp.parameters[len] = param.SaveToXML();
                        ++len;
                        paramId = param.NextParameterId;
                    } while (param.Id != spGroup.LastParameterID);
                }
            }
            if (hhe.HasChildren)
            {
                // We need to build an array of all these groups or we must have a very deep stack
                int numSubGroups = 0;
                for (HierarchicalHashtableElement child = hhe.FirstChild; child != null; child = child.NextSibling)
                    ++numSubGroups;

                grp.subGroups = new Group[numSubGroups];
                numSubGroups = 0;
                for (HierarchicalHashtableElement child = hhe.FirstChild; child != null; child = child.NextSibling)
                {
                    grp.subGroups[numSubGroups] = new Group();
                    GatherParameters(child, grp.subGroups[numSubGroups]);
                    ++numSubGroups;
                }
            }
        }
        
        protected string SaveParametersToXML()
        {
            Group rootGroup = new Group();
            GatherParameters(this.ParameterGroups.Root, rootGroup);
            
            XmlSerializer s = new XmlSerializer(typeof (Group));
            StringWriter sw = new StringWriter();
            s.Serialize(sw, rootGroup);

            return sw.ToString();
        }

        protected void LoadParameters(Group grp, SPParameterGroup pg, string parentId)
        {
            if (grp.group != null)
            {
                pg = new SPParameterGroup(null, grp.id);
                pg.LoadFromXML(grp.group);
                if (parentId == null)
                {
                    ParameterGroups.Add(pg);
                    RootGroup = pg;
                }
                else
                    ParameterGroups.Add(pg, parentId);

                ParameterGroups.RenderTree();

                if (grp.parameters != null)
                {
                    for (int i = 0; i < grp.parameters.GetLength(0); ++i)
                    {
                        SPParameter param = new SPParameter();
                        param.LoadFromXML(grp.parameters[i]);
                        Parameters.Add(param.Id, param);
                        // parse the digits after the '#' in the parameter for a unique # for the guid
                        string[] strArr = param.Id.Split('#');
                        int tempID = Convert.ToInt32(strArr[strArr.Length - 1]);
                        if (tempID > m_maxid)
                        {
                            m_maxid = tempID;
                        }
                    }
                }
            }
            if (grp.subGroups != null)
            {
                for (int i = 0; i < grp.subGroups.GetLength(0); ++i)
                {
                    SPParameterGroup group = null;
                    if (pg == null)
                        LoadParameters(grp.subGroups[i], group, null);
                    else
                        LoadParameters(grp.subGroups[i], group, pg.Id);
                }
            }
        }
        #endregion

        public virtual bool AppContainsAllRequiredFields()
        {
            return true;
        }
        
        public void UpdateGeneratedGARRETRACode()
        {
            OriginalSAScode = StripEGGeneratedCode(OriginalSAScode);

            // Many people will copy/paste <stpbegin> <stpend> macros in their code
            // See if this is the case and set the Macro Options properties to false
            if (this.OriginalSAScode.IndexOf("%stpbegin") >= 0)
                this.RAMSettings.AppendSTPMacros = false;

            // Strip zero or more leading NewLines
            while (this.OriginalSAScode.StartsWith(Environment.NewLine))
                this.OriginalSAScode = this.OriginalSAScode.Remove(0, Environment.NewLine.Length);

            // Strip zero or more trailing NewLines
            while (this.OriginalSAScode.EndsWith(Environment.NewLine))
                this.OriginalSAScode = this.OriginalSAScode.Remove(this.OriginalSAScode.Length - Environment.NewLine.Length, Environment.NewLine.Length);
            
            this.RAMSettings.OriginalSAScode = this.OriginalSAScode;
            // Don't know if this is really needed here
            this.GeneratedSAScode = this.OriginalSAScode;

            StringBuilder preAmble = new StringBuilder();

            if (this is RemoteAppStoredProcess)
                preAmble.Append(Environment.NewLine + Environment.NewLine +
                    "*ProcessBody;" + Environment.NewLine);

            // Global macro variable declarations
            StringBuilder globalLine = new StringBuilder();
            bool anyGlobalVars = false;
            if (Parameters.Count > 0 && RAMSettings.AppendGlobals)
            {
                globalLine.Append("\r\n%global ");
                int cnt = -1;
                string[] macroValues = new string[Parameters.Values.Count];
                int z = 0;
	            foreach (SPParameter sp in Parameters.Values)
                {
                    if (!sp.IsDeleted)
                        macroValues[z++] = sp.GARRETRAVariableName;
                }
                System.Array.Sort(macroValues);
                for (int i = 0; i < macroValues.Length; ++i)
                {
                    if (macroValues[i] != null && macroValues[i].Length != 0)
                    {
                        ++cnt;
                        if (cnt == 5)
                        {
                            cnt = 0;
                            globalLine.Append("\r\n\t\t");
                        }
                        globalLine.Append(" " + macroValues[i]);
                        anyGlobalVars = true;
                    }
                }
                globalLine.Append(";\r\n");
                // Only bother adding these lines if there are any
                if (anyGlobalVars)
                {
                    preAmble.Append(globalLine.ToString());
                }
            }

            // If a task is the source of this modeling code, add the following
            if (this.IsDerivedFromTask)
                preAmble.Append(
@"
options VALIDVARNAME=ANY;
");

            // Modeling macro declarations
            if (this.RAMSettings.AppendSTPMacros && (this is RemoteAppStoredProcess))
                preAmble.Append(
@"
%stpbegin;
");

            // Include any possible workspace reference libnames
            if (this.RAMSettings.AppendSTPMacros || (this is RemoteAppIntrNet))
            {
                preAmble.Append("\r\n");
                //
                // Conditional variables
                //
                bool needsSomeVars = false;
                // _EGCHARTWIDTH
                if (OriginalSAScode.ToUpper().IndexOf("_EGCHARTWIDTH") != -1)
                {
                    preAmble.Append(
                        "%LET _EGCHARTWIDTH=640;\r\n");
                    needsSomeVars = true;
                }
                // _EGCHARTHEIGHT
                if (OriginalSAScode.ToUpper().IndexOf("_EGCHARTHEIGHT") != -1)
                {
                    preAmble.Append(
                        "%LET _EGCHARTHEIGHT=480;\r\n");
                    needsSomeVars = true;
                }
                // _EGSERVERNAME
                if (OriginalSAScode.ToUpper().IndexOf("_EGSERVERNAME") != -1)
                {
                    string serverName = r("Unknown");
                    RemoteAppStoredProcess rasp = this as RemoteAppStoredProcess;
                    if (rasp != null && rasp.SPExecutionLogicalServer != null)
                        serverName = rasp.SPExecutionLogicalServer.Name;
                    preAmble.Append(string.Format(
                            "%LET _EGSERVERNAME=%NRBQUOTE({0});\r\n", serverName));
                    needsSomeVars = true;
                }
                // SASSERVERNAME
                if (OriginalSAScode.ToUpper().IndexOf("_SASSERVERNAME") != -1)
                {
                    string serverName = r("Unknown");
                    RemoteAppStoredProcess rasp = this as RemoteAppStoredProcess;
                    if (rasp != null && rasp.SPExecutionLogicalServer != null)
                        serverName = rasp.SPExecutionLogicalServer.Name;
                    preAmble.Append(string.Format(
                        "%LET _SASSERVERNAME=%NRBQUOTE({0});\r\n", serverName));
                    needsSomeVars = true;
                }
                if (needsSomeVars)
                    preAmble.Append("\r\n");
            }

            //
            // Background
            //
            if (this is RemoteAppIntrNet)
                // This needs to be sent as a bit redundant for clients who use \r\n and \n
                preAmble.Append(
@"%global _ODSDEST _ODSSTYLE;/*-I18N*/
			    
%global _ENCODING _GOPT_DEVICE _GOPT_HSIZE _GOPT_VSIZE _GOPT_XPIXELS
        _GOPT_YPIXELS _GOPTIONS _ODSDEST _ODSOPTIONS _ODSSTYLE 
        _ODSSTYLESHEET;/*-I18N*/

%macro appsrv_setup;

%local BODYFLAG GDEVICEFLAG GOPT ODSOPT PATHFLAG RC TEMPSTR;

%*  Set default values for ODS Destination and Style;

%if (%bquote(%qcmpres(&_ODSDEST)) eq)
  %then %let _ODSDEST=HTML;

%if (%bquote(%qcmpres(&_ODSSTYLE)) eq)
  %then %let _ODSSTYLE=Default;

%*;
%*  Set up flags that determine what options were specified
%*  by the caller so we do not override their settings.
%*;

%let GDEVICEFLAG=0;

%let TEMPSTR=%qupcase(%qcmpres(%bquote(&_GOPTIONS)));

%if (%qcmpres(&_GOPT_DEVICE) NE ) or
    (%qcmpres(&SYSDEVIC) NE ) or
    (%index(&TEMPSTR, DEVICE=) GT 0) or
    (%index(&TEMPSTR, DEVICE =) GT 0) or
    (%index(&TEMPSTR, DEV=) GT 0) or
    (%index(&TEMPSTR, DEV =) GT 0) %then
  %let GDEVICEFLAG=1;

%*  Set up global options;

%if (%qcmpres(&_ENCODING) ne ) %then
  %let ODSOPT=&ODSOPT ENCODING=""&_ENCODING"";
%if (%qcmpres(&_ODSSTYLE) ne ) %then
  %let ODSOPT=&ODSOPT STYLE=&_ODSSTYLE;

%if (%qcmpres(&_ODSSTYLESHEET) ne ) %then
  %let ODSOPT=&ODSOPT STYLESHEET=&_ODSSTYLESHEET;

%*  Set the HTTP header based on the ODS destination;

%if (%qupcase(%qcmpres(&_ODSDEST)) eq PDF) or
    (%qupcase(%qcmpres(&_ODSDEST)) eq PRINTER PDF) %then
  %let rc = %sysfunc(appsrv_header(Content-type,application/pdf));
%else %if (%qupcase(%qcmpres(&_ODSDEST)) eq PS) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq PRINTER PS) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq PRINTER POSTSCRIPT) %then
  %let rc = %sysfunc(appsrv_header(Content-type,application/postscript));
%else %if (%qupcase(%qcmpres(&_ODSDEST)) eq CSV) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq TAGSETS.CSV) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq CSVALL) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq TAGSETS.CSVALL) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq TAGSETS.CSVBYLINE) %then
  %let rc = %sysfunc(appsrv_header(Content-type,application/vnd.ms-excel));
%else %if (%qupcase(%qcmpres(&_ODSDEST)) eq XML) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq SASREPORT) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq TAGSETS.SASREPORT) %then
  %let rc = %sysfunc(appsrv_header(Content-type,text/xml));
%else %if (%qupcase(%qcmpres(&_ODSDEST)) eq RTF) %then
  %let rc = %sysfunc(appsrv_header(Content-type,application/msword));
%else %if (%qupcase(%qcmpres(&_ODSDEST)) eq WML) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq TAGSETS.WML) %then
  %let rc = %sysfunc(appsrv_header(Content-type,text/vnd.wap.wml));
%else %if (%qupcase(%qcmpres(&_ODSDEST)) eq LATEX) or
          (%qupcase(%qcmpres(&_ODSDEST)) eq TAGSETS.LATEX) %then
  %let rc = %sysfunc(appsrv_header(Content-type,application/x-latex));
%else %do;
  %let rc = %sysfunc(appsrv_header(Content-type,text/html));

  %*;
  %*  Set defaults for the GTITLE and GFOOTNOTE options.  Note
  %*  that GFOOT is an alias for GFOOTNOTE.
  %*;

  %if (%index(%qupcase(&_ODSOPTIONS), GTITLE) eq 0)
    %then %let ODSOPT=&ODSOPT nogtitle;

  %if (%index(%qupcase(&_ODSOPTIONS), GFOOT) eq 0)
    %then %let ODSOPT=&ODSOPT nogfootnote;

  %let ODSOPT=%str(path=&_TMPCAT (url=&_REPLAY) rs=none) &ODSOPT;
%end;

%*  Issue the appropriate ODS statement based on the ODS destination;

ods listing close;

ods &_ODSDEST body=_webout &ODSOPT &_ODSOPTIONS;

%*  Set up a default graph driver if none was specified;

%if (&GDEVICEFLAG EQ 0) %then %do;
  %if (%sysevalf(&SYSVER) lt 9)
  %then %let _GOPT_DEVICE=gif;
  %else %do;
    %if (%qupcase(%qcmpres(&SYSSCP)) EQ WIN)
      %then %let _GOPT_DEVICE=actximg;
      %else %let _GOPT_DEVICE=javaimg;
  %end;
%end;

%if (%qcmpres(&_GOPT_DEVICE) ne ) %then %do;
options device=&_GOPT_DEVICE;
%end;

%*;
%*  Set some simple graphic options, if requested.
%*;

%if (%qcmpres(&_GOPT_HSIZE) ne )
  %then %let GOPT=%str(&GOPT hsize=&_GOPT_HSIZE);

%if (%qcmpres(&_GOPT_VSIZE) ne )
  %then %let GOPT=%str(&GOPT vsize=&_GOPT_VSIZE);

%if (%qcmpres(&_GOPT_XPIXELS) ne )
  %then %let GOPT=%str(&GOPT xpixels=&_GOPT_XPIXELS);

%if (%qcmpres(&_GOPT_YPIXELS) ne )
  %then %let GOPT=%str(&GOPT ypixels=&_GOPT_YPIXELS);

%if (%qcmpres(&GOPT) ne ) or
    (%qcmpres(%bquote(&_GOPTIONS)) ne ) %then %do;
goptions &GOPT &_GOPTIONS;
%end;

%mend appsrv_setup;

%APPSRV_SETUP;

");
            if (this.RAMSettings.AppendLibref &&
                this.RAMSettings.HasLibrefs)
            {
                foreach (LibrefWrapper lw in RAMSettings.LibrefData)
                    if (lw.IncludeLibref && lw.GARRETRABuiltInLibrary == false)
                        preAmble.Append(lw.LibnameStatementWithExposedPasswords + ";\r\n");
                preAmble.Append("\r\n");
            }
            if (preAmble.Length > 0)
                preAmble.Append(c_headerEnd + Environment.NewLine + Environment.NewLine);

            // Postamble
            StringBuilder postAmble = new StringBuilder();
            
            postAmble.Append(Environment.NewLine + Environment.NewLine + c_headerBegin + Environment.NewLine);
            if (this.RAMSettings.AppendSTPMacros && (this is RemoteAppStoredProcess))
                postAmble.Append("%stpend;\r\n");
            

            if (this is RemoteAppIntrNet)
                postAmble.Append(
@"
ods &_ODSDEST close;");
            
            postAmble.Append(Environment.NewLine + Environment.NewLine + c_headerEnd + Environment.NewLine);

            GeneratedSAScode = c_headerBegin + Environment.NewLine
                + "/* Application registered by" + "\r\n" + "Enterprise Guide Application Manager v1.3 */"
                + EncodedParameters()
                + preAmble.ToString()
                + OriginalSAScode
                + postAmble.ToString();
        }

        /// <summary>
        /// The parameters as LoadParametersFromCode reads them: the groups' XML in Unicode, Base64
        /// encoded, in a comment of the generated header.
        /// </summary>
        private string EncodedParameters()
        {
            if (Parameters.Count == 0)
                return String.Empty;
            byte[] b = System.Text.Encoding.Unicode.GetBytes(SaveParametersToXML());
            return Environment.NewLine + c_parmTagStart + Environment.NewLine
                + Convert.ToBase64String(b, Base64FormattingOptions.InsertLineBreaks)
                + Environment.NewLine + c_parmTagEnd;
        }

        public void LoadParametersFromCode(string code)
        {
            int startHeader, endHeader, length;
            string allHeaderData = "";

            // Find all generated code in the file
            startHeader = code.IndexOf(c_headerBegin);
            if (startHeader < 0)
                return;

            endHeader = code.IndexOf(c_headerEnd);

            while (startHeader >=0)
            {
                length = (endHeader - startHeader) + c_headerEnd.Length;
                allHeaderData += code.Substring(startHeader, length);
                startHeader = code.IndexOf(c_headerBegin, endHeader + 1);  // Search just past where the last endHeader marker started
                endHeader = code.IndexOf(c_headerEnd, endHeader + 1);
            }

            // Look for our encoded data
            startHeader = allHeaderData.IndexOf(c_parmTagStart);
            endHeader = allHeaderData.IndexOf(c_parmTagEnd);
            if (startHeader >= 0 && endHeader > startHeader)
            {
                startHeader += c_parmTagStart.Length;
                length = endHeader - startHeader;

                // Decode  the Base64-encoded data
                string encodedSettings = allHeaderData.Substring(startHeader, length).Replace(eol, "");
                byte[] b = Convert.FromBase64String(encodedSettings);
                string decodedSettings = System.Text.Encoding.Unicode.GetString(b);

                // Load the params from our XML encoded data
                XmlSerializer s = new XmlSerializer(typeof (Group));
                StringReader sr = new StringReader(decodedSettings);
                Group grp = (Group) s.Deserialize(sr);

                LoadParameters(grp, null, null);

                // ensure that the ids are greater than all parameter id digits
                // unique id must be greater than maximum id which will allow
                // us to create new parameters from copy/pasted code without
                // causing duplicate id's.
                while (AppModel.GetNextUniqueValue() < m_maxid)
                {}
                
            }
        }

		public static string StripEGGeneratedCode(string code) {
			// Strip off everything between our start/stop headers, then
			// any leading EOL characters
			int startHeader, endHeader;
			while (
                ((startHeader = code.IndexOf(c_headerBegin)) >= 0)
                && ((endHeader = code.IndexOf(c_headerEnd)) >= 0)
                && (startHeader < endHeader)
                    )
            {
                int length = (endHeader - startHeader) + c_headerEnd.Length;

                code = code.Remove(startHeader, length);
            }

            while (code.IndexOf(c_crlf) == 0)
                code = code.Substring(2);

            return code;
        }
    }
}
