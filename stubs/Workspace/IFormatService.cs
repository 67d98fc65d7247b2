// Stand-in for the statistics server's workspace object model (a COM library): the format service
// of a workspace.
using System;

namespace GARRETRA.EG
{
	/// <summary>
	/// Finds the formats the server knows.
	/// </summary>
	public interface IFormatService
	{
		IFormatEnumerator EnumerateFormats(ref Array catalogs, FormatServiceNameMatchOp op, string strName,
			ref Array typeIds, ref Array specifiers, string strFilter, ref Array fuzz, out int nCount);
	}
}
