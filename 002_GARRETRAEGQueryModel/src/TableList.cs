/*
 * Keeps the ordered list of Table objects in a query. The list is built from XML or grown one
 * table at a time from input data, and written back as XML. Each table added through AddTable gets
 * an alias checked against existing aliases: a validated, trimmed name, suffixed with a number
 * until no alias in the list matches case-insensitively. The class also gathers per-table submit
 * and end-submit strings into single code blocks, closes or validates all tables, and looks tables
 * up by ID or by name plus column. Tables loaded from XML have their alias and location events
 * wired to the query model; AddTable does no such wiring.
 */
using System;
using System.Xml;
using System.Collections;
using System.Text;
using System.Diagnostics;
using GARRETRA.EG.Utilities;
using GARRETRA.EG.DataAccess.DmBridgeToCom;

namespace GARRETRA.EG.QueryModel
{
    /// <summary>
    /// Every foreach here casts each element to Table, so only Table instances may be stored in the
    /// untyped list.
    /// </summary>
    internal class TableList
    {
        #region Members

        private const string TABLE_TAG = "Table";
        /// <summary>
        /// Holds tables in insertion order. Callers get a shallow clone from GetTableList rather
        /// than this list itself.
        /// </summary>
        private ArrayList m_lstTables = null;

        #endregion // Members

        #region Constructors

        public TableList()
        {
            m_lstTables = new ArrayList();
        }

        /// <summary>
        /// Builds one Table per child node of xNode, in document order, and subscribes the query
        /// model's handlers to each table's AliasChanged and TableLocationChanged events.
        /// SetTableAlias is not called on this path, so no alias uniqueness check happens here.
        /// </summary>
        public TableList(XmlNode xNode, EGQueryModel qm)
        {
            int nCount = 0;

            // A node with no children yields an empty list with capacity 0.
            if( xNode.ChildNodes != null )
            {
                nCount = xNode.ChildNodes.Count;
            }

            m_lstTables = new ArrayList(nCount);

            for (int i=0; i < nCount; i++)
            {
                XmlNode child = xNode.ChildNodes[i];

                Table t = new Table(child, qm);
                m_lstTables.Add(t);
                t.AliasChanged += new Table.AliasChangedHandler(qm.OnTableAliasChanged);
                t.TableLocationChanged += new Table.TableLocationChangedHandler(qm.OnNewTableLocationRequested);
            }
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Sets the table's name from its data model and then chooses an alias not yet used in the
        /// list. The name is DisplayName, or TableName when DisplayName is empty. The full name
        /// goes to pTable.TableName before any trimming. The trimmed name is passed to the data
        /// model's validator, and the message it returns becomes the alias candidate.
        /// </summary>
        private void SetTableAlias(Table pTable)
        {
             Debug.Assert(pTable != null);

             
            // Get the table from the data service
            ISASDataModel dm = pTable.DataModel;

            string strAlias = dm.DisplayName;
            if(strAlias.Length == 0)
            {
                strAlias = dm.TableName;
            }

            pTable.TableName = strAlias;

            // Names longer than 32 characters are cut to their first 31; a name of exactly 32 is
            // kept whole. For example, a 40-character name becomes 31 characters.
            if ( strAlias.Length > 32 )
            {
                strAlias = strAlias.Substring( 0, 31 );
            }

            bool bValid = false;
            string strMessage = String.Empty;

            // The validator fills bValid and strMessage. From here on, strMessage rather than
            // strAlias is the alias candidate.
            dm.ValidateGARRETRATableName(strAlias, ref bValid, ref strMessage);

            // Only an invalid result with an empty message fails here. An invalid result with a
            // non-empty message still proceeds, using that message as the candidate.
            if (!bValid && strMessage.Length == 0)
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "Unable to generate a valid table alias", null);

            // Candidates over 31 characters are cut to 30, so a base plus a one- or two-digit
            // suffix stays within 32.
            if ( strMessage.Length > 31 )
            {
                strMessage = strMessage.Substring( 0, 30 );
            }

            // This is the base for numbered retries: the candidate first, then base1, base2, and
            // so on.
            string strNewPrefix = strMessage;
            int n = 0; 

            // Retries while the candidate collides with an existing alias and is at most 32
            // characters. Example: if CLASS and CLASS1 are taken, the loop tries CLASS1, then
            // CLASS2, and stops at CLASS2.
            while( ListContainsAlias(strMessage) && strMessage.Length <= 32 )
            {
                strMessage = String.Format("{0}{1}",strNewPrefix, (++n).ToString());
            }

            // This is reached when a suffix pushes the candidate past 32 characters, whether or
            // not it collides. Example: a 30-character base with suffixes 1 to 99 all taken
            // reaches suffix 100 and a length of 33.
            if (strMessage.Length > 32)
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Unable to generate a valid table alias", null);
            }

            pTable.Alias = strMessage;

        }

        /// <summary>
        /// Compares upper-cased aliases, so Class and CLASS count as the same. Returns false for an
        /// empty list.
        /// </summary>
        private bool ListContainsAlias(string alias)
        {
            string buf = alias.ToUpper();
            bool bContainsAlias = false;

            foreach(Table table in m_lstTables)
            {
                string pAlias = table.Alias.ToUpper();
                if (pAlias.Equals(buf))
                {
                    bContainsAlias = true;
                    break;
                }
            }

            return bContainsAlias;
        }

        /// <summary>
        /// The alias is chosen before the table is added, so the uniqueness check never sees the
        /// new table itself. Null input throws ArgumentNullException. An alias failure throws
        /// QueryModelException and leaves the list unchanged.
        /// </summary>
        public Table AddTable(ICanBeInputData id)
        {
            if(id == null )
                 throw new ArgumentNullException("id", "InputData cannot be null");

            Table table = new Table(id);
            SetTableAlias(table);
            m_lstTables.Add(table);

            return table;
        }

        /// <summary>
        /// Calls Close on every table in list order, passing DeAssign through. An exception from
        /// one table stops the remaining closes.
        /// </summary>
        public void CloseAllTables(bool DeAssign)
        {
            foreach(Table t in m_lstTables)
            {
                t.Close(DeAssign);
            }
        }

        /// <summary>
        /// Removes the first matching entry by ArrayList equality. A table that is not in the list
        /// is ignored.
        /// </summary>
        public void DeleteTable(Table pTable)
        {
            if (m_lstTables.Contains(pTable))
            {
                m_lstTables.Remove(pTable);
            }
        }

        public int GetTableCount()
        {
            return m_lstTables.Count;
        }

        /// <summary>
        /// Returns a shallow copy: adding to or removing from the copy leaves this list alone, but
        /// the Table objects themselves are shared.
        /// </summary>
        public ArrayList GetTableList()
        {
            return (ArrayList)m_lstTables.Clone();
        }

        public bool IsTableInQuery( Table t )
        {
            return m_lstTables.Contains(t);
        }

        /// <summary>
        /// Runs a linear search by ID using string equality. Returns the first match, or null when
        /// no table matches.
        /// </summary>
        public Table GetTable(string id)
        {
            Table pTable = null;

            foreach( Table t in m_lstTables )
            {
                if( t.ID == id )
                {
                    pTable = t;
                    break;
                }
            }

            return pTable;

        }

        /// <summary>
        /// Returns the first table whose TableName or Alias exactly equals strTable
        /// (case-sensitive) and that returns non-null column info for strColumn; otherwise returns
        /// null. A table that matches by name but lacks the column is skipped, so a later table
        /// with the same name can still match.
        /// </summary>
        public Table GetTable(string strTable, string strColumn)
        {
            Table pTable = null;

            if (null != m_lstTables && m_lstTables.Count > 0)
            {
                foreach (Table t in m_lstTables)
                {
                    if (t.TableName == strTable || t.Alias == strTable)
                    {
                        IQMColumnInfo info = t.GetColumnInfo(strColumn);

                        if (null != info)
                        {
                            pTable = t;
                            break;
                        }
                    }

                }
            }

            return pTable;

        }

        /// <summary>
        /// Writes one Table element per table, in list order, and lets each table write that
        /// element's content. An empty list writes nothing. The XML constructor rebuilds the list
        /// in child order, so the written order becomes the reloaded order.
        /// </summary>
        internal void WriteSerializationString( XmlTextWriter xWriter )
        {

            if( m_lstTables != null && m_lstTables.Count > 0 )
            {
                foreach (Table pTable in m_lstTables)
                {
                    xWriter.WriteStartElement(TABLE_TAG);
                    pTable.WriteSerializationString(xWriter);
                    xWriter.WriteEndElement();
                }
            }

        }

        #endregion // Methods

        #region Properties

        
        /// <summary>
        /// Joins each table's non-empty SubmitString, each followed by a newline. Returns
        /// String.Empty when no table has one.
        /// </summary>
        internal string AssignLibCode 
        {
            get
            {
           
                StringBuilder sb = new StringBuilder();

                foreach (Table table in m_lstTables)
                {
                    string strSubmit = table.SubmitString;
                    if (strSubmit != null && strSubmit.Length > 0)
                        sb.AppendFormat("{0}{1}", 
                                            strSubmit,
                                            Environment.NewLine);
                }

                if (sb.Length > 0)
                    return sb.ToString();

                else
                    return String.Empty;

            }
        }

        /// <summary>
        /// Unlike AssignLibCode, this appends every table's EndSubmitString followed by a newline,
        /// even when the string is null or empty. As a result, n tables yield at least n newlines,
        /// and an empty list yields an empty string.
        /// </summary>
        internal string UnAssignLibCode
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                foreach (Table table in m_lstTables)
                {
                   sb.AppendFormat("{0}{1}", 
                        table.EndSubmitString,
                        Environment.NewLine);
                        
                }

                return sb.ToString();
            }
        }

        #endregion // Properties

        #region Utility Methods

        /// <summary>
        /// Returns false as soon as one table fails IsValid. Returns true when every table passes,
        /// and also for an empty list.
        /// </summary>
        internal bool ValidateTables()
        {
            bool bValid = true;

            foreach (Table t in m_lstTables)
            {
                if (!t.IsValid())
                {
                    bValid = false;
                    break;
                }
            }

            return bValid;
        }

        #endregion //Utility Methods

    }
} // namespace
