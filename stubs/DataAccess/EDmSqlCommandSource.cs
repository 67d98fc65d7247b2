// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): where
// an SQL command comes from, as far as the program uses it.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	public enum EDmSqlCommandSource
	{
		idmQueryOwner = 2
	}
}
