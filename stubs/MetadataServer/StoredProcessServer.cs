// Stand-in for the stored-process server's COM library (GARRETRAStoredProcess): a started
// stored-process server, whose workspace is the stand-in workspace of its machine.
namespace GARRETRAStoredProcess
{
	/// <summary>
	/// A stored-process server started by the object factory.
	/// </summary>
	public class StoredProcessServer : IStoredProcessServer
	{
		private GARRETRA.EG.IWorkspace m_Workspace;

		internal StoredProcessServer(GARRETRA.EG.IWorkspace workspace)
		{
			m_Workspace = workspace;
		}

		public object ServerWorkSpace
		{
			get { return m_Workspace; }
		}
	}
}
