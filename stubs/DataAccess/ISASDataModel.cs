// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the
// data model interface.
namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	/// <summary>
	/// A source of data as the query model names it.
	/// </summary>
	public interface ISASDataModel
	{
		string DisplayName { get; }
		string TableName { get; }

		/// <summary>
		/// Tells whether a name is a valid table name, and gives a valid name made from it.
		/// </summary>
		void ValidateGARRETRATableName(string strName, ref bool bValid, ref string strCandidate);
	}
}
