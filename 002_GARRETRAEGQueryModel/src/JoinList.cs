using System;
using System.Collections.Generic;
using System.Xml;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// Summary description for JoinList.
	/// </summary>
    internal class JoinList
    {
        private const string JOINITEM_TAG = "Join";
        private System.Collections.ArrayList m_lstJoins;
        private bool m_bIsUnion;


        ///////////////////////////////////////////////
        // Constructors
        public JoinList()
        {
            m_lstJoins = new System.Collections.ArrayList();
            m_bIsUnion = false;
        }

        /// <summary>
        /// Each child node is read as one join. Joins loaded here bypass AddJoin: they are not
        /// subscribed to OnJoinTypeChanged, and IsUnion stays false.
        /// </summary>
        public JoinList(XmlNode xNode, EGQueryModel qm)
        {
            int nCount = 0;
            if (xNode.ChildNodes != null)
            {
                nCount = xNode.ChildNodes.Count;
            }
            m_lstJoins = new System.Collections.ArrayList(nCount);
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                Join join = new Join(xNode.ChildNodes[nIndex], qm);
                m_lstJoins.Add(join);
            }
        }

        #region Private Functions
        /// <summary>
        /// Operators carry their own surrounding spaces because GetConditionString joins the parts
        /// without separators. An operator with no case returns an empty string.
        /// </summary>
        private string GetOpString(QM_JOINOP op)
        {
            string strOp = String.Empty;

            switch (op)
            {
                case QM_JOINOP.JOINOP_EQUAL:
                    strOp = " = ";
                    break;
                case QM_JOINOP.JOINOP_CONTAINS:
                    strOp = " CONTAINS ";
                    break;
                case QM_JOINOP.JOINOP_GT:
                    strOp = " > ";
                    break;
                case QM_JOINOP.JOINOP_GTE:
                    strOp = " >= ";
                    break;
                case QM_JOINOP.JOINOP_LT:
                    strOp = " < ";
                    break;
                case QM_JOINOP.JOINOP_LTE:
                    strOp = " <= ";
                    break;
                case QM_JOINOP.JOINOP_NOTEQUAL:
                    strOp = " ^= ";
                    break;
                case QM_JOINOP.JOINOP_SOUNDS:
                    strOp = " =* ";
                    break;
            }

            return strOp;
        }
        #endregion

        ////////////////////////////////////////////
        //
        // JoinList
        //
        /// <summary>
        /// Insert aggregated Join into list
        /// </summary>
        /// <param name="join">The join to add</param>
        public void AddJoin(Join join)
        {
            if (join == null)
            {
                throw new ArgumentNullException(JOINITEM_TAG, "Join cannot be null");
            }
 
            m_lstJoins.Add(join);

			// Subscribing means a later change to this join's type is copied to its siblings.
			join.OnJoinTypeChanged += new Join.JoinTypeChangeHandler(JoinTypeChanged);

            // IsUnion only ever moves from false to true. Deleting the union join does not reset
            // it.
            if (!m_bIsUnion && join.JoinType == QM_JOINTYPE.JT_UNION)
            {
                m_bIsUnion = true;
            }

			// The new join's type is copied to every other join with the same left and right
			// tables, in the same direction only. This assignment goes through the JoinType
			// setter, which raises the event. JoinTypeChanged then uses setJoinType, so the
			// copying stops there.
			foreach (Join chkJoin in m_lstJoins)
			{
				if (!Object.ReferenceEquals(join, chkJoin))
				{
					if (Object.ReferenceEquals(chkJoin.LeftTable, join.LeftTable) &&
						Object.ReferenceEquals(chkJoin.RightTable, join.RightTable))
					{
						chkJoin.JoinType = join.JoinType;
					}
				}
			}
        }

        /// <summary>
        /// Delete join
        /// </summary>
        /// <param name="join">Join to delete.</param>
        /// <returns>true if deleted, false if failed.</returns>
        public bool DeleteJoin(Join join)
        {
            bool bRet = false;

            if (m_lstJoins.Contains(join))
            {
                m_lstJoins.Remove(join);

				// A new delegate for the same method and target compares equal to the one added,
				// so this removes the subscription.
				join.OnJoinTypeChanged -= new Join.JoinTypeChangeHandler(JoinTypeChanged);
                
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Delete Join by Table
        /// </summary>
        /// <param name="t">Table for Joins to remove</param>
        public void DeleteJoins(ITable t)
        {
            // Walks backwards so that removing an entry does not shift the entries not yet
            // visited.
            for (int nIndex = m_lstJoins.Count - 1; nIndex >= 0; --nIndex)
            {
                Join join = (Join) m_lstJoins[nIndex];
                // Compares references; an equal but separate table object does not match.
                if ((join.LeftTable == t) ||
                    (join.RightTable == t))
                {
                    // Delete the join
                    DeleteJoin(join);
                }
            }
        }

        /// <summary>
        /// Create a string that represents a description of the join.
        /// This method builds up a strings where you can choose whether to include quotes, etc. 
        /// </summary>
        /// <param name="join">The join of interest.</param>
        /// <param name="bQuote">Whether to make valid GARRETRA VAIs.</param>
        /// <returns>A string that describes the join.</returns>
        public string GetConditionString(Join join, bool bQuote)
        {
            string retCondition = String.Empty;
            string strOp = GetOpString(join.JoinOperator);
            string leftTableColumnCondition = String.Empty;
            string rightTableColumnCondition = String.Empty;
            string strTableAlias = String.Empty;
            string strColumnName = String.Empty;

            // The alias, when set, takes precedence over the table name.
            if (join.LeftTable.Alias.Length > 0)
            {
                strTableAlias = join.LeftTable.Alias;
            }
            else
            {
                strTableAlias = join.LeftTable.TableName;
            }
            
            if(bQuote)
            {
                strTableAlias = UtilityFunctions.GARRETRAValidLiteral(strTableAlias);
            }

            // Drops everything up to and including the first dot. With no dot, IndexOf returns -1
            // and Substring(0) keeps the whole name. For example, "T1.id" becomes "id".
            strColumnName = join.LeftColName.Substring(join.LeftColName.IndexOf(".") + 1);
            
            if(bQuote)
            {
                strColumnName = UtilityFunctions.GARRETRAValidLiteral(strColumnName);
            }

            leftTableColumnCondition = string.Format("{0}.{1}", strTableAlias, strColumnName);

            if (join.RightTable.Alias.Length > 0)
            {
                strTableAlias = join.RightTable.Alias;
            }
            else
            {
                strTableAlias = join.RightTable.TableName;
            }
            if(bQuote)
            {
                strTableAlias = UtilityFunctions.GARRETRAValidLiteral(strTableAlias);
            }

            strColumnName = join.RightColName.Substring(join.RightColName.IndexOf(".") + 1);
            if(bQuote)
            {
                strColumnName = UtilityFunctions.GARRETRAValidLiteral(strColumnName);
            }

            rightTableColumnCondition = string.Format("{0}.{1}", strTableAlias, strColumnName);

            // Gives, for example, "a.id = b.id" when there are no aliases and no quoting.
            retCondition = retCondition + leftTableColumnCondition + strOp + rightTableColumnCondition;

            return retCondition;
        }

        /// <summary>
        /// Get list of joins in a safe manner.
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList GetJoins()
        {
            // A shallow copy: changing the returned list leaves this list untouched, but the Join
            // objects are shared.
            return (System.Collections.ArrayList)m_lstJoins.Clone();
        }

        /// <summary>
        /// Is join in this list
        /// </summary>
        /// <param name="join">join to find</param>
        /// <returns>true if found</returns>
        public bool IsJoinInList(Join join)
        {
            return m_lstJoins.Contains(join);
        }
        /// <summary>
        /// Determine i fthe join is a union
        /// </summary>
        public bool IsUnion
        {
            get
            {
                return m_bIsUnion;
            }
        }

        /// <summary>
        /// Move the join in the list
        /// </summary>
        /// <param name="join">Join to move</param>
        /// <param name="nPos">position in the list [0...max count)</param>
        /// <returns>success or failure</returns>
        public bool MoveJoinItem(Join join, int nPos)
        {
            bool bRet = false;

            if (m_lstJoins.Contains(join))
            {
                try
                {
                    int nCurLoc = m_lstJoins.IndexOf(join);
                    // nPos is the position in the list after the join has been taken out.
                    if (nCurLoc != nPos)
                    {
                        m_lstJoins.RemoveAt(nCurLoc);
                        try
                        {
                            m_lstJoins.Insert(nPos, join);
                        }
                        catch (Exception)
                        {
                            m_lstJoins.Insert(nCurLoc, join);
                            throw;
                        }
                    }
                    bRet = true;
                }
                catch (Exception)
                {
                    bRet = false;
                }
            }

            return bRet;
        }

        #region Serialization
        internal void WriteSerializationString(XmlTextWriter xWriter)
        {
            // Serialize each join
            if (m_lstJoins != null && m_lstJoins.Count > 0)
            {
                foreach (Join join in m_lstJoins)
                {
                    // Begin Join Tag
                    xWriter.WriteStartElement(JOINITEM_TAG);
                    join.WriteSerializationString(xWriter);
                    // End Join Tag
                    xWriter.WriteEndElement();
                }
            }
        }
        #endregion

        /// <summary>
        /// Public accessor for checking whether the table and join are valid
        /// </summary>
        /// <param name="curTable">the currently selected table -- needed to check whether the join is valid</param>
        /// <param name="newTable">the new table to be set or not</param>
        /// <returns>true if joins are still valid (e.g., not applicable) false if invalid for the new table</returns>
        internal bool CanChangeTable(Table curTable, Table newTable)
        {
            // Returns true when no join uses curTable. For every join on curTable, the join column
            // must exist in newTable with the same ColGroup. A column missing from curTable counts
            // as group 0.
            bool bCanChangeTable = true;

            // check if joins are ok with the new table
            if (m_lstJoins.Count > 0)
            {
                foreach (Join j in m_lstJoins)
                {
                    // if the new table is the same, we're ok;
                    // otherwise, check if the column names are ok with the new table
                    if (j.LeftTable == curTable)
                    {
                        bCanChangeTable = false;
                        // strip of the table alias name, if any
                        string strColName = j.LeftColName;
                        int pos = strColName.IndexOf(".");
                        if (pos >= 0)
                            strColName = strColName.Substring(pos + 1);

                        // 1. join col does not exist in new table
                        IQMColumnInfo newColInfo = newTable.GetColumnInfo(strColName);
                        if (newColInfo != null)
                        {
                            // 2. new col has different column type
                            long lCurColGroup = 0;
                            IQMColumnInfo curColInfo = curTable.GetColumnInfo(strColName);
                            if (curColInfo != null)
                                lCurColGroup = curColInfo.ColGroup;

                            if (newColInfo.ColGroup == lCurColGroup)
                            {
                                bCanChangeTable = true;
                            }
                        }

                    }
                    else if (j.RightTable == curTable)
                    {
                        bCanChangeTable = false;

                        // strip of the table alias name, if any
                        string strColName = j.RightColName;
                        int pos = strColName.IndexOf(".");
                        if (pos >= 0)
                            strColName = strColName.Substring(pos + 1);

                        // check if join col does not exist in new table
                        IQMColumnInfo newColInfo = newTable.GetColumnInfo(strColName);
                        if (newColInfo != null)
                        {
                            // check if new col has different column type
                            long lCurColGroup = 0;
                            IQMColumnInfo curColInfo = curTable.GetColumnInfo(strColName);
                            if (curColInfo != null)
                                lCurColGroup = curColInfo.ColGroup;

                            if (newColInfo.ColGroup == lCurColGroup)
                                bCanChangeTable = true;
                        }
                    }
                    // check whether we can't change it now.
                    if (bCanChangeTable == false)
                        break;
                }
            }

            return bCanChangeTable;
        }

	    /// <summary>
	    /// Copies the changed join's type to the other joins with the same left and right tables.
	    /// It uses setJoinType, which raises no event, so this handler never re-enters itself.
	    /// </summary>
	    private void JoinTypeChanged(object sender, EventArgs ea)
	    {
	        Join join = sender as Join ;
	        if (join != null)
            {
                // get the other joins
                if (m_lstJoins.Count > 1)
                {
                    for (int i = 0; i < m_lstJoins.Count; i++)
                    {
				        Join chkJoin =  m_lstJoins[i] as Join;
				        if (!object.ReferenceEquals(join, chkJoin))
				        {
					        if (object.ReferenceEquals(chkJoin.LeftTable, join.LeftTable) &&
						        object.ReferenceEquals(chkJoin.RightTable, join.RightTable))
					        {
						        chkJoin.setJoinType(join.JoinType);
					        }
				        }
                    }
                }
	        }
	    }

    } // JoinList
}
