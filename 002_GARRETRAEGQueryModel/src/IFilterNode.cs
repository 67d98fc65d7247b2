/*
 * Describes a filter node that links into a tree through settable And and Or child links, with
 * read-only back-references to its And and Or parents. Each node carries an SQL expression, column
 * metadata and an integer ID.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
	[Guid("49A5FA23-933D-42a0-81E5-98F389FAB503")]
	public interface IFilterNode
	{
		IFilterNode CloneNode();

		string[] GetOperatorsList();

		IFilterNode OrParent
		{
			get;
		}

		IFilterNode AndParent
		{
			get;
		}

		string Label 
		{ 
			get; set;
		}

		ITable Table
		{
			get;
		}

		string Context
		{
			get;
		}

		string ItemString
		{
			get;
		}

		int SQLDataType
		{
			get;
		}

		int length
		{
			get;
		}

		string Format
		{
			get;
		}

		ISQLExpression NodeData
		{
			set; 
			get;
		}

		IFilterNode AndNode
		{
			get; set;
		}

		IFilterNode OrNode
		{
			get; set; 
		}

		int ID
		{
			get;
		}
	}
}
