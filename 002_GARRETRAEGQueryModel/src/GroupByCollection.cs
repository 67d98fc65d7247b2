/*
 * Keeps the query's GROUP BY items in order, each carrying a 1-based Index that resetIndexes
 * renumbers from the list position after inserts and removals. Items come in through the XML
 * constructor or AddGroupItem and leave through the two remove methods. The collection can also be
 * turned into a GROUP BY clause, rewritten when a table alias changes, or checked against a
 * replacement table.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// GroupByCollection contains all the GroupItems for a query.
	/// </summary>
	internal class GroupByCollection
	{
		private const String GROUPBYITEM_TAG = "GroupByItem";
		private ArrayList m_lstGroupItems;

		/// <summary>
		/// Create an empty collection.
		/// </summary>
		public GroupByCollection()
		{
			m_lstGroupItems = new ArrayList();
		}
		public GroupByCollection(XmlNode xNode, EGQueryModel qm)
		{
			// Every child node of xNode becomes a GroupItem, whatever its name.
			int iNodeCount = 0;
			if ( xNode.ChildNodes != null ){
				iNodeCount = xNode.ChildNodes.Count;
			}
			m_lstGroupItems = new ArrayList(iNodeCount);
			for(int i=0; i < iNodeCount;i++)
			{
				GroupItem gi = new GroupItem(xNode.ChildNodes[i], qm);
				m_lstGroupItems.Add(gi);
			}
		}
		private void resetIndexes()
		{
			// Positions 0, 1 and 2 become Index 1, 2 and 3.
			for(int i=0; i < m_lstGroupItems.Count; i++)
			{
				((GroupItem)m_lstGroupItems[i]).Index = i+1;
			}
		}
		public void AddGroupItem(GroupItem gr)
		{
			if ( gr == null){
				throw new ArgumentNullException("GroupItem", "GroupItem cannot be null ");
			}
			// An item already present is ignored without error.
			if (m_lstGroupItems.Contains(gr) == false){
				if ( gr.Index <= 0)
				{
					throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Position to add at must be > 0", null);
				}
				int o = gr.Index;
				// An Index past the end appends without renumbering: with two items, Index 5 lands
				// third and keeps the value 5. Otherwise the item is inserted before the item at
				// that position, so Index 1 into [a, b] gives [new, a, b], numbered 1 to 3.
				if ( m_lstGroupItems.Count < o)
				{
					m_lstGroupItems.Add(gr);
				}
				else
				{
					m_lstGroupItems.Insert(o-1, gr);  //make it zero based
					resetIndexes();
				}
			}
		}

		/// <summary>
		/// Returns the current number of GroupItems in the collection.
		/// </summary>
		public int GetCount()
		{
			return m_lstGroupItems.Count;
		}

		/// <summary>
		/// Returns a string of group by items, to be used in an SQL statement.
		/// </summary>
		public string GetGroupByString()
		{
			StringBuilder sBuilder = new StringBuilder();
			// Items are joined as 'GROUP BY a, b ' with a trailing space; no items gives an empty
			// string.
			if ( m_lstGroupItems.Count > 0)
			{
				sBuilder.Append("GROUP BY ");
				for(int i =0; i < m_lstGroupItems.Count; i++)
				{
					GroupItem gr = (GroupItem)m_lstGroupItems[i];
					String sGrItem = gr.Expression.SQLXLHSString;
					sBuilder.Append(sGrItem);
					if ( i + 1 < m_lstGroupItems.Count)
					{
						sBuilder.Append(", ");
					}
					else
						sBuilder.Append(" ");
				}
			}
			return sBuilder.ToString();
		}

		/// <summary>
		/// Get a clone of all the group items.
		/// </summary>
		public ArrayList GetGroupItems()
		{
			// Clone copies the list only; the items themselves are shared.
			return (ArrayList)m_lstGroupItems.Clone();
		}

		/// <summary>
		/// Remove an element from the collection.
		/// </summary>
		public bool RemoveGroupItem(GroupItem gr)
		{
			bool bRet = false;
			if (m_lstGroupItems.Contains(gr))
			{
				m_lstGroupItems.Remove(gr);
				resetIndexes();
				bRet = true;
			}
			return bRet;
		}
		public void RemoveGroupItems(ITable t)
		{
			// Walks from the end so that removing an item does not shift the ones still to be
			// checked.
			for(int i=m_lstGroupItems.Count - 1; i >=0; i--)
			{
				GroupItem gr = (GroupItem)m_lstGroupItems[i];
				if ( gr.Table == t)
				{
					m_lstGroupItems.Remove(gr);
					resetIndexes();
				}
			}
		}

		/// <summary>
		/// Determine if the GroupItem exists in the collection.
		/// </summary>
		public bool IsGroupInList(GroupItem gr)
		{
			return m_lstGroupItems.Contains(gr);
		}

		public void TableAliasChanged(ITable t){
			ISQLExpression se;
			String s;
			foreach(GroupItem g in m_lstGroupItems){
				if ( g.Table == t){
					se = g.Expression;
					// Only column expressions of t that contain a '.' are rewritten. The text
					// before the first '.' is replaced with the alias, or with the table name when
					// the alias is empty.
					if ( se != null && se.SQLXLHSType == LHS_TYPE.LHS_COLUMN){
						s = se.SQLXLHSString;
						if ( s.IndexOf('.') >= 0){
							String s1 = s.Substring(s.IndexOf('.'));
							se.SQLXLHSString = (t.Alias.Length > 0 ? t.Alias : t.TableName) + s1;
						}
					}

				}
			}
		}

        internal void WriteSerializationString(XmlTextWriter xWriter)
        {
            if (m_lstGroupItems != null && m_lstGroupItems.Count > 0)
            {
                foreach (GroupItem g in m_lstGroupItems)
                {
                    xWriter.WriteStartElement(GROUPBYITEM_TAG);
                    g.WriteSerializationString(xWriter);
                    xWriter.WriteEndElement();
                }
            }
        }

        internal bool CanChangeTable(Table curTable, Table newTable)
        {
            bool bRet = true;
            if (m_lstGroupItems.Count > 0)
            {
                foreach (GroupItem gi in m_lstGroupItems)
                {
                    if (gi.Table == curTable) // we have a group by item from the current selected table. 
                    {
                        // An item on curTable fails unless its column expression names a column in
                        // newTable whose group equals the type stored in the expression; the first
                        // failure stops the loop.
                        bRet = false;
                        if (gi.Expression != null && gi.Expression.SQLXLHSType == LHS_TYPE.LHS_COLUMN)
                        {
                            String colName = gi.Expression.SQLXLHSString;
                            int x = colName.IndexOf(".");
                            if (x >= 0)
                            {
                                colName = colName.Substring(x + 1);
                            }
                            IQMColumnInfo col = newTable.GetColumnInfo(colName);
                            if (col != null)
                            {
                                long groupType = gi.Expression.SQLXLHSColumnType;
                                if (col.ColGroup == groupType)
                                {
                                    bRet = true;
                                }
                            }
                        }
                    }
                    if (bRet == false)
                        break;
                }
            }
            return bRet;
        }
	}
}
