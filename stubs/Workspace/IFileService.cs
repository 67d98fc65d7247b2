// Stand-in for the statistics server's workspace object model (a COM library): the file service of
// a workspace, as far as the program uses it.
using System;

namespace GARRETRA.EG
{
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
}
