using System;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// Event arguments for query model events
	/// </summary>
    public class QueryModelEventArgs : EventArgs, IQueryModelEventArgs
    {
        /// <summary>
        /// Each constructor sets only what it takes. The table constructor leaves result null, and
        /// the result constructor leaves table null.
        /// </summary>
        private QUERYMODEL_EVENT_TYPE m_EventType;
        private ITable m_ITable;
        private IResult m_IResult;
        /// <summary>
        /// Get the Event that hook is notifying with.
        /// </summary>
        public QUERYMODEL_EVENT_TYPE EventType
        {
            get { return m_EventType; }
        }

        /// <summary>
        /// Get the Table this event is concerning.
        /// </summary>
        public ITable table
        {
            get { return m_ITable; }
        }

        /// <summary>
        /// Get the result this event is concerning.
        /// </summary>
        public IResult result
        {
            get { return m_IResult; }
        }

        /// <summary>
        /// Empty unless set; only meaningful for alias-change events.
        /// </summary>
        private string m_strOldAlias = string.Empty;

        /// <summary>
        /// Constructor to take eventtype
        /// </summary>
        /// <param name="table">Table this event is concerning.</param>
        /// <param name="t">Event type.</param>
        public QueryModelEventArgs(ITable table, QUERYMODEL_EVENT_TYPE t)
        {
            m_ITable = table;
            m_EventType = t;
            m_obj = null;
            // Every constructor starts with no attached object and FT_NONE, which callers may
            // override through the setters.
            m_FilterType = QM_FILTERTYPE.FT_NONE;
        }

        /// <summary>
        /// Constructor to take eventtype
        /// </summary>
        /// <param name="t">Event type.</param>
        public QueryModelEventArgs(QUERYMODEL_EVENT_TYPE t)
        {
            m_EventType = t;
            m_ITable = null;
            m_obj = null;
            m_FilterType = QM_FILTERTYPE.FT_NONE;
        }

        /// <summary>
        /// Constructor to take eventtype and result
        /// </summary>
        /// <param name="result">Result this event is concerning.</param>
        /// <param name="t">Event type.</param>
        public QueryModelEventArgs(IResult result, QUERYMODEL_EVENT_TYPE t)
        {
            m_IResult = result;
            m_EventType = t;
            m_obj = null;
            m_FilterType = QM_FILTERTYPE.FT_NONE;
        }

        /// <summary>
        /// Old Alias for changed event, valid only for ADD_ALIAS type alias.
        /// </summary>
        public string OldAlias
        {
            get { return m_strOldAlias; }
            set { m_strOldAlias = value; }
        }
        private object m_obj;

        /// <summary>
        /// Att. object, to help in making copy of subselection filters.
        /// </summary>
        public object obj
        {
            get { return m_obj; }
            set { m_obj = value; }
        }

        private QM_FILTERTYPE m_FilterType;

        /// <summary>
        /// Type of Filter. Homegrown, imported, etc
        /// </summary>
        public QM_FILTERTYPE FilterType
        {
            get { return m_FilterType; }
            set { m_FilterType = value; }
        }

        /// <summary>
        /// Null until a caller sets it.
        /// </summary>
        private string m_Log;

        /// <summary>
        /// Result Table Log.
        /// </summary>
        public string ResultTableLog
        {
            get { return m_Log; }
            set { m_Log = value; }
        }

    }
}
