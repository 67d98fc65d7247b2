using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace GARRETRA.EG.StoredProcesses.Model
{
    /// <summary>
    /// Summary description for RemoteAppMgrSettings.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(LibrefWrapper))]
    public class RemoteAppMgrSettings
    {

        public string Version;

        // values for this class name are OLD building blocks we need to adapt
        public string AppName;
        public string AppId;
        public string OriginalSAScode;
        public bool AppendSTPMacros;
        public bool AppendGlobals;
        public bool AppendLibref;
        public bool CreateWebInterface;
        public bool ShowAllExecutionServers;             // determines what was in the web app execution server UI filter
        public ArrayList LibrefData;
        public bool IgnoreDataSourceWarnings;            // they are saying "use the table as it was saved" even if missing in source, data source setting of "ignore errors"
        public string HTMLFilePath;                      // Where on the disk do we save the given web page file locally
        public string HTMLFileName;                      // what is the name of the web page file locally
        public string HTTPMethod;                        // the GET/POST death match..
        public string WebURL;                            // the web URL entity - if user unselects everything, we auto fill this value out with one from the current OBA object

        public string MachineDNSName;
        public int Port;
        public string Protocol;
        public string ClassIdentifier;
        public string RepositoryName;
        public string RepositoryId;
        public string AppRepositoryFullPath;
        public string AppResolvedId;                     // the metadata id the stored process was loaded from

        // we don't need any of this stuff, it was addition metadata built on top of the web app
        public string Name;
        public string Description;
        public string GARRETRAOutputDirectory;
        public string GARRETRAOutputFilename;
        public string ParametersXML;
        public string WebProgramLib;
        public string WebServiceName;

        //The ClearSettings() method sets all public properties into an empty state.
        public void ClearSettings()
        {
            // The version written with the settings; ClearSettings resets it to 1.0 as well.
            Version = "1.0";
            MachineDNSName = String.Empty;
            Port = 0;
            Protocol = String.Empty;
            ClassIdentifier = String.Empty;
            RepositoryName = String.Empty;
            RepositoryId = String.Empty;
            AppName = String.Empty;
            AppId = String.Empty;
            AppRepositoryFullPath = String.Empty;
            OriginalSAScode = String.Empty;
            HTMLFileName = String.Empty;
            HTMLFilePath = String.Empty;
            // The default request method is post.
            HTTPMethod = "post";
            WebURL       = String.Empty;
            // A cleared object appends stored-process macros and globals but not librefs.
            AppendSTPMacros = true;
            AppendGlobals = true;
            AppendLibref = false;
            IgnoreDataSourceWarnings = false;
            ShowAllExecutionServers = false;

            // The list is emptied, not set to null, so a list already held elsewhere stays the
            // same object.
            if (LibrefData != null)
            {
                LibrefData.Clear();
            }
        }

        /// <summary>
        /// Constructor for RemoteAppMgrSettings class
        /// </summary>
        public RemoteAppMgrSettings()
        {
            ClearSettings();
        }

        /// <summary>
        /// This property checks the numbers of libref objects in the arraylist. It doesn't check whether or not
        /// each libref will be serialized.
        /// </summary>
        public bool HasLibrefs
        {
            get
            {
                // A null list and an empty list both count as having no librefs.
                if (LibrefData == null)
                {
                    return false;
                }
                if (LibrefData.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Serializes specified object.
        /// </summary>
        /// <returns>XML string of serialized object</returns>
        public string SerializeMe()
        {
            // LibrefWrapper is in the XmlInclude attribute on this class so that list items of
            // that type can be serialized.
            XmlSerializer ser = new XmlSerializer(typeof(RemoteAppMgrSettings));
            StringWriter writer = new StringWriter();
            ser.Serialize(writer, this);
            return writer.ToString();
        }

        /// <summary>
        /// Sets the 'IncludeLibref' property for all contained libref wrapper
        /// objects, and also sets the top level 'AppendLibref' web request property.
        /// </summary>
        /// <param name="status">bool</param>
        public void SetIncludeLibrefStatus(bool status)
        {
            // A null LibrefData is skipped, and an item that is not a LibrefWrapper fails the
            // cast.
            if (this.LibrefData != null)
            {
                foreach (LibrefWrapper libref in this.LibrefData)
                {
                    libref.IncludeLibref = status;
                }
            }

            // this also controls the value sent as a web parameter.
            this.AppendLibref = status;
        }
    }
}
