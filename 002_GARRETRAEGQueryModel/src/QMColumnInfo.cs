using System;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// Summary description for QMColumnInfo.
	/// </summary>
    internal class QMColumnInfo : IQMColumnInfo, IDisposable
    {
        private string m_strLabel = String.Empty;
        private JAZZ_DMCOLGROUP m_eType = 0;
        private string m_strFormatName = String.Empty;
        private int m_nMaxLen = -1; // init to -1, to handle num chars = 0
        private JAZZ_DMTYPEENUM m_eDMType = 0;
        private string m_strName = String.Empty;
        /// <summary>
        /// -1 until a count is assigned.
        /// </summary>
        private int m_nDistinctValuesAvailable= -1;
        System.Collections.ArrayList m_DistinctValues = new System.Collections.ArrayList();
        private string m_strOFName = String.Empty;
        private UtilityFunctions.EGDATEFORMATCAT m_subcat = UtilityFunctions.EGDATEFORMATCAT.DATEFORMAT;
        private ISASDataAccessor m_DVDataAcc = null;
        private int m_ColNum = 1;

        /// <summary>
        /// Construct the column info.
        /// </summary>
        public QMColumnInfo()
        {
        }

        #region Property accessors

        /// <summary>
        /// Get/set for the ISASDataAccessor being used. This needed for Clean up of ISASDataAccessor
        /// If ISASDataAccessor is opened, when called from VChart while trying to see option
        /// window it fails to delete the table. In case of ColInfo children, ISASDataAccessor is 
        /// not cleaned up properly.
        /// </summary>
        internal ISASDataAccessor DataAcc
        {
            get { return m_DVDataAcc; }
            set { m_DVDataAcc = value;}
        }

        /// <summary>
        /// Set the value for the label to display for this column.
        /// </summary>
        internal string _Label { set { m_strLabel = value; } }

        /// <summary>
        /// Set the format name (advanced option) for this column.
        /// </summary>
        internal string _FormatName { set { m_strFormatName = value; } }

        internal JAZZ_DMCOLGROUP _Type { set { m_eType = value; } }

        internal int _MaxLen { set { m_nMaxLen = value; } }

        internal JAZZ_DMTYPEENUM _DMType { set { m_eDMType = value; } }

        internal string _Name { set { m_strName = value; } }
        internal int DVSAvailable { get { return m_nDistinctValuesAvailable; } set { m_nDistinctValuesAvailable = value; } }

        internal int ColumnNumber { get { return m_ColNum; } set { m_ColNum= value; } }

        #endregion

        #region Cache Methods

        /// <summary>
        /// Get the distinct values for the column.
        /// </summary>
        /// <param name="nStartAt">Where in the list of distinct values to start from. Zero based.</param>
        /// <param name="nNumToGet">How many distinct values to get. Set to 0 to get the rest.</param>
        /// <returns>An array of the distinct values for QM column values that meets the criteria.</returns>
        internal IQMColumnValue[] GetDistinctValues(int nStartAt, int nNumToGet)
        {
	        // Returns null, not an empty array, when nStartAt is at or past the end of the cache.
	        IQMColumnValue[] ret = null;
	        if (nStartAt < m_DistinctValues.Count)
	        {
		        // A count of zero or less means "the rest". Count is used as an upper bound and
		        // then clamped below.
		        nNumToGet = (nNumToGet > 0) ? nNumToGet : m_DistinctValues.Count;

                int nArraySize = nNumToGet;
                if (nNumToGet + nStartAt > m_DistinctValues.Count)
                {
                    // For example, with 10 cached values, nStartAt 8 and nNumToGet 5, this returns
                    // 2 values.
                    nArraySize = m_DistinctValues.Count - nStartAt;
                }

                ret = new IQMColumnValue[nArraySize];
                for (int i = 0; i < nArraySize; ++i)
                {
                    // The as-cast turns any cached item that is not an IQMColumnValue into null.
                    ret[i] = m_DistinctValues[i + nStartAt] as IQMColumnValue;
                }
            }
            return ret;
        }

        /// <summary>
        /// Clear the cache of values.
        /// </summary>
        internal void ClearCache()
        {
            m_DistinctValues.Clear();
        }

        /// <summary>
        /// Add value(s) to the cache of values.
        /// </summary>
        /// <param name="QMValues">The array of values to add to the cache.</param>
        internal void AddValuesToCache(QMColumnValue[] QMValues)
        {
	        // A null or empty array is ignored. Values are appended without checking for
	        // duplicates.
	        if ((QMValues != null) && (QMValues.Length > 0))
	        {
		        for (int i = 0; i < QMValues.Length; ++i)
		        {
			        m_DistinctValues.Add(QMValues[i]);
		        }
	        }
        }

        #endregion

        #region IQMColumnInfo Members

        /// <summary>
        /// Get/set for other format name.
        /// </summary>
        public string OtherFormatName
        {
            get { return m_strOFName; }
            set { m_strOFName = value; }
        }
        

        /// <summary>
        /// Get/set for DateSubCategory.
        /// </summary>
        public UtilityFunctions.EGDATEFORMATCAT DateSubCategory
        {
            get { return m_subcat; }
            set { m_subcat = value; }
        }

        /// <summary>
        /// Gets the numeric value representing the type of the column.
        /// </summary>
        public int ColGroup
        {
            // The enum is exposed as an int. CanChangeTable compares these values to decide
            // whether one column may replace another.
            get { return (int)m_eType; }
        }

        /// <summary>
        /// Gets the format name (advanced option).
        /// </summary>
        public string FormatName
        {
            get { return m_strFormatName; }
        }

        /// <summary>
        /// Gets the label representing the column.
        /// </summary>
        public string Label
        {
            get { return m_strLabel; }
        }

        /// <summary>
        /// Gets the max length of the column.
        /// </summary>
        public int MaxLen
        {
            get { return m_nMaxLen; }
        }

        /// <summary>
        /// Gets the numeric value representing the type of the column.
        /// </summary>
        public int DMType
        {
            get { return (int)m_eDMType; }
        }

        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
        }

        #endregion
 
        #region IDispose
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Called with false from the finalizer. In that case the accessor is not touched, because
        /// it may already have been finalized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(!disposed)
            {
                if(disposing)
                {
                    try
                    {
                        // dispose table's data accessor, if not already done
                        if ((m_DVDataAcc != null) && m_DVDataAcc.IsOpen)
                        {
                            // Close this accessor first
                            m_DVDataAcc.Close();
                            m_DVDataAcc = null;
                        }
                    }
                    catch(Exception)
                    {
                        // A failure to close is swallowed, and the reference is dropped anyway.
                        m_DVDataAcc = null;
                    }

                    // After an explicit Dispose, the finalizer no longer needs to run.
                    GC.SuppressFinalize(this);
                }

                // Set on both paths, so any later Dispose call does nothing.
                disposed = true;
            }
        }
        ~QMColumnInfo()
        {
            Dispose(false);
        }
        #endregion		
    }
}
