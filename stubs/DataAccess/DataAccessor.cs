// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): an open
// view of a member's rows, or of the answer to a command, read on this machine.
using System.Runtime.InteropServices;

namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	/// <summary>
	/// The rows a data model names, read when the accessor opens.
	/// </summary>
	internal class DataAccessor : ISASDataAccessor
	{
		private DmBridge m_Model;
		private MemberFile m_Data = null;
		private int m_nCursor = 0;
		private int m_nOpenMode = 0;
		private int m_nDataBind = 0;

		internal DataAccessor(DmBridge model)
		{
			m_Model = model;
		}

		private MemberFile Data
		{
			get
			{
				if (null == m_Data)
				{
					throw new COMException("The data accessor is not open");
				}
				return m_Data;
			}
		}

		public int NumCols
		{
			get { return Data.Columns.Count; }
		}

		public ISASColumns GetColumns()
		{
			return new Columns(Data.Columns);
		}

		public int NumRows
		{
			get { return null == m_Data ? -1 : m_Data.Rows.Count; }
		}

		public object PositionCursor(object bookmark, int nRow)
		{
			m_nCursor = nRow;
			return bookmark;
		}

		public bool GetValueEx(int nCol, ref object label, ref object nativeValue)
		{
			object[] row = (object[])Data.Rows[m_nCursor++];
			nativeValue = row[nCol - 1];
			label = ((Column)Data.Columns[nCol - 1]).Format(nativeValue);
			return null == nativeValue;
		}

		public bool EOF
		{
			get { return m_nCursor >= NumRows; }
		}

		public bool IsOpen
		{
			get { return null != m_Data; }
		}

		public void Open()
		{
			m_Data = m_Model.ReadData();
			m_nCursor = 0;
		}

		/// <summary>
		/// Opens and reads every row at once, so NumRows is known.
		/// </summary>
		public void OpenPreRead()
		{
			Open();
		}

		public void Close()
		{
			m_Data = null;
		}

		public int OpenMode
		{
			get { return m_nOpenMode; }
			set { m_nOpenMode = value; }
		}

		public int DataBind
		{
			get { return m_nDataBind; }
			set { m_nDataBind = value; }
		}
	}
}
