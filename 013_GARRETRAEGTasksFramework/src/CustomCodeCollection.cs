using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The custom-code pieces by name; a name that is missing gives null.
	/// </summary>
	public class CustomCodeCollection : IEnumerable
	{
		private ArrayList m_lstPieces = new ArrayList();

		public CustomCodePiece this[string name]
		{
			get
			{
				foreach (CustomCodePiece c in m_lstPieces)
					if (c.Name == name)
						return c;
				return null;
			}
		}

		public void Add(CustomCodePiece c)
		{
			if (!Contains(c.Name))
				m_lstPieces.Add(c);
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstPieces.GetEnumerator();
		}
	}
}
