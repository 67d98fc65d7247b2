// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the
// bookmarks, as far as the program uses them.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	public enum JAZZ_DMBOOKMARK
	{
		JAZZ_DMBOOKMARK_CURRENT
	}
}
