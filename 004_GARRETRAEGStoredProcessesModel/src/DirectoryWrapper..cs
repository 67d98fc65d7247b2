/*
 * Represents one directory entry in the metadata server and lists the code files it holds on a
 * logical server's workspace. One constructor creates a new entry through AppModel.Repository, and
 * the other loads name and description from an existing metadata object. Setting Name or
 * Description marks the wrapper dirty, and SaveToMetadataServer then edits the stored entry.
 * FilesInDirectory fills itself on first read by calling RefreshFilesInDirectory, which asks the
 * workspace file service for a listing and keeps one GARRETRACodeFileWrapper per matching entry.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Resources;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.StoredProcesses.Model
{
	/// <summary>
	/// Wraps a directory object in the metadata server. It can list the GARRETRA code files in that
	/// directory on the logical server's workspace.
	/// </summary>
	public class DirectoryWrapper
	{
		ResourceManager m_rm;
		/// <summary>
		/// The resource manager is created on first use and reused afterwards; r looks up a
		/// localized string by its key.
		/// </summary>
		ResourceManager RM
		{
			get
			{
				if(m_rm == null)
					m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", this.GetType().Assembly);
				return m_rm;
			}
		}

		string r(string key)
		{						
			return RM.GetString(key);
		}

		public enum EDirectoryType
		{
			Unknown,
			GARRETRACodeDirectory,
			FileArchiveOutputDirectory,
			DAVBasePathDirectory
		}
		GARRETRAMetadata.IMetadataObject m_directoryObject;
		GARRETRAMetadata.IMetadataObject m_serverContext;
		GARRETRAMetadata.IMetadataObject m_logicalServer;
		string m_name;			//Name of connection object based on GARRETRA DIRECTORY URI
		string m_description;

		bool m_dirty;

		EDirectoryType m_directoryType;

		/// <summary>
		/// Stays null until FilesInDirectory is first read or RefreshFilesInDirectory runs; each
		/// refresh replaces it with a new list.
		/// </summary>
		ArrayList m_directoryContents;

		public GARRETRAMetadata.IMetadataObject MetadataObject
		{
			get
			{
				return m_directoryObject;
			}
		}
		public string Name
		{
			get
			{
				// Name hides a null field behind an empty string, while ListItems reads the raw
				// field and can return null.
				if(m_name == null)
					return string.Empty;
				return m_name;
			}
			set
			{
				m_name = value;
				m_dirty = true;
			}
		}
		public string Description
		{
			get
			{
				return m_description;
			}
			set
			{
				m_description = value;
				m_dirty = true;
			}
		}
		public EDirectoryType DirectoryType
		{
			get
			{
				return m_directoryType;
			}
			set
			{
				m_directoryType = value;
			}
		}

		public string[] ListItems
		{
			get
			{
				// A two-column row for list display: name first, then description.
				string[] items = new string[2];
				items[0] = m_name;
				items[1] = m_description;
				return items;
			}
		}

		public ArrayList FilesInDirectory
		{
			get
			{
                if (m_directoryContents == null)  
					RefreshFilesInDirectory();

				return m_directoryContents;
			}
		}
		public DirectoryWrapper(string name, string description, GARRETRAMetadata.IMetadataObject serverContext, GARRETRAMetadata.IMetadataObject logicalServer, EDirectoryType eDirectoryType)
		{
			m_name = name;
			m_description = description;			
			m_directoryType = eDirectoryType;
			m_serverContext = serverContext;
			m_logicalServer = logicalServer;
			
			// m_dirty is still false here, so SaveToMetadataServer takes its add branch and
			// creates the directory entry; the flag is reset afterwards either way.
			SaveToMetadataServer();
			m_dirty = false;
		}	
	
		public DirectoryWrapper(GARRETRAMetadata.IMetadataObject metadataObject, GARRETRAMetadata.IMetadataObject serverContext, GARRETRAMetadata.IMetadataObject logicalServer, EDirectoryType eDirectoryType)
		{
			m_directoryObject = metadataObject;
			m_directoryType = eDirectoryType;
			m_serverContext = serverContext;
			m_logicalServer = logicalServer;
			m_dirty = false;
			// Runs after the fields are set, so the name and description come from the metadata
			// object rather than from the caller.
			LoadFromMetadataServer();
		}

		public override string ToString()
		{
			return Name;
		}
		public void SaveToMetadataServer()
		{
			// There are three outcomes: an existing, dirty object is edited; a null object is
			// added and its new reference kept; an existing, clean object is left alone. m_dirty
			// is not changed here.
			if(m_dirty && m_directoryObject != null)
			{
				AppModel.Repository.EditDirectoryInMetadata(m_directoryObject, m_name, m_description);

			}
			else
			{
				if(m_directoryObject == null)
				{
					m_directoryObject = AppModel.Repository.AddDirectoryToMetadata(m_name, m_description, m_serverContext, m_directoryType);
				}
			}
		}
		public void LoadFromMetadataServer()
		{
			if(m_directoryObject != null)
			{
				try
				{
					// An object without a DirectoryName attribute throws ArgumentException, which
					// is caught, so m_name keeps its previous value while the description is still
					// read.
					m_name = m_directoryObject.GetAttribute("DirectoryName");
				}
				catch(ArgumentException)
				{
				}
				m_description = m_directoryObject.Description;
				m_dirty = false;
			}
		}
		public void DeleteFromMetadataServer()
		{
			if(m_directoryObject != null)
			{
				AppModel.Repository.DeleteDirectoryFromMetadata(m_directoryObject);
				// The reference is cleared, so a later SaveToMetadataServer adds a new entry
				// instead of editing the deleted one.
				m_directoryObject = null;
			}
		}
		public bool RefreshFilesInDirectory()
		{
            bool fSuccessful = false;
			IWorkspace workspObject = null;
			// The list is replaced before the checks, so with no logical server or repository the
			// result is an empty list and false.
			m_directoryContents = new ArrayList();
			if(m_logicalServer != null && AppModel.Repository != null)
			{
				try
				{
					workspObject = AppModel.Repository.GetServerWorkspace(m_logicalServer.Name);
                    Array names, fileTypes, fullPathNames, fileSizes, lastModified, creationDates;
                    string theRest;

                    // The loop below reads only names, types, sizes and modification dates, so
                    // full path and creation date are not requested.
                    Array includeType = new bool[6] {
                                                        true,   //Name
                                                        true,   //Type
                                                        false,  //FullPathname
                                                        true,   //Size
                                                        true,   //DateModified
                                                        false   //DateCreated
                                                    };                                                   
                    
					workspObject.FileService.ListFiles(m_name, FileServiceListFilesMode.FileServiceListFilesModeSimpleNames,
						 ref includeType, out theRest, out names, 
						out fileTypes, out fullPathNames, out fileSizes,
						out lastModified, out creationDates);



					// Success means the listing call returned, even when no entry passes the type
					// filter.
					fSuccessful = true;
                    for (int i = 0; i < names.Length; i++)
                    {
                        string fileName = (string)names.GetValue(i);
                        string fileType = (string)fileTypes.GetValue(i);
                        int fileSize = (int)fileSizes.GetValue(i);
                        // The last-modified value is what the file wrapper receives as its
                        // creation date.
                        DateTime dateCreated = (System.DateTime)lastModified.GetValue(i);
                        // Only entries whose type is exactly "GARRETRA" are kept; other files are
                        // dropped.
                        if (fileType == "GARRETRA")
                        {
                            m_directoryContents.Add(new GARRETRACodeFileWrapper(fileName, dateCreated, fileSize));
                        }
                    }
				}
				catch(System.Runtime.InteropServices.COMException COMex)
				{
					// A COM failure is reported in a message box that includes the server's error
					// text, and the method returns false.
					ObjectManagerErrorInfo errorInfo = new ObjectManagerErrorInfo(COMex.Message, ObjectManagerErrorInfo.EServerType.StoredProcessServer);
					string warningMessage = string.Format(r("There was an error accessing GARRETRA code files on the"));
					string warningTitle = r("Error accessing files");
					string warningDetails = string.Format(r("There was an error accessing GARRETRA code files on the~1"), errorInfo.ErrorMessage);
					
					((RemoteAppStoredProcess)AppModel.Application).Notification.InvokeMessageBox(warningMessage,warningTitle,warningDetails, UtilErrorDialog.EButtons.OK,EApplicationNotification.MessageBox);
				}
				catch(ApplicationWarningException)
				{
					//No message necessary (already logged)
				}
			}
			return fSuccessful;
		}
	}
}
