// Stand-in for the OLAP server that a cube's open name names (its Data Source). The OLAP server is
// not rebuilt and holds no cube data: Execute answers an MDX query of the form
// SELECT set ON COLUMNS [, set ON ROWS] FROM [cube] (axes in either order, a WHERE part allowed)
// with the positions that each set lists, as written (the members of {a, b} or the one expression),
// and an empty cell for each column and row position. A query of another form, or on another cube
// than the connection's, ends in a COMException.
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace GARRETRA.EG.DataAccess.Olap
{
	/// <summary>
	/// A connection to a cube of an OLAP server.
	/// </summary>
	public class OlapConnection
	{
		private static readonly Regex s_rxSelect = new Regex(
			@"^\s*SELECT\s+(?<axes>.+?)\s+FROM\s+(?<cube>\[[^\]]+\]|\w+)(\s+WHERE\s.*)?\s*;?\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex s_rxAxis = new Regex(@"^(?<set>.+?)\s+ON\s+(?<axis>COLUMNS|ROWS|0|1)$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private string m_strServer;
		private string m_strCube;

		public OlapConnection(string strServer, string strCube)
		{
			m_strServer = strServer;
			m_strCube = strCube;
		}

		/// <summary>
		/// The cells of the query: the first row holds an empty cell and the column positions, each
		/// further row a row position and its cells (one row without a position when the query has
		/// no rows axis).
		/// </summary>
		/// <exception cref="COMException">The query is not of the form answered, or names another
		/// cube.</exception>
		public string[][] Execute(string strMDX)
		{
			Match m = s_rxSelect.Match(strMDX);
			if (!m.Success)
			{
				throw new COMException("The OLAP server " + m_strServer + " answers only SELECT set ON COLUMNS [, set ON ROWS] FROM [cube]");
			}
			string strCube = m.Groups["cube"].Value.Trim('[', ']');
			if (m_strCube.Length > 0 && string.Compare(strCube, m_strCube, true) != 0)
			{
				throw new COMException(string.Format("The cube {0} is not the cube {1} of the connection", strCube, m_strCube));
			}
			string[] columns = new string[0];
			string[] rows = new string[] { string.Empty };
			foreach (string strAxis in SplitTopLevel(m.Groups["axes"].Value))
			{
				Match axis = s_rxAxis.Match(strAxis);
				if (!axis.Success)
				{
					throw new COMException("Not an axis of a query: " + strAxis);
				}
				string strSet = axis.Groups["set"].Value;
				string[] positions = strSet.StartsWith("{") && strSet.EndsWith("}")
					? SplitTopLevel(strSet.Substring(1, strSet.Length - 2)) : new string[] { strSet };
				string strName = axis.Groups["axis"].Value.ToUpperInvariant();
				if (strName == "COLUMNS" || strName == "0")
				{
					columns = positions;
				}
				else
				{
					rows = positions;
				}
			}
			string[][] cells = new string[rows.Length + 1][];
			for (int r = 0; r < cells.Length; r++)
			{
				cells[r] = new string[columns.Length + 1];
				cells[r][0] = r == 0 ? string.Empty : rows[r - 1];
				for (int c = 1; c <= columns.Length; c++)
				{
					cells[r][c] = r == 0 ? columns[c - 1] : string.Empty;
				}
			}
			return cells;
		}

		/// <summary>
		/// The parts of a text between commas outside brackets, braces and parentheses, trimmed.
		/// </summary>
		private static string[] SplitTopLevel(string strText)
		{
			ArrayList parts = new ArrayList();
			StringBuilder sb = new StringBuilder();
			int nDepth = 0;
			foreach (char c in strText)
			{
				nDepth += "[{(".IndexOf(c) >= 0 ? 1 : "]})".IndexOf(c) >= 0 ? -1 : 0;
				if (c == ',' && nDepth == 0)
				{
					parts.Add(sb.ToString().Trim());
					sb.Length = 0;
				}
				else
				{
					sb.Append(c);
				}
			}
			parts.Add(sb.ToString().Trim());
			return (string[])parts.ToArray(typeof(string));
		}
	}
}
