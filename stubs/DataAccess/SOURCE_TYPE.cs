// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the kinds
// of data source, as far as the program uses them.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	public enum SOURCE_TYPE
	{
		COMMAND = 1
	}
}
