// Stand-in for the statistics server's workspace object model (a COM library): how a file of the
// server is opened.
namespace GARRETRA.EG
{
	public enum StreamOpenMode
	{
		StreamOpenModeForReading,
		StreamOpenModeForWriting
	}
}
