/*
 * Holds three string forms of one column value (display, formatted and raw). Each starts empty and
 * is read or set on its own, and none is converted into another.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// The fixed GUID gives the class a stable identity for COM interop.
	/// </summary>
	[GuidAttribute("81226801-4F2F-457c-ACF0-C3E0437D0D51")]
	public class QMColumnValue:IQMColumnValue
	{
		public QMColumnValue()
		{
		}

		string m_strDisplayString = String.Empty;
		public string DisplayValue
		{
			get
			{
				return m_strDisplayString;
			}
			set
			{
				m_strDisplayString = value;
			}
		}

		string m_strFormattedString = String.Empty;
		public string FormattedValue
		{
			get
			{
				return m_strFormattedString;
			}
			set
			{
				m_strFormattedString = value;
			}
		}

		string m_strRawString = String.Empty;
		public string RawValue
		{
			get
			{
				return m_strRawString;
			}
			set
			{
				m_strRawString = value;
			}
		}
	}
}
