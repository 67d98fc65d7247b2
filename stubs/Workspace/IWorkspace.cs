// Stand-in for the statistics server's workspace object model (a COM library): the workspace of a
// server and its format service, as far as the program uses them.
using System;

namespace GARRETRA.EG
{
	/// <summary>
	/// A session on a statistics server.
	/// </summary>
	public interface IWorkspace
	{
		IWorkspaceUtilities Utilities { get; }
	}

	public interface IWorkspaceUtilities
	{
		IFormatService FormatService { get; }
	}

	public enum FormatServiceNameMatchOp
	{
		FormatServiceEqual
	}

	/// <summary>
	/// Finds the formats the server knows.
	/// </summary>
	public interface IFormatService
	{
		IFormatEnumerator EnumerateFormats(ref Array catalogs, FormatServiceNameMatchOp op, string strName,
			ref Array typeIds, ref Array specifiers, string strFilter, ref Array fuzz, out int nCount);
	}

	/// <summary>
	/// The formats found, one entry of each array per format.
	/// </summary>
	public interface IFormatEnumerator
	{
		void GetInfo(int nStart, int nCount, out Array typeIds, out Array names, out Array minWidths,
			out Array labels, out Array maxWidths, out Array defaultWidths, out Array decimals,
			out Array descriptions, out Array aliases, out Array minDecimals, out Array maxDecimals,
			out Array justifications, out Array fuzz, out Array categories, out Array catalogs, out Array flags);
	}
}
