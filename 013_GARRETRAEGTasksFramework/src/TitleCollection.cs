using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The titles and footnotes by name; a name that is missing gives null.
	/// </summary>
	public class TitleCollection : IEnumerable
	{
		private ArrayList m_lstTitles = new ArrayList();

		public TitleSection this[string name]
		{
			get
			{
				foreach (TitleSection t in m_lstTitles)
					if (t.Name == name)
						return t;
				return null;
			}
		}

		public void Add(TitleSection t)
		{
			m_lstTitles.Add(t);
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstTitles.GetEnumerator();
		}
	}
}
