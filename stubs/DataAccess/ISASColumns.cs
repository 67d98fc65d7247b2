// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the
// columns of an open view of data.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	public interface ISASColumns
	{
		/// <summary>
		/// The column at a position counted from 1, null when there is none.
		/// </summary>
		ISASColumn this[int nPosition] { get; }

		int MapNameToPosition(string strName);
	}
}
