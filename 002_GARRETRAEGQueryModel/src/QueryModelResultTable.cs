namespace GARRETRA.EG.QueryModel
{
   	using System;
	using GARRETRA.EG.Utilities;
	using GARRETRA.EG.DataAccess.DmBridgeToCom;

	/// <summary>
	/// This class is intended to serve as a result from a QueryModel.  It's main purpose is to expose to
	/// the end user the SubmitString from the DmBridge object, and make it conform to IInputData
	/// so it will fit in to the node and lineage process.
	/// </summary>
	public class QueryModelResultTable : ICanBeInputData, IDisposable
	{
		#region Constructor
	
		public QueryModelResultTable ( DmBridge DmBridge, EGQueryModel parent )
		{
            m_QueryModel = parent;
            m_DMBridge = DmBridge;
            // The accessor is opened as soon as the table is built. With a null DmBridge it stays
            // null and no exception is raised here.
            m_DataAcc = GetOpenDataAccessor(1L) as ISASDataAccessor;
		}
       
        #endregion

        #region Private Members
		private DmBridge m_DMBridge = null;
	    private ISASDataAccessor m_DataAcc = null;
        private EGQueryModel m_QueryModel = null;
		private System.Guid m_ID = Guid.NewGuid();
		private string m_strMember = System.String.Empty;
		private string m_strLibrary = System.String.Empty;
		private string m_strActiveDataSource = System.String.Empty;
		private bool disposed = false; 
		#endregion

		#region ICanBeInputData interface implementation
		
		/// <summary>
		/// Closes the accessor object.
		/// </summary>
		/// <returns>True if Successful, false otherwise</returns>
		public bool CloseAccessor()
		{
			bool ret = true;

			if (m_DataAcc != null)
			{
				try
				{
					if (m_DataAcc.IsOpen)
						m_DataAcc.Close();

					// Clearing the reference makes the next GetOpenDataAccessor create a new
					// accessor. If Close throws, the reference is kept and the error is rethrown
					// as a QueryModelException.
					m_DataAcc = null;
				}
				catch (System.Runtime.InteropServices.COMException COMe)
				{
					throw new QueryModelException(QueryModelExceptionType.DataModel_Error, "Error closing querymodel result table", COMe);
				}
			}
			return ret;
		}

        /// <summary>
        /// Checks the present ICanBeInputData object against the ICdanBeInputData passed into the arguments to see if they are the same
        /// </summary>
        /// <param name="data">An ICanBeInputData object to check against</param>
        /// <returns>True if the two ICanBeInputData objects are the same</returns>
        public bool IsSameData(ICanBeInputData data)
		{
			bool ret = false;
			//no comparison exists for these.
			return ret;
		}


		/// <summary>
		/// Validates that the ICanBeInputData object is in the Workspace server.
		/// </summary>
		/// <returns>True if it is valid, otherwise False</returns>
		public bool Validate( )
		{
			bool ret = true;
			return ret;
		}
		
		/// <summary>
		/// ProtectAccessor is called by clients when they do not want the accessor closed.  It simply returns some value.  This method does nothing
		/// on EG.
		/// </summary>
		/// <returns>True.</returns>
		public bool ProtectAccessor()
		{	
			bool ret = true;
			return ret;
		}
		

		//No UI on EG.  No events.
		public event AccessorBeingUsedHandler AccessorBeingUsed;
	  
		/// <summary>
		/// This returns whether or not the Accessor is being used.
		/// </summary>
		/// <returns>Always returns false, this will return false on EG.</returns>
		public bool IsAccessorBeingUsed()
		{
			return false;
		}

		
		/// <summary>
		/// This will initialize this instance of the data.  It will be necessary to call this function after making any
		/// modifications to the underlying data.
		/// </summary>
		/// <returns>True if the call succeeded, False if it did not</returns>
		public bool Initialize()
		{
			Boolean ret = true;
            
			try
			{
                // Any exception, including one from ApplyQuery, is reported as false rather than
                // thrown.
                m_QueryModel.ApplyQuery();
                
                // Only an existing accessor is reopened. After CloseAccessor has cleared it,
                // Initialize leaves it null.
                if (m_DataAcc != null)
                    m_DataAcc = GetOpenDataAccessor(1L) as ISASDataAccessor;
			}
            catch (Exception)
            {
                ret = false;
            }

			return ret;
		}

        /// <summary>
        /// This will return an opened accessor object of the type specified.
        /// </summary>
        /// <param name="JAZZ_OPENMODE">The open mode of the Accessor</param>
        /// <returns>An opened DataAccessor End User COM object.</returns>
        public object GetOpenDataAccessor(Int64 JAZZ_OPENMODE)
        {
            object retObject = null;
            // Returns null when there is no DmBridge, or when CreateDataAccessor yields null. An
            // accessor that is already open is returned as is, without reprotecting the input
            // tables.
            if (m_DMBridge != null)
            {
                try
                {
                    if (m_DataAcc == null)
                        m_DataAcc = m_DMBridge.CreateDataAccessor();

                    if (m_DataAcc != null)
                    {
                        if (!m_DataAcc.IsOpen)
                        {
                            //Before we open the accessor, we need to protect the accessors on all the inputtables so they aren't closed as
                            //we open this one
                            ProtectTableAccessors();
                            m_DataAcc.DataBind = (int)BIND_TYPE.BOTH;
                            // The open mode is always READ, whatever JAZZ_OPENMODE holds.
                            m_DataAcc.OpenMode = (int)OPEN_MODE.READ;
                            m_DataAcc.Open();
                        }
                        retObject = m_DataAcc;
                    }
                }
                catch (System.Runtime.InteropServices.COMException COMe)
                {
                    throw new QueryModelException(QueryModelExceptionType.DataModel_Error, "Unable to open QueryModel result table", COMe);
                }
            }
            return retObject;
        }

        /// <summary>
		/// The DmBridge object that produces the result table.
		/// </summary>
		public object DataModel
		{
			get
			{
				return this.m_DMBridge;
			}
		}


		/// <summary>
		///  When the AccessorClosing event is fired it is up to the client to determine if this clean up should proceed,
		///  based on the value stored in the ICBIDEventArgs.cancel flag.  Whenever possible the client should clean up their
		///	 references proir to this being called as this can break the UI if it is called on a disposed instance.
		/// </summary>
		public event CloseAccessorHandler AccessorClosing;

		/// <summary>
		/// Always returns true.  Temp tables will always be deleted from the WorkSpace.
		/// </summary>
		public bool IsTemporary
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Always returns null
		/// </summary>
		public string LibrefString
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The library of the result table.
		/// </summary>
		public string Library
		{
			get
			{
				return this.m_strLibrary;
			}
			set
			{
				this.m_strLibrary = value;
			}
		}

		/// <summary>
		/// The member of the result table.
		/// </summary>
		public string Member
		{
			get
			{
				return this.m_strMember;
			}
			set
			{
				this.m_strMember = value;
			}
		}

		/// <summary>
		/// This is an ID.  It will be unique at least to this instance of GARRETRA.EG.QueryModel
		/// </summary>
		public System.String ID
		{
			get
			{
				// The GUID is created once per instance, so the ID stays stable for the object's
				// lifetime.
				return this.m_ID.ToString();
			}
		}

		/// <summary>
		/// This property returns the server of the query model.
		/// </summary>
		public string Server
		{
			get
			{
                return m_QueryModel.Server;
			}
		}


		/// <summary>
		/// Always returns true.
		/// </summary>
		public bool LockAccessor
		{
			get
			{
				return true;
			}
			set
			{
				//no code to support this
			}
		}

		/// <summary>
		/// The active data source of the result table.  Used for lineage purposes.
		/// </summary>
		public string ActiveDataSource
		{
			get
			{
				return this.m_strActiveDataSource;
			}
			set
			{
				this.m_strActiveDataSource = value;
			}
		}

        public event ProtectAccessorHandler AccessorBeingProtected;

		/// <summary>
		/// This property returns the submit string from the dmbridge object
		/// </summary>
		public string SubmitString
		{
			get
			{
				return this.m_DMBridge.SubmitString;
			}
		}

		/// <summary>
		/// This property returns a clean up code for libnames.  Currently set to return an empty string.
		/// </summary>
		public string LibNameClearCode
		{
			get
			{
				return System.String.Empty;
			}
		}

		
		/// <summary>
		/// This property should return the libname code for the dataset being referenced.  Currently returns an empty
		/// string as queries are assumed to stay in a single libname.
		/// </summary>
		public string LibNameCode
		{
			get
			{
				return System.String.Empty;
			}
		}

		/// <summary>
		/// This property returns the result table's name.
		/// </summary>
		public string Label
		{
			get
			{
				return m_DMBridge.TableName;
			}
		}

		/// <summary>
		/// This calls the internal dispose with bool = true.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}


		/// <summary>
		/// This function cleans up references to COM objects and calls the AccessorClosing event.
		/// </summary>
		/// <param name="disposing">True if we want to dispose the object, false otherwise</param>
		public void Dispose(bool disposing)
		{
			// The accessor cleanup runs on every call, not only the first. AccessorClosing is
			// raised only while the accessor is open.
			if (this.m_DataAcc != null)
			{
				try
				{	
					if (this.m_DataAcc.IsOpen)
					{
						try
						{
							//run any other clean up code here.
							if (this.AccessorClosing != null)
							{
								ICBIDEventArgs ea = new ICBIDEventArgs();
								ea.Cancel = false;
								// The finally block below closes the accessor even if a handler
								// throws. The outer finally clears the reference even if Close
								// throws.
								this.AccessorClosing(this, ref ea);
							}
						}
						finally
						{
							//ensure we close the accessor...
							this.m_DataAcc.Close();
						}
					}
				}
				finally
				{
					this.m_DataAcc = null;
				}
			}
			if (!this.disposed)
			{
				// Only an explicit Dispose suppresses the finalizer; the finalizer path passes
				// false.
				if (disposing)
				{
					GC.SuppressFinalize(this);
				}
				this.disposed = true;
			}
		}
		#endregion

		#region override Destructor

		/// <summary>
		/// This is the destructor that calls the dispose method.
		/// </summary>
		~QueryModelResultTable()
		{
			Dispose(false);
		}
		#endregion
		#region Internal Methods
		/// <summary>
		/// This function protects any other inputtables accessors from being closed, generally when opening the Resulttable
		/// </summary>
		private void ProtectTableAccessors()
		{
            // Called just before Open so that opening this accessor does not close the accessors
            // of the query's input tables. Tables with no input data are skipped.
            ITable[] tables = m_QueryModel.GetTableList();

			ICanBeInputData icbid;
            foreach (ITable table in tables)
            {
                icbid = table.InputData;
                if (icbid != null)
                    icbid.ProtectAccessor();
            }
		}
		#endregion 
	}
}
