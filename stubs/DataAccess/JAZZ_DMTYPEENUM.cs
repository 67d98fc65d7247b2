// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the
// column types, as far as the program uses them.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	/// <summary>
	/// How a column's values are stored.
	/// </summary>
	public enum JAZZ_DMTYPEENUM
	{
		JAZZ_DMTYPE_CHARACTER = 1,
		JAZZ_DMTYPE_DOUBLE = 2
	}
}
