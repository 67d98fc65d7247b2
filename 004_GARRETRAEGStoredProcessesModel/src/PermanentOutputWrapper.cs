/*
 * Holds the settings for permanent output: server context, base path, DAV collection path, archive
 * path and name, personal collection path and the new-instance flag. Each m_ field has an arc_
 * snapshot beside it. Setting IsDirty to false copies the current values into the snapshot, and
 * reading IsDirty reports any difference from it. Changing ServerContext rebuilds
 * BasePathCollection from that context's DataPackages.
 */
using System;
using System.Diagnostics;

namespace GARRETRA.EG.StoredProcesses.Model
{
	public class PermanentOutputWrapper
	{
		GARRETRAMetadata.IMetadataObject m_serverContext;
		/// <summary>
		/// The arc_ fields are the values as of the last IsDirty = false. Metadata objects are
		/// compared by reference, strings by value.
		/// </summary>
		GARRETRAMetadata.IMetadataObject arc_serverContext = null;
		GARRETRAMetadata.IMetadataObject m_basePath;
		GARRETRAMetadata.IMetadataObject arc_basePath = null;
		string m_davCollectionPath = string.Empty;
		string arc_davCollectionPath = string.Empty;
		GARRETRAMetadata.IMetadataObject m_archivePath;
		GARRETRAMetadata.IMetadataObject	arc_archivePath = null;
		string m_archiveName = string.Empty;
		string arc_archiveName = string.Empty;
		string m_personalCollectionPath = string.Empty;
		string arc_personalCollectionPath = string.Empty;
		bool m_newInstance = false;
		bool arc_newInstance = false;

		DirectoryWrapperCollection m_basePathCollection;

		bool m_isDirty = false;

		public GARRETRAMetadata.IMetadataObject ServerContext
		{
			get
			{
				return m_serverContext;
			}
			set
			{
				// The collection is rebuilt only on a real change, so assigning the same context
				// again keeps the current list.
				if(m_serverContext != value)
				{
					m_serverContext = value;
					m_isDirty = true;
					RefreshBasePathCollection();
				}
			}
		}

		public GARRETRAMetadata.IMetadataObject BasePath
		{
			get
			{
				return m_basePath;
			}
			set
			{
				if(m_basePath != value)
				{
					m_basePath = value;
					m_isDirty = true;
				}
			}
		}

		public DirectoryWrapperCollection BasePathCollection
		{
			get
			{
				return m_basePathCollection;
			}
		}

		public string DavCollectionPath
		{
			get
			{
				return m_davCollectionPath;
			}
			set
			{
				if(m_davCollectionPath != value)
				{
					m_davCollectionPath = value;
					m_isDirty = true;
				}
			}
		}
		public GARRETRAMetadata.IMetadataObject ArchivePath
		{
			get
			{
				return m_archivePath;
			}
			set
			{
				if(m_archivePath != value)
				{
					m_isDirty = true;
					m_archivePath = value;
				}
			}
		}
		public string ArchiveName
		{
			get
			{
				return m_archiveName;
			}
			set
			{
				if(m_archiveName != value)
				{
					m_isDirty = true;
					m_archiveName = value;
				}
			}
		}
		public string PersonalCollectionPath
		{
			get
			{
				return m_personalCollectionPath;
			}
			set
			{
				if(m_personalCollectionPath != value)
				{
					m_isDirty = true;
					m_personalCollectionPath = value;
				}
			}
		}
		public bool NewInstance
		{
			get
			{
				return m_newInstance;
			}
			set
			{
				if(m_newInstance != value)
				{
					m_isDirty = true;
					m_newInstance = value;
				}
			}
		}
		public bool IsDirty
		{
			get
			{
				// The explicit flag is checked first. After IsDirty = false, setting ArchiveName
				// to "a" and then back to its old value still reports dirty, because each setter
				// set m_isDirty even though all values match the snapshot again.
				if (m_isDirty)
					return m_isDirty;
				if(arc_serverContext != m_serverContext)
					return true;
				if(arc_basePath != m_basePath)
					return true;
				if(arc_davCollectionPath != m_davCollectionPath)
					return true;
				if(arc_archivePath != m_archivePath)
					return true;
				if(arc_archiveName != m_archiveName)
					return true;
				if(arc_personalCollectionPath != m_personalCollectionPath)
					return true;
				if(arc_newInstance != m_newInstance)
					return true;
				return false;
			}
			set
			{
				m_isDirty = value;
				// Setting true only raises the flag and keeps the old snapshot.
				if(!m_isDirty)
				{
					arc_serverContext = m_serverContext;
					arc_basePath = m_basePath;
					arc_davCollectionPath = m_davCollectionPath;
					arc_archivePath = m_archivePath;
					arc_archiveName = m_archiveName;
					arc_personalCollectionPath = m_personalCollectionPath;
					arc_newInstance = m_newInstance;
				}
			}
		}

		/// <summary>
		/// The initial values equal their snapshots, so IsDirty starts false. BasePathCollection
		/// stays null until ServerContext is set or RefreshBasePathCollection is called.
		/// </summary>
		public PermanentOutputWrapper()
		{
		}
		public void RefreshBasePathCollection()
		{
			// The collection is replaced first, so a null context leaves it empty rather than
			// stale.
			m_basePathCollection = new DirectoryWrapperCollection();
			if(m_serverContext == null)
				return;

			try
			{
                // A null m_serverContext has already returned above, leaving the list empty.
                GARRETRAMetadata.IMetadataCollection dataPackages = (GARRETRAMetadata.IMetadataCollection)m_serverContext.GetAssociation("DataPackages");
				foreach(GARRETRAMetadata.IMetadataObject dataPackage in dataPackages)
				{
					string DirectoryNameArg = string.Empty;
					string DescArg = string.Empty;
					try
					{
						DirectoryNameArg = dataPackage.GetAttribute("DirectoryName");
					}
					catch(ArgumentException)
					{
						Trace.WriteLine("No DirectoryName attribute found on dataPackage object");
						// Packages without a DirectoryName are skipped; a missing Desc is only
						// traced and the package is still added.
						continue;
					}
					try
					{
						DescArg = dataPackage.GetAttribute("Desc");
					}
					catch(ArgumentException)
					{
						Trace.WriteLine("No description attribute found on dataPackage object");
					}

					// The wrapper reloads its name and description from the package. Because it
					// has no logical server, its RefreshFilesInDirectory returns false with an
					// empty list.
					DirectoryWrapper tempDirectoryWrapper = new DirectoryWrapper(dataPackage, m_serverContext, null, DirectoryWrapper.EDirectoryType.DAVBasePathDirectory);
					m_basePathCollection.Add(tempDirectoryWrapper);
				}
			}
			catch(ArgumentException)
			{
				// Stops the loop and keeps whatever was added before the exception.
				Trace.WriteLine("No DataPackages associated with the selected ServerContext object");
			}
		}
	}
}
