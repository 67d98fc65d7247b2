using System;

namespace GARRETRA.EG.QueryModel
{
   /// <summary>
	/// Query Model Exception Class.
	/// </summary>
	public class QueryModelException : Exception
    {
		/// <summary>
		/// Every constructor overwrites this, so Not_Set is never observed.
		/// </summary>
		private QueryModelExceptionType m_Type = QueryModelExceptionType.Not_Set;
		/// <summary>
		/// Returns Exception Type.
		/// </summary>
		public QueryModelExceptionType Type { get { return m_Type; } }

		/// <summary>
		/// The constructor never sets this; callers assign it after creation. It is separate from
		/// the base Exception.Data dictionary.
		/// </summary>
		private object m_Data = null;
		/// <summary>
		/// To store arbitary Exception related data.
		/// </summary>
		public object ExceptionData { get { return m_Data; } set { m_Data = value; } }

		/// <summary>
		/// Constructor to initialise all data members.
		/// </summary>
		/// <param name="t">Exception Type.</param>
		/// <param name="strMsg">Exception Message.</param>
		/// <param name="innerE">Inner Exception.</param>
		public QueryModelException(QueryModelExceptionType t, string strMsg, Exception innerE) : base(strMsg, innerE)
        {
			// innerE may be null, as with the Invalid Index error from OrderItemList.
			m_Type = t;
		}

		/// <summary>
		/// Constructor for an exception with no inner exception.
		/// </summary>
		/// <param name="t">Exception Type.</param>
		/// <param name="strMsg">Exception Message.</param>
		public QueryModelException(QueryModelExceptionType t, string strMsg) : this(t, strMsg, null)
		{
		}
	}
}
