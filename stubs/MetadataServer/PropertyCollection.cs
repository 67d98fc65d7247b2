// Stand-in for the metadata server's COM library (GARRETRAMetadata): the properties of a group.
using System.Collections;

namespace GARRETRAMetadata
{
	/// <summary>
	/// The properties (Property) of a property group, in the order they were added.
	/// </summary>
	public class PropertyCollection : IEnumerable
	{
		private ArrayList m_lstProperties;

		internal PropertyCollection(ArrayList properties)
		{
			m_lstProperties = properties;
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstProperties.GetEnumerator();
		}
	}
}
