// Stand-in for the metadata server's COM library (GARRETRAMetadata): a list of metadata objects.
using System.Collections;

namespace GARRETRAMetadata
{
	/// <summary>
	/// Metadata objects in a list.
	/// </summary>
	public class MetadataCollection : IMetadataCollection
	{
		private ArrayList m_lstItems;

		internal MetadataCollection(ArrayList items)
		{
			m_lstItems = items;
		}

		public int Count
		{
			get { return m_lstItems.Count; }
		}

		public object Item(int nIndex)
		{
			return m_lstItems[nIndex];
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstItems.GetEnumerator();
		}
	}
}
