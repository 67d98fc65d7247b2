// Stand-in for the statistics server's workspace object model (a COM library): a fileref of the
// file service.
namespace GARRETRA.EG
{
	/// <summary>
	/// A file of the server assigned to a fileref; it is also an IFileInfo.
	/// </summary>
	public interface IFileref
	{
		ITextStream OpenTextStream(StreamOpenMode mode, int nBufferSize);
	}
}
