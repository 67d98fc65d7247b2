// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the
// values of its enumerations that the program uses.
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

	/// <summary>
	/// How a column's values are stored.
	/// </summary>
	public enum JAZZ_DMTYPEENUM
	{
		JAZZ_DMTYPE_CHARACTER = 1,
		JAZZ_DMTYPE_DOUBLE = 2
	}

	public enum JAZZ_DMBOOKMARK
	{
		JAZZ_DMBOOKMARK_CURRENT
	}

	public enum BIND_TYPE
	{
		COLUMNWISE = 1,
		BOTH = 3
	}

	public enum OPEN_MODE
	{
		READ = 1
	}

	public enum SOURCE_TYPE
	{
		COMMAND = 1
	}

	public enum EDmSqlCommandSource
	{
		idmQueryOwner = 2
	}
}
