/*
 * Keeps datasets in the order they were added and finds one by a linear search on its name.
 */
using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// Datasets by name; a name that is missing gives null.
	/// </summary>
	public class DatasetCollection : IEnumerable
	{
		private ArrayList m_lstDatasets = new ArrayList();

		public Dataset this[string name]
		{
			get
			{
				foreach (Dataset d in m_lstDatasets)
					if (d.Name == name)
						return d;
				return null;
			}
		}

		public int Count
		{
			get { return m_lstDatasets.Count; }
		}

		/// <summary>
		/// Add does not check names, so the indexer returns the first dataset added under a name.
		/// </summary>
		public void Add(Dataset d)
		{
			m_lstDatasets.Add(d);
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstDatasets.GetEnumerator();
		}
	}
}
