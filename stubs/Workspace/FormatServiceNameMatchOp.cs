// Stand-in for the statistics server's workspace object model (a COM library): how the format
// service matches a format's name.
namespace GARRETRA.EG
{
	public enum FormatServiceNameMatchOp
	{
		FormatServiceEqual
	}
}
