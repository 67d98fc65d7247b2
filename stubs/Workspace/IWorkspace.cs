// Stand-in for the statistics server's workspace object model (a COM library): the workspace of a
// server, its format service and its file service, as far as the program uses them.
using System;

namespace GARRETRA.EG
{
	/// <summary>
	/// A session on a statistics server.
	/// </summary>
	public interface IWorkspace
	{
		IWorkspaceUtilities Utilities { get; }

		IFileService FileService { get; }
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

	public enum FileServiceListFilesMode
	{
		FileServiceListFilesModeSimpleNames
	}

	/// <summary>
	/// The server's file system: its folders and the filerefs assigned to its files.
	/// </summary>
	public interface IFileService
	{
		/// <summary>
		/// The files of a folder; include tells which of the six arrays (names, types, full paths,
		/// sizes, modified dates, created dates) to fill.
		/// </summary>
		void ListFiles(string strFolder, FileServiceListFilesMode mode, ref Array include, out string strRest,
			out Array names, out Array types, out Array fullPaths, out Array sizes, out Array modified, out Array created);

		string FullName(string strFile, string strFolder);

		IFileref AssignFileref(string strName, string strDevice, string strPath, string strOptions, out string strFilerefName);

		void DeassignFileref(string strFilerefName);
	}

	/// <summary>
	/// A file of the server assigned to a fileref; it is also an IFileInfo.
	/// </summary>
	public interface IFileref
	{
		ITextStream OpenTextStream(StreamOpenMode mode, int nBufferSize);
	}

	public interface IFileInfo
	{
		/// <summary>
		/// 0 when the file exists, 6 when it doesn't.
		/// </summary>
		int StatusValue { get; }

		int Filesize { get; }
	}

	public enum StreamOpenMode
	{
		StreamOpenModeForReading,
		StreamOpenModeForWriting
	}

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
