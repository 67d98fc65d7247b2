/*
 * Holds the settings of a role's variables. Only code in this assembly can insert, remove or clear
 * entries, always by position; other code reads them by index, by the variable's name or by
 * enumerating.
 */
using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The settings of the variables of a role, by index or by the variable's name.
	/// </summary>
	public class VariablePropertiesCollection : IEnumerable
	{
		private ArrayList m_lstProperties = new ArrayList();

		public int Count
		{
			get { return m_lstProperties.Count; }
		}

		public VariableProperties this[int i]
		{
			get { return (VariableProperties)m_lstProperties[i]; }
		}

		public VariableProperties this[string varName]
		{
			get
			{
				// Unlike VariableCollection, names here compare exactly, with case. The first
				// match wins, and a name not found gives null.
				foreach (VariableProperties vp in m_lstProperties)
					if (vp.Name == varName)
						return vp;
				return null;
			}
		}

		internal void Insert(int index, VariableProperties vp)
		{
			m_lstProperties.Insert(index, vp);
		}

		internal void RemoveAt(int index)
		{
			m_lstProperties.RemoveAt(index);
		}

		internal void Clear()
		{
			m_lstProperties.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstProperties.GetEnumerator();
		}
	}
}
