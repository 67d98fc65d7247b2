// Stand-in for the stored-process server's COM library (GARRETRAStoredProcess): the server, as far as
// part 004 uses it.
namespace GARRETRAStoredProcess
{
	/// <summary>
	/// A started stored-process server.
	/// </summary>
	public interface IStoredProcessServer
	{
		/// <summary>
		/// The server's workspace (a GARRETRA.EG.IWorkspace).
		/// </summary>
		object ServerWorkSpace { get; }
	}
}
