using System;
using System.Xml;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Diagnostics;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.DataAccess.Credentials;
using System.Collections;
using System.Text;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.QueryModel
{
	[GuidAttribute("0F0D1A4A-D577-4e08-BFF4-E8228D4172A3")] 
	public class Table : ITable, IDisposable
	{
		#region Pvt Data
		/// <summary>
		/// [Caching] Full Library Reference PASSWORD= (tagged or plain)
		/// </summary>
		private string m_strLibRefPlain = String.Empty;
		/// <summary>
		/// [Caching] Full Library Reference PASSWORD= (tagged)
		/// </summary>
		private string m_strLibRefTag = String.Empty;

		private Guid m_ID;

		// Serialized Values
		private string m_strAlias    = String.Empty;

		// After a successful SetLibraryAndMember these values are valid
		private string m_strLibrary  = String.Empty;
		private string m_strMember   = String.Empty;
		private string m_strTableName = String.Empty; // [Caching] Cached gCachedTableName
		private string m_strQueryServer = String.Empty;
		private string m_strDataID = String.Empty;

		// Distinct Values Libref
		private string m_strDVLibRef = String.Empty;

		private GARRETRA.EG.DataAccess.DmBridgeToCom.ISASDataAccessor m_DataAcc
			= null;
		private ICanBeInputData m_InputData = null;

		private DmBridge m_QueryServerDataModel = null;

		private Hashtable m_ColInfoMap = null;

		private int     m_nNumRows = -1;
		private int     m_nNumCols = -1;

		// added for the async libref cleanup work
		private string m_strLibRefAssign   = string.Empty;
		private string m_strLibRefUnAssign = string.Empty;

		private bool m_bLibWasAssigned     = false;


		#region Serialize XML Tag Names

		private const string TABLE_ID_TAG       = "ID";
		private const string PROJECTMEMBER_TAG  = "IsProjectMember";
		private const string DATAMODEL_TAG      = "DataModel";
		private const string ALIAS_TAG          = "Alias";

		private const string DATA_ID = "DataID";

		#endregion

		#endregion

		#region Events

		internal delegate void AliasChangedHandler(object sender, QueryModelEventArgs ea);
		internal event AliasChangedHandler AliasChanged;

		internal delegate void TableLocationChangedHandler(object sender, ref QueryModelEventArgs ea);
		internal event TableLocationChangedHandler TableLocationChanged;

		#endregion


		public Table(ICanBeInputData id)
		{
			m_ColInfoMap = new Hashtable();
			m_ID = Guid.NewGuid();
			
			m_InputData = id;
			m_InputData.AccessorClosing += new CloseAccessorHandler(DataAccessorClosing);

			m_strDataID = id.ID;
		}

		/// <summary>
		/// Rebuilds a table from what WriteSerializationString wrote. It has no input data until the
		/// host sets InputData to the data whose ID is DataID.
		/// </summary>
		internal Table(XmlNode xNode, EGQueryModel qm)
		{
			m_ColInfoMap = new Hashtable();
			XmlElement xElem = xNode[TABLE_ID_TAG];
			if (null != xElem)
			{
				m_ID = new Guid(xElem.InnerText);
			}
			else
			{
				m_ID = Guid.NewGuid();
			}
			xElem = xNode[ALIAS_TAG];
			if (null != xElem)
			{
				m_strAlias = xElem.InnerText;
			}
			xElem = xNode[DATA_ID];
			if (null != xElem)
			{
				m_strDataID = xElem.InnerText;
			}
		}

		internal UtilityFunctions.EGDATEFORMATCAT GetCatFromFormatName(string strFormat)
		{
			UtilityFunctions.EGDATEFORMATCAT nCat = UtilityFunctions.EGDATEFORMATCAT.NONE;

			if (null != InputData.DataModel)
			{
				System.Array iInfo = new int[0];
				System.Array strInfo = new string[0];

				System.Array typeIds = new int[0];
				System.Array formatSpecifier = new int[0]; 
				System.Array fuzz = new int[0];
				int nFormatCount = 0;

				#region Get the values from the enumerator
			
				System.Array formatCatalog = new int[1]; // Needs to be a SAFEARRAY Type *not* TypeId_Empty
				System.Array formatNameSpec = new int[0];

				DmBridge dm = InputData.DataModel as DmBridge;
				
				if (null != dm)
				{
					IWorkspace ws = dm.GetDataWorkspace();
					if (null != ws)
					{
						IFormatEnumerator formatEnum = ws.Utilities.FormatService.EnumerateFormats(
							ref formatCatalog, FormatServiceNameMatchOp.FormatServiceEqual,
							strFormat,
							ref typeIds, // the code assumes an Empty Array here
							ref formatSpecifier, // the code assumes an Empty Array here
							string.Empty, // the code assumes an empty BSTR
							ref fuzz, out nFormatCount);

						if (1 == nFormatCount)
						{
							formatEnum.GetInfo(0, nFormatCount, out iInfo,
								out strInfo, out iInfo, out strInfo,
								out iInfo, out iInfo, out iInfo,
								out strInfo, out strInfo, out iInfo,
								out iInfo, out strInfo, out fuzz,
								out formatNameSpec, out formatCatalog, out iInfo);
							string strCategory = (string)formatNameSpec.GetValue(0);

							if ("DATETIME" == strCategory.Trim().ToUpper())
							{
								nCat = UtilityFunctions.EGDATEFORMATCAT.DTF_DATETIME;
							}
						}
					}
				}

				#endregion
			}

			return nCat;
		}

		private void DeassignUniqueLibref()
		{
			// Only a table that holds an assigned libref has anything to release. Both cached
			// forms are cleared and the assigned flag reset only after the server call, so a
			// failure leaves them set for a retry.
			if ((null != m_strLibRefPlain) && (m_strLibRefPlain.Length > 0)) 
			{
				if (null != m_InputData)
				{
					DmBridge d = m_InputData.DataModel as DmBridge;

					if (null != d)
					{
						try 
						{
							// The libref lives on the query server. When that is not the source
							// model's server, a workspace for the query server is passed so the
							// deassign runs where the libref was made.
							if (m_strQueryServer != null 
								&& m_strQueryServer == d.Server)
							{
								d.DeassignUniqueLibref(
									m_strLibRefPlain, 
									null);
							}
							else
							{
								DmBridge t = new DmBridge();
								t.Server = m_strQueryServer;
								IWorkspace ws = t.GetDataWorkspace();
								d.DeassignUniqueLibref(
									m_strLibRefPlain, 
									ws);
							}
						}
						catch(System.Runtime.InteropServices.COMException cex)
						{
							// This exception type is the one Close, Dispose and the InputData
							// setter swallow, so a failed deassign never stops the rest of the
							// cleanup.
							throw new QueryModelException(
								QueryModelExceptionType.DeAssignLibref_Failed, 
								"Unable to deassign libref", cex);
						}
					}
				}
				m_strLibRefPlain = string.Empty;
				m_strLibRefTag = string.Empty;

				// added for the asynch cleanup
				m_bLibWasAssigned = false;
			}
		}

		/// <summary>
		/// This gets an Accessor and Protects it. It will not free (Close) it. Use 
		/// ahc.ReleaseReadAccessor() to do that. 
		/// </summary>
		/// <exception cref="QueryModelException(QueryModelExceptionType.InputData_Error, \"Unable to open data\", ...)"></exception>		
		private void OpenDataAccessor()
		{
			// The accessor is opened once and reused until DataAccessorClosing or
			// CleanupCachedStuff sets it back to null.
			if (null == m_DataAcc)
			{
				try
				{
					m_DataAcc = m_InputData.GetOpenDataAccessor((int)BIND_TYPE.COLUMNWISE) as GARRETRA.EG.DataAccess.DmBridgeToCom.ISASDataAccessor;
					// The accessor is protected after it is opened, so a second user closing the
					// input data does not pull it away while this table reads it.
					if (!m_InputData.ProtectAccessor())
					{
						throw new QueryModelException(
							QueryModelExceptionType.InputData_Error, 
							"Can't get read accessor", 
							null);
					}
				}
					#region catch Sommething went wrong
				catch (System.Runtime.InteropServices.COMException cex)
				{
					// [throws]
					throw new QueryModelException(
						QueryModelExceptionType.DataModel_Error, 
						"Unable to open data", cex);
				}
				catch (Exception ex)
				{
					// [throws]
					QueryModelException gen = new QueryModelException( 
						QueryModelExceptionType.InputData_Error,
						"Unable to open data", ex);
					gen.ExceptionData = this;
					throw gen;
				}
				#endregion
			}
		}

		private IQMColumnInfo GetColInfo(ISASColumn col, int nLoc)
		{
			QMColumnInfo qi = new QMColumnInfo();
			
			qi._FormatName = col.FormatName;
			qi._Label      = col.Label;
			qi._MaxLen     = (int)col.MaxLength;
			qi._Type       = (JAZZ_DMCOLGROUP)col.DMColumnGroup;
			qi._Name       = (string)col.Name;
			qi._DMType     = (JAZZ_DMTYPEENUM)col.DMType;
			// nLoc is zero-based and ColumnNumber is one-based. For example, the accessor column
			// at position 3 is stored under key 2 with ColumnNumber 3.
			qi.ColumnNumber = nLoc+1; // 1..NumCols

			string strOtherFormat = string.Empty;
			int width = 0;
			int dec = 0;
			col.GetFormatNameWidthDecimal(ref strOtherFormat, ref width, ref dec);
			qi.OtherFormatName = strOtherFormat;
			// Hashtable.Add throws on a duplicate key, so callers add a position only when it is
			// not cached yet.
			m_ColInfoMap.Add(nLoc, qi);

			return  qi;
		}

		private IQMColumnInfo GetColInfobyName(string strColName)
		{
			IQMColumnInfo ici = null;
			ICollection ICollectionColInfo = m_ColInfoMap.Values;
			// This is a linear scan over the cached columns only. A column that has never been
			// fetched by index or name is not found and null is returned.
			foreach (QMColumnInfo ici1 in ICollectionColInfo)
			{
				if (ici1.Name == strColName)
				{
					ici = ici1;
					break;
				}
			}
			return ici;
		}
        internal void CleanupCachedStuff(bool deAssign)
        {
            QueryModelException err = null;
            // The per-column distinct-value accessors are closed first, before the shared input
            // accessor they were protected against is closed.
            ICollection ICollectionColInfo = m_ColInfoMap.Values;

            //  Clean the     up of the qi.DataAcc may throw an exception if the underlying
            //  data is already closed  -- Need yo ignore it
            if (ICollectionColInfo.Count > 0)
            {
                foreach (QMColumnInfo ici in ICollectionColInfo)
                {
                    if (ici.DataAcc != null)
                    {
                        try
                        {
                            ici.DataAcc.Close();
                            ici.DataAcc = null;
                        }
                        catch (Exception )
                        {
                            // this is okay
                        }
                    }

                }
            }
            if (m_InputData != null)
            {
                // The distinct-value libref is kept across calls while deAssign is false. It is
                // released, and the column cache disposed, only on a full deassign.
                if (deAssign && m_strDVLibRef.Length > 0)
                {
                    try
                    {
                        if (m_strDVLibRef.Length > 0 && !(m_InputData is QueryModelResultTable)) 
                        {
                            DmBridge d = m_InputData.DataModel as DmBridge;
                            if (null != d)
                            {
                                d.DeassignUniqueLibref(m_strDVLibRef, null);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        string str = e.Message;
                        if (Debugger.IsAttached)
                        {
                            Debug.WriteLine(str);
                            Debug.Assert(false, str);
                        }
                    }
                    m_strDVLibRef = string.Empty;

                    ICollection ic = m_ColInfoMap.Values;
                    foreach (QMColumnInfo ici in ic)
                    {
                        ici.Dispose();
                    }
                    m_ColInfoMap.Clear();
                }

                // The shared accessor is closed, and the table's libref released, only when no
                // other user holds the accessor.
                if (deAssign && !m_InputData.IsAccessorBeingUsed())
                {
                    m_InputData.CloseAccessor();
                    try
                    {
                        DeassignUniqueLibref();
                    }
                    catch (QueryModelException qme)
                    {
                        // A deassign failure is held back until every field below is reset, and is
                        // rethrown at the end. The table is then left cleared even when the server
                        // call fails.
                        err = qme;
                    }
                }
            }

            if (null != m_QueryServerDataModel)
            {
                m_QueryServerDataModel = null;
            }

            m_strLibrary = string.Empty;
            m_strMember  = string.Empty;
            m_strTableName  = string.Empty;
            m_nNumCols = -1;
            m_nNumRows = -1;
            m_DataAcc = null;
            m_ColInfoMap.Clear();
            // Clearing this flag makes the next Library, Member or LibRef access assign a new
            // libref on the query server.
            m_bLibWasAssigned = false;
            if (null != err)
            {
                throw err;
            }
        }
		private GARRETRA.EG.DataAccess.DmBridgeToCom.ISASDataAccessor OpenDVAccessor(QMColumnInfo qi)
		{
			GARRETRA.EG.DataAccess.DmBridgeToCom.ISASDataAccessor dataService = null;
			DmBridge dm = m_InputData.DataModel as DmBridge;
			if (null != dm)
			{
				// Copy the same info that we got from the 
				// GetData() model as *this model 
				DmBridge dataModel = new DmBridge();

				string strServer = dm.Server;
				// If this source used query/join/filter, need to point to the query server
				if (strServer == null || strServer.Length == 0)
				{
					strServer = m_strQueryServer;
				}
				dataModel.Server = strServer;
				dataModel.SqlCount = false;

				string strMember  = "QDIS"; // hard-coded
				string strLibrary = "WORK"; // we'll assign our own temporary one

				// Need to Assign temp libref if user hasn't previously made call, otherwise
				//	distinct values call will fail because Rsubmit doesn't perform the same assignment
				string strFinalLibRef =
					dataModel.GenerateUniqueMemberName(strServer, strLibrary, strMember);

				dataModel.SetLibrefString(strLibrary, strFinalLibRef);
				StringBuilder sb = new StringBuilder("SELECT DISTINCT ");
				sb.Append(UtilityFunctions.GARRETRAValidLiteral(qi.Name));
				// The libref for the source is assigned only on the first distinct-value request.
				// It is reused after that and released in CleanupCachedStuff(true).
				if (m_strDVLibRef.Length == 0) // deAssign Later
				{
					string strAssignedLib = string.Empty;
					string strAssignedMem = string.Empty;
					string strDSName = m_InputData.ActiveDataSource;
					// This is temporary fix. It seems that assigning libref for distinct values
					// request may failed because the underlying provider takes time to finish
					// processing request we sent previously. 
					if (m_InputData is QueryModelResultTable)
					{
						QueryModelResultTable qmt = (QueryModelResultTable)m_InputData;
						strAssignedLib = qmt.Library;
						strAssignedMem = qmt.Member;
					}
					else
					{
						dm.AssignUniqueLibref(strDSName, null, 
							ref strAssignedLib,
							ref strAssignedMem);
					}
					// We need to use correct Library so we can look up naming convention settings
					m_strDVLibRef = string.Format("{0}.{1}", 
						GetSDSLibRef(strAssignedLib, strServer), 
						strAssignedMem);
				}
				sb.AppendFormat(" FROM {0} ORDER BY {1}", 
					m_strDVLibRef,
					UtilityFunctions.GARRETRAValidLiteral(qi.Name));
				dataModel.Command = sb.ToString();
				dataModel.SqlCommandSource = (int)SOURCE_TYPE.COMMAND;

				try 
				{
					// When the main accessor is read-only it must be protected first. If that
					// fails, null is returned and the caller caches no values.
					if (m_DataAcc.OpenMode == (int)OPEN_MODE.READ
						&& !m_InputData.ProtectAccessor())
					{
						return null;
					}
					// Now Get The Distinct Values
					dataService = dataModel.CreateDataAccessor();

					// Don't go get the text 
					dataService.DataBind = (int)BIND_TYPE.BOTH;
					dataService.OpenMode = (int)OPEN_MODE.READ;
					// The accessor is opened in pre-read mode, so its NumRows can be read before
					// values are fetched.
					dataService.OpenPreRead();
				}
				catch (COMException comex)
				{
					Debug.WriteLine(comex.Message);
					// A half-opened accessor is closed before the exception is wrapped, so it does
					// not stay open on the server.
					if (null != dataService) 
					{
						try 
						{
							Debug.Write("Distinct Values Accessor: ");
							if (dataService.IsOpen) 
							{
								Debug.WriteLine(" Already Open");
								dataService.Close();
							}
							else 
							{
								Debug.WriteLine(" Not Open");
							}
						}
						catch (Exception ex) 
						{
							Debug.WriteLine(ex.Message);
						}
						dataService = null;
					}
					throw new QueryModelException(
						QueryModelExceptionType.DataModel_Error, 
						"Unable to open data accessor", 
						comex);
				}
			}
			return dataService;
		}

		private QMColumnValue[] GetDistinctValues(QMColumnInfo qi, int nStartAt, int nNumValsToGet)
		{
			QMColumnValue[] qv = null;
			QMColumnValue qval;
			// The distinct-value accessor returns a single column, so the value is always read
			// from column 1.
			int nCol = 1; // collnumber on a new Dataservice view

			// Get Dist. Vals Into Some Global Struct
			if (null == qi.DataAcc)
			{
				qi.DataAcc = OpenDVAccessor(qi);
			}
			if (null != qi.DataAcc)
			{
				ISASDataAccessor dataService = qi.DataAcc;

				try 
				{
					// Zero or a negative count means all rows. A NumRows of -1 means the count is
					// unknown, and the loop then runs until EOF.
					nNumValsToGet = nNumValsToGet > 0 ? nNumValsToGet : dataService.NumRows;
					int nNumRows = dataService.NumRows;
					if ((nNumRows > nStartAt) || (nNumRows <= -1))
					{
						bool bEOT = false;
						object bookmark = JAZZ_DMBOOKMARK.JAZZ_DMBOOKMARK_CURRENT;
						int nValuesRetrieved = nNumValsToGet;
						// Some rows are available
						if ((nNumRows >= 1) && (nNumRows < (nStartAt+nNumValsToGet)))
						{
							// Want to retrieve more than there are available
							nValuesRetrieved = nNumRows - nStartAt;
						}

						// Get the Distinct Values from the Remote Accessor
						try 
						{
							bookmark = dataService.PositionCursor(bookmark, nStartAt);
						}
							#region catch error Setting Cursor
						catch (COMException commex)
						{
							 int hres = commex.ErrorCode;
							string strMessage = commex.Message;
							Debug.WriteLine(String.Format("Error Setting Cursor{0}{1}: {2}", 
								Environment.NewLine,
								hres.ToString(),
								strMessage));
							// If the cursor cannot be positioned at the start row, no array is
							// made and null is returned.
							bEOT = true;
						}
						#endregion
						if (!bEOT)
						{
							qv = new QMColumnValue[nValuesRetrieved];
						}

						// Check For Date Formatting
						if ((qi.ColGroup == (long)JAZZ_DMCOLGROUP.DMCOLGROUP_NUMERICDATE)
							&& (qi.DateSubCategory == UtilityFunctions.EGDATEFORMATCAT.DTF_DATETIME))
						{
							qi.DateSubCategory = 
								GetCatFromFormatName(qi.OtherFormatName);
						}

						UtilityFunctions.EGDATEFORMATCAT eNewCategory = qi.DateSubCategory;

						#region Fill Distinct Values Data Structure
						int nIncr = 0;
						int nPosition = nStartAt;
						while ((!bEOT) && (nIncr < nValuesRetrieved))
						{
							bookmark = JAZZ_DMBOOKMARK.JAZZ_DMBOOKMARK_CURRENT;
							// The cursor is placed on each row before it is read. nPosition keeps
							// pace with nIncr, both starting at nStartAt.
							bookmark = dataService.PositionCursor(bookmark, nPosition++);
							object label = null;
							object nativeValue = null;
							bool bNull = dataService.GetValueEx(nCol, ref label, ref nativeValue);
							qval = new QMColumnValue();
							
							#region Transfer Native and Label (into DisplayValue) to Output
							
							// A missing value is shown as an empty string for character columns
							// and as "." for all others.
							if (bNull)
							{
								if (qi.ColGroup == (long)JAZZ_DMCOLGROUP.DMCOLGROUP_CHARACTER) 
								{
									qval.DisplayValue = String.Empty;
									qval.FormattedValue = String.Empty;
									qval.RawValue = String.Empty;
								}
								else 
								{
									qval.DisplayValue = ".";
									qval.FormattedValue = ".";
									qval.RawValue = ".";
								}
							}
							else 
							{
								string strTemp = String.Empty;

								if (qi.ColGroup == (long)JAZZ_DMCOLGROUP.DMCOLGROUP_CHARACTER) 
								{
									strTemp = SubQuotes(
										nativeValue.ToString().TrimEnd(new char[] { ' ' }));
									qval.RawValue = strTemp;
									qval.DisplayValue = strTemp;
									qval.FormattedValue = label.ToString().TrimEnd(new char[] { ' ' });
								}
								else 
								{
									// Convert things like 99.88E4 to an "integer"
									// representation
									if (nativeValue is double) 
									{
										double val = (double) nativeValue;
										// Doubles are written with the invariant culture, so the
										// raw value always uses "." as the decimal separator
										// whatever the locale.
										qval.RawValue = val.ToString(System.Globalization.CultureInfo.InvariantCulture);
									} 
									else 
									{
										// string, int, uint, datetime, short, byte -- need no conversion
										qval.RawValue = nativeValue.ToString();
									}
									qval.FormattedValue = label.ToString().Trim();

									double iTime = 0;

									switch ((GARRETRA.EG.DataAccess.DmBridgeToCom.JAZZ_DMCOLGROUP)qi.ColGroup)
									{
										case JAZZ_DMCOLGROUP.DMCOLGROUP_DATETIME:
											iTime = (double) nativeValue;
											qval.DisplayValue = 
												UtilityFunctions.GetOleDateFromGARRETRADate(iTime, 
												UtilityFunctions.EGDATETYPE.DTV_DATETIME, 
												eNewCategory);
											break;

										case JAZZ_DMCOLGROUP.DMCOLGROUP_NUMERICDATE:
											iTime = (double) nativeValue;
											qval.DisplayValue = 
												UtilityFunctions.GetOleDateFromGARRETRADate(iTime, 
												UtilityFunctions.EGDATETYPE.DTV_DATE, 
												eNewCategory);
											break;

										default:

											// INFF (numeric) will have 18 precision format
											// like 7.000000000000000000
											strTemp = label.ToString().Trim();

											// Trailing zeros are trimmed only when a decimal point
											// is present, so "100" keeps its zeros. For example,
											// "7.000000000000000000" becomes "7." and then "7".
											if (strTemp.IndexOf('.') > 0) 
											{
												strTemp = strTemp.TrimEnd(new char[] { '0' });
											}
											strTemp = strTemp.TrimEnd(new char[] { '.' });
											qval.DisplayValue = strTemp;
											break;
									}
								}
							}
							#endregion
							qv[nIncr++] = qval;
							// EOF can end the loop early. Array slots that were not reached then
							// stay null.
							bEOT = dataService.EOF;
						}
						#endregion
					}
				}
				#region catch Error Occurred
				catch (Exception my) 
				{
					// Just return no values
					string strErr = my.Message;
					string strMsg = String.Format("Error Gettting Distinct Values{0}{1}", 
						Environment.NewLine,
						strErr);
					Debug.WriteLine(strMsg);
					if (Debugger.IsAttached)
					{
						Debug.Assert(false);
					}
				}
				#endregion
			}
			return qv;
		}
		private string SubQuotes(string strQuotedString)
		{
			string strRet = strQuotedString;

			// Only one quote kind is doubled. A value holding an apostrophe after its first
			// character gets its double quotes doubled. Otherwise a value with a double quote gets
			// its apostrophes doubled.
			if (strQuotedString.IndexOf("'") > 0) 
			{
				strRet = strQuotedString.Replace("\"","\"\"");
			}
			else if (strQuotedString.IndexOf("\"") >= 0) 
			{
				strRet = strQuotedString.Replace("'","''");
			}
			return strRet;
		}

		/// <summary>
		/// Post Cleanup Function.  Useful when a Table is put in a sleep state.
		/// For example in Query when a Join or Filter is required.  Moves all meta data
		/// uses a new Libref to the underlying data
		/// This is a wrapper around the CleanupCachedStuff member function
		/// </summary>
		/// <param name="DeAssign">Whether or not to DeAssign 
		/// the Libref after Cleanup</param>
		/// <exception cref="QueryModelException(QueryModelExceptionType.InputData_Error, \"Unable to open data\", ...)"></exception>		
		public void Close(bool DeAssign)
		{
			
			try
			{
				CleanupCachedStuff(DeAssign);
			}
			catch (QueryModelException qme)
			{
				// for now prevent the DataModel/InputData from being reset if DeAssignLibref Fails
				if (qme.Type != QueryModelExceptionType.DeAssignLibref_Failed) 
				{
					throw qme;
				}
			}
		}

		#region Public Properties

		public DmBridge DamnBridge
		{ 
			get 
			{ 
				DmBridge d = null;
				if (null != m_InputData)
				{
					d = m_InputData.DataModel as DmBridge;
				}
				return d; 
			} 
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Get a list of the column names.
		/// </summary>
		/// <returns>ArrayList, null if error is occured</returns>
		/// <exception cref="NotEqual"></exception>
		public ArrayList GetColumnNameList()
		{
			int colsNum = GetColumnCount();

			ArrayList colNameList = new ArrayList(colsNum);

			for (int i = 0; i < colsNum; i++)
			{
				IQMColumnInfo colInfo = GetColumnInfo(i);
				string colName = colInfo.Name;
				colNameList.Add(colName);
			}
			return colNameList;
		}

		#endregion

		internal string QueryServer
		{
			set
			{
				m_strQueryServer = value;
			}
		}


		private string GetSDSLibRef(string strLibrary, string strServer)
		{
			string ret = SDS.Model.Library.LibrefFromName(strServer, strLibrary);
			return ret;

		}
		/// <summary>
		/// Most operations can be done on the original server to which a Table is tied.
		/// Thus no mainframe executables need to be moved if a table is logged into a mainframe,
		/// for a sub-operation on the local client, like Tables.Join.
		/// There are still a few like Insert into db2 or Import into Garretra DataSet when MoveTable
		/// is required (4.2).         
		/// This moves a logical table i.e. reassigns a libref near another.  The data isn't
		/// physically moved yet i.e. "copy from to" is yet to be implemented
		/// Logical since it sets up a libref pointing to the same data but on a different data
		/// server.
		/// </summary>
		internal void SetLibraryAndMemberOnTargetServer(string strTargetServer)
		{
			if (null == m_InputData)
			{
				throw new QueryModelException(
					QueryModelExceptionType.InputData_Error,
					"Input data missing", null);
			}
			// A libref already assigned is reused, so this method does nothing until a cleanup or
			// accessor close resets the flag.
			if (!m_bLibWasAssigned)
			{
				m_strQueryServer = strTargetServer;
				// If query server was not set for this table, 
				// should we set it to the server of the source?
				if (null != m_strQueryServer && m_strQueryServer.Length > 0)
				{
					DmBridge grandDM = m_InputData.DataModel as DmBridge;

					try 
					{
						if (null != grandDM)
						{
							// If the data has not already been opened to CalcMaps, open it now
							// The accessor will close if we need to deassign the libref
							object accessor = m_InputData.GetOpenDataAccessor(
								(int)OPEN_MODE.READ);

							if (null != accessor)
							{
								#region Determine the library and Member
								string strServer = grandDM.Server;
								string strLibrary = String.Empty;
								string strMember  = String.Empty;

								string strSource = ActiveDataSource;

								// At this point, the library Ref can be on a datasource
								// which requires the Data Model to have navigated.  For example
								// when the Activesource is a FILE, it requires navigation
								// to determine where the data resides.  Before this service call
								// The Grand Dammit model had already navigated.  Thus there is no
								// reason to pass in the Datasource member again.  Instead pass in NULL
								// to indicate this is an already initialized model.

								DmBridge qryServDataModel = new DmBridge();
								qryServDataModel.Server = m_strQueryServer;

								IWorkspace ws = qryServDataModel.GetDataWorkspace();
								if (null == ws)
								{
									throw new QueryModelException(
										QueryModelExceptionType.InputData_Error,
										m_strQueryServer, null);
								}
								// When the source server differs from the query server, a separate
								// model on the source server assigns a libref that points at the
								// query server through its workspace.
								if (strServer != m_strQueryServer)
								{
									// Client Remote
									if (null == m_QueryServerDataModel)
									{
										m_QueryServerDataModel = new DmBridge();

										m_QueryServerDataModel.Server = strServer;
										m_QueryServerDataModel.ActiveDataSource = strSource;
										m_QueryServerDataModel.TableName = grandDM.TableName;
										m_QueryServerDataModel.Command = grandDM.Command;
										m_QueryServerDataModel.SqlCount = grandDM.SqlCount;
									}

									m_QueryServerDataModel.TargetServer = m_strQueryServer;
									m_QueryServerDataModel.AssignUniqueLibref(strSource, 
										ws, 
										ref strLibrary, 
										ref strMember);
								}
									// server-on-server (changed from else if)
								else
								{
									// except when query.server is remote
									// Server Remote
									grandDM.TargetServer = m_strQueryServer;
									// m_strQueryServer is also used as a flag that the dataModel has
									// moved it -- also need to be sure the .TargetServer member 
									// sticks with the dataModel for serializaiton
									
									// this not changing -- just fetching info
									string datasetName = grandDM.ActiveDataSource;
									bool bLocalFile = false;
									try 
									{
										// A failure while checking the namespace leaves bLocalFile
										// false, so the normal assignment path is taken.
										if (OpenName.GetNamespace(datasetName)
											== OpenName.eNamespace.File)
										{
											bLocalFile = true;
										}
										else if (OpenName.GetNamespace(datasetName) 
											== OpenName.eNamespace.SDS)
										{
											// Could be C:/TEMP/test.garretra7bdat
											// or /temp/test.garretra7bdat
											// C:TEMP/test.garretra7bdat is a backup
											// for SDS data
											SDS.Model.OpenName SDSDataset = 
												new SDS.Model.OpenName(datasetName);
											string strDataType = SDSDataset.Type.ToString();
											if (strDataType == "GARRETRA.EG.SDS.Model.File")
											{
												bLocalFile = true;
											}
										}
									}
									catch {}
									// Local files use an overload that returns the assign and
									// unassign code directly. Other sources read that code from
									// the model after the assignment.
									if (bLocalFile)
									{
										// The following section of the code facilitates
										// mainframe files displayed in Workbench to be used
										// as inputs
										grandDM.AssignUniqueLibref(strSource,// from library
											null,	// In Client-Remote case,
											// an IWorkspace is required
											// In Server-on-Server this doesn't
											// exist so keep NULL
											// for grand dammit's blocks		     
											ref strLibrary, 
											ref strMember,
											ref this.m_strLibRefAssign,
											ref m_strLibRefUnAssign);
									} 
									else 
									{
										grandDM.AssignUniqueLibref(strSource,// from library
											null,	// In Client-Remote case,
											// an IWorkspace is required
											// In Server-on-Server this doesn't
											// exist so keep NULL
											// for grand dammit's blocks		     
											ref strLibrary, 
											ref strMember);
										m_strLibRefAssign = grandDM.SubmitString;
										m_strLibRefUnAssign = grandDM.EndSubmitString;
									}
								}
                                // temporarily open the accessor to get the min max on the Date/Numeric
								OpenDataAccessor();

								string strLibRefTag = 
									string.Format("{0}.{1}", strLibrary, strMember);
								string strPassword = null;// we don't need the passwords Tag -- write this over
								// The dataset tag may carry a password. Parsing splits it into a
								// plain library, member and password, and these overwrite the
								// values from the assignment.
								GARRETRA.EG.DataAccess.Credentials.CodeCredentialFilter.ParseDataset(
									strLibRefTag, 
									ref strLibrary,
									ref strMember, 
									ref strPassword);
								m_strLibrary = strLibrary;
								m_strMember  = strMember;
								string strRefMem = 
									UtilityFunctions.GARRETRAValidLiteral(strMember);
								string strLibPlain = GetSDSLibRef(m_strLibrary, m_strQueryServer);
								m_strLibRefPlain = String.Format("{0}.{1}", strLibPlain, strRefMem);
								m_strLibRefTag   = m_strLibRefPlain;
								// With a password, the plain form keeps the real password while
								// the tag form uses a password tag, and LibRef picks between them.
								if (null != strPassword && strPassword.Length > 0) 
								{
									m_strLibRefTag = String.Format("{0}.{1} (PW={2})",
										strLibPlain,
										strRefMem,
										GARRETRA.EG.DataAccess.Credentials.CodeCredentialFilter.GetDatasetPasswordTag(m_strLibRefPlain,
										DatasetPasswords.READ));
									m_strLibRefPlain = String.Format("{0}.{1} (PW={2})",
										strLibPlain,
										strRefMem,
										strPassword);
								}
								
								// The accessor opened above is closed again once the metadata is
								// cached, and only then is the libref marked as assigned.
								m_InputData.CloseAccessor(); 
								m_bLibWasAssigned = true;
							    #endregion
							}
						}
					}
					#region catch Failed to set (Library+Mem or Server Null)

					catch (COMException cex)
					{
						// [6May2004] Throw would freeze Layout if
						// initial Output error was thrown
						// [27Oct2003] Don't delete handling/throw now
						// 3.0 fixes
						string strErr = grandDM.GetErrorMessage();

						#region Handle certain problems
				
						long hRes = cex.ErrorCode;
						// This HRESULT is reported as an invalid server rather than as a general
						// model error.
						if (-2147188735 == hRes)
						{
							throw new QueryModelException(
								QueryModelExceptionType.Server_Not_Valid, 
								Server, 
								cex);
						}
						#endregion

						// If the library still turns out to be assigned, the COM error is
						// swallowed and the table keeps going with what it has.
						if (!MyLibraryIsAssigned())
						{
							throw new QueryModelException(
								QueryModelExceptionType.DataModel_Error, 
								strErr, 
								cex);
						}
					}

					#endregion
				}
				else 
				{
					throw new QueryModelException(
						QueryModelExceptionType.Server_Not_Set, 
						"Query Server Not Set", null);
				}
			}
		}

		/* This function is simlar to grandDammits version, but: 
		 1) It gets the IWorkspace itself
		 2) It uses the Table's related libref.		
		 */
		private bool MyLibraryIsAssigned()
		{
			bool bRet = false;
			if ((m_strLibrary != null) && (m_strLibrary.Length > 0)) 
			{
				try 
				{
					SDS.Model.Broker broker = new SDS.Model.Broker();
					SDS.Model.Root root = broker.Root;
				
					SDS.Model.Server s = (SDS.Model.Server)root.Servers[m_strQueryServer];
					SDS.Model.Collection coll = 
						s.Libraries(SDS.Model.Base.eOrigin.LIBREFS_ORIGIN_BOTH);
					// The library is looked up through the Library property, which may trigger an
					// assignment when the cached name is empty.
					SDS.Model.Library lib = (SDS.Model.Library)coll[Library];

					bRet = lib.IsAssigned;
				}
				catch (System.Exception) 
				{
					// If the library is not accessible, then return failure
					bRet = false;
				}
			}
			return bRet;
		}

		internal void WriteSerializationString(XmlTextWriter xWriter)
		{
			xWriter.WriteElementString(TABLE_ID_TAG, m_ID.ToString());
			xWriter.WriteElementString(ALIAS_TAG, m_strAlias);
			string strDataID = string.Empty;
			if (null != m_InputData)
			{
				strDataID = m_InputData.ID;
			}
			xWriter.WriteElementString(DATA_ID, strDataID);

		}

		public string SubmitString
		{
			get
			{
				string str = m_strLibRefAssign;
				if ( ( null == str )	|| (0 == str.Length ) )
				{
					// The source model's submit code is borrowed only when the table is not moved,
					// meaning the query server is the source server. The result is cached after
					// that.
					if (this.Server == m_strQueryServer)
					{
						DmBridge dm = DamnBridge;
						if ( null != dm )
						{
							str = m_strLibRefAssign = dm.SubmitString;
						}
					}
				}
				return str;
				
			}
		}

		public string EndSubmitString
		{
			get
			{
				string str = m_strLibRefUnAssign;
				if ( ( null == str )	|| (0 == str.Length ) )
				{
					if (this.Server == m_strQueryServer)
					{
						DmBridge dm = DamnBridge;
						if ( null != dm )
						{
							str = m_strLibRefUnAssign = dm.EndSubmitString;
						}
					}
				}
				return str;
			}
		}

		#region IDisposable Religiously Implemented
		public void Dispose()
		{
			Dispose(true);
		}

		bool disposed = false;
		private void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					// do some method-specific cleanup						       
					// here
					try
					{
						// Dispose does not deassign. The librefs outlive the object unless
						// Close(true) or a change of input data releases them first.
						CleanupCachedStuff(false);
					}
					catch (QueryModelException qme)
					{
						// for now prevent the DataModel/InputData from being reset if DeAssignLibref Fails
						if (qme.Type != QueryModelExceptionType.DeAssignLibref_Failed) 
						{
							throw qme;
						}
					}
					// Take yourself off the Finalization queue 
					// to prevent finalization code for this object
					// from executing a second time.
					GC.SuppressFinalize(this);
				}
			}
			// The object is marked disposed even on the finalizer path, so a later Dispose call
			// does nothing.
			disposed = true;         
		}

		// Use C# destructor syntax for finalization code.
		// This destructor will run only if the Dispose method 
		// does not get called.
		// It gives your base class the opportunity to finalize.
		// Do not provide destructors in types derived from this class.
		~Table() 
		{      
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal in terms of
			// readability and maintainability.
			Dispose(false);
		}
		#endregion



		/// <summary>
		/// Retrieve information on the given column by its column name 
		/// </summary>
		/// <param name="strName">name of the column</param>
		/// <returns>information about the passed in column</returns>
		/// <exception cref="QueryModelException(QueryModelExceptionType.DataModel_Error, \"No Accessor Available\", ...)"></exception>		
		public IQMColumnInfo GetColumnInfo(string strName)
		{
			OpenDataAccessor();
			IQMColumnInfo qi = GetColInfobyName(strName);

			if (null == qi) 
			{
				ISASColumns cols = m_DataAcc.GetColumns();
				if (null != cols)
				{
					try 
					{
						int nIndex = cols.MapNameToPosition(strName);
						ISASColumn srcCol = cols[nIndex];
						if (null != srcCol)
						{
							// MapNameToPosition returns a one-based position, and the cache is
							// keyed zero-based.
							qi = GetColInfo(srcCol, nIndex-1);
						}
					}
					catch 
					{
						qi = null;
					}
				}
			}
			return qi;
		}

		/// <summary>
		/// Retrieve the source for the table. This is the name of the dataset. 
		/// Usually this is the name of the GARRETRA dataset or file. 
		/// </summary>
		/// <returns>the dataset as a string</returns>
		public string ActiveDataSource
		{
			get 
			{
				string str = String.Empty;
				if (null != m_InputData)
				{
					DmBridge d = m_InputData.DataModel as DmBridge;
					if (null != d) 
					{
						str = d.ActiveDataSource;
					}
				}
				return str;
			}
		}

		/// <summary>
		/// Retrieve the Alias or "user" name for the table (not the library/member or dataset name).
		/// 
		/// </summary>
		/// <returns></returns>
		public string Alias
		{

			get
			{
				return m_strAlias;
			}

			set
			{
				if (value != m_strAlias)
				{
					string oldAlias = m_strAlias;
					m_strAlias = value;
					if (null != AliasChanged)
					{
						QueryModelEventArgs qea = new QueryModelEventArgs(
							this, 
							QUERYMODEL_EVENT_TYPE.TABLE_ALIAS_CHANGE);
						qea.OldAlias = oldAlias;
						AliasChanged(this, qea);
					}
				}
			}

		}
		public ISASDataModel DataModel
		{
			get 
			{
				if (null != m_InputData) 
				{
					return m_InputData.DataModel as ISASDataModel;
				} 
				return null;
			}
		}

		// getter -only
		public string ID
		{
			get	
			{
				return m_ID.ToString(); 
			}
		}

		/// <summary>
		/// Determines if this table is a valid table.
		/// 
		/// </summary>
		/// <returns>true if valid, otherwise false</returns>
		public bool IsValid()
		{
			bool bRet = true;
			try 
			{
				// IsValid reports false on any assignment failure. Note that, as a side effect, it
				// may assign a libref.
				SetLibraryAndMemberOnTargetServer(m_strQueryServer);
			}
			catch (System.Exception)
			{
				bRet = false;
			}
			return bRet;
		}

		/// <summary>
		/// getter get the library name for the table
		/// setter set the library name for the table
		/// </summary>
		/// <exception cref="SetLibraryAndMember"></exception>
		public string Library 
		{ 
			get 
			{ 
				if (m_strLibrary.Length == 0)
				{
					SetLibraryAndMemberOnTargetServer(m_strQueryServer);
				}
				return m_strLibrary; 
			} 
			set
			{
				m_strLibrary = value;
			}
		}

		/// <summary>
		/// Get the libref associated with the table 
		/// WARNING: The dammit model can already be assigned (i.e. Navigation already did in
		/// the Source->Title Case). So there was no actual server assignment for that assignment
		/// and we dont want to take away someone elses libref so leave it be.
		/// </summary>
		/// <returns>
		/// A valid libref or String.Emtpy if the dammit model cannot be found
		/// </returns>
		public string LibRef
		{ 
			get 
			{
				string strRet = String.Empty;
				// SetLibraryAndMember should be called first which will set the 
				// cahce for these members and perform the "Task" at hand
				if ((m_strLibrary.Length == 0) ||
					(m_strMember.Length == 0) ||
					(m_strLibRefPlain.Length == 0) ||
					(m_strLibRefTag.Length == 0)
					) 
				{
					SetLibraryAndMemberOnTargetServer(m_strQueryServer);
				}
				if (EGQueryModel.UsePasswordTags)
				{
					strRet = m_strLibRefTag;
				}
				else 
				{
					strRet = m_strLibRefPlain;

				}
				return strRet;
			}
		}
		/// <summary>
		/// Get the Name of the Server that Contains the Underlying data associated. 
		/// This is actually where the <seealso cref="LibRef"/> can be assigned
		/// </summary>
		/// <remarks>
		/// This does not rely on having to "SubmitSQLRequest" with a possible move; 
		/// or having to do a full Navigate. It is mainly "the source".
		/// </remarks>
		public string Server 
		{ 
			get 
			{
				string strRet = String.Empty;
				if (null != m_InputData) 
				{
					strRet = m_InputData.Server;
				}
				return strRet;
			}
		}

		// Member
		/// <summary>
		/// Gets the member assigned to this table which may be assigned after a move. 
		/// SetLibraryAndMember must already have been called.
		/// See <seealso cref="SetLibraryAndMember"/>
		/// </summary>
		/// <returns>
		/// Element [1] retrieved through a call to SplitDotString()
		/// </returns>
		/// <exception cref="SetLibraryAndMember"></exception>
		public string Member 
		{ 
			get 
			{ 
				if (m_strMember.Length == 0)
				{
					SetLibraryAndMemberOnTargetServer(m_strQueryServer);
				}
				return m_strMember; 
			} 
			set
			{
				m_strMember = value;
			}
		}

		/// <summary>
		/// Returns the TableName on the GARRETRA Server associated with this table.  
		/// This may be a query or an SQL Query. Set to m_strTableName
		/// </summary>
		/// <returns>
		/// A non blank string.
		/// </returns>
		public string TableName 
		{ 
			get 
			{ 
				if 
					(
					(m_strTableName.Length == 0)
					&&
					(null != this.m_InputData)
					)
				{
					DmBridge dm = m_InputData.DataModel as DmBridge;
					if (null != dm)
					{
						m_strTableName = dm.TableName;
					}
				}
				return m_strTableName; 
			} 
			set
			{
				m_strTableName = value;
			}
		}

		/// <summary>
		/// Retrieves the number of columns which are available in the current dataset (29Aug2003)
		/// </summary>
		/// <returns></returns>
		/// <exception cref="QueryModelException(QueryModelExceptionType.DataModel_Error, \"No Accessor Available\", ...)"></exception>		
		public int GetColumnCount()
		{
			if (m_nNumCols == -1)
			{
				OpenDataAccessor();
				m_nNumCols = m_DataAcc.NumCols;
			}
			return m_nNumCols;
		}

		public IQMColumnInfo GetColumnInfo(int ColNum)
		{
			IQMColumnInfo qi = null;
			if (m_ColInfoMap.ContainsKey(ColNum))
			{
				qi = m_ColInfoMap[ColNum] as IQMColumnInfo;
			}
			else
			{
				// The column collection is one-based, while the caller's ColNum is zero-based.
				int nIndex = ColNum + 1;
				OpenDataAccessor();
				GARRETRA.EG.DataAccess.DmBridgeToCom.ISASColumns cols = m_DataAcc.GetColumns();
				ISASColumn col = null;
				if (null != cols)
				{
					col = cols[nIndex];
				}
				if (null != col)
				{
					qi = GetColInfo(col, ColNum);
				}
			}
			return qi;
		}

		/// <summary>
		/// Determines the number of rows available in the current table
		/// </summary>
		/// <returns>the number of rows available</returns>
		/// <exception cref="QueryModelException(QueryModelExceptionType.DataModel_Error, \"No Value Accessor Available\", ...)"></exception>		
		public int GetNumRows()
		{
			if (m_nNumRows == -1)
			{
				OpenDataAccessor();
				m_nNumRows = m_DataAcc.NumRows;
			}
			return m_nNumRows;
		}
		
		/// <summary>
		/// Get's a managed pointer to the underlying accessor object. It must be IsOpen. 
		/// </summary>
		/// <returns>Managed pointer to the accessor</returns>
		/// <exception cref="QueryModelException(QueryModelExceptionType.DataModel_Error, \"No Value Accessor Available\", ...)"></exception>		
		public ISASDataAccessor GetOpenDataAccessor()
		{
			OpenDataAccessor();
			return m_DataAcc;
		}

		/// <summary>
		/// Experimental runtime change of table "location" as denoted from the Query Designer's
		/// "General" options
		/// This function internally replaces the old InputDatModel.  The only client windows
		/// form control solely for this move is PData.  Could be deprecated in the future.
		/// 
		/// </summary>
		/// <param name="type">Type of change requested</param>
		/// <returns>false if not sucessful (e.g. user cancels dialog)</returns>
		/// <exception cref="COMException"></exception>
		public bool ChangeTableLocation(QM_FODType type)
		{
			bool bRes = false;
			if (null != TableLocationChanged)
			{
				QueryModelEventArgs ea = 
					new QueryModelEventArgs(QUERYMODEL_EVENT_TYPE.NEW_TABLE_LOCATION_REQUESTED);
				ea.obj = type;
				TableLocationChanged(this, ref ea);
				// Must now be a string
				string strReplaceWithThisGuy = ea.obj as string;

				if ((null != strReplaceWithThisGuy) && (strReplaceWithThisGuy.Length > 0))
				{
					try 
					{
						// Errors from cleanup are only asserted, and the move is still reported as
						// done.
						CleanupCachedStuff(true);
					}
						#region catchall junk
					catch (Exception err)
					{
						Debug.Assert(false,err.Message);
					}
						#endregion
					bRes = true;
				}
			}
			return bRes;
		}

		public string DataID 
		{
			get 
			{
				return m_strDataID;
			}
			set 
			{
				m_strDataID = value;
			}
		}

		/// <summary>
		/// Returns an array of values with a length of nNumValsToGet starting at 
		/// the nStartAt-th value
		/// </summary>
		/// <param name="nStartAt">the first value to retrieve</param>
		/// <param name="nNumVals">the number of values to retrieve</param>
		/// <returns>an array of column values or a null array if there is a problem</returns>
		/// <exception cref="QueryModelException(QueryModelExceptionType.COMException, \"\", ...)"></exception>		
		///  <exception cref="QueryModelException"></exception>
		public IQMColumnValue[] GetDistinctValues(string ColumnName, int nStartAt, int nNumValsToGet)
		{
			IQMColumnValue[] theseVals = null;
			QMColumnInfo ici = GetColumnInfo(ColumnName) as QMColumnInfo;
			if (null != ici) 
			{
				theseVals = ici.GetDistinctValues(nStartAt,nNumValsToGet);
				// The column cache is filled only on a miss, with all the values, since it holds
				// them from the first one on. Afterwards the values are read from the cache again,
				// so the result always comes from the cache.
				if (null == theseVals) 
				{
					ici.ClearCache();
					QMColumnValue[] newVals = GetDistinctValues(
						ici, 
						0, 
						0);
					if (null != newVals) 
					{
						ici.AddValuesToCache(newVals);
					}
				}
				theseVals = ici.GetDistinctValues(nStartAt,nNumValsToGet);
			}
			return theseVals;
		}

		/// <summary>
		/// Determines the number of distinct values available for the passed in column
		/// </summary>
		/// <param name="ColumnName">the name of the column to check</param>
		/// <returns>the number of distinct values in the table for this column,
		/// -1 if there is a problem getting that value</returns>   
		/// <exception cref="QueryModelException(QueryModelExceptionType.DataModel_Error, \"Unable to Get Distince Values\", ...)"></exception>		
		public int GetDistinctValueCount(string ColumnName)
		{
			int numVals = -1;

			// Get The Column Frame QI
			QMColumnInfo ici = GetColumnInfo(ColumnName) as QMColumnInfo;
			if (null != ici) 
			{
				numVals = ici.DVSAvailable;
				// -1 marks a count that has not been fetched yet. Once a count succeeds it is
				// cached on the column.
				if (-1 == numVals) 
				{
					// Get the Default Library (may not be assigned
					DmBridge dataModel = m_InputData.DataModel as DmBridge;
					if (null != dataModel) 
					{
						DmBridge dm = new DmBridge();
						string strServer = dataModel.Server;
						// If this source used a query/join/filter, need to 
						// point to the query server
						if (strServer == null || strServer.Length == 0)
						{
							strServer = m_strQueryServer;
						}
						dm.Server = strServer;
						dm.SqlCount = false;

						string strMember  = "QDIS"; // hard-coded
						string strLibrary = "WORK";

						// Need to Assign temp libref if user hasn't previously made call
						string strFinalLibRef =
							dm.GenerateUniqueMemberName(strServer, strLibrary, strMember);

						dm.SetLibrefString(strLibrary, strFinalLibRef);
				
						StringBuilder sb = new StringBuilder("SELECT DISTINCT ");
						sb.Append(UtilityFunctions.GARRETRAValidLiteral(ici.Name));
						string strLibRef = String.Empty;
						string strMemberName = String.Empty;
						
						// A separate libref is assigned for every count, and it is always
						// deassigned in the finally block, unlike the cached distinct-value
						// libref.
						dataModel.AssignUniqueLibref(
							dataModel.ActiveDataSource, null, ref strLibRef, ref strMemberName);
						string strTempLib = String.Format("{0}.{1}", strLibRef, strMemberName);
						sb.AppendFormat(" FROM {0}.{1}", strLibRef, strMemberName );
						sb.AppendFormat(" ORDER BY {0}", UtilityFunctions.GARRETRAValidLiteral(ici.Name));
						dm.Command = sb.ToString();
						dm.SqlCommandSource = (int)SOURCE_TYPE.COMMAND;

						ISASDataAccessor eda=null;

						try 
						{
							if (m_DataAcc.OpenMode == (int)OPEN_MODE.READ
								&& !m_InputData.ProtectAccessor())
							{
								// Returning here skips the try block but still runs the finally
								// block, which deassigns the temporary libref.
								return -1;
							}
							// Now Get The Distinct Values
							eda = dm.CreateDataAccessor();

							// Don't go get the text 
							eda.DataBind = (int)BIND_TYPE.BOTH;
							eda.OpenMode = (int)OPEN_MODE.READ;
							eda.OpenPreRead();

							numVals = eda.NumRows;
							ici.DVSAvailable = numVals;
						} 
							#region Catch COMException setting up accessors
						catch (COMException comex)
						{
							throw new QueryModelException(
								QueryModelExceptionType.DataModel_Error, 
								"Unable to Get Distince Values", 
								comex);
						}
							#endregion
						finally 
						{
							try
							{
								if (null != eda) 
								{
									if (eda.IsOpen) 
									{
										eda.Close();
									}
									eda = null;
								}
								// do the unassign here						
								if (strTempLib.Length > 0)
								{
									dataModel.DeassignUniqueLibref(strTempLib, null);
								}

							}
							catch (Exception ex) 
							{
								string str = ex.Message;
								if (Debugger.IsAttached)
								{
									Debug.WriteLine(str);
									Debug.Assert(false, str);
								}
							}
						}
					}
				}
			}
			return numVals;
		}

		public ICanBeInputData InputData
		{
			get 
			{ 
				return m_InputData; 
			}
			set 
			{
				// Changing the input data releases everything tied to the old source, except that
				// a failed deassign is ignored.
				if (m_InputData != value) 
				{
					try 
					{
						CleanupCachedStuff(true);
					}
					catch (QueryModelException err)
					{
						// for now prevent the DataModel/InputData from being reset if DeAssignLibref Fails
						if (err.Type != QueryModelExceptionType.DeAssignLibref_Failed) 
						{
							throw err;
						}
					}
				
					m_InputData = value;
					if (null != m_InputData) 
					{
						m_InputData.AccessorClosing += new CloseAccessorHandler(DataAccessorClosing);
					}
				}

				if (null != m_InputData) 
				{
					m_strDataID = m_InputData.ID;
				}
			}
		}

		/// <summary>
		/// This function is Reserved
		/// </summary>
		/// <param name="ColumnName"></param>
		/// <param name="cb"></param>
		/// <returns></returns>
		public bool GetDistinctValuesAsync(string ColumnName, IDistinctValueCallback cb)
		{
			bool bGood = false;
			return bGood;
		}

		private void DataAccessorClosing(object sender, ref  ICBIDEventArgs ea)
		{
			// 9feb04
			this.m_DataAcc = null;
			// This part of the code checks for a mainframe query server, and resets
			// the library assignment flag for join's on metal
			try 
			{
				SDS.Model.Broker broker = new SDS.Model.Broker();
				SDS.Model.Server s = broker.CreateObject(typeof(SDS.Model.Server), 
					m_strQueryServer)as SDS.Model.Server;
				if (null != s)
				{
					// Only mainframe query servers lose their library assignment when the accessor
					// closes. If the server cannot be resolved, the assignment is reset as well to
					// be safe.
					if (s.IsMVS) 
					{
						// ea.DataAccessor is FYI
						m_bLibWasAssigned = false;
					}
				}
			} 
			catch {
				m_bLibWasAssigned = false;
			}
		}
	}
}
