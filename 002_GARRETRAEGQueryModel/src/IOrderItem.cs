/*
 * Describes one sort entry: its position, SQL expression, sort direction, table and column name,
 * all settable except the expression.
 */
using System;

namespace GARRETRA.EG.QueryModel
{
	public interface IOrderItem
	{
		int Index
		{
			get;
			set;
		}

		ISQLExpression Expression
		{
			get;
		}

		QM_SORTTYPE SortType
		{
			get;
			set;
		}

		ITable SortTable
		{
			get;
			set;
		}

		string OrderItemColumn
		{
			get; set;
		}
		
	}
}
