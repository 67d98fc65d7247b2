// Stand-in for the statistics server's workspace (a COM object on the server). The server itself is
// not rebuilt: Submit runs no procedure and makes no output; it returns a log computed from the
// submitted code. Its format service tells a format's category from its name. A workspace that
// the object factory starts for a server of a metadata repository has a file service over the
// folder that stands for that server's file system.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using GARRETRA.EG.SDS.Model;

namespace GARRETRA.EG
{
	/// <summary>
	/// The session on one server of the stand-in catalogue.
	/// </summary>
	public class Workspace : IWorkspace, IWorkspaceUtilities, IFormatService, IFormatEnumerator
	{
		private static Hashtable s_htWorkspaces = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private string m_strServer;
		private int m_nLogLine = 0;
		private string m_strFoundFormat = string.Empty;
		private IFileService m_FileService = null;

		private Workspace(string strServer)
		{
			m_strServer = strServer;
		}

		/// <summary>
		/// A workspace of the server with that file service (null: none).
		/// </summary>
		internal Workspace(string strServer, IFileService fileService)
		{
			m_strServer = strServer;
			m_FileService = fileService;
		}

		/// <summary>
		/// The workspace of a server, null when the catalogue has no such server.
		/// </summary>
		public static Workspace Connect(string strServer)
		{
			lock (s_htWorkspaces)
			{
				if (null == strServer || null == new Broker().CreateObject(typeof(Server), strServer))
				{
					return null;
				}
				if (!s_htWorkspaces.Contains(strServer))
				{
					s_htWorkspaces[strServer] = new Workspace(strServer);
				}
				return (Workspace)s_htWorkspaces[strServer];
			}
		}

		/// <exception cref="COMException">The workspace has no file service.</exception>
		public IFileService FileService
		{
			get
			{
				if (null == m_FileService)
				{
					throw new COMException(string.Format("Server {0} offers no file service", m_strServer));
				}
				return m_FileService;
			}
		}

		public string ServerName
		{
			get { return m_strServer; }
		}

		/// <summary>
		/// Reads the code and returns the log: each line numbered as the session counts them, an
		/// error for each statement whose quotes, comments or parentheses don't close, and a note of
		/// what was read. bError tells whether the log holds an error.
		/// </summary>
		public string Submit(string strCode, out bool bError)
		{
			StringBuilder sbLog = new StringBuilder();
			lock (this)
			{
				foreach (string strLine in strCode.Replace("\r\n", "\n").TrimEnd('\n').Split('\n'))
				{
					sbLog.AppendFormat("{0,-6}{1}{2}", ++m_nLogLine, strLine, Environment.NewLine);
				}
			}
			int nStatements = 0;
			int nErrors = 0;
			int nDepth = 0;
			char cQuote = '\0';
			bool bComment = false;
			bool bCommentStatement = false;
			StringBuilder sbStatement = new StringBuilder();
			for (int i = 0; i < strCode.Length; i++)
			{
				char c = strCode[i];
				char cNext = i + 1 < strCode.Length ? strCode[i + 1] : '\0';
				sbStatement.Append(c);
				if (bCommentStatement && c != ';')
				{
					// A statement that starts with "*" is a comment up to its ";".
					continue;
				}
				if (bComment || cQuote != '\0')
				{
					// Inside a comment only "*/" counts, inside a quoted string only its quote.
					bComment = bComment && !(c == '*' && cNext == '/');
					cQuote = (c == cQuote) ? '\0' : cQuote;
				}
				else if ((c == '/' && cNext == '*') || (c == '%' && cNext != '\0' && "'\"()%".IndexOf(cNext) >= 0))
				{
					// A comment starts, or a macro-quoted character (%' %" %( %) %%) is skipped.
					bComment = (c == '/');
					sbStatement.Append(cNext);
					i++;
				}
				else if (c == '*' && sbStatement.ToString().Trim() == "*")
				{
					bCommentStatement = true;
				}
				else if (c == '\'' || c == '"')
				{
					cQuote = c;
				}
				else if (c == '(' || c == ')')
				{
					nDepth += (c == '(') ? 1 : -1;
				}
				else if (c == ';')
				{
					nStatements++;
					if (nDepth != 0)
					{
						nErrors++;
						sbLog.AppendFormat("ERROR: Unbalanced parentheses in: {0}{1}", sbStatement.ToString().Trim(), Environment.NewLine);
					}
					nDepth = 0;
					bCommentStatement = false;
					sbStatement.Length = 0;
				}
			}
			if (bComment || cQuote != '\0')
			{
				nErrors++;
				sbLog.AppendFormat("ERROR: Unclosed {0} in: {1}{2}", bComment ? "comment" : "quoted string",
					sbStatement.ToString().Trim(), Environment.NewLine);
			}
			sbLog.AppendFormat("NOTE: {0} statements read on server {1}, {2} errors; the stand-in server runs no procedure, so no output was made.{3}",
				nStatements, m_strServer, nErrors, Environment.NewLine);
			bError = nErrors > 0;
			return sbLog.ToString();
		}

		public IWorkspaceUtilities Utilities
		{
			get { return this; }
		}

		public IFormatService FormatService
		{
			get { return this; }
		}

		/// <summary>
		/// Finds the format of that name (a width and decimals may follow it): one format, or none
		/// when the name is empty.
		/// </summary>
		public IFormatEnumerator EnumerateFormats(ref Array catalogs, FormatServiceNameMatchOp op, string strName,
			ref Array typeIds, ref Array specifiers, string strFilter, ref Array fuzz, out int nCount)
		{
			m_strFoundFormat = strName.Trim().TrimEnd('.', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9').ToUpperInvariant();
			nCount = m_strFoundFormat.Length > 0 ? 1 : 0;
			return this;
		}

		/// <summary>
		/// Gives the found format's name and its category: DATETIME, DATE, TIME, CHARACTER or NUMERIC.
		/// The other arrays are empty.
		/// </summary>
		public void GetInfo(int nStart, int nCount, out Array typeIds, out Array names, out Array minWidths,
			out Array labels, out Array maxWidths, out Array defaultWidths, out Array decimals,
			out Array descriptions, out Array aliases, out Array minDecimals, out Array maxDecimals,
			out Array justifications, out Array fuzz, out Array categories, out Array catalogs, out Array flags)
		{
			string strCategory = m_strFoundFormat.StartsWith("$") ? "CHARACTER" : "NUMERIC";
			if (m_strFoundFormat.IndexOf("DATETIME") >= 0 || m_strFoundFormat.StartsWith("DT"))
			{
				strCategory = "DATETIME";
			}
			else if (m_strFoundFormat.IndexOf("DATE") >= 0 || m_strFoundFormat.IndexOf("YY") >= 0)
			{
				strCategory = "DATE";
			}
			else if (m_strFoundFormat.IndexOf("TIME") >= 0)
			{
				strCategory = "TIME";
			}
			names = new string[] { m_strFoundFormat };
			categories = new string[] { strCategory };
			typeIds = minWidths = maxWidths = defaultWidths = decimals = minDecimals = maxDecimals = fuzz = catalogs = flags = new int[0];
			labels = descriptions = aliases = justifications = new string[0];
		}
	}
}
