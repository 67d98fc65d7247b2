namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// What a query makes of its result: a table, a report or a view.
	/// </summary>
	public enum QueryOutputResultSet
	{
		Table,
		Report,
		View
	}
}
