/*
 * Owns the ordered list of result items and keeps their aliases unique within it, trimmed to a
 * length limit that defaults to 32. Each item it adds or restores from XML is subscribed to
 * OnAliasChanged, so later alias edits pass through CheckForUniqueAlias, and removal unsubscribes
 * it. Beyond that it supports lookup, reordering, deletion by table, rewriting column prefixes
 * after a table alias change, checking whether a table swap keeps column types, and XML output
 * with one ResultItem element per item.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;

namespace GARRETRA.EG.QueryModel
{
	internal class ResultItemList
	{
		const string RESULT_ITEM_TAG = "ResultItem";
		ArrayList m_lstResults;
		/// <summary>
		/// The maximum alias length is used both to truncate aliases and to fit numeric suffixes.
		/// </summary>
		int m_nAliasLengthLimit = 32;

		public ResultItemList()
		{
			m_lstResults = new ArrayList();
		}

		/// <summary>
		/// Each child node becomes one item. Aliases read from XML are not rechecked for uniqueness
		/// here.
		/// </summary>
		public ResultItemList(XmlNode xNode, EGQueryModel qm)
		{
			int iItemCount = 0;
			if(xNode.ChildNodes != null)
			{
				iItemCount = xNode.ChildNodes.Count;
			}
			m_lstResults = new ArrayList(iItemCount);
			for(int iLoop = 0; iLoop < iItemCount; iLoop++)
			{
				ResultItem ri = new ResultItem(xNode.ChildNodes[iLoop], qm);
				ri.OnAliasChanged += new ResultItem.AliasChangeRequestHandler(ResultItemAliasChangeRequestHandler);
				m_lstResults.Add(ri);
			}
		}

		/// <summary>
		/// The item's alias is overwritten only on a conflict or when it is too long. For example,
		/// an item with an empty alias on "t.Sales" derives "Sales" but keeps its empty alias if no
		/// other item is named Sales. If another item is named Sales, the alias becomes "Sales1".
		/// </summary>
		public void AddResultItem(ResultItem ri)
		{
			if(ri == null)
			{
				throw new ArgumentNullException(RESULT_ITEM_TAG, "Result item cannot be null");
			}
			string curAlias = ri.Alias;
			bool wasConflict;
			if(CheckForUniqueAlias(ri, ref curAlias, out wasConflict))
			{
				if(wasConflict || ri.Alias.Length > m_nAliasLengthLimit)
				{
					ri.InternalSetAlias(curAlias);
				}
				ri.OnAliasChanged += new ResultItem.AliasChangeRequestHandler(ResultItemAliasChangeRequestHandler);
				m_lstResults.Add(ri);
			}
			else
			{
				throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Invalid alias", null);
			}
		}

		public void DeleteResultItem(ResultItem ri)
		{
			if(m_lstResults.Contains(ri))
			{
				m_lstResults.Remove(ri);
				// Unsubscribing with a new delegate instance works because delegates compare equal
				// by target and method.
				ri.OnAliasChanged -= new ResultItem.AliasChangeRequestHandler(ResultItemAliasChangeRequestHandler);
			}
		}

		public void DeleteResultItems(ITable t)
		{
			// Iterating backwards keeps indices not yet visited valid while items are removed.
			for(int j=m_lstResults.Count - 1; j >= 0; j--)
			{
				ResultItem ri = (ResultItem) m_lstResults[j];
				if(ri.table == t)
				{
					DeleteResultItem(ri);
				}
			}
		}

		public int GetCount()
		{
			return m_lstResults.Count;
		}

		/// <summary>
		/// Tries CC1, CC2 and so on until no item's output column name matches, ignoring case. With
		/// items named CC1 and cc2, the result is CC3.
		/// </summary>
		public string GetNextCCAlias()
		{
			const string defaultStr = "CC{0}";
			int nextNumber = 1;
			string returnVal = String.Format(defaultStr, nextNumber++);
			bool found = false;
			while(found == false)
			{
				found = true;
				for(int j=0; j < m_lstResults.Count; j++)
				{
					ResultItem ri = m_lstResults[j]as ResultItem;
					if(ri.OutputColName.ToUpper() == returnVal.ToUpper())
					{
						found = false;
						break;
					}
				}
				if(!found)
				{
					returnVal = String.Format(defaultStr, nextNumber++);
				}
			}
			return returnVal;
		}

		/// <summary>
		/// Compares the whole expression text exactly and case-sensitively, and returns the first
		/// match or null.
		/// </summary>
		public ResultItem GetResultItemByColName(string strColName)
		{
			ResultItem resultItem = null;
			foreach(ResultItem ri in m_lstResults)
			{
				ISQLExpression exp = ri.Expression;
				if(exp != null && exp.SQLXLHSString.Equals(strColName))
				{
					resultItem = ri;
					break;
				}
			}
			return resultItem;
		}

		public ArrayList GetResultItemList()
		{
			// This is a shallow copy: callers can reorder or change the returned list without
			// touching this one, but the items themselves are shared.
			return (ArrayList) m_lstResults.Clone();
		}

		public bool IsResultItemInList(ResultItem ri)
		{
			return m_lstResults.Contains(ri);
		}

		/// <summary>
		/// An out-of-range position or an item not in the list is ignored. nPos indexes the list
		/// after the item has been removed.
		/// </summary>
		public void MoveResultItem(ResultItem ri, int nPos)
		{
			if(nPos >= 0 && nPos < m_lstResults.Count && m_lstResults.Contains(ri))
			{
				m_lstResults.Remove(ri);
				m_lstResults.Insert(nPos, ri);
			}
		}

		/// <summary>
		/// Keeps everything from the first period onward and swaps the prefix for the table alias,
		/// or for the table name when the alias is empty. For example, "old.Sales" with an empty
		/// alias and name "T1" becomes "T1.Sales".
		/// </summary>
		public void TableAliasChanged(ITable t)
		{
			foreach(ResultItem ri in m_lstResults)
			{
				if(ri.table == t)
				{
					ISQLExpression exp = ri.Expression;
					if(exp != null && exp.SQLXLHSType == LHS_TYPE.LHS_COLUMN)
					{
						string curString = exp.SQLXLHSString;
						string sub_str = curString.Substring(curString.IndexOf('.'));
						exp.SQLXLHSString = (t.Alias.Length > 0 ? t.Alias : t.TableName) + sub_str;
					}
				}
			}
		}

		internal void WriteSerializationString(XmlTextWriter xWriter)
		{
			if(m_lstResults != null && m_lstResults.Count > 0)
			{
				foreach(ResultItem ri in m_lstResults)
				{
					xWriter.WriteStartElement(RESULT_ITEM_TAG);
					ri.WriteSerializationString(xWriter);
					xWriter.WriteEndElement();
				}
			}
		}

		internal int AliasLengthLimit
		{
			get
			{
				return m_nAliasLengthLimit;
			}
			// A non-positive value resets the limit to 32. Existing aliases are not shortened
			// again.
			set
			{
				if(value > 0)
				{
					m_nAliasLengthLimit = value;
				}
				else
				{
					m_nAliasLengthLimit = 32;
				}
			}
		}

		/// <summary>
		/// Returns true for an empty list. Items from other tables are ignored. Any item of
		/// curTable blocks the change unless it is a column expression whose column exists in
		/// newTable with a ColGroup equal to the expression's LHS column type. The loop stops at
		/// the first blocking item.
		/// </summary>
		internal bool CanChangeTable(Table curTable, Table newTable)
		{
			bool bReturn = true;
			if(m_lstResults.Count > 0)
			{
				foreach(ResultItem ri in m_lstResults)
				{
					if(ri.table == curTable)
					{
						bReturn = false;
						if(ri.Expression != null && ri.Expression.SQLXLHSType == LHS_TYPE.LHS_COLUMN)
						{
							string sColName = ri.Expression.SQLXLHSString;
							int iIndex = sColName.IndexOf(".");
							if(iIndex >= 0)
							{
								sColName = sColName.Substring(iIndex + 1);
							}
							IQMColumnInfo newCol = newTable.GetColumnInfo(sColName);
							if(newCol != null)
							{
								long curColType = 0;
								curColType = ri.Expression.SQLXLHSColumnType;
								if(newCol.ColGroup == curColType)
								{
									bReturn = true;
								}
							}
						}
					}
					if(bReturn == false)
					{
						break;
					}
				}
			}
			return bReturn;
		}

		/// <summary>
		/// Collects the names of all other items (their alias, or their name in the query). It then
		/// derives a candidate: the requested alias, otherwise the column part of a column
		/// expression, otherwise "TEMP". The candidate is cut to the limit and spaces become
		/// underscores. StringCollection.Contains is case-sensitive, so "Sales" and "SALES" do not
		/// conflict.
		/// </summary>
		private bool CheckForUniqueAlias(ResultItem ri, ref string strNewAlias, out bool bWasConflict)
		{
			bool bOK = true;
			bWasConflict = false;
			string alias = string.Empty;
			StringCollection allAliases = new StringCollection();
			foreach(ResultItem ric in m_lstResults)
			{
				if(ric != ri)
				{
					if(ric.Alias.Length > 0)
					{
						allAliases.Add(ric.Alias);
					}
					else
					{
						allAliases.Add(ric.GetNameInQuery());
					}
				}
			}
			alias = strNewAlias;
			if(alias.Length == 0 && ri.Expression.SQLXLHSType == LHS_TYPE.LHS_COLUMN)
			{
				string sColName = ri.Expression.SQLXLHSString;
				int iIndex = sColName.IndexOf(".");
				if(iIndex >= 0)
				{
					alias = sColName.Substring(iIndex + 1);
				}
				else
				{
					alias = sColName;
				}
			}
			if(alias.Length == 0)
			{
				alias = "TEMP";
			}
			if(alias.Length > m_nAliasLengthLimit)
			{
				alias = alias.Substring(0,m_nAliasLengthLimit);
			}
			alias = alias.Replace(' ', '_');
			int iTryCount = 0;
			string testAlias = alias;
			// Appends 1, 2, ... until the name is free, trimming the base so that base plus suffix
			// fits the limit. With a limit of 32 and a 32-character base, the first retry is the
			// first 31 characters plus "1". The trim persists for later suffixes. The method
			// returns false after 999999 tries.
			while(allAliases.Contains(alias))
			{
				bWasConflict = true;
				if(++iTryCount > 999999)
				{
					bOK = false;
					break;
				}
				if(testAlias.Length + iTryCount.ToString().Length > m_nAliasLengthLimit)
				{
					testAlias = testAlias.Substring(0, m_nAliasLengthLimit - iTryCount.ToString().Length);
				}
				alias = testAlias + iTryCount.ToString();
			}
			strNewAlias = alias;
			return bOK;
		}

		/// <summary>
		/// An empty alias is refused only for computed items. For other items the args are left
		/// unchanged, so the setter stores the empty alias. A non-empty alias goes through the
		/// uniqueness check, and the adjusted name is written back only on a conflict or
		/// over-length. A failed check sets CancelChange, which makes the Alias setter throw.
		/// </summary>
		private void ResultItemAliasChangeRequestHandler(Object sender, ref AliasChangeEventArgs ea)
		{
			string newAlias = ea.strNewAlias;
			if(newAlias.Length == 0)
			{
				ResultItem ri = sender as ResultItem;
				if(ri.IsComputed)
				{
					throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "You cannot change the alias of a computed column to an empty string", null);
				}
			}
			else
			{
				bool bWasConflict;
				if(CheckForUniqueAlias(sender as ResultItem, ref newAlias, out bWasConflict))
				{
					ea.CancelChange = false;
					if(bWasConflict || ea.strNewAlias.Length > m_nAliasLengthLimit)
					{
						ea.strNewAlias = newAlias;
					}
				}
				else
				{
					ea.CancelChange = true;
				}
			}
		}
	}
}
