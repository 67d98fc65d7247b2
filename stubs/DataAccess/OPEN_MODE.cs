// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): how an
// accessor is opened, as far as the program uses it.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	public enum OPEN_MODE
	{
		READ = 1
	}
}
