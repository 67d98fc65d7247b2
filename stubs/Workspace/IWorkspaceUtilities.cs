// Stand-in for the statistics server's workspace object model (a COM library): the utilities of a
// workspace, as far as the program uses them.
namespace GARRETRA.EG
{
	public interface IWorkspaceUtilities
	{
		IFormatService FormatService { get; }
	}
}
