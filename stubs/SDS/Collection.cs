// Stand-in for the server/library catalogue (SDS.Model): a list of catalogue objects by name.
using System.Collections;

namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// Catalogue objects looked up by name, ignoring case; a name not in the list gives null.
	/// </summary>
	public class Collection : IEnumerable
	{
		private Hashtable m_htItems = new Hashtable(System.StringComparer.OrdinalIgnoreCase);

		public Base this[string strName]
		{
			get
			{
				lock (m_htItems)
				{
					return m_htItems[strName] as Base;
				}
			}
		}

		public bool Contains(string strName)
		{
			return null != this[strName];
		}

		internal void Add(Base item)
		{
			lock (m_htItems)
			{
				m_htItems[item.Name] = item;
			}
		}

		internal void Remove(string strName)
		{
			lock (m_htItems)
			{
				m_htItems.Remove(strName);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		internal ArrayList Items
		{
			get
			{
				lock (m_htItems)
				{
					return new ArrayList(m_htItems.Values);
				}
			}
		}
	}
}
