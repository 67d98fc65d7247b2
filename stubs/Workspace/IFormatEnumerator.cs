// Stand-in for the statistics server's workspace object model (a COM library): the formats that
// the format service found.
using System;

namespace GARRETRA.EG
{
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
