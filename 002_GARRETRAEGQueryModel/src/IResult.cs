/*
 * Describes one output column: a settable alias and format, its expression and table, and whether
 * it is computed. Also declares the code-changed event delegate.
 */
using System;

namespace GARRETRA.EG.QueryModel
{
	public interface IResult
	{
		string Alias
		{
			get; set;
		}

		ISQLExpression Expression
		{
			get;
		}

		string Format
		{
			get; set;
		}

		ITable table
		{
			get;
		}

		bool IsComputed
		{
			get;
		}
	}

	public delegate void QMCodeChangedHandler(object sender, EventArgs ea);

}
