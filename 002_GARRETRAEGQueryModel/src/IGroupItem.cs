/*
 * Describes one grouping entry: a settable position, its SQL expression and its source table.
 */
using System;

namespace GARRETRA.EG.QueryModel
{
	public interface IGroupItem
	{
		int Index
		{
			get; set;
		}

		ISQLExpression Expression
		{
			get;
		}

		ITable Table
		{
			get;
		}

	}
}
