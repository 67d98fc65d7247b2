// Stand-in for the server/library catalogue (SDS.Model): the kind of catalogue object that a file
// open name (GARRETRA:\File\...) names.
namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// A file in a server's file system.
	/// </summary>
	public class File : Base
	{
		private File(string strName) : base(strName)
		{
		}
	}
}
