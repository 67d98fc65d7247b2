// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): how an
// accessor binds its values, as far as the program uses it.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	public enum BIND_TYPE
	{
		COLUMNWISE = 1,
		BOTH = 3
	}
}
