/*
 * Models one expression as a left side (a literal condition, a function or table.column), an
 * operator and up to two right-side values, plus column groups and an input format, and renders it
 * as a SQL text fragment. It can be restored from XML by element name, with missing elements
 * falling back to unknown, unset or empty, and written back with WriteSerializationString.
 * GenerateSQL wraps GenerateProcSQL so that any failure surfaces as an External_Error
 * QueryModelException. ResultItem and ResultItemList read the LHS string and type to derive column
 * names and aliases.
 */
using System;
using System.Text;
using System.Xml;

namespace GARRETRA.EG.QueryModel
{
	internal class SQLExpression:ISQLExpression
	{
		LHS_TYPE m_lhsType = LHS_TYPE.LHS_UNKNOWN;
		/// <summary>
		/// The LHS column group decides whether RHS constants are quoted before being passed to
		/// input().
		/// </summary>
		GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP m_lhsColType = 0;
		RHS_TYPE m_rhsType = RHS_TYPE.RHS_UNKNOWN;
		GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP m_rhsColType = 0;
		/// <summary>
		/// When this is non-empty, RHS constants are emitted as input(value, format) instead of
		/// verbatim.
		/// </summary>
		string m_strColumnInFormat = String.Empty;
		string  m_strLHSString = String.Empty;
		OP_TYPE m_opType = OP_TYPE.OPTYPE_NOTSET;
		string  m_strRHSStringOne = String.Empty;
		string m_strRHSStringTwo = String.Empty;

		const string LHS_TYPE_TAG = "LHS_TYPE";
		const string LHS_DMCOLGROUP_TAG = "LHS_DMCOLGROUP";
		const string RHS_TYPE_TAG = "RHS_TYPE";
		const string RHS_DMCOLGROUP_TAG = "RHS_DMCOLGROUP";
		const string INFORMAT_TAG = "InFormat";
		const string LHSSTRING_TAG = "LHS_String";
		const string OP_TYPE_TAG = "OutputType";
		const string RHSSTRINGONE_TAG = "RHS_StringOne";
		const string RHSSTRINGTWO_TAG = "RHS_StringTwo";

		public SQLExpression()
		{
		}

		/// <summary>
		/// Enum.Parse throws on text that is neither a defined name nor a number, so one malformed
		/// type element aborts the whole load.
		/// </summary>
		public SQLExpression(XmlNode xNode)
		{
			XmlElement xElem = xNode[LHS_TYPE_TAG];
			if(xElem != null)
			{
				m_lhsType = (LHS_TYPE) Enum.Parse(typeof(LHS_TYPE), xElem.InnerText);
			}
			else
			{
				m_lhsType = LHS_TYPE.LHS_UNKNOWN;
			}
			xElem = xNode[LHS_DMCOLGROUP_TAG];
			if(xElem != null)
			{
				m_lhsColType = (GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP) Enum.Parse(typeof(GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP), xElem.InnerText);
			}
			else
			{
				m_lhsColType = 0;
			}
			xElem = xNode[RHS_TYPE_TAG];
			if(xElem != null)
			{
				m_rhsType = (RHS_TYPE) Enum.Parse(typeof(RHS_TYPE), xElem.InnerText);
			}
			else
			{
				m_rhsType = RHS_TYPE.RHS_UNKNOWN;
			}
			xElem = xNode[RHS_DMCOLGROUP_TAG];
			if(xElem != null)
			{
				m_rhsColType = (GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP) Enum.Parse(typeof(GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP), xElem.InnerText);
			}
			else
			{
				m_rhsColType = 0;
			}
			xElem = xNode[OP_TYPE_TAG];
			if(xElem != null)
			{
				m_opType = (OP_TYPE) Enum.Parse(typeof(OP_TYPE), xElem.InnerText);
			}
			else
			{
				m_opType = OP_TYPE.OPTYPE_NOTSET;
			}
			xElem = xNode[INFORMAT_TAG];
			if(xElem != null)
			{
				m_strColumnInFormat = xElem.InnerText;
			}
			else
			{
				m_strColumnInFormat = String.Empty;
			}
			xElem = xNode[LHSSTRING_TAG];
			if(xElem != null)
			{
				m_strLHSString = xElem.InnerText;
			}
			else
			{
				m_strLHSString = String.Empty;
			}
			xElem = xNode[RHSSTRINGONE_TAG];
			if(xElem != null)
			{
				m_strRHSStringOne = xElem.InnerText;
			}
			else
			{
				m_strRHSStringOne = String.Empty;
			}
			xElem = xNode[RHSSTRINGTWO_TAG];
			if(xElem != null)
			{
				m_strRHSStringTwo = xElem.InnerText;
			}
			else
			{
				m_strRHSStringTwo = String.Empty;
			}
		}

		/// <summary>
		/// Returns the operator padded with spaces. An unset or unlisted operator yields an empty
		/// string, so the LHS and RHS are joined with nothing between them.
		/// </summary>
		string GetOpTypeString()
		{
			string opString = String.Empty;
			switch(m_opType)
			{
				case OP_TYPE.OPTYPE_EQUAL:
					opString = " = ";
					break;
				case OP_TYPE.OPTYPE_LT:
					opString = " < ";
					break;
				case OP_TYPE.OPTYPE_LTE:
					opString = " <= ";
					break;
				case OP_TYPE.OPTYPE_GT:
					opString = " > ";
					break;
				case OP_TYPE.OPTYPE_GTE:
					opString = " >= ";
					break;
				case OP_TYPE.OPTYPE_BETWEEN:
					opString = " BETWEEN ";
					break;
				case OP_TYPE.OPTYPE_ISNULL:
					opString = " IS NULL ";
					break;
				case OP_TYPE.OPTYPE_ISMISSING:
					opString = " IS MISSING ";
					break;
				case OP_TYPE.OPTYPE_CONTAINS:
					opString = " CONTAINS ";
					break;
				case OP_TYPE.OPTYPE_SOUNDSLIKE:
					opString = " =* ";
					break;
				case OP_TYPE.OPTYPE_LIKE:
					opString = " LIKE ";
					break;
			}
			return opString;
		}

		/// <summary>
		/// Wraps the value in double quotes and doubles any inner quotes, so a"b becomes "a""b". A
		/// null value becomes "".
		/// </summary>
		private static string QuoteConstant(string value)
		{
			return "\"" + (value ?? String.Empty).Replace("\"", "\"\"") + "\"";
		}

		public string RightHandSideStringOne
		{
			get
			{
				return m_strRHSStringOne;
			}
			set
			{
				m_strRHSStringOne = value;
			}
		}

		/// <summary>
		/// Write-only. The second value is read back only through XML serialization and SQL
		/// generation.
		/// </summary>
		public string RightHandSideStringTwo
		{
			set
			{
				m_strRHSStringTwo = value;
			}
		}

		public RHS_TYPE SQLXRHSType
		{
			get
			{
				return m_rhsType;
			}
		}

		public OP_TYPE OperationType
		{
			get
			{
				return m_opType;
			}
			set
			{
				m_opType = value;
			}
		}

		/// <summary>
		/// An LHS_STRING expression is treated as a complete condition and emitted alone, with the
		/// operator and RHS ignored. A function is emitted raw. A column is split at its first
		/// period, and each part goes through GARRETRAValidLiteral.
		/// </summary>
		public string GenerateProcSQL()
		{
			StringBuilder resultSQL = new StringBuilder();
			bool isBoolean = false;
			switch(m_lhsType)
			{
				case LHS_TYPE.LHS_STRING:
					resultSQL.Append(m_strLHSString);
					isBoolean = true;
					break;
				case LHS_TYPE.LHS_FUNCTION:
					resultSQL.Append(m_strLHSString);
					break;
				case LHS_TYPE.LHS_COLUMN:
					int periodIndex = m_strLHSString.IndexOf(".");
					if(periodIndex >= 0)
					{
						string tableAlias = m_strLHSString.Substring(0, periodIndex);
						string colName = m_strLHSString.Substring(periodIndex+1);
						resultSQL.AppendFormat("{0}.{1}", Utilities.UtilityFunctions.GARRETRAValidLiteral(tableAlias, false), Utilities.UtilityFunctions.GARRETRAValidLiteral(colName, false));
					}
					break;
				case LHS_TYPE.LHS_UNKNOWN:
					throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "LHS_TYPE not set", null);
			}
			if(!isBoolean)
			{
				resultSQL.Append(this.GetOpTypeString());
				switch(m_rhsType)
				{
					// A column RHS must contain a period or this throws. Under BETWEEN the second
					// column is checked the same way and joined with AND.
					case RHS_TYPE.RHS_COLUMN:
						int periodIndex = m_strRHSStringOne.IndexOf('.');
						if(periodIndex >= 0)
						{
							string tableAlias = m_strRHSStringOne.Substring(0, periodIndex);
							string colName = m_strRHSStringOne.Substring(periodIndex+1);
							resultSQL.AppendFormat("{0}.{1}", Utilities.UtilityFunctions.GARRETRAValidLiteral(tableAlias, false), Utilities.UtilityFunctions.GARRETRAValidLiteral(colName, false));
							if(m_opType == OP_TYPE.OPTYPE_BETWEEN)
							{
								periodIndex = m_strRHSStringTwo.IndexOf('.');
								if(periodIndex >= 0)
								{
									tableAlias = m_strRHSStringTwo.Substring(0, periodIndex);
									colName = m_strRHSStringTwo.Substring(periodIndex+1);
									resultSQL.AppendFormat(" AND {0}.{1}", Utilities.UtilityFunctions.GARRETRAValidLiteral(tableAlias, false), Utilities.UtilityFunctions.GARRETRAValidLiteral(colName, false));
								}
								else
								{
									throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Invalid second argument for Between operator", null);
								}
							}
						}
						else
						{
							throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Invalid Right Hand Side string", null);
						}
						break;
					case RHS_TYPE.RHS_CONSTANT:
						// IS NULL and IS MISSING take no right operand, so nothing follows the
						// operator, for example "t.x IS NULL ".
						if(m_opType != OP_TYPE.OPTYPE_ISMISSING && m_opType != OP_TYPE.OPTYPE_ISNULL)
						{
							if(m_strColumnInFormat.Length > 0)
							{
								string sConstant = m_strRHSStringOne;
								// A constant for a non-alphanumeric column is quoted so that
								// input() reads it from a string. An alphanumeric constant is used
								// as given. With a $ format, the width is then recomputed to
								// exclude the constant's two end characters: a 5-character
								// constant gives "$3.". This change persists in the field and is
								// serialized later.
								if(m_lhsColType != GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP.JAZZ_DMCOLGROUP_ALNUM)
								{
									sConstant = QuoteConstant(sConstant);
								}
								else if (m_strColumnInFormat[0]=='$' && sConstant.Length >= 2)
								{
									m_strColumnInFormat = String.Format("${0}.", sConstant.Length-2);
								}
								resultSQL.AppendFormat("input({0}, {1})", sConstant, m_strColumnInFormat);
							}
							else
							{
								resultSQL.Append(m_strRHSStringOne);
							}
							// The second BETWEEN value reuses the format, including a width
							// recomputed from the first constant, but is quoted by the same rule.
							if(m_opType == OP_TYPE.OPTYPE_BETWEEN)
							{
								if(m_strColumnInFormat.Length > 0)
								{
									string sConstant = m_strRHSStringTwo;
									if(m_lhsColType != GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP.JAZZ_DMCOLGROUP_ALNUM)
									{
										sConstant = QuoteConstant(sConstant);
									}
									resultSQL.AppendFormat(" AND input({0}, {1})", sConstant, m_strColumnInFormat);
								}
								else
								{
									resultSQL.AppendFormat(" AND {0}", m_strRHSStringTwo);
								}
							}
						}
						break;
					// A function RHS is emitted raw. Any second value is not added, even under
					// BETWEEN.
					case RHS_TYPE.RHS_FUNCTION:
						resultSQL.Append(m_strRHSStringOne);
						break;
					case RHS_TYPE.RHS_UNKNOWN:
						throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "RHS_TYPE not set", null);
				}
			}
			return resultSQL.ToString();
		}

		/// <summary>
		/// Enums are written by name so the XML constructor's Enum.Parse can read them back.
		/// </summary>
		internal void WriteSerializationString(XmlTextWriter xWriter)
		{
			xWriter.WriteElementString(LHS_TYPE_TAG, m_lhsType.ToString());
			xWriter.WriteElementString(LHS_DMCOLGROUP_TAG, m_lhsColType.ToString());
			xWriter.WriteElementString(RHS_TYPE_TAG, m_rhsType.ToString());
			xWriter.WriteElementString(RHS_DMCOLGROUP_TAG, m_rhsColType.ToString());
			xWriter.WriteElementString(INFORMAT_TAG, m_strColumnInFormat);
			xWriter.WriteElementString(LHSSTRING_TAG , m_strLHSString);
			xWriter.WriteElementString(OP_TYPE_TAG , m_opType.ToString());
			xWriter.WriteElementString(RHSSTRINGONE_TAG, m_strRHSStringOne);
			xWriter.WriteElementString(RHSSTRINGTWO_TAG, m_strRHSStringTwo);
		}

		public string GenerateSQL()
		{
			string returnSQL = string.Empty;
			try
			{
				returnSQL = GenerateProcSQL();
			}
			catch(Exception exc)
			{
				throw new QueryModelException(QueryModelExceptionType.External_Error, "Error Generating ProcSQL code", exc);
			}
			return returnSQL;
		}

		/// <summary>
		/// ColType is cast to the column-group enum without validation.
		/// </summary>
		public void SetSQLXLHSType(LHS_TYPE LHSType, int ColType)
		{
			m_lhsType = LHSType;
			m_lhsColType = (GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP) ColType;
		}

		public void SetSQLXRHSType(RHS_TYPE RHSType, int ColType)
		{
			m_rhsType = RHSType;
			m_rhsColType = (GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP) ColType;
		}

		public string SQLXColumnInformat
		{
			set
			{
				m_strColumnInFormat = value;
			}
		}

		/// <summary>
		/// Exposed as an int, which ResultItemList.CanChangeTable compares with a column's
		/// ColGroup.
		/// </summary>
		public int SQLXLHSColumnType
		{
			get
			{
				return (int)m_lhsColType;
			}
		}

		public string SQLXLHSString
		{
			get
			{
				return m_strLHSString;
			}
			set
			{
				m_strLHSString = value;
			}
		}

		public LHS_TYPE SQLXLHSType
		{
			get
			{
				return m_lhsType;
			}
		}
	}
}
