// Stand-in for the data-access bridge to the statistics server (DataAccess.DmBridgeToCom): a column
// of a member file, described in the file's first line (see README.md "File formats").
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GARRETRA.EG.DataAccess.DmBridgeToCom
{
	/// <summary>
	/// A column: its metadata, and how its values are read from text and shown. Dates are held as
	/// days and datetimes as seconds since 1 January 1960, as the server holds them.
	/// </summary>
	internal class Column : ISASColumn
	{
		private static readonly DateTime s_Epoch = new DateTime(1960, 1, 1);
		private static readonly Regex s_rxFormat = new Regex(@"^(?<name>\$?[A-Za-z_]*?)(?<width>\d*)\.(?<dec>\d*)$");
		private static readonly string[] s_Types = { "", "CHARACTER", "NUMERIC", "DATE", "DATETIME" };
		private string m_strName;
		private JAZZ_DMCOLGROUP m_Group;
		private int m_nLength;
		private string m_strFormat;
		private string m_strLabel;

		/// <summary>
		/// A column from "name|type|length|format|label", where type is Character, Numeric, Date or
		/// DateTime and the last three may be left out.
		/// </summary>
		internal Column(string strSpec)
		{
			string[] parts = (strSpec + "||||").Split('|');
			m_strName = parts[0].Trim();
			m_Group = (JAZZ_DMCOLGROUP)Array.IndexOf(s_Types, parts[1].Trim().ToUpperInvariant());
			if (m_Group <= 0)
			{
				throw new FormatException("Unknown column type " + parts[1] + " of column " + m_strName);
			}
			m_nLength = parts[2].Trim().Length > 0 ? int.Parse(parts[2], CultureInfo.InvariantCulture) : 8;
			m_strFormat = parts[3].Trim();
			m_strLabel = parts[4].Trim().Length > 0 ? parts[4].Trim() : m_strName;
		}

		/// <summary>
		/// A column with the metadata of another.
		/// </summary>
		internal Column(ISASColumn column)
		{
			m_strName = column.Name;
			m_Group = column.DMColumnGroup;
			m_nLength = column.MaxLength;
			m_strFormat = column.FormatName;
			m_strLabel = column.Label;
		}

		/// <summary>
		/// The description of the column in the first line of a member file.
		/// </summary>
		internal string Spec
		{
			get { return string.Join("|", new string[] { m_strName, s_Types[(int)m_Group], m_nLength.ToString(CultureInfo.InvariantCulture), m_strFormat, m_strLabel }); }
		}

		public string Name
		{
			get { return m_strName; }
		}

		public string Label
		{
			get { return m_strLabel; }
		}

		public string FormatName
		{
			get { return m_strFormat; }
		}

		public int MaxLength
		{
			get { return m_nLength; }
		}

		public JAZZ_DMCOLGROUP DMColumnGroup
		{
			get { return m_Group; }
		}

		public JAZZ_DMTYPEENUM DMType
		{
			get { return m_Group == JAZZ_DMCOLGROUP.DMCOLGROUP_CHARACTER ? JAZZ_DMTYPEENUM.JAZZ_DMTYPE_CHARACTER : JAZZ_DMTYPEENUM.JAZZ_DMTYPE_DOUBLE; }
		}

		/// <summary>
		/// Splits a format such as DOLLAR10.2 into DOLLAR, 10 and 2.
		/// </summary>
		public void GetFormatNameWidthDecimal(ref string strName, ref int nWidth, ref int nDecimals)
		{
			Match m = s_rxFormat.Match(m_strFormat);
			strName = m.Success ? m.Groups["name"].Value : m_strFormat;
			nWidth = m.Success && m.Groups["width"].Length > 0 ? int.Parse(m.Groups["width"].Value) : 0;
			nDecimals = m.Success && m.Groups["dec"].Length > 0 ? int.Parse(m.Groups["dec"].Value) : 0;
		}

		/// <summary>
		/// The value of a cell: a string, or a number for the other types (dates as yyyy-MM-dd,
		/// datetimes as yyyy-MM-ddTHH:mm:ss); an empty cell is missing (null).
		/// </summary>
		internal object Parse(string strText)
		{
			if (strText.Length == 0)
			{
				return null;
			}
			switch (m_Group)
			{
				case JAZZ_DMCOLGROUP.DMCOLGROUP_CHARACTER:
					return strText;
				case JAZZ_DMCOLGROUP.DMCOLGROUP_NUMERICDATE:
					return (DateTime.ParseExact(strText, "yyyy-MM-dd", CultureInfo.InvariantCulture) - s_Epoch).TotalDays;
				case JAZZ_DMCOLGROUP.DMCOLGROUP_DATETIME:
					return (DateTime.ParseExact(strText, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) - s_Epoch).TotalSeconds;
				default:
					return double.Parse(strText, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// The text of a value in a member file, which Parse reads back.
		/// </summary>
		internal string ToText(object value)
		{
			if (null == value)
			{
				return string.Empty;
			}
			switch (m_Group)
			{
				case JAZZ_DMCOLGROUP.DMCOLGROUP_CHARACTER:
					return (string)value;
				case JAZZ_DMCOLGROUP.DMCOLGROUP_NUMERICDATE:
					return s_Epoch.AddDays((double)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				case JAZZ_DMCOLGROUP.DMCOLGROUP_DATETIME:
					return s_Epoch.AddSeconds((double)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
				default:
					return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// The shown text of a value: numbers with the decimals of a w.d format (others in general
		/// form), dates and datetimes as ISO text, a missing number as ".".
		/// </summary>
		internal string Format(object value)
		{
			if (null == value)
			{
				return m_Group == JAZZ_DMCOLGROUP.DMCOLGROUP_CHARACTER ? string.Empty : ".";
			}
			switch (m_Group)
			{
				case JAZZ_DMCOLGROUP.DMCOLGROUP_CHARACTER:
					return (string)value;
				case JAZZ_DMCOLGROUP.DMCOLGROUP_NUMERICDATE:
					return s_Epoch.AddDays((double)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				case JAZZ_DMCOLGROUP.DMCOLGROUP_DATETIME:
					return s_Epoch.AddSeconds((double)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				default:
					string strName = string.Empty;
					int nWidth = 0;
					int nDecimals = 0;
					GetFormatNameWidthDecimal(ref strName, ref nWidth, ref nDecimals);
					bool bFixed = nDecimals > 0 || (strName.Length == 0 && nWidth > 0);
					return ((double)value).ToString(bFixed ? "F" + nDecimals : "G", CultureInfo.InvariantCulture);
			}
		}
	}
}
