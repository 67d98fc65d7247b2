// Stand-in for the metadata server's COM library (GARRETRAMetadata): a property group made on this
// machine, before it is added to a stored process of a repository, or read from one (EntityClass).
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
		private string m_strName;
		private string m_strLabel;
		private string m_strDescription;
		private bool m_bExpert;
		private bool m_bVisible;
		private bool m_bModifiable;
		private string m_strId = string.Empty;

		public PropertyGroupClass()
		{
		}

		/// <summary>
		/// The group of that id that a repository holds.
		/// </summary>
		internal PropertyGroupClass(string strId)
		{
			m_strId = strId;
		}

		public string Id
		{
			get { return m_strId; }
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		public string Label
		{
			get { return m_strLabel; }
			set { m_strLabel = value; }
		}

		public string Description
		{
			get { return m_strDescription; }
			set { m_strDescription = value; }
		}

		public bool Expert
		{
			get { return m_bExpert; }
			set { m_bExpert = value; }
		}

		public bool Visible
		{
			get { return m_bVisible; }
			set { m_bVisible = value; }
		}

		public bool Modifiable
		{
			get { return m_bModifiable; }
			set { m_bModifiable = value; }
		}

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
