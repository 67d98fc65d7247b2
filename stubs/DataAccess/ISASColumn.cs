// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the
// interface of a column of an open view of data.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	public interface ISASColumn
	{
		string Name { get; }
		string Label { get; }
		string FormatName { get; }
		int MaxLength { get; }
		JAZZ_DMCOLGROUP DMColumnGroup { get; }
		JAZZ_DMTYPEENUM DMType { get; }
		void GetFormatNameWidthDecimal(ref string strName, ref int nWidth, ref int nDecimals);
	}
}
