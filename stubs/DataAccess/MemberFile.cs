// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): the rows
// of a member, read from its file and written to one (see README.md "File formats").
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	/// <summary>
	/// The columns (Column) and rows (object[] of values) of a member.
	/// </summary>
	internal class MemberFile
	{
		private ArrayList m_lstColumns;
		private ArrayList m_lstRows;

		private MemberFile(ArrayList columns, ArrayList rows)
		{
			m_lstColumns = columns;
			m_lstRows = rows;
		}

		/// <summary>
		/// Reads a comma-separated file whose first line describes the columns and whose other
		/// lines hold the rows. A cell may be quoted with " (a quote inside doubled).
		/// </summary>
		internal static MemberFile Load(string strFile)
		{
			string[] lines = File.ReadAllLines(strFile, Encoding.UTF8);
			ArrayList columns = new ArrayList();
			foreach (string strSpec in SplitLine(lines[0]))
			{
				columns.Add(new Column(strSpec));
			}
			ArrayList rows = new ArrayList();
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0)
				{
					continue;
				}
				string[] cells = SplitLine(lines[i]);
				object[] row = new object[columns.Count];
				for (int c = 0; c < row.Length && c < cells.Length; c++)
				{
					row[c] = ((Column)columns[c]).Parse(cells[c]);
				}
				rows.Add(row);
			}
			return new MemberFile(columns, rows);
		}

		/// <summary>
		/// Writes columns and rows (object[] of values) as a member file, in the form Load reads.
		/// </summary>
		internal static void Save(string strFile, ISASColumns columns, int nCols, IList rows)
		{
			Column[] cols = new Column[nCols];
			string[] cells = new string[nCols];
			for (int c = 0; c < nCols; c++)
			{
				cols[c] = new Column(columns[c + 1]);
				cells[c] = cols[c].Spec;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append(JoinLine(cells)).Append('\n');
			foreach (object[] row in rows)
			{
				for (int c = 0; c < nCols; c++)
				{
					cells[c] = cols[c].ToText(row[c]);
				}
				sb.Append(JoinLine(cells)).Append('\n');
			}
			File.WriteAllText(strFile, sb.ToString(), new UTF8Encoding(false));
		}

		private static string JoinLine(string[] cells)
		{
			StringBuilder sb = new StringBuilder();
			for (int c = 0; c < cells.Length; c++)
			{
				bool bQuote = cells[c].IndexOfAny(new char[] { ',', '"' }) >= 0;
				sb.Append(c > 0 ? "," : string.Empty);
				sb.Append(bQuote ? "\"" + cells[c].Replace("\"", "\"\"") + "\"" : cells[c]);
			}
			return sb.ToString();
		}

		private static string[] SplitLine(string strLine)
		{
			ArrayList cells = new ArrayList();
			StringBuilder sb = new StringBuilder();
			bool bQuoted = false;
			for (int i = 0; i < strLine.Length; i++)
			{
				char c = strLine[i];
				if (c == '"' && bQuoted && i + 1 < strLine.Length && strLine[i + 1] == '"')
				{
					sb.Append(c);
					i++;
				}
				else if (c == '"')
				{
					bQuoted = !bQuoted;
				}
				else if (c == ',' && !bQuoted)
				{
					cells.Add(sb.ToString());
					sb.Length = 0;
				}
				else
				{
					sb.Append(c);
				}
			}
			cells.Add(sb.ToString());
			return (string[])cells.ToArray(typeof(string));
		}

		internal ArrayList Columns
		{
			get { return m_lstColumns; }
		}

		internal ArrayList Rows
		{
			get { return m_lstRows; }
		}

		/// <summary>
		/// The distinct values of a column, a missing value first, then in ascending order.
		/// </summary>
		internal MemberFile SelectDistinct(int nColumn)
		{
			bool bCharacter = ((Column)m_lstColumns[nColumn]).DMColumnGroup == JAZZ_DMCOLGROUP.DMCOLGROUP_CHARACTER;
			SortedList values = bCharacter ? new SortedList(StringComparer.Ordinal) : new SortedList();
			ArrayList rows = new ArrayList();
			foreach (object[] row in m_lstRows)
			{
				if (null != row[nColumn])
				{
					values[row[nColumn]] = null;
				}
				else if (rows.Count == 0)
				{
					rows.Add(new object[] { null });
				}
			}
			foreach (object value in values.Keys)
			{
				rows.Add(new object[] { value });
			}
			ArrayList columns = new ArrayList();
			columns.Add(m_lstColumns[nColumn]);
			return new MemberFile(columns, rows);
		}
	}
}
