/*
 * Describes an SQL expression whose left-hand and right-hand sides each have a kind paired with a
 * column type code. The expression renders itself through GenerateSQL, and its column informat is
 * write-only.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
	[Guid("303232E0-D91B-45a8-945B-70BE50DF37BF")]
	public interface ISQLExpression
	{
		string GenerateSQL();
		void SetSQLXLHSType(LHS_TYPE LHSType, int ColType);
		void SetSQLXRHSType( RHS_TYPE RHSType, int ColType);

		LHS_TYPE SQLXLHSType
		{
			get;
		}

		int SQLXLHSColumnType
		{
			get;
		}

		string SQLXLHSString
		{
			set;
			get;
		}

		string SQLXColumnInformat
		{
			set;
		}
	}
}
