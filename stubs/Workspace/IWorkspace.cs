// Stand-in for the statistics server's workspace object model (a COM library): the workspace of a
// server, as far as the program uses it.
namespace GARRETRA.EG
{
	/// <summary>
	/// A session on a statistics server.
	/// </summary>
	public interface IWorkspace
	{
		IWorkspaceUtilities Utilities { get; }

		IFileService FileService { get; }
	}
}
