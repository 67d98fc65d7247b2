// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the
// column groups, as far as the program uses them.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	/// <summary>
	/// Column groups. The server reports one group for character columns, which the program reads
	/// under three names; 0 means not set.
	/// </summary>
	public enum JAZZ_DMCOLGROUP
	{
		JAZZ_DMCOLGROUP_STR = 1,
		JAZZ_DMCOLGROUP_ALNUM = 1,
		DMCOLGROUP_CHARACTER = 1,
		DMCOLGROUP_NUMERIC = 2,
		DMCOLGROUP_NUMERICDATE = 3,
		DMCOLGROUP_DATETIME = 4
	}
}
