using System.Collections;
using System.Runtime.InteropServices;
using System.Xml;
using GARRETRAMetadata;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A stored process: code kept on a server (its Program child), run like a task. Its Log and
	/// ODSResult children are what its last run left; its MetadataId child names the stored process
	/// of the metadata server's repository that defines its parameters.
	/// </summary>
	public class StoredProcess : SubmitableElement
	{
		private string m_strMetadataId = string.Empty;
		private ArrayList m_lstParameters = null;

		internal StoredProcess() : base(TaskType.StoredProcess, ElementType.StoredProcess)
		{
		}

		/// <summary>
		/// The parameters of the stored process (GARRETRAMetadata.IProperty, with the values given
		/// them), which its metadata defines, read from the metadata server's repository on first
		/// use; null when the repository has no such stored process.
		/// </summary>
		public IEnumerable Parameters
		{
			get
			{
				if (null == m_lstParameters && m_strMetadataId.Length > 0)
				{
					try
					{
						IRepository repository = (IRepository)new MetadataServerClass().DefaultRepository;
						EntityClass entity = new EntityClass();
						entity.LoadFromMetadata((MetadataObject)repository.GetMetadataObject("ClassifierMap", m_strMetadataId, null, string.Empty, 0, 0));
						m_lstParameters = new ArrayList();
						AddParameters(entity);
					}
					catch (COMException)
					{
					}
				}
				return m_lstParameters;
			}
		}

		/// <summary>
		/// Adds the group's parameters, then those of its subgroups.
		/// </summary>
		private void AddParameters(PropertyGroup group)
		{
			foreach (IProperty property in (IEnumerable)group.GetProperties(0))
			{
				m_lstParameters.Add(property);
			}
			foreach (PropertyGroup subgroup in group)
			{
				AddParameters(subgroup);
			}
		}

		internal override void Read(XmlElement node)
		{
			base.Read(node);
			m_strMetadataId = ChildText(node, "MetadataId");
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "MetadataId", m_strMetadataId);
		}
	}
}
