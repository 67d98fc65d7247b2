// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the
// columns of an open view.
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	/// <summary>
	/// The columns of a view, counted from 1.
	/// </summary>
	internal class Columns : ISASColumns
	{
		private ArrayList m_lstColumns;

		internal Columns(ArrayList columns)
		{
			m_lstColumns = columns;
		}

		public ISASColumn this[int nPosition]
		{
			get
			{
				return (nPosition >= 1 && nPosition <= m_lstColumns.Count) ? (ISASColumn)m_lstColumns[nPosition - 1] : null;
			}
		}

		/// <summary>
		/// The position of the column of that name, whatever its case.
		/// </summary>
		/// <exception cref="COMException">No column has that name.</exception>
		public int MapNameToPosition(string strName)
		{
			for (int i = 0; i < m_lstColumns.Count; i++)
			{
				if (string.Compare(((Column)m_lstColumns[i]).Name, strName, true) == 0)
				{
					return i + 1;
				}
			}
			throw new COMException("No column " + strName);
		}
	}
}
