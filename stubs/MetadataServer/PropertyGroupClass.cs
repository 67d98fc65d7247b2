// Stand-in for the metadata server's COM library (GARRETRAMetadata): a property group made on this
// machine, before it is added to a stored process of a repository.
using System.Collections;

namespace GARRETRAMetadata
{
	/// <summary>
	/// A property group with its properties and subgroups; it enumerates the subgroups. Its Id is
	/// empty until a repository holds it.
	/// </summary>
	public class PropertyGroupClass : PropertyGroup
	{
		private ArrayList m_lstProperties = new ArrayList();
		private ArrayList m_lstGroups = new ArrayList();

		public string Id
		{
			get { return string.Empty; }
		}

		public string Name { get; set; }

		public string Label { get; set; }

		public string Description { get; set; }

		public bool Expert { get; set; }

		public bool Visible { get; set; }

		public bool Modifiable { get; set; }

		public object GetProperties(int nFlags)
		{
			return new PropertyCollection(m_lstProperties);
		}

		public void AddProperty(Property property)
		{
			m_lstProperties.Add(property);
		}

		public void AddPropertyGroup(PropertyGroup group)
		{
			m_lstGroups.Add(group);
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstGroups.GetEnumerator();
		}
	}
}
