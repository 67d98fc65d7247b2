using System;
using System.Collections.Generic;
using System.Xml;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// Summary description for OrderItemList.
	/// </summary>
    internal class OrderItemList
    {
        private const string ORDERITEM_TAG = "OrderItem";
        private System.Collections.ArrayList m_lstOIs;

        //////////////////////////////////////////////
        // Constructors
        public OrderItemList()
        {
            m_lstOIs = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Child nodes are loaded in document order. Their indexes are kept as saved, not
        /// renumbered.
        /// </summary>
        public OrderItemList(XmlNode xNode, EGQueryModel qm)
        {
            int nCount = 0;
            if (xNode.ChildNodes != null)
            {
                nCount = xNode.ChildNodes.Count;
            }
            m_lstOIs = new System.Collections.ArrayList(nCount);
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                OrderItem oi = new OrderItem(xNode.ChildNodes[nIndex], qm);
                m_lstOIs.Add(oi);
            }
        }

        /// <summary>
        /// Index is the 1-based list position. Three items get 1, 2 and 3.
        /// </summary>
        private void resetIndexes()
        {
            for(int i = 0; i < m_lstOIs.Count; i++)
            {
                ((OrderItem) m_lstOIs[i]).Index = i+1;
            }
        }

        public void AddOrderItem(OrderItem oi)
        {
            if (oi == null)
            {
                throw new ArgumentNullException(ORDERITEM_TAG, "OrderItem cannot be null");
            }

            // oi.Index is the 1-based position to insert at. Allowed values are 1 to Count+1; with
            // two items that is 1..3, and 3 appends.
            int nIndex = oi.Index;
            if (nIndex < 1 || nIndex > m_lstOIs.Count + 1)
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Invalid Index", null);
            }

            // Later items shift down, and the renumbering keeps each Index equal to its position.
            m_lstOIs.Insert(nIndex-1, oi);

            //reset the indexes
            resetIndexes();
        }

        /// <summary>
        /// Delete OrderItem from the list
        /// </summary>
        /// <param name="oi">OrderItem to delete</param>
        public void DeleteOrderItem(OrderItem oi)
        {
            if (m_lstOIs.Contains(oi))
            {
                m_lstOIs.Remove(oi);
                resetIndexes();
            }
        }

        /// <summary>
        /// Delete OrderItems by Table
        /// </summary>
        /// <param name="t">Table for OrderItems to remove</param>
        public void DeleteOrderItems(ITable t)
        {
            // Walks backwards because each delete removes an entry and renumbers the rest.
            for (int nIndex = m_lstOIs.Count - 1; nIndex >= 0; --nIndex)
            {
                OrderItem oi = (OrderItem) m_lstOIs[nIndex];
                if (oi.SortTable == t)
                {
                    // Delete the order item
                    DeleteOrderItem(oi);
                }
            }
        }


        public int GetCount()
        {
            return m_lstOIs.Count;
        }

        /// <summary>
        /// Is Order item in this list
        /// </summary>
        /// <param name="oi">Order by itemj</param>
        /// <returns>true if found</returns>
        public bool IsOIInList(OrderItem oi)
        {
            return m_lstOIs.Contains(oi);
        }

        /// <summary>
        /// Get list of order items in a safe manner.
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList GetOrderItems()
        {
            // A shallow copy; the OrderItem objects are shared with this list.
            return (System.Collections.ArrayList)m_lstOIs.Clone();
        }

        /// <summary>
        /// Replaces the text before the first dot with the table's current alias. For example,
        /// "old.col" becomes "new.col". Column LHS values without a dot are left as they are.
        /// OrderItemColumn is not changed.
        /// </summary>
        public void TableAliasChanged(ITable t)
        {
            foreach(OrderItem oi in m_lstOIs)
            {
                if (oi.SortTable == t)
                {                
                    ISQLExpression exp = oi.Expression;

                    if(exp != null)
                    {
                        if(exp.SQLXLHSType == LHS_TYPE.LHS_COLUMN)
                        {
                            string strVal = exp.SQLXLHSString;
                            if(strVal.IndexOf('.') >= 0)
                            {
                                // replace prefix with table alias
                                string strSuffix = strVal.Substring(strVal.IndexOf('.'));
                                exp.SQLXLHSString = (t.Alias.Length > 0 ? t.Alias : t.TableName) + strSuffix;
                            }
                        }
                    }
                }
            }
        }

        #region Serialization
        internal void WriteSerializationString(XmlTextWriter xWriter)
        {
            // Serialize each order item
            if (m_lstOIs != null && m_lstOIs.Count > 0)
            {
                foreach (OrderItem oi in m_lstOIs)
                {
                    // Begin Item Tag
                    xWriter.WriteStartElement(ORDERITEM_TAG);
                    oi.WriteSerializationString(xWriter);
                    // End Item Tag
                    xWriter.WriteEndElement();
                }
            }
        }
        #endregion

        /// <summary>
        /// Public accessor for checking whether the table and order by are valid
        /// </summary>
        /// <param name="curTable">the currently selected table -- needed to check whether the order by is valid</param>
        /// <param name="newTable">the new table to be set or not</param>
        /// <returns>true if order by are still valid (e.g., not applicable) false if invalid for the new table</returns>
        internal bool CanChangeTable(Table curTable, Table newTable)
        {
            // Returns true when no item sorts on curTable. Otherwise each such item's column must
            // exist in newTable with the same ColGroup. A column missing from curTable counts as
            // group 0.
            bool bCanChangeTable = true;

            // check if orderby are ok with the new table
            if (m_lstOIs.Count > 0)
            {
                foreach (OrderItem j in m_lstOIs)
                {
                    // if the new table is the same, we're ok;
                    // otherwise, check if the column names are ok with the new table
                    if (j.SortTable == curTable)
                    {
                        bCanChangeTable = false;
                        // strip of the table alias name, if any
                        string strColName = j.OrderItemColumn;
                        int pos = strColName.IndexOf(".");
                        if (pos >= 0)
                            strColName = strColName.Substring(pos + 1);

                        // check if order by does not exist in new table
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
    }
}
