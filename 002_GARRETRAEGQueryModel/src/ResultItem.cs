/*
 * A result item is one output column of a query: an SQL expression, an optional source table, a
 * display format and an alias. It is built directly or restored from the XML that
 * WriteSerializationString produces, and any missing element falls back to a default. Alias edits
 * go through the OnAliasChanged event, whose handler may rewrite or veto the new value.
 * InternalSetAlias skips that event. A computed item carries no table, and while IsComputed is
 * true the table getter hides any stored table.
 */
using System;
using System.Xml;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.QueryModel
{
	internal class ResultItem:IResult
	{
		/// <summary>
		/// The args are passed by ref, so the Alias setter reads back whatever CancelChange and
		/// strNewAlias the handler leaves in them.
		/// </summary>
		public delegate void AliasChangeRequestHandler(Object sender, ref AliasChangeEventArgs ea);
		public event AliasChangeRequestHandler OnAliasChanged;

		string m_strAlias = String.Empty;
		SQLExpression m_Exp = null;
		Table m_Table = null;
		string m_strFormat = String.Empty;
		bool m_bIsComputed = false;

		const string ALIAS_TAG = "Alias";
		const string TABLEID_TAG = "TableID";
		const string FORMAT_TAG = "Format";
		const string EXPRESSION_TAG = "Expression";
		const string COMPUTED_TAG = "IsComputed";

		/// <summary>
		/// A null table marks the item as computed. A null format is normalized to empty, and the
		/// alias starts empty.
		/// </summary>
		public ResultItem(ITable table, ISQLExpression exp, string strFormat)
		{
			if(table!=null)
			{
				m_Table = table as Table;
			}
			else
			{
				m_Table = null;
				m_bIsComputed=true;
			}
			m_Exp = exp as SQLExpression;
			if(strFormat!=null)
			{
				m_strFormat = strFormat;
			}
			else
			{
				m_strFormat = String.Empty;
			}
			m_strAlias = String.Empty;
		}

		/// <summary>
		/// Always computed with no table. Unlike the other constructor, the alias is stored exactly
		/// as passed, even if it is null.
		/// </summary>
		public ResultItem(ISQLExpression exp, string strFormat, string strAlias)
		{
			m_bIsComputed = true;
			m_Exp = exp as SQLExpression;
			if(strFormat != null)
			{
				m_strFormat = strFormat;
			}
			m_strAlias = strAlias;
		}

		/// <summary>
		/// Elements are looked up by name, so their order does not matter. Convert.ToBoolean throws
		/// on IsComputed text other than True or False (case-insensitive).
		/// </summary>
		public ResultItem(XmlNode xNode, EGQueryModel qm)
		{
			XmlElement xElem = xNode[ALIAS_TAG];
			if(xElem != null)
			{
				m_strAlias = xElem.InnerText;
			}
			else
			{
				m_strAlias = String.Empty;
			}
			xElem = xNode[COMPUTED_TAG];
			if(xElem != null)
			{
				m_bIsComputed = Convert.ToBoolean(xElem.InnerText);
			}
			else
			{
				m_bIsComputed = false;
			}
			// TableID is resolved through the query model only for non-computed items. A computed
			// item ignores any TableID present.
			if(m_bIsComputed == false)
			{
				xElem = xNode[TABLEID_TAG];
				if(xElem != null)
				{
					m_Table = qm.GetTable(xElem.InnerText) as Table;
				}
				else
				{
					m_Table = null;
				}
			}
			else
			{
				m_Table = null;
			}
			xElem = xNode[FORMAT_TAG];
			if(xElem != null)
			{
				m_strFormat = xElem.InnerText;
			}
			else
			{
				m_strFormat = String.Empty;
			}
			// A missing Expression element yields an empty SQLExpression rather than null, so
			// members that dereference m_Exp still work.
			XmlNode xExpNode = xNode[EXPRESSION_TAG];
			if(xExpNode != null)
			{
				m_Exp = new SQLExpression(xExpNode);
			}
			else
			{
				m_Exp = new SQLExpression();
			}
		}

		public string Alias
		{
			get
			{
				return m_strAlias;
			}
			// With a handler attached, the handler decides the outcome. A cancel throws and leaves
			// the old alias in place; otherwise the stored alias is ea.strNewAlias, which may
			// differ from value (for example "Sales" becoming "Sales1"). With no handler, value is
			// stored unchecked.
			set
			{
				if(OnAliasChanged != null)
				{
					AliasChangeEventArgs ea = new AliasChangeEventArgs(value);
					OnAliasChanged(this, ref ea);
					if(ea.CancelChange)
					{
						throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Invalid Alias", null);
					}
					else
					{
						m_strAlias = ea.strNewAlias;
					}
				}
				else
				{
					m_strAlias = value;
				}
			}
		}

		public ISQLExpression Expression
		{
			get
			{
				return m_Exp;
			}
		}

		public string Format
		{
			get
			{
				return m_strFormat;
			}
			set
			{
				m_strFormat = value;
			}
		}

		public ITable table
		{
			get
			{
				// Returns null for a computed item even when a table was assigned through the
				// setter.
				ITable t = null;
				if(m_bIsComputed == false)
				{
					t = m_Table;
				}
				return t;
			}
			set
			{
				m_Table = value as Table;
			}
		}

		/// <summary>
		/// Writes the child elements that the XML constructor reads back. TableID is written only
		/// for a non-computed item that has a table, and m_Exp must not be null here.
		/// </summary>
		internal void WriteSerializationString(XmlTextWriter xWriter)
		{
			xWriter.WriteElementString(ALIAS_TAG, m_strAlias);
			xWriter.WriteElementString(COMPUTED_TAG, m_bIsComputed.ToString());
			if(m_bIsComputed==false && m_Table != null)
			{
				xWriter.WriteElementString(TABLEID_TAG, m_Table.ID);
			}
			xWriter.WriteElementString(FORMAT_TAG, m_strFormat);
			xWriter.WriteStartElement(EXPRESSION_TAG);
			m_Exp.WriteSerializationString(xWriter);
			xWriter.WriteEndElement();
		}

		/// <summary>
		/// Sets the alias without raising OnAliasChanged. The list uses this after it has already
		/// made the alias unique.
		/// </summary>
		internal void InternalSetAlias(string strAlias)
		{
			m_strAlias = strAlias;
		}

		/// <summary>
		/// For string and function expressions the alias is the name. Otherwise the name is the
		/// expression text after its first period, so "t1.Sales" gives "Sales", and text with no
		/// period is returned whole.
		/// </summary>
		public string GetNameInQuery()
		{
			string strColName = m_Exp.SQLXLHSString;
			if(m_Exp.SQLXLHSType == LHS_TYPE.LHS_STRING|| m_Exp.SQLXLHSType == LHS_TYPE.LHS_FUNCTION)
			{
				strColName = m_strAlias;
			}
			else
			{
				int iPeriodPos = strColName.IndexOf(".");
				if(iPeriodPos >= 0)
				{
					strColName = strColName.Substring(iPeriodPos + 1);
				}
			}
			return strColName;
		}

		public bool IsComputed
		{
			set
			{
				m_bIsComputed = value;
			}
			get
			{
				return m_bIsComputed;
			}
		}

		/// <summary>
		/// Prefers the alias. With an empty alias, a column expression gives the part after the
		/// first period found outside quotes, passed through GARRETRAValidLiteral. If the period is
		/// not found or sits at index 0, the full text is kept. A non-column item with an empty
		/// alias yields an empty string.
		/// </summary>
		internal String OutputColName
		{
			get
			{
				string s = m_strAlias;
				if(s.Length == 0 && m_Exp.SQLXLHSType == LHS_TYPE.LHS_COLUMN)
				{
					s = m_Exp.SQLXLHSString;
					int firstPeriod = UtilityFunctions.FindNoCaseOutsideQuotes(s, ".", 0);
					if(firstPeriod > 0)
					{
						s = s.Substring(firstPeriod+1);
						s = UtilityFunctions.GARRETRAValidLiteral(s, true);
					}
				}
				return s;
			}
		}
	}
}
