/*
 * Holds one column value in three settable text forms: raw, formatted and display.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
	[Guid("BDB436E9-CD3F-4308-82DA-B8299494DE1B")]
	public interface IQMColumnValue
	{
		string RawValue
		{
			get;
			set;
		}

		string FormattedValue
		{
			get; 
			set;
		}

		string DisplayValue
		{
			get;
			set;
		}


	}
}
