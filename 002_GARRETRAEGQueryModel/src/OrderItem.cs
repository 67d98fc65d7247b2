/*
 * Holds one sort entry: the table it belongs to, a sort direction, a column name, an index and an
 * SQL expression. It is built from those values, taking the column name from the expression, or
 * read back from the elements that WriteSerializationString writes. OrderItemList uses Index as a
 * 1-based position: it rejects an item whose index falls outside 1 to count+1, then renumbers the
 * items after each insert or delete. It also uses OrderItemColumn in CanChangeTable and rewrites
 * the expression when a table alias changes.
 */
using System;
using System.Xml;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// Summary description for OrderItem.
	/// </summary>
    internal class OrderItem : IOrderItem
    {
        // Global Member Variables
        private Table m_Table;
        private QM_SORTTYPE m_stType;
        private string m_strColumnName;
        /// <summary>
        /// A 1-based position once the item is inside an OrderItemList; it is -1 when the XML had
        /// no SortIndex element.
        /// </summary>
        private int m_nIndex;
        private SQLExpression m_Exp;

        // Serialization Tags
        private const string TABLEID_TAG = "TableID";
        private const string SORTTYPE_TAG = "SortType";
        private const string COLNAME_TAG = "ColumnName";
        private const string INDEX_TAG = "SortIndex";
        private const string EXPRESSION_TAG = "Expression";

        //////////////////////////////////////
        // Constructor
        public OrderItem(ITable table, ISQLExpression exp, int nOrder, QM_SORTTYPE type)
        {
            m_strColumnName = String.Empty;
            m_Table = table as Table;
            m_Exp = exp as SQLExpression;
            // The expression's left-hand string is copied once here, so later changes to that
            // string, such as the alias rewrite in OrderItemList.TableAliasChanged, do not reach
            // OrderItemColumn.
            if (m_Exp != null)
            {
                m_strColumnName = m_Exp.SQLXLHSString;
            }
            m_nIndex = nOrder;
            m_stType = type;
        }

        public OrderItem(XmlNode xNode, EGQueryModel qm)
        {
            XmlElement element = xNode[TABLEID_TAG];
            if (element != null)
            {
                string strId = element.InnerText;
                // The table must already be loaded into the model; anything GetTable returns that
                // is not a Table ends up null.
                m_Table = qm.GetTable(strId) as Table;
            }
            else
            {
                m_Table = null;
            }

            element = xNode[SORTTYPE_TAG];
            if (element != null)
            {
                // Unlike the Join loader, this Enum.Parse is case-sensitive, so the text must
                // match the member name exactly or an ArgumentException is thrown.
                m_stType = (QM_SORTTYPE) Enum.Parse(typeof(QM_SORTTYPE), element.InnerText);
            }
            else
            {
                m_stType = QM_SORTTYPE.SORTTYPE_NOTSET;
            }

            element = xNode[COLNAME_TAG];
            if (element != null)
            {
                m_strColumnName = element.InnerText;
            }
            else
            {
                m_strColumnName = String.Empty;
            }

            element = xNode[INDEX_TAG];
            if (element != null)
            {
                // Convert.ToInt32 throws a FormatException on text that is not an integer.
                m_nIndex = Convert.ToInt32(element.InnerText);
            }
            else
            {
                m_nIndex = -1;
            }

            XmlNode expNode = xNode[EXPRESSION_TAG];
            if (expNode != null)
            {
                m_Exp = new SQLExpression(expNode);
            }
            else
            {
                // A missing Expression element gives an empty SQLExpression, so Expression is
                // never null after an XML load.
                m_Exp = new SQLExpression();
            }
        }
        ////////////////////////////
        //
        // Serialization
        //
        internal void WriteSerializationString(XmlTextWriter xWriter)
        {
            if (m_Table != null)
            {
                xWriter.WriteElementString(TABLEID_TAG, m_Table.ID);
            }
            // The sort type, column name and index are always written; the table ID and the
            // expression are written only when they are set.
            xWriter.WriteElementString(SORTTYPE_TAG, m_stType.ToString());
            xWriter.WriteElementString(COLNAME_TAG, m_strColumnName);
            xWriter.WriteElementString(INDEX_TAG, m_nIndex.ToString());
            if (m_Exp != null)
            {
                xWriter.WriteStartElement(EXPRESSION_TAG);
                m_Exp.WriteSerializationString(xWriter);
                xWriter.WriteEndElement();
            }
        }


        public ISQLExpression Expression
        {
            get
            {
                return m_Exp;
            }
        }

        /// <summary>
        /// Gets or sets the index of the sort item
        /// </summary>
        public int Index
        {
            get
            {
                return m_nIndex;
            }
            set
            {
                m_nIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the ColumnId of the Sort Item
        /// </summary>
        public string OrderItemColumn
        {
            get
            {
                return m_strColumnName;
            }
            // Setting this does not change the expression, so the two can differ; CanChangeTable
            // strips everything up to the first '.' from this value before looking up the column.
            set
            {
                m_strColumnName = value;
            }
        }

        /// <summary>
        /// Gets or sets the QM_SORTTYPE of the sort item
        /// </summary>
        public QM_SORTTYPE SortType
        {
            get
            {
                return m_stType;
            }
            set
            {
                m_stType = value;
            }
        }

        /// <summary>
        /// Gets or sets the Id of the Sortable ITable
        /// </summary>
        public ITable SortTable
        {
            get
            {
                return m_Table;
            }
            set
            {
                // A value that is not a Table is stored as null, which also keeps the item out of
                // the matches that DeleteOrderItems makes by table.
                m_Table = value as Table;
            }
        }

    }
}
