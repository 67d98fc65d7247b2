// Stand-in for the server/library catalogue (SDS.Model): the kind of catalogue object that a table
// open name (GARRETRA:\Table\...) names.
namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// A table of a database file in a server's file system.
	/// </summary>
	public class Table : Base
	{
		private Table(string strName) : base(strName)
		{
		}
	}
}
