// Stand-in for the statistics server's workspace object model (a COM library): a fileref of the
// file service (FileService), assigned to a file of the folder that stands for the server's file
// system.
using System.IO;

namespace GARRETRA.EG
{
	/// <summary>
	/// A file of the server, which may not exist yet.
	/// </summary>
	public class Fileref : IFileref, IFileInfo
	{
		private string m_strPath;

		internal Fileref(string strPath)
		{
			m_strPath = strPath;
		}

		public int StatusValue
		{
			get { return File.Exists(m_strPath) ? 0 : 6; }
		}

		public int Filesize
		{
			get { return File.Exists(m_strPath) ? (int)new FileInfo(m_strPath).Length : 0; }
		}

		public ITextStream OpenTextStream(StreamOpenMode mode, int nBufferSize)
		{
			return new TextStream(m_strPath, mode);
		}
	}
}
