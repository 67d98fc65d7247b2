/*
 * A COM callback that reports the end of a distinct-values fetch, with an error flag and a
 * message.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
	[Guid("FD65EB51-2004-4b7f-8201-91A6CFB86229"), 
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDistinctValueCallback
	{
		void ValuesAvailable(bool bError, string strMsg);
	}
}
