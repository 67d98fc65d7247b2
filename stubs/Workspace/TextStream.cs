// Stand-in for the statistics server's workspace object model (a COM library): the text of a file
// of the server (see FileService), read in pieces or written a line at a time.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace GARRETRA.EG
{
	/// <summary>
	/// Reads the file's text with its line ends as the Separator, or writes lines each ended by it.
	/// </summary>
	public class TextStream : ITextStream
	{
		private string m_strSeparator = "\n";
		private string m_strText = null;
		private int m_nPosition = 0;
		private StreamWriter m_Writer = null;

		/// <exception cref="COMException">The file can't be opened so.</exception>
		internal TextStream(string strPath, StreamOpenMode mode)
		{
			try
			{
				if (mode == StreamOpenMode.StreamOpenModeForReading)
				{
					m_strText = File.ReadAllText(strPath).Replace("\r\n", "\n");
				}
				else
				{
					m_Writer = new StreamWriter(strPath, false, new UTF8Encoding(false));
				}
			}
			catch (IOException e)
			{
				throw new COMException(string.Format("File {0} can't be opened: {1}", Path.GetFileName(strPath), e.Message));
			}
		}

		public string Separator
		{
			set { m_strSeparator = value; }
		}

		/// <summary>
		/// The next nCount characters at most; empty at the end.
		/// </summary>
		public string Read(int nCount)
		{
			string strText = m_strText.Replace("\n", m_strSeparator);
			string strRead = strText.Substring(m_nPosition, Math.Min(nCount, strText.Length - m_nPosition));
			m_nPosition += strRead.Length;
			return strRead;
		}

		public void WriteLines(ref Array lines, out Array written)
		{
			foreach (string strLine in lines)
			{
				m_Writer.Write(strLine + m_strSeparator);
			}
			written = lines;
		}

		public void Close()
		{
			if (null != m_Writer)
			{
				m_Writer.Close();
				m_Writer = null;
			}
		}
	}
}
