using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// Helpers for names and values in the code the program writes.
	/// </summary>
	public static class UtilityFunctions
	{
		/// <summary>
		/// The kind of format a date value is shown with.
		/// </summary>
		public enum EGDATEFORMATCAT
		{
			NONE,
			DATEFORMAT,
			DTF_DATETIME
		}

		/// <summary>
		/// Whether a value is a date (days) or a datetime (seconds).
		/// </summary>
		public enum EGDATETYPE
		{
			DTV_DATE,
			DTV_DATETIME
		}

		private static readonly DateTime s_Epoch = new DateTime(1960, 1, 1);
		private static readonly Regex s_rxName = new Regex("^[A-Za-z_][A-Za-z0-9_]{0,31}$");
		private static readonly Regex s_rxNameLiteral = new Regex("^'(?:[^']|'')*'n$", RegexOptions.IgnoreCase);

		public static string GARRETRAValidLiteral(string strName)
		{
			return GARRETRAValidLiteral(strName, false);
		}

		/// <summary>
		/// The name as code can use it: unchanged when it is a valid name (a letter or _, then
		/// letters, digits or _, 32 at most), otherwise a name literal such as 'my name'n. With
		/// bKeepLiterals a name that already is a name literal stays as it is.
		/// </summary>
		public static string GARRETRAValidLiteral(string strName, bool bKeepLiterals)
		{
			if (s_rxName.IsMatch(strName) || (bKeepLiterals && s_rxNameLiteral.IsMatch(strName)))
			{
				return strName;
			}
			return "'" + strName.Replace("'", "''") + "'n";
		}

		/// <summary>
		/// Whether the name is a valid name of at most nMaxLength characters: a letter or _, then
		/// letters, digits or _.
		/// </summary>
		public static bool IsValidGARRETRAName(string strName, int nMaxLength)
		{
			return strName.Length <= nMaxLength && s_rxName.IsMatch(strName);
		}

		/// <summary>
		/// The position of strFind in s at or after nStart, ignoring case and skipping text in
		/// single or double quotes; -1 when it is not there.
		/// </summary>
		public static int FindNoCaseOutsideQuotes(string s, string strFind, int nStart)
		{
			char cQuote = '\0';
			for (int i = 0; i < s.Length; i++)
			{
				if (cQuote != '\0')
				{
					cQuote = (s[i] == cQuote) ? '\0' : cQuote;
				}
				else if (s[i] == '\'' || s[i] == '"')
				{
					cQuote = s[i];
				}
				else if (i >= nStart && string.Compare(s, i, strFind, 0, strFind.Length, true, CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The text shown for a server date value (days since 1 January 1960) or datetime value
		/// (seconds since then). A date column shown with a datetime format holds seconds too.
		/// </summary>
		public static string GetOleDateFromGARRETRADate(double dValue, EGDATETYPE type, EGDATEFORMATCAT category)
		{
			if (type == EGDATETYPE.DTV_DATETIME || category == EGDATEFORMATCAT.DTF_DATETIME)
			{
				return s_Epoch.AddSeconds(dValue).ToString(CultureInfo.CurrentCulture);
			}
			return s_Epoch.AddDays(dValue).ToString("d", CultureInfo.CurrentCulture);
		}
	}
}
