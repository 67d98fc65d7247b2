using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The fragments of a PropertyCodeFragment by index; an index asked for is made on first
	/// use, and a fragment may be put in place of another.
	/// </summary>
	public class CodeFragmentCollection
	{
		private PropertyCodeFragment m_Owner;
		private ArrayList m_lstFragments = new ArrayList();

		public CodeFragmentCollection(PropertyCodeFragment owner)
		{
			m_Owner = owner;
		}

		public int Count
		{
			get { return m_lstFragments.Count; }
		}

		public CodeFragment this[int i]
		{
			get
			{
				while (m_lstFragments.Count <= i)
					m_lstFragments.Add(null);
				if (m_lstFragments[i] == null)
					m_lstFragments[i] = new CodeFragment(m_Owner);
				return (CodeFragment)m_lstFragments[i];
			}
			set
			{
				while (m_lstFragments.Count <= i)
					m_lstFragments.Add(null);
				m_lstFragments[i] = value;
			}
		}

		/// <summary>
		/// True when fragment i has been made.
		/// </summary>
		public bool Exists(int i)
		{
			return i >= 0 && i < m_lstFragments.Count && m_lstFragments[i] != null;
		}
	}
}
