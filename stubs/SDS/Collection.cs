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

		/// <summary>
		/// The object of that name, null when there is none.
		/// </summary>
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

		/// <summary>
		/// Whether the list holds an object of that name.
		/// </summary>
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

		/// <summary>
		/// Enumerates a copy of the list, in no set order.
		/// </summary>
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
