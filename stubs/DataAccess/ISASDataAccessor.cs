// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the
// interface of an open view of data.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	/// <summary>
	/// An open view of rows: column metadata, a cursor and the values under it.
	/// </summary>
	public interface ISASDataAccessor
	{
		int NumCols { get; }
		ISASColumns GetColumns();

		/// <summary>
		/// The number of rows, -1 while unknown.
		/// </summary>
		int NumRows { get; }

		/// <summary>
		/// Places the cursor on a row, counted from 0.
		/// </summary>
		object PositionCursor(object bookmark, int nRow);

		/// <summary>
		/// Reads a column (counted from 1) of the row under the cursor and moves to the next row;
		/// true when the value is missing.
		/// </summary>
		bool GetValueEx(int nCol, ref object label, ref object nativeValue);

		bool EOF { get; }
		bool IsOpen { get; }
		void Open();
		void OpenPreRead();
		void Close();
		int OpenMode { get; set; }
		int DataBind { get; set; }
	}
}
