/*
 * Describes a query table as seen over COM: column metadata by name or index, row count, alias,
 * name, library, libref, member, server and data ID. InputData is hidden from COM by
 * ComVisible(false). Distinct values come either as a paged array from GetDistinctValues, starting
 * at nStartAt for nNumValsToGet items, or later through an IDistinctValueCallback passed to
 * GetDistinctValuesAsync.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
	[Guid("C8D6BAB8-B737-4e78-97AE-42F6A6234807"), 
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITable
	{
        IQMColumnInfo GetColumnInfo(string strName);

        int GetColumnCount();

        IQMColumnInfo GetColumnInfo(int ColNum);

		int GetNumRows();	

		string Alias
		{
			get;
			set;
		}

		string ActiveDataSource
		{
			get;
		}

		string TableName
		{
			get;
			set;
		}

		//Internal interface
		[ComVisible(false)]
		GARRETRA.EG.Utilities.ICanBeInputData InputData
		{
			get;
			set;
		}

		string ID
		{
			get;
		}

		string Library
		{
			get;
		}

		string LibRef
		{
			get;
		}

		string Member
		{
			get;
			set;
		}

		string Server
		{
			get;
		}

		
		bool ChangeTableLocation( QM_FODType type );



		string DataID
		{
			get;
			set;
		}

		IQMColumnValue[] GetDistinctValues(string ColumnName, int nStartAt, int nNumValsToGet);

		bool GetDistinctValuesAsync(string ColumnName, IDistinctValueCallback cb);

		int GetDistinctValueCount(string ColumnName);

	}
}
