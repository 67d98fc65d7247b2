/*
 * Links one tree-view node to a metadata repository, the metadata object it shows and its full
 * path. The constructor stores these with IsRootFolder set to false, and IsRootFolder,
 * IsRepository, MetadataObject and FullPath can be changed later.
 */
using System.Windows.Forms;

using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.StoredProcesses.Model
{
	public class NodeWrapper
	{
		GARRETRAMetadata.IRepository m_repository;
		GARRETRAMetadata.IMetadataObject m_treeObject;		
		bool m_isRootFolder;
		bool m_isRepository;
		TreeNode m_treeNode;
		string m_fullPath;

		public bool IsRootFolder
		{
			get
			{
				return m_isRootFolder;
			}
			set
			{
				m_isRootFolder = value;
			}
		}

		public bool IsRepository 
		{ 
			get 
			{ 
				return m_isRepository; 
			} 
			set 
			{ 
				m_isRepository = value; 
			} 
		}

		/// <summary>
		/// Returns an empty string when no metadata object is attached.
		/// </summary>
		public string Id 
		{ 
			get 
			{ 
				if(m_treeObject != null)
					return m_treeObject.Id;
				else
					return string.Empty;
			} 
		}


		public GARRETRAMetadata.IRepository Repository
		{
			get
			{
				return m_repository;
			}
		}
		public TreeNode Node
		{
			get
			{
				return m_treeNode;
			}
		}
		public GARRETRAMetadata.IMetadataObject MetadataObject
		{
			get
			{
				return m_treeObject;
			}
			set
			{
				m_treeObject = value;
			}
		}
		
		public string FullPath 
		{ 
			get 
			{ 
				return m_fullPath; 
			} 
			set 
			{ 
				m_fullPath = value; 
			} 
		}


		public NodeWrapper(GARRETRAMetadata.IRepository repository, GARRETRAMetadata.IMetadataObject metadataTree, TreeNode node, string fullPath)
		{
			m_repository = repository;
			m_treeObject = metadataTree;
			m_treeNode = node;
			m_isRootFolder = false;
			m_fullPath = fullPath;
		}
		/// <summary>
		/// The node's full path is its text form, not the metadata object's name.
		/// </summary>
		public override string ToString()
		{
			return m_fullPath;
		}


	}
}
