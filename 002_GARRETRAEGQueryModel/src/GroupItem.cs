/*
 * Holds one group-by entry: an SQL expression, an integer index and the table it belongs to. It is
 * built either directly from those three values or by reading back the child elements that
 * WriteSerializationString produces: Expression, Index and TableID. The table is stored only as
 * its ID, so loading needs the EGQueryModel that already holds that table in order to look it up
 * with GetTable.
 */
using System;
using System.Xml;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// Summary description for GroupItem.
	/// </summary>

    internal class GroupItem : IGroupItem
    {
        // Global Member Variables
        private SQLExpression m_pExp = null;
        /// <summary>
        /// Set to -1 when an XML node has no Index element, so -1 means the position was never
        /// stored.
        /// </summary>
        private int m_nIndex = 0;
        private Table m_pTable = null;

        // Serialization Tags
        private const string EXPRESSION_TAG = "Expression";
        private const string INDEX_TAG = "Index";
        private const string TABLEID_TAG = "TableID";


        ///////////////////////////////////////////////////
        // Constructors
        public GroupItem(ISQLExpression exp, int nIndex, ITable table)
        {
            // The as casts leave a field null when the argument implements the interface through
            // some other class; a null expression then writes no Expression element.
            m_pExp = exp as SQLExpression;
            m_nIndex = nIndex;
            m_pTable = table as Table;
        }

        public GroupItem(XmlNode xNode, EGQueryModel qm)
        {
            // The element indexer returns the first child with that name, so the order of the
            // children in the XML does not matter.
            XmlNode expNode = xNode[EXPRESSION_TAG];
            if (expNode != null)
            {
                m_pExp = new SQLExpression(expNode);
            }
            else
            {
                // With no Expression element a fresh empty SQLExpression is used, so the
                // Expression property is never null after an XML load.
                m_pExp = new SQLExpression();
            }

            XmlElement element = xNode[INDEX_TAG];
            if (element != null)
            {
                // Convert.ToInt32 throws a FormatException if the text is not an integer.
                m_nIndex = Convert.ToInt32(element.InnerText);
            }
            else
            {
                m_nIndex = -1;
            }

            element = xNode[TABLEID_TAG];
            if (element != null)
            {
                string strId = element.InnerText;
                // The ID is resolved through the model, so its tables must be loaded before its
                // group items; anything GetTable returns that is not a Table ends up null.
                m_pTable = qm.GetTable(strId) as Table;
            }
            else
            {
                m_pTable = null;
            }
        }

        ////////////////////////////
        //
        // Serialization
        //
        internal void WriteSerializationString(XmlTextWriter xWriter)
        {
            if (m_pExp != null)
            {
                xWriter.WriteStartElement(EXPRESSION_TAG);
                m_pExp.WriteSerializationString(xWriter);
                xWriter.WriteEndElement();
            }

            // Index is always written, even when it is -1, while the table ID is written only when
            // a table is set.
            xWriter.WriteElementString(INDEX_TAG, m_nIndex.ToString());
            if (m_pTable != null)
            {
                xWriter.WriteElementString(TABLEID_TAG, m_pTable.ID);
            }
        }

         //////////////////////////////////////////////////////////////////
        // IGroupItem

        /// <summary>
        /// Gets the SQLExpression of this GroupItem
        /// </summary>
        public ISQLExpression Expression
        {
            get
            {
                return m_pExp;
            }
        }

        /// <summary>
        /// Gets or sets the group by sorting index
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
        /// Gets the Table assoicated with this GroupItem
        /// </summary>
        public ITable Table
        {
            get
            {
                return m_pTable;
            }
        }
    }
}
