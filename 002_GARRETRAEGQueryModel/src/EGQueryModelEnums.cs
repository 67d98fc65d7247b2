/*
 * Declares the shared enumerations and delegate types used by the query model's interfaces and
 * classes. These cover parameter flags, kinds, quoting and validation; filter operators and
 * operand kinds; join kinds and operators; sort directions; event kinds; filter sections; data
 * location kinds; output styles; and exception categories. The enums hold no logic of their own.
 * Renumbering a member changes what every stored or passed integer of that type means.
 */
using System;
using GARRETRA.EG.Utilities;
using GARRETRA.EG.DataAccess.DmBridgeToCom;

using DM = GARRETRA.EG.DataAccess.DmBridgeToCom;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// These are bit flags meant to be combined with bitwise OR. Each member other than NONE and
	/// MASK owns one distinct bit.
	/// </summary>
	[Flags]
	public enum CSQLPARM_FLAGS
	{
		CSQLPARM_FLAG_NONE			= 0x00000000,
		CSQLPARM_FLAG_REQUIRED		= 0x00000001,
		CSQLPARM_FLAG_CONSTANT		= 0x00000002,
		CSQLPARM_FLAG_NEWPAGE		= 0x00000004,
		CSQLPARM_FLAG_PASSWORD		= 0x00000008,
		CSQLPARM_FLAG_FROMENV		= 0x00000010,
		/// <summary>
		/// The mask covers exactly the five single-bit flags above: 0x01|0x02|0x04|0x08|0x10 =
		/// 0x1F. A new flag above 0x10 falls outside this mask unless it is widened.
		/// </summary>
		CSQLPARM_FLAG_MASK			= 0x0000001F,
	};
		
	// parameter types

	public enum CSQLPARM_PARAMTYPES
	{
		CSQLPARM_PARAMTYPE_STRING	= 0,
		CSQLPARM_PARAMTYPE_NUMBER	= 1,
		CSQLPARM_PARAMTYPE_DISPLAY	= 2,
		CSQLPARM_PARAMTYPE_PICKLIST	= 3,
		CSQLPARM_PARAMTYPE_OPENLIST = 4,
		CSQLPARM_PARAMTYPE_DATE		= 5,
		CSQLPARM_PARAMTYPE_TIME		= 6,
		CSQLPARM_PARAMTYPE_DATETIME	= 7,
		CSQLPARM_PARAMTYPE_COMMENT  = 8,
		CSQLPARM_PARAMTYPE_SASEXPR  = 9,
		CSQLPARM_PARAMTYPE_MULTILIST = 10, 
	};
		
	// quote styles

	public enum CSQLPARM_QUOTESTYLES
	{
		CSQLPARM_QUOTESTYLE_STRING		= 0,
		CSQLPARM_QUOTESTYLE_NUMBER		= 1,
		CSQLPARM_QUOTESTYLE_NONE			= 2,
		CSQLPARM_QUOTESTYLE_DATE			= 3,
		CSQLPARM_QUOTESTYLE_TIME			= 4,
		CSQLPARM_QUOTESTYLE_DATETIME	= 5,
		CSQLPARM_QUOTESTYLE_EXPRESSION	= 6,
	};
		
	// validation types

	public enum CSQLPARM_VALIDATIONTYPES
	{
		CSQLPARM_VALIDATIONTYPE_NONE		= 0,
		CSQLPARM_VALIDATIONTYPE_LIST		= 1,
		CSQLPARM_VALIDATIONTYPE_QUERY		= 2,
	};

	
	
	//Enums
	public enum OP_TYPE
	{
		OPTYPE_NOTSET   = 0,
		OPTYPE_EQUAL    = 1,
		OPTYPE_LT       = 2,
		OPTYPE_LTE      = 3,
		OPTYPE_GT       = 4,
		OPTYPE_GTE      = 5,
		OPTYPE_BETWEEN  = 6,
		OPTYPE_ISNULL   = 7,
		OPTYPE_SOUNDSLIKE = 8,
		OPTYPE_CONTAINS = 9,
		OPTYPE_LIKE     = 10,
		OPTYPE_ISMISSING = 11
	}

	public enum RHS_TYPE
	{
		RHS_UNKNOWN		= 0,
		RHS_CONSTANT	= 1,
		RHS_COLUMN		= 2,
		RHS_FUNCTION	= 3
	}

	public enum LHS_TYPE
	{
		LHS_UNKNOWN		= 0,
		LHS_STRING		= 1,
		LHS_COLUMN		= 2,
		LHS_FUNCTION	= 3
	}



	//--------joins-------
	public enum QM_JOINTYPE
	{
		/// <summary>
		/// These members have no explicit values, so they number from 0 in declaration order:
		/// JT_UNKNOWN is 0, JT_INNER is 1, and so on up to JT_UNION at 5. Inserting a member
		/// renumbers every member after it.
		/// </summary>
		JT_UNKNOWN,
		JT_INNER,
		JT_OUTERLEFT,
		JT_OUTERRIGHT,
		JT_FULL,
		JT_UNION
	}

	public enum QM_JOINOP
	{
		/// <summary>
		/// These are also implicitly numbered from 0, with JOINOP_UNKNOWN at 0 and JOINOP_CONTAINS
		/// at 8.
		/// </summary>
		JOINOP_UNKNOWN,
		JOINOP_EQUAL,	 
		JOINOP_NOTEQUAL, 
		JOINOP_GT,		 
		JOINOP_LT,		 
		JOINOP_GTE,		 
		JOINOP_LTE,
		JOINOP_SOUNDS,
		JOINOP_CONTAINS

	}



	public enum QM_SORTTYPE
	{
		SORTTYPE_NOTSET,
		SORTTYPE_ASCENDING,
		SORTTYPE_DESCENDING
	}

	//------------------------------------
	// Query Model event types
	public enum QUERYMODEL_EVENT_TYPE
	{
		TABLE_ADDED,
		TABLE_DELETED,
		TABLE_ALIAS_CHANGE,
		OUTPUT_LOCATION_REQUESTED,
		NEW_TABLE_LOCATION_REQUESTED,
		TABLE_LOCATION_CHANGED,
		HAVING_OPTION_ENABLED,
		HAS_PARAMETERS,
		COMPUTED_COLUMN_CHANGE,
		COMPUTED_COLUMN_ADDED,
		COMPUTED_COLUMN_DELETED,
	}

	public enum QM_FILTERTYPE
	{
		FT_NONE,
		FT_HAVING,
		FT_WHERE
	}

	/// <summary>
	/// Explicit values run from 0 to 7, with Unknown last at 7.
	/// </summary>
	public enum QM_FODType
	{
		LocalComputer	= 0,
		GARRETRAServerBinder	= 1,
		OLAPCube		= 2,
		Exchange		= 3,
		OLEDB			= 4,
		ODBC			= 5,				
		Project			= 6,
		Unknown			= 7
	}

	/// <summary>
	/// The event args are passed by ref, so a handler can replace the object that the caller then
	/// reads back.
	/// </summary>
	public delegate void QMPromptForNewLocation(object sender,  ref QueryModelEventArgs qea);


	public enum QUERY_OP_TYPE
	{
		QUERY_OP_DATASET,
		QUERY_OP_VIEW,
		QUERY_OP_REPORT,
		QUERY_OP_GLOBAL
	}

	public delegate void QMResultTableReady(bool Success, string Log);

	public enum QueryModelExceptionType
	{
		/// <summary>
		/// These are implicitly numbered from 0. TableList throws Invalid_Argument when it cannot
		/// form a valid table alias.
		/// </summary>
		Not_Set,
		Too_Many_Tables,
		Serialization_Error,
		Server_Not_Set,
		Server_Not_Valid,
		Invalid_Argument,
		Parameter_Error,
		External_Error,
		InputData_Error,
		DataModel_Error,
		DeAssignLibref_Failed
	}
}
