/*
 * Describes one join condition between a left and a right table: a column on each side, an
 * optional name, a comparison operator and a join type. It can be built empty and filled through
 * the IJoin properties, or read back from the elements that WriteSerializationString writes.
 * Tables are stored by ID and resolved through EGQueryModel.GetTable. Assigning JoinType raises
 * OnJoinTypeChanged, which JoinList subscribes to in AddJoin so it can copy the new type onto
 * every other join between the same two tables. setJoinType changes the type without raising the
 * event.
 */
using System;
using System.Xml;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// Summary description for Join.
	/// </summary>
    internal class Join : IJoin
    {
        // Global Member Variables
        private string m_strLColName = String.Empty;
        private string m_strRColName = String.Empty;
        private string m_strJoinName = String.Empty;
        /// <summary>
        /// The operator and type start as UNKNOWN, and the XML constructor falls back to UNKNOWN
        /// when the matching element is absent.
        /// </summary>
        private QM_JOINOP m_joOperator = QM_JOINOP.JOINOP_UNKNOWN;
        private QM_JOINTYPE m_jtJoinType = QM_JOINTYPE.JT_UNKNOWN;
        private Table m_LeftTable = null;
        private Table m_RightTable = null;

        // Serialization Tags
        private const string LCOLNAME_TAG = "LeftColumnName";
        private const string RCOLNAME_TAG = "RightColumnName";
        private const string JOINNAME_TAG = "JoinName";
        private const string JOINOP_TAG = "JoinOperator";
        private const string JOINTYPE_TAG = "JoinType";
        private const string LEFTTABLE_TAG = "LeftTableID";
        private const string RIGHTTABLE_TAG = "RightTableID";

	    // join from a left to right table.
	    //  changes need to be reflected for the others
	    public delegate void JoinTypeChangeHandler(object sender, EventArgs ea);
	    /// <summary>
	    /// Raised only by the JoinType setter, with empty EventArgs and this join as the sender.
	    /// </summary>
	    public event JoinTypeChangeHandler OnJoinTypeChanged;

	    ////////////////////////
        // Constructors
        public Join()
        {
        }

        /// <summary>
        /// Each element is optional: missing tables become null, missing strings become empty and
        /// missing enums become UNKNOWN.
        /// </summary>
        public Join(XmlNode xNode, EGQueryModel qm)
        {
            XmlElement element = xNode[LEFTTABLE_TAG];
            if (element != null)
            {
                string strID = element.InnerText;
                m_LeftTable = qm.GetTable(strID) as Table;
            }
            else
            {
                m_LeftTable = null;
            }

            element = xNode[LCOLNAME_TAG];
            if (element != null)
            {
                m_strLColName = element.InnerText;
            }
            else
            {
                m_strLColName = String.Empty;
            }

            element = xNode[RIGHTTABLE_TAG];
            if (element != null)
            {
                string strID = element.InnerText;
                m_RightTable = qm.GetTable(strID) as Table;
            }
            else
            {
                m_RightTable = null;
            }

            element = xNode[RCOLNAME_TAG];
            if (element != null)
            {
                m_strRColName = element.InnerText;
            }
            else
            {
                m_strRColName = String.Empty;
            }

            element = xNode[JOINNAME_TAG];
            if (element != null)
            {
                m_strJoinName = element.InnerText;
            }
            else
            {
                m_strJoinName = String.Empty;
            }

            element = xNode[JOINOP_TAG];
            if (element != null)
            {
                // Enum.Parse ignores case here, so "joinop_equal" is read as JOINOP_EQUAL; text
                // that names no member throws an ArgumentException.
                m_joOperator = (QM_JOINOP) Enum.Parse(typeof(QM_JOINOP), element.InnerText, true);
            }
            else
            {
                m_joOperator = QM_JOINOP.JOINOP_UNKNOWN;
            }

            element = xNode[JOINTYPE_TAG];
            if (element != null)
            {
                m_jtJoinType = (QM_JOINTYPE) Enum.Parse(typeof(QM_JOINTYPE), element.InnerText, true);
            }
            else
            {
                m_jtJoinType = QM_JOINTYPE.JT_UNKNOWN;
            }
        }

        ////////////////////////////
        //
        // Serialization
        //
        internal void WriteSerializationString(XmlTextWriter xWriter)
        {
            // Table IDs are written only when a table is set, but both column names, the name, the
            // operator and the type are always written, even when empty or UNKNOWN.
            if (m_LeftTable != null)
            {
                xWriter.WriteElementString(LEFTTABLE_TAG, m_LeftTable.ID);
            }
            xWriter.WriteElementString(LCOLNAME_TAG, m_strLColName);
            if (m_RightTable != null)
            {
                xWriter.WriteElementString(RIGHTTABLE_TAG, m_RightTable.ID);
            }
            xWriter.WriteElementString(RCOLNAME_TAG, m_strRColName);
            xWriter.WriteElementString(JOINNAME_TAG, m_strJoinName);
            // ToString writes the member name, which the case-insensitive Enum.Parse in the XML
            // constructor reads back.
            xWriter.WriteElementString(JOINOP_TAG, m_joOperator.ToString());
            xWriter.WriteElementString(JOINTYPE_TAG, m_jtJoinType.ToString());
        }

        /// <summary>
        /// JoinList.JoinTypeChanged uses this to update sibling joins; using the JoinType setter
        /// there would make each sibling raise its own event and call back into the handler without
        /// end.
        /// </summary>
        internal void setJoinType(QM_JOINTYPE jt)
        {
            m_jtJoinType = jt;
        }

        //////////////////////////////////////////
        // IJoin
        
        /// <summary>
        /// Gets or sets the Left Column Name
        /// </summary>
        public string LeftColName
        {
            get
            {
                return m_strLColName;
            }
            set
            {
                m_strLColName = value;
            }
        }

        /// <summary>
        /// Gets or sets the Right Column Name
        /// </summary>
        public string RightColName
        {
            get
            {
                return m_strRColName;
            }
            set
            {
                m_strRColName = value;
            }
        }

        /// <summary>
        /// Builds a readable form such as "J1: A.x = B.y" for the name J1, tables A and B, columns
        /// x and y and JOINOP_EQUAL; with no name the "J1: " prefix is left out.
        /// </summary>
        public string Description
        {
            get
            {
                string strOp = String.Empty;

                // Any operator not listed, including JOINOP_UNKNOWN, leaves strOp empty, which
                // gives "A.x  B.y" with two spaces.
                switch (m_joOperator)
                {
                    case QM_JOINOP.JOINOP_EQUAL:
                        strOp = "=";
                        break;
                    case QM_JOINOP.JOINOP_NOTEQUAL:
                        strOp = "^=";
                        break;
                    case QM_JOINOP.JOINOP_GT:
                        strOp = ">";
                        break;
                    case QM_JOINOP.JOINOP_LT:
                        strOp = "<";
                        break;
                    case QM_JOINOP.JOINOP_GTE:
                        strOp = ">=";
                        break;
                    case QM_JOINOP.JOINOP_LTE:
                        strOp = "<=";
                        break;
                    case QM_JOINOP.JOINOP_SOUNDS:
                        strOp = "=*";
                        break;
                    case QM_JOINOP.JOINOP_CONTAINS:
                        strOp = "C";
                        break;
                }

                System.Text.StringBuilder sbResult = new System.Text.StringBuilder();
                if (m_strJoinName.Length > 0)
                {
                    sbResult.AppendFormat("{0}: ", m_strJoinName);
                }

                // Both tables must be set, because TableName is read from each one without a null
                // check.
                sbResult.AppendFormat("{0}.{1} {2} {3}.{4}",
                    m_LeftTable.TableName, m_strLColName,
                    strOp,
                    m_RightTable.TableName, m_strRColName);

                return sbResult.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the Join name
        /// </summary>
        public string Name
        {
            get
            {
                return m_strJoinName;
            }
            set
            {
                m_strJoinName = value;
            }
        }

        /// <summary>
        /// Gets or sets the Join operator
        /// </summary>
        public QM_JOINOP JoinOperator
        {
            get
            {
                return m_joOperator;
            }
            set
            {
                m_joOperator = value;
            }
        }

        /// <summary>
        /// Gets or sets the JoinType
        /// </summary>
        public QM_JOINTYPE JoinType
        {
            get
            {
                return m_jtJoinType;
            }
            // Unlike the other setters, this one notifies subscribers, so a single assignment can
            // change several joins held in a JoinList.
            set
            {
                m_jtJoinType = value;

				if (OnJoinTypeChanged != null)
					OnJoinTypeChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the Left ITable of the join
        /// </summary>
        public ITable LeftTable
        {
            get
            {
                return m_LeftTable;
            }
            set
            {
                // A value that is not a Table is stored as null, and the getter then returns null.
                m_LeftTable = value as Table;
            }
        }

        /// <summary>
        /// Gets or sets the Right ITable of the join
        /// </summary>
        public ITable RightTable
        {
            get
            {
                return m_RightTable;
            }
            set
            {
                m_RightTable = value as Table;
            }
        }
    } // Join
}
