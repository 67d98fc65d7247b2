// Stand-in for the statistics server's workspace object model (a COM library): how the file service
// names the files it lists.
namespace GARRETRA.EG
{
	public enum FileServiceListFilesMode
	{
		FileServiceListFilesModeSimpleNames
	}
}
