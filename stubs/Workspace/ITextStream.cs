// Stand-in for the statistics server's workspace object model (a COM library): the text of a file
// of the server.
using System;

namespace GARRETRA.EG
{
	/// <summary>
	/// Text read from or written to a file of the server; Read gives an empty string at the end.
	/// </summary>
	public interface ITextStream
	{
		string Separator { set; }

		string Read(int nCount);

		void WriteLines(ref Array lines, out Array written);

		void Close();
	}
}
