// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the data
// model. It names a source (an open name or a file path) or a command, assigns librefs on the
// servers of the stand-in catalogue, opens the rows on this machine and writes rows as a member file
// of a library of the catalogue or as a file (WriteData). The only command it answers
// is the one the query model sends for distinct values:
// SELECT DISTINCT column FROM libref.member ORDER BY column.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using GARRETRA.EG.SDS.Model;

namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	/// <summary>
	/// A data model: where its rows come from, and the librefs it has assigned.
	/// </summary>
	public class DmBridge : ISASDataModel
	{
		private const string OPEN_NAME_PREFIX = "GARRETRA:\\";
		private static readonly Regex s_rxName = new Regex("^[A-Za-z_][A-Za-z0-9_]{0,31}$");
		private static readonly Regex s_rxDistinct = new Regex(
			@"^\s*SELECT\s+DISTINCT\s+(?<col>.+?)\s+FROM\s+(?<lib>\w+)\.(?<mem>.+?)\s+ORDER\s+BY\s",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		private string m_strServer = string.Empty;
		private string m_strTargetServer = string.Empty;
		private string m_strActiveDataSource = string.Empty;
		private string m_strTableName = string.Empty;
		private string m_strCommand = string.Empty;
		private bool m_bSqlCount = true;
		private int m_nSqlCommandSource = 0;
		private string m_strLastError = string.Empty;
		// The librefs this model assigned: { server, libref, folder }
		private ArrayList m_lstAssigned = new ArrayList();

		public string Server
		{
			get { return m_strServer; }
			set { m_strServer = value; }
		}

		/// <summary>
		/// The server that this model assigns librefs on, when it is not Server.
		/// </summary>
		public string TargetServer
		{
			set { m_strTargetServer = value; }
		}

		public string ActiveDataSource
		{
			get { return m_strActiveDataSource; }
			set { m_strActiveDataSource = value; }
		}

		/// <summary>
		/// The member name of the source, unless set otherwise.
		/// </summary>
		public string TableName
		{
			get
			{
				if (m_strTableName.Length == 0)
				{
					string strSource = m_strActiveDataSource.Replace('/', '\\');
					return Path.GetFileNameWithoutExtension(strSource.Substring(strSource.LastIndexOf('\\') + 1));
				}
				return m_strTableName;
			}
			set { m_strTableName = value; }
		}

		public string DisplayName
		{
			get { return TableName; }
		}

		public string Command
		{
			get { return m_strCommand; }
			set { m_strCommand = value; }
		}

		public bool SqlCount
		{
			get { return m_bSqlCount; }
			set { m_bSqlCount = value; }
		}

		public int SqlCommandSource
		{
			set { m_nSqlCommandSource = value; }
		}

		/// <summary>
		/// The first server of the catalogue.
		/// </summary>
		public string DefaultServer
		{
			get { return Root.Current.FirstServer; }
		}

		/// <summary>
		/// The code that assigns the librefs this model holds.
		/// </summary>
		public string SubmitString
		{
			get { return LibnameCode(false); }
		}

		/// <summary>
		/// The code that clears the librefs this model holds.
		/// </summary>
		public string EndSubmitString
		{
			get { return LibnameCode(true); }
		}

		public string GetErrorMessage()
		{
			return m_strLastError;
		}

		/// <summary>
		/// The workspace of the model's server, null when the catalogue has no such server.
		/// </summary>
		public IWorkspace GetDataWorkspace()
		{
			return Workspace.Connect(m_strServer);
		}

		public void ValidateGARRETRATableName(string strName, ref bool bValid, ref string strCandidate)
		{
			bValid = s_rxName.IsMatch(strName);
			strCandidate = strName;
			if (!bValid)
			{
				strCandidate = Regex.Replace(strName, "[^A-Za-z0-9_]", "_");
				if (strCandidate.Length > 0 && char.IsDigit(strCandidate[0]))
				{
					strCandidate = "_" + strCandidate;
				}
				if (strCandidate.Length > 32)
				{
					strCandidate = strCandidate.Substring(0, 32);
				}
			}
		}

		/// <summary>
		/// A member name of the library on the server that starts with the prefix and is not in use.
		/// </summary>
		public string GenerateUniqueMemberName(string strServer, string strLibrary, string strPrefix)
		{
			try
			{
				return SDS.Model.Server.Find(strServer).NewMemberName(strLibrary, strPrefix);
			}
			catch (COMException e)
			{
				m_strLastError = e.Message;
				throw;
			}
		}

		/// <summary>
		/// Names the member that holds the result of the model's command; TableName reports it.
		/// </summary>
		public void SetLibrefString(string strLibrary, string strMember)
		{
			m_strTableName = strMember;
		}

		/// <summary>
		/// Assigns a new libref to the folder of the source and gives it with the member's name. The
		/// libref lives on the workspace's server when one is given, else on the target server.
		/// </summary>
		public void AssignUniqueLibref(string strSource, IWorkspace ws, ref string strLibrary, ref string strMember)
		{
			try
			{
				string strFile = FindSourceFile(strSource);
				SDS.Model.Server s = SDS.Model.Server.Find(LibrefServer(ws));
				string strFolder = Path.GetDirectoryName(strFile);
				strLibrary = s.AssignLibref(strFolder);
				strMember = Path.GetFileNameWithoutExtension(strFile).ToUpperInvariant();
				m_lstAssigned.Add(new string[] { s.Name, strLibrary, strFolder });
			}
			catch (COMException e)
			{
				m_strLastError = e.Message;
				throw;
			}
		}

		/// <summary>
		/// Assigns as the four-argument form does, and also gives the code that assigns and clears
		/// the new libref.
		/// </summary>
		public void AssignUniqueLibref(string strSource, IWorkspace ws, ref string strLibrary, ref string strMember,
			ref string strAssignCode, ref string strUnassignCode)
		{
			AssignUniqueLibref(strSource, ws, ref strLibrary, ref strMember);
			string[] assigned = (string[])m_lstAssigned[m_lstAssigned.Count - 1];
			strAssignCode = LibnameStatement(assigned, false);
			strUnassignCode = LibnameStatement(assigned, true);
		}

		/// <summary>
		/// Clears a libref (given alone or as libref.member) that this model assigned.
		/// </summary>
		public void DeassignUniqueLibref(string strLibref, IWorkspace ws)
		{
			string strName = strLibref.Split('.')[0];
			SDS.Model.Server.Find(LibrefServer(ws)).DeassignLibref(strName);
			for (int i = m_lstAssigned.Count - 1; i >= 0; i--)
			{
				if (string.Compare(((string[])m_lstAssigned[i])[1], strName, true) == 0)
				{
					m_lstAssigned.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// An accessor over the rows of the command, when one is set, or of the source.
		/// </summary>
		public ISASDataAccessor CreateDataAccessor()
		{
			return new DataAccessor(this);
		}

		/// <summary>
		/// The rows of the command, when one is set, or of the source.
		/// </summary>
		/// <exception cref="COMException">The source or the command can't be read.</exception>
		internal MemberFile ReadData()
		{
			try
			{
				if (m_strCommand.Length == 0)
				{
					return MemberFile.Load(FindSourceFile(m_strActiveDataSource));
				}
				Match m = s_rxDistinct.Match(m_strCommand);
				if (!m.Success)
				{
					throw new COMException("The stand-in answers only SELECT DISTINCT column FROM libref.member ORDER BY column");
				}
				Library lib = SDS.Model.Server.Find(m_strServer).FindLibrary(m.Groups["lib"].Value);
				string strFile = null == lib ? null : lib.FindMemberFile(NameFromLiteral(m.Groups["mem"].Value));
				if (null == strFile)
				{
					throw new COMException(string.Format("No member {0}.{1} on server {2}", m.Groups["lib"].Value, m.Groups["mem"].Value, m_strServer));
				}
				MemberFile data = MemberFile.Load(strFile);
				ISASColumns cols = new Columns(data.Columns);
				return data.SelectDistinct(cols.MapNameToPosition(NameFromLiteral(m.Groups["col"].Value)) - 1);
			}
			catch (COMException e)
			{
				m_strLastError = e.Message;
				throw;
			}
		}

		/// <summary>
		/// Writes the columns and rows (object[] of values, as an accessor gives them) as the member
		/// file of the source: the member of a dataset open name, in the library's folder, or the
		/// file that a file open name or a path names. A member or file that exists is replaced.
		/// </summary>
		/// <exception cref="COMException">The server or the library is not in the catalogue, or the
		/// file can't be written.</exception>
		public void WriteData(ISASColumns columns, int nCols, IList rows)
		{
			try
			{
				string strFile = SourceFile(m_strActiveDataSource, true);
				if (null == strFile)
				{
					throw new COMException("Not a data target: " + m_strActiveDataSource);
				}
				MemberFile.Save(strFile, columns, nCols, rows);
			}
			catch (IOException e)
			{
				m_strLastError = e.Message;
				throw new COMException(e.Message, e);
			}
			catch (COMException e)
			{
				m_strLastError = e.Message;
				throw;
			}
		}

		/// <summary>
		/// The member file of a source that exists (see SourceFile).
		/// </summary>
		private static string FindSourceFile(string strSource)
		{
			string strFile = SourceFile(strSource, false);
			if (null == strFile || !System.IO.File.Exists(strFile))
			{
				throw new COMException("Data source not found: " + strSource);
			}
			return strFile;
		}

		/// <summary>
		/// The member file of a source: a dataset open name (GARRETRA:\Dataset\server\library\member),
		/// a file open name (GARRETRA:\File\server[root]\path) or a path on this machine. For a new
		/// member, the file it is to have in its library's folder.
		/// </summary>
		/// <exception cref="COMException">A new member's server or library is unknown.</exception>
		private static string SourceFile(string strSource, bool bNew)
		{
			string strFile = strSource;
			if (strSource.StartsWith(OPEN_NAME_PREFIX, StringComparison.OrdinalIgnoreCase))
			{
				string[] parts = strSource.Substring(OPEN_NAME_PREFIX.Length).Split('\\');
				if (string.Compare(parts[0], "Dataset", true) == 0 && parts.Length == 4)
				{
					Library lib = SDS.Model.Server.Find(parts[1]).FindLibrary(parts[2]);
					if (null == lib && bNew)
					{
						throw new COMException(string.Format("No library {0} on server {1}", parts[2], parts[1]));
					}
					strFile = null == lib ? null : lib.FindMemberFile(parts[3]);
					if (null == strFile && bNew && s_rxName.IsMatch(parts[3]))
					{
						strFile = Path.Combine(lib.Folder, parts[3] + ".csv");
					}
				}
				else
				{
					// GARRETRA:\File\server[root]<delimiter><path>: the root and the rest join into a path.
					int nRoot = strSource.IndexOf('[');
					int nEnd = strSource.IndexOf(']');
					strFile = (nRoot < 0 || nEnd < nRoot) ? null
						: strSource.Substring(nRoot + 1, nEnd - nRoot - 1) + strSource.Substring(nEnd + 1);
				}
			}
			return strFile;
		}

		private static string NameFromLiteral(string strName)
		{
			Match m = Regex.Match(strName.Trim(), "^'(?<name>(?:[^']|'')*)'n$", RegexOptions.IgnoreCase);
			return m.Success ? m.Groups["name"].Value.Replace("''", "'") : strName.Trim();
		}

		private string LibrefServer(IWorkspace ws)
		{
			if (null != ws)
			{
				return ((Workspace)ws).ServerName;
			}
			return m_strTargetServer.Length > 0 ? m_strTargetServer : m_strServer;
		}

		private string LibnameCode(bool bClear)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string[] assigned in m_lstAssigned)
			{
				sb.Append(sb.Length > 0 ? Environment.NewLine : string.Empty);
				sb.Append(LibnameStatement(assigned, bClear));
			}
			return sb.ToString();
		}

		private static string LibnameStatement(string[] assigned, bool bClear)
		{
			return bClear ? string.Format("LIBNAME {0} CLEAR;", assigned[1])
				: string.Format("LIBNAME {0} \"{1}\";", assigned[1], assigned[2]);
		}
	}
}
