// Stand-in for the statistics server's workspace object model (a COM library): the file service of
// a server, over a folder of this machine that stands for the server's file system. A server path
// ("/storedprocesses/report.code", "C:\code\report.code") is the path below that folder; files
// ending in .code are the server's program files (type GARRETRA).
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

namespace GARRETRA.EG
{
	/// <summary>
	/// The files of a server, and the filerefs assigned to them.
	/// </summary>
	public class FileService : IFileService
	{
		private string m_strRoot;
		private Hashtable m_htFilerefs = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private int m_nLastFileref = 0;

		internal FileService(string strRoot)
		{
			m_strRoot = strRoot;
		}

		/// <summary>
		/// The path of this machine that stands for the server path.
		/// </summary>
		internal string LocalPath(string strServerPath)
		{
			string strPath = strServerPath.Replace('\\', '/');
			if (strPath.Length > 1 && strPath[1] == ':')
			{
				strPath = strPath.Substring(2);
			}
			return Path.Combine(m_strRoot, strPath.Trim('/').Replace('/', Path.DirectorySeparatorChar));
		}

		/// <summary>
		/// The files of the folder with their names, types, server paths, sizes and dates.
		/// </summary>
		/// <exception cref="COMException">The server has no such folder.</exception>
		public void ListFiles(string strFolder, FileServiceListFilesMode mode, ref Array include, out string strRest,
			out Array names, out Array types, out Array fullPaths, out Array sizes, out Array modified, out Array created)
		{
			string strLocal = LocalPath(strFolder);
			if (!Directory.Exists(strLocal))
			{
				throw new COMException(string.Format("Folder {0} not found on the server", strFolder));
			}
			string[] files = Directory.GetFiles(strLocal);
			Array.Sort(files, StringComparer.Ordinal);
			names = new string[files.Length];
			types = new string[files.Length];
			fullPaths = new string[files.Length];
			sizes = new int[files.Length];
			modified = new DateTime[files.Length];
			created = new DateTime[files.Length];
			for (int i = 0; i < files.Length; i++)
			{
				FileInfo info = new FileInfo(files[i]);
				names.SetValue(info.Name, i);
				types.SetValue(info.Extension.ToLowerInvariant() == ".code" ? "GARRETRA" : "FILE", i);
				fullPaths.SetValue(FullName(info.Name, strFolder), i);
				sizes.SetValue((int)info.Length, i);
				modified.SetValue(info.LastWriteTime, i);
				created.SetValue(info.CreationTime, i);
			}
			strRest = string.Empty;
		}

		public string FullName(string strFile, string strFolder)
		{
			return strFolder.TrimEnd('/', '\\') + "/" + strFile;
		}

		/// <summary>
		/// Assigns a fileref (the name given, or a new one) to the file of the server path.
		/// </summary>
		public IFileref AssignFileref(string strName, string strDevice, string strPath, string strOptions, out string strFilerefName)
		{
			lock (this)
			{
				strFilerefName = strName.Length > 0 ? strName : string.Format("#LN{0:00000}", ++m_nLastFileref);
				Fileref fileref = new Fileref(LocalPath(strPath));
				m_htFilerefs[strFilerefName] = fileref;
				return fileref;
			}
		}

		public void DeassignFileref(string strFilerefName)
		{
			lock (this)
			{
				m_htFilerefs.Remove(strFilerefName);
			}
		}
	}
}
