// Stand-in for the server/library catalogue (SDS.Model): the kind of catalogue object that a folder
// open name (GARRETRA:\Folder\...) names.
namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// A folder in a server's file system.
	/// </summary>
	public class Folder : Base
	{
		/// <summary>
		/// The kind of file system a folder is in. Every server of the catalogue is this machine,
		/// whose file system is the native one.
		/// </summary>
		public enum eHostType
		{
			Native
		}

		private Folder(string strName) : base(strName)
		{
		}
	}
}
