// Stand-in for the statistics server's workspace object model (a COM library): what the file
// service tells of a file.
namespace GARRETRA.EG
{
	public interface IFileInfo
	{
		/// <summary>
		/// 0 when the file exists, 6 when it doesn't.
		/// </summary>
		int StatusValue { get; }

		int Filesize { get; }
	}
}
