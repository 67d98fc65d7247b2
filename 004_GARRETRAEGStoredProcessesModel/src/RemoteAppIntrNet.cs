/*
 * Holds one IntrNet-style remote application and writes it to disk. The constructor either starts
 * with empty settings and a single root parameter group, or rebuilds the settings and parameters
 * from serialized XML. saveToDisk then runs in a fixed order: it copies the name, description and
 * parameter XML into the settings, optionally generates the web page, and writes the generated
 * code file, ORing a flag into its result after each stage succeeds. Dialog choices become
 * user-cancel exceptions or early returns, and file failures become warning exceptions.
 */
using System;
using System.Text;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;

using SASOLEPUB = GARRETRA;
using GARRETRAUtilities = GARRETRA.EG.Utilities;
using Interop_GARRETRAMetadata = GARRETRA.EG.SDS.Metadata.MetadataManager;
using Interop_GARRETRAManagement = GARRETRA.EG.AddIns.Management;
using Interop_SASOMIProvider = GARRETRA.EG.AddIns.Management;

using System.Resources; 

namespace GARRETRA.EG.StoredProcesses.Model
{
    public class RemoteAppIntrNet : RemoteAppBase
    {
        #region stuff for property name internationalization
        private System.Resources.ResourceManager m_rm = null;
        private System.Resources.ResourceManager RM
        {
            get
            {
                if (m_rm == null)
                    m_rm = new System.Resources.ResourceManager(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.Substring(0, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.LastIndexOf(".")) + ".Translate", this.GetType().Assembly);
                return m_rm;
            }
        }
        /// <summary>
        /// Looks up the localized text for key. Callers pass the key text exactly as stored in the
        /// resources, shortened keys included.
        /// </summary>
        private string r(string key) { return RM.GetString(key); }
        #endregion

        public bool CheckForGARRETRACodeOverwrite
        {
            get { return m_garretraOverwriteCheck; }
            set { m_garretraOverwriteCheck = value; }
        }

        /// <summary>
        /// Defaults to true so a new application asks before replacing an existing code file. The
        /// constructor turns it off when restoring saved settings.
        /// </summary>
        private bool m_garretraOverwriteCheck = true; 

        public RemoteAppIntrNet(string serializedRemoteAppSettings) : base(serializedRemoteAppSettings)
        {

            // Each instance takes the next value of the shared AppModel counter, so ids stay
            // distinct. The same id keys the root parameter group below.
            Id = "RemoteAppIntrNet #"+AppModel.GetNextUniqueValue();

                // A null or empty string means a brand-new application rather than one restored
                // from a project.
                if (serializedRemoteAppSettings == null || serializedRemoteAppSettings.Length == 0)
                {
                    // no settings - start from scratch

                    RAMSettings = new RemoteAppMgrSettings();

                    // New applications generate a web interface by default, which makes
                    // AppContainsAllRequiredFields also demand the web fields.
                    RAMSettings.CreateWebInterface = true;
                    this.Name = "";
                    this.Description = "";
                    this.RAMSettings.Name = "";
                    RAMSettings.Description = "";
                    RAMSettings.GARRETRAOutputDirectory = "";
                    RAMSettings.GARRETRAOutputFilename = "";
                    RAMSettings.ParametersXML = "";
                    RAMSettings.WebProgramLib = "";
                    RAMSettings.WebServiceName = "";
                    ParameterDataTypes = new SPParameterTypes();   // data types
                    Parameters = new Hashtable();                       // overall parameter values in the appliction
                    ParameterGroups = new HierarchicalHashtable();       // group info for the parameterst

                    // The root group has no parent and is keyed by this instance's Id. It is both
                    // added to ParameterGroups and kept as RootGroup.
                    SPParameterGroup rootGroup = new SPParameterGroup(null, Id);
                    rootGroup.Name = AppModel.r("GeneralGroup");
                    this.ParameterGroups.Add(rootGroup);
                    this.RootGroup = rootGroup;
                     
                }
                else
                {
                    // The collections are created before deserializing so LoadParameters has
                    // targets to fill. If the XML is rejected, they are still non-null.
                    Parameters = new Hashtable(); 
                    ParameterGroups = new HierarchicalHashtable(); 
                    ParameterDataTypes = new SPParameterTypes(); 
                    System.Xml.Serialization.XmlSerializer xmlser;
                    // read app properties
                    xmlser = new System.Xml.Serialization.XmlSerializer(typeof(RemoteAppMgrSettings));
                    System.IO.StringReader sr = new System.IO.StringReader(serializedRemoteAppSettings);
                    try
                    {
                        RAMSettings = (RemoteAppMgrSettings)xmlser.Deserialize(sr);

                        // Replaces each line feed in the restored code with c_crlf.
                        RAMSettings.OriginalSAScode = RAMSettings.OriginalSAScode.Replace("\n", c_crlf); 
               
                        Name = RAMSettings.Name;
                        Description = RAMSettings.Description;
                        // The parameters are a second XML document stored as a string inside the
                        // settings. It is deserialized as a Group and walked by LoadParameters
                        // from the top level, with no parent.
                        sr = new System.IO.StringReader(RAMSettings.ParametersXML);
                        xmlser = new System.Xml.Serialization.XmlSerializer(typeof(Group));
                        Group g = (Group)xmlser.Deserialize(sr);
                        LoadParameters(g, null, null);

                        // Restored projects write their code file without the overwrite prompt.
                        m_garretraOverwriteCheck = false; 
                        while (AppModel.GetNextUniqueValue() < m_maxid) ;  // roll the unique id counter forward        
                    }
                    catch (System.InvalidOperationException ex)
                    {
                        // XmlSerializer.Deserialize reports malformed XML as
                        // InvalidOperationException. The user is told, and the settings fall back
                        // to fresh defaults.
                        Notification.InvokeMessageBox(r("The settings saved with the project are corrupt."),
                             r("Project data error"),
                             r("The remote application manager was unable to inter"),
                             GARRETRAUtilities.UtilErrorDialog.EButtons.OK,
                             EApplicationNotification.MessageBox);
                        RAMSettings = new RemoteAppMgrSettings();
                    }
                }
            }

        /// <summary>
        /// Copies the current name, description, parameters and web settings into a WebPageCreator
        /// for the IntrNet page type. The program name joins library and output file with a dot,
        /// e.g. "lib" and "prog" give "lib.prog".
        /// </summary>
        private void generateWebPage()
        {
            // Create Web Page and web service XML
            WebPageCreator wpc = new WebPageCreator(base.Notification);

            wpc.Description = Description;
            wpc.HTMLFileName = RAMSettings.HTMLFileName;
            wpc.HTMLFilePath = RAMSettings.HTMLFilePath;
            wpc.HTTPMethod = RAMSettings.HTTPMethod;
            wpc.Name = Name;
            wpc.ParameterGroups = ParameterGroups;
            wpc.Parameters = Parameters;
            wpc.WebProgramName = RAMSettings.WebProgramLib + "." + RAMSettings.GARRETRAOutputFilename;
            wpc.WebServiceName = RAMSettings.WebServiceName;
            wpc.RepositoryName = RAMSettings.RepositoryName;
            wpc.WebURL = RAMSettings.WebURL;
            wpc.generateWebPage(WebPageCreator.WebPageType.IntrNet ,CheckForHtmlOverwrite);
        }


    /// <summary>
    /// The result starts as Reset and gains one flag per completed stage, so callers can tell how
    /// far the save got.
    /// </summary>
    public ESaveStoredProcessResult saveToDisk()
    {
        ESaveStoredProcessResult result = ESaveStoredProcessResult.Reset;
        RAMSettings.Name = Name;
        RAMSettings.Description = Description;
        RAMSettings.ParametersXML = SaveParametersToXML();

        // Set as soon as the parameter XML has been stored in the settings; nothing here can fail
        // it.
        result |= ESaveStoredProcessResult.MetadataSuccessful;

        try
        {
            if (RAMSettings.CreateWebInterface)
            {
                // Create Web Page and web service XML
                generateWebPage();

            }
            // Also set when CreateWebInterface is false, meaning no web step was required.
            result |= ESaveStoredProcessResult.WebPageSuccessful;

            }
        catch (ApplicationUserCancelException canx)
        {
            // A cancel during page generation returns the flags gathered so far plus UserCanceled,
            // and no code file is written.
            result |= ESaveStoredProcessResult.UserCanceled;
            return result;
        }
        catch (ApplicationWarningException wex)
        {
            // Records the flags reached so far on the warning. The plain rethrow keeps the
            // original stack.
            wex.Status = (int)result;
            throw;
        }   

        try
        {

            // write GARRETRA code to appropriate location
            string outFileName = System.IO.Path.Combine(RAMSettings.GARRETRAOutputDirectory, RAMSettings.GARRETRAOutputFilename);  // this is mandatory and validated by the app model
            // Yes creates the directory and Cancel aborts. No does neither, so the FileStream
            // below fails to find the directory and ends in the IOException handler.
            if (!System.IO.Directory.Exists(RAMSettings.GARRETRAOutputDirectory))
            {
                string sTitle = r("Specified directory does not existing");
                string sMessage = string.Format(r("The directory you specified") + RAMSettings.GARRETRAOutputDirectory + r("does not exist.  Do you wish me to create it for"));
                string sDetails = string.Format("");
                GARRETRAUtilities.UtilErrorDialog.EDialogResult result2 = base.Notification.InvokeMessageBox(sMessage, sTitle, sDetails, GARRETRAUtilities.UtilErrorDialog.EButtons.Yes_No_Cancel, EApplicationNotification.MessageBox);
                if (result2 == GARRETRAUtilities.UtilErrorDialog.EDialogResult.Yes)
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(RAMSettings.GARRETRAOutputDirectory);
                    }
                    catch (System.Exception ex)
                    {
                        // The dialog is suppressed because the caller handles display.
                        ApplicationWarningException ex2 = new ApplicationWarningException(r("Cannot create directory"), ex);
                        ex2.ShowErrorDialog = false;
                        throw ex2;
                    }
                }
                if (result2 == GARRETRAUtilities.UtilErrorDialog.EDialogResult.Cancel)
                {
                    // Unlike a cancel during page generation, this cancel leaves saveToDisk as an
                    // exception instead of returning flags.
                    throw new ApplicationUserCancelException(r("Directory does not exist")); 
                }
            }
            
            // Cancel stops here; No keeps the existing file and skips the write; Yes falls through and the file is overwritten.
            if (m_garretraOverwriteCheck && System.IO.File.Exists(outFileName)) 
            {
                // file exists - check to see if we're allows to overwrite it
                string sTitle = r("Overwrite Existing GARRETRA Source File?");
                string sMessage = string.Format(r("The garretra source file specified") + outFileName + r("already exists. Do you want to overwrite the exis"));
                string sDetails = string.Format("");
                GARRETRAUtilities.UtilErrorDialog.EDialogResult result2 = base.Notification.InvokeMessageBox(sMessage, sTitle, sDetails, GARRETRAUtilities.UtilErrorDialog.EButtons.Yes_No_Cancel, EApplicationNotification.MessageBox);
                if (result2 == GARRETRAUtilities.UtilErrorDialog.EDialogResult.Cancel)
                {
                    throw new ApplicationUserCancelException("");
                }
                if (result2 == GARRETRAUtilities.UtilErrorDialog.EDialogResult.No)
                {
                    // Returns without GARRETRACodeSuccessful, so the caller sees only the metadata
                    // and web page flags.
                    return result;
                }
            }


            // FileMode.Create truncates an existing file or creates a new one.
            System.IO.FileStream fs = new System.IO.FileStream(outFileName, System.IO.FileMode.Create);  
            System.IO.StreamWriter w = new System.IO.StreamWriter(fs);  
            w.Write(GeneratedSAScode);
            w.Close();

            // Set only after the writer has closed, so the flag means the whole code text reached
            // the file.
            result |= ESaveStoredProcessResult.GARRETRACodeSuccessful;
        }
        catch (System.IO.IOException ex)
        {
            // IO failures from the existence checks or the write end here. Cancel becomes a user
            // cancel; OK becomes a warning with its dialog suppressed, because this message was
            // already shown. Both keep the original exception as the inner exception.
            string sTitle = r("Error writing GARRETRA file");
            string sMessage = string.Format(r("There was an error writing the GARRETRA code file. Do y"));
            string sDetails = string.Format(r("The application experienced an error when writing~1"));
            GARRETRAUtilities.UtilErrorDialog.EDialogResult result2 = base.Notification.InvokeMessageBox(sMessage, sTitle, sDetails, GARRETRAUtilities.UtilErrorDialog.EButtons.OK_Cancel, EApplicationNotification.MessageBox);;
            if (result2 == GARRETRAUtilities.UtilErrorDialog.EDialogResult.Cancel)
            {
                throw new ApplicationUserCancelException(r("Error Writing GARRETRA code file"), ex);
            }
            else
            {
                ApplicationWarningException ex2 = new ApplicationWarningException(r("Error Writing GARRETRA code file"), ex);
                ex2.ShowErrorDialog = false;
                throw ex2;
            }
        } 
        return result;
    }

    /// <summary>
    /// True only when the name, output directory and output filename are all non-blank. If a web
    /// interface is requested, the web library, HTML path, HTML file name and URL must be non-blank
    /// too; the web service name is not checked. For example, with CreateWebInterface on and WebURL
    /// set to "  ", the result is false. Name must not be null.
    /// </summary>
    public override bool AppContainsAllRequiredFields()
    {
        bool bRes = false;
        if (Name.Trim() != "" && 
            RAMSettings.GARRETRAOutputDirectory != null && RAMSettings.GARRETRAOutputDirectory.Trim() != "" && 
            RAMSettings.GARRETRAOutputFilename != null && RAMSettings.GARRETRAOutputFilename.Trim() != "")                
        {
            if (RAMSettings.CreateWebInterface)
            {
                if (RAMSettings.WebProgramLib != null && RAMSettings.WebProgramLib.Trim() != "" && 
                    RAMSettings.HTMLFilePath != null && RAMSettings.HTMLFilePath.Trim() != "" &&
                    RAMSettings.HTMLFileName != null && RAMSettings.HTMLFileName.Trim() != "" &&
                    RAMSettings.WebURL != null && RAMSettings.WebURL.Trim() != "")
                {
                    bRes = true;
                }
            }
            else
            {
                bRes = true; 
            }
        }
        return bRes; 
    }
  }
}
