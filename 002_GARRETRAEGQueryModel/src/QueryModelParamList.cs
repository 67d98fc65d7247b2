namespace GARRETRA.EG.QueryModel
{
	using System;
	using System.Xml;
	using System.Collections;
	using System.Text;
	
	/// <summary>
	///	Defines all the parameters added to a QueryModel.  Used to get and add parameters to a QueryModel
	///	It provides some basic methods.
	/// </summary>
	/// <Seealso cref="ISASQueryModelParameterList">GARRETRA.EG.QueryModel.ISASQueryModelParameterList</Seealso>
    internal class QueryModelParamList : ISASQueryModelParameterList
	{
		#region Constructor

		/// <summary>
		/// Initializes the QueryModelParamList object
		/// </summary>
		public QueryModelParamList() 
		{
            this.m_lstParameters = new ArrayList();
		}

		/// <summary>
		/// This creates a QueryModelParamList from an XmlNode returned by the QueryModel serialization process
		/// </summary>
		public QueryModelParamList(XmlNode xNode) 
		{
			// Every child node becomes one parameter whatever its name, in document order.
			int xCount = 0;
			if (xNode.ChildNodes != null)
				xCount = xNode.ChildNodes.Count;

            this.m_lstParameters = new ArrayList(xCount);

			for (int i = 0; i < xCount; i++) 
			{
				QueryModelParameter qmP = new QueryModelParameter(xNode.ChildNodes[i]);
                this.m_lstParameters.Add(qmP);
			}
		}
		
		#endregion

		#region Private Methods
		/// <summary>
		/// This method escapes the value provided with the necessary GARRETRA characters
		/// </summary>
		/// <param name="strValue">The string value to be escaped</param>
		/// <param name="bAllowMacros">This value indicates whether to escape macros or not.
		///	True = Allow macro substitution, False = do not
		///	</param>
		/// <param name="bEscapeAll">True = Escape before and after, False = escape only, no after</param>
		/// <param name="Q1">The prepended quote to be added</param>
		/// <param name="Q2">The appended quote to be added</param>
		/// <returns>The escaped string</returns>
		private string SASESCAPE(string strValue, bool bAllowMacros, bool bEscapeAll, string Q1, string Q2) 
		{
			StringBuilder sBld = new StringBuilder();
			// These five characters get a "%" prefix, which marks them as literal inside
			// %STR/%NRSTR. Q1 and Q2 are appended outside the loop and are never prefixed.
			string escString = "'\"()%";
			int nLength;

			//if expression is blank, return expression
            if (strValue.Length == 0)
                return Q1 + Q2;

			// bAllowMacros picks %STR, which still resolves macro references, over %NRSTR, which
			// does not. Example: a'b with double quotes and no macros becomes %NRSTR("a%'b").
			if (bEscapeAll == true)
			{
				if (bAllowMacros)
					sBld.Append("%STR(");
				else
					sBld.Append("%NRSTR(");
			}

			sBld.Append(Q1);
			
            nLength = strValue.Length;
			for (int i = 0; i < nLength; i++)
			{
                char lItem = strValue[i];
                if (escString.IndexOf(lItem) >= 0)
					sBld.Append("%");
				sBld.Append(lItem);
			}

			sBld.Append(Q2);

			if (bEscapeAll == true)
				sBld.Append(")");
			
			//replace comment tokens 
			if (bEscapeAll == true)
			{
				if (bAllowMacros)
				{
					sBld.Replace("/*", ")%STR(/)%STR(*)%STR(");
					sBld.Replace("*/", ")%STR(*)%STR(/)%STR(");
				}
				else
				{
					sBld.Replace("/*", ")%STR(/)%STR(*)%NRSTR(");
					sBld.Replace("*/", ")%STR(*)%STR(/)%NRSTR(");
				}
			}
			else
			{
				sBld.Replace("/*", "/ *");
				sBld.Replace("*/", "* /");
			}

			return sBld.ToString();
		}

		private string FormatQuotedCommand(CSQLPARM_QUOTESTYLES lQuoteStyle, string sValue, bool bFromEnv, bool bDisableMultiLineDS)
		{
			// bFromEnv is passed as bAllowMacros and bDisableMultiLineDS as bEscapeAll. A quote
			// style not listed here yields an empty string.
			string strQuote = "\"";

            StringBuilder retStr = new StringBuilder();
			
			switch (lQuoteStyle)
			{
				case CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_NONE:
					retStr.Append(SASESCAPE(sValue, bFromEnv, bDisableMultiLineDS, System.String.Empty, System.String.Empty));
					break;
				case CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_STRING:
                    retStr.Append(SASESCAPE(sValue, bFromEnv, bDisableMultiLineDS, strQuote, strQuote));
					break;
				case CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_NUMBER:
                    // An empty value or "." becomes the missing-value dot. Anything else is
                    // wrapped in parentheses, e.g. 5 becomes %NRSTR((5)) when wrapped without
                    // macros.
                    if (sValue.Length > 0 && sValue != ".")
                        retStr.Append(SASESCAPE(sValue, bFromEnv, bDisableMultiLineDS, "(", ")"));
					else
                        retStr.Append(".");
					break;
				case CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_DATE:
                    // Date, time and datetime values are not escaped: v becomes "v"D, "v"T or
                    // "v"DT.
                    retStr.AppendFormat("{0}{1}{0}{2}", strQuote, sValue, "D");
					break;
				case CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_TIME:
                    retStr.AppendFormat("{0}{1}{0}{2}", strQuote, sValue, "T");
					break;
				case CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_DATETIME:
                    retStr.AppendFormat("{0}{1}{0}{2}", strQuote, sValue, "DT");
					break;
				case CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_EXPRESSION:
					// Expressions are never wrapped in %STR/%NRSTR; comment tokens are split with
					// a space instead.
					bDisableMultiLineDS = false;
					retStr.Append(SASESCAPE(sValue, bFromEnv, bDisableMultiLineDS, System.String.Empty, System.String.Empty));
					break;
			}
			
            return retStr.ToString();
		}

		#endregion

        #region Internal Methods

        /// <summary>
        /// Determines if a Table can change.
        /// </summary>
        internal bool CanChangeTable(Table curTable, Table newTable)
        {
            bool canChange = true;

            return canChange;
        }

        
        /// <summary>
        /// Generates the code that will be used to create macro variables that are referenced by passing parameterized code to the QueryModel
        /// </summary>
        /// <returns>GARRETRA code with the parameter declarations generated.</returns>
        public string GenerateInitCommand()
		{
            String strCmd = System.String.Empty;
            String strNewLine = System.Environment.NewLine;
            String strAssign = "=";
            String strPromptSep = "?";
            String strLineSep = ";";
            
            Array arrParameters;
            
            arrParameters = m_lstParameters.ToArray();
            if (arrParameters != null)
            {
                foreach (QueryModelParameter qmParam in arrParameters)
                {
                    CSQLPARM_PARAMTYPES lParamType = qmParam.ParameterType;
                    CSQLPARM_QUOTESTYLES lQuoteStyle = qmParam.ParameterQuoteStyle;
                    CSQLPARM_FLAGS lFlags = qmParam.ParameterFlags;
                    string strName = qmParam.ParameterName;
                    string strPrompt = qmParam.ParameterPrompt;
                    string strValue = qmParam.ParameterValue;
                    strPrompt = SASESCAPE(strPrompt, false, false, System.String.Empty, System.String.Empty);

                    StringBuilder retStr = new StringBuilder();
                    bool bSkipResult = true;
                    // bSkipResult stays true only for DISPLAY parameters, which emit nothing.
                    if (lParamType == CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DISPLAY)
                    {
                        //Don't add anything
                    }
                    else if (lParamType == CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_COMMENT)
                    {
                        //Add a comment
                        bSkipResult = false;
                        if (strName.Length > 0)
                            retStr.Append(strName + strAssign);
                        retStr.Append(SASESCAPE(strValue, false, false, System.String.Empty, System.String.Empty));
                        if (retStr.Length > 0 && strName.Length > 0)
                            retStr.Append(strLineSep);
                        retStr.Append((strPrompt.Length == 0 ? System.String.Empty : (strPrompt + strPromptSep)));

                        if (retStr.Length > 0)
                        {
                            string strComment = retStr.ToString();
                            retStr.Length = 0;
                            retStr.AppendFormat("{0} {1} {2}", "/* ", strComment, " */");
                        }
                    }
                    else
                    {
                        bSkipResult = false;
                        bool bFromEnv = (lFlags & CSQLPARM_FLAGS.CSQLPARM_FLAG_FROMENV) == CSQLPARM_FLAGS.CSQLPARM_FLAG_FROMENV;
                        // Every value is wrapped in %STR or %NRSTR unless the quote style is
                        // EXPRESSION.
                        bool bDisableMultiLineDS = true;

                        if (lParamType == CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_SASEXPR)
                        {
                            retStr.Append("/* ");
                            retStr.Append((strPrompt.Length == 0 ? System.String.Empty : (strPrompt + strPromptSep) + " "));
                            retStr.Append("<garretra expr> */");
                            retStr.Append(strNewLine);

                            if (strName.Length > 0)
                                retStr.Append("%LET " + strName + strAssign);

                            retStr.Append(FormatQuotedCommand(lQuoteStyle, strValue, bFromEnv, bDisableMultiLineDS));

                            if (retStr.Length > 0)
                                retStr.Append(strLineSep);
                        }
                        else
                        {
                            if (strName.Length > 0)
                                retStr.Append("%LET " + strName + strAssign);

                            CSQLPARM_QUOTESTYLES lLocalQuoteStyle = lQuoteStyle;
                            // For a numeric multi-list, items are emitted unquoted instead of each
                            // in parentheses. The change lasts only for this parameter, because
                            // lQuoteStyle is declared inside the loop. lLocalQuoteStyle keeps the
                            // original style for the missing-value check below.
                            if (lParamType == CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_MULTILIST && lQuoteStyle == CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_NUMBER)
                                lQuoteStyle = CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_NONE;

                            StringBuilder strValues = new StringBuilder();
                            string strCheckString = strValue;
                            // Only "\n" splits items; a preceding "\r" stays part of the item.
                            // Example: "1\n2" with separator "," and no macros gives
                            // %NRSTR(1),%NRSTR(2). A trailing "\n" adds a final empty item.
                            int nSplitIndex = strCheckString.IndexOf("\n");
                            if (lParamType == CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_MULTILIST && nSplitIndex != -1)
                            {
                                string strSep = qmParam.ParameterSeperator;

                                while (nSplitIndex != -1)
                                {
                                    string sTemp = strCheckString.Substring(0, nSplitIndex);
                                    strCheckString = strCheckString.Substring(nSplitIndex + 1);
                                    strValues.Append(FormatQuotedCommand(lQuoteStyle, sTemp, bFromEnv, bDisableMultiLineDS));
                                    strValues.Append(strSep);
                                    nSplitIndex = strCheckString.IndexOf("\n");
                                }
                            }
                            strValues.Append(FormatQuotedCommand(lQuoteStyle, strCheckString, bFromEnv, bDisableMultiLineDS));

                            // With the NONE style, an empty value formats to nothing. A numeric
                            // multi-list then still assigns the missing-value dot.
                            if (strValues.Length == 0 && lLocalQuoteStyle == CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_NUMBER)
                                strValues.Append(".");

                            retStr.Append(strValues.ToString());

                            // The ";" is skipped only when there is neither a name nor a value.
                            // The descriptive comment is still appended after it.
                            if (retStr.Length > 0)
                                retStr.Append(strLineSep);

                            retStr.Append(" /* ");

                            retStr.Append((strPrompt.Length == 0 ? System.String.Empty : (strPrompt + strPromptSep) + " "));

                            switch (lParamType)
                            {
                                case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_STRING:
                                    retStr.Append("<String Prompt> */");
                                    break;
                                case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_NUMBER:
                                    retStr.Append("<Number Prompt> */");
                                    break;
                                case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DATE:
                                    retStr.Append("<Date Prompt> */");
                                    break;
                                case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_TIME:
                                    retStr.Append("<Time Prompt> */");
                                    break;
                                case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DATETIME:
                                    retStr.Append("<DateTime Prompt> */");
                                    break;
                                case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_PICKLIST:
                                    retStr.Append("<PickList Prompt> */");
                                    break;
                                case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_OPENLIST:
                                    retStr.Append("<OpenList Prompt> */");
                                    break;
                                case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_MULTILIST:
                                    retStr.Append("<Multiple Selection Prompt> */");
                                    break;
                                default:
                                    retStr.AppendFormat("<Unknown Prompt Type: {0} > */", lParamType);
                                    break;
                            }
                        }
                    }

                    // Each emitted entry ends with Environment.NewLine.
                    if (!bSkipResult && retStr.Length > 0)
                        strCmd += retStr.ToString() + strNewLine;
                }
            }
            return strCmd;
		}

        #region Serialization methods

        /// <summary>
        /// Writes out a Serialized version of this ParameterList.  This is used to
        /// serialize the SQLQueryModel
        /// </summary>
        internal void WriteSerializationString(XmlTextWriter xWriter)
        {
            // write the parameters if any to the xml
            if (m_lstParameters != null && m_lstParameters.Count > 0)
            {
                // Each parameter goes inside its own "Parameter" element; the caller writes the
                // element that encloses the list.
                foreach (QueryModelParameter qmParam in m_lstParameters)
                {
                    xWriter.WriteStartElement(PARAMETER_TAG);
                    //serialize the parameter
                    qmParam.WriteSerializationString(xWriter);
                    xWriter.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Resets the parameters back to their defaults
        /// </summary>
        internal void ResetParameterValues()
        {
            if (m_lstParameters != null && m_lstParameters.Count > 0)
            {
                foreach (QueryModelParameter qmParam in m_lstParameters)
                {
                    qmParam.ResetParameterValue();
                }
            }
        }

        #endregion
		#endregion

		#region Public Methods

		/// <summary>
		/// Adds a new ParameterListItem to the present QueryModelParamList object.
		/// </summary>
		/// <returns>An intialized instance of a ISQLQueryModelParameter interface</returns>
		public ISASQueryModelParameter AddParameterItem()
		{
			QueryModelParameter qmP = new QueryModelParameter();
            this.m_lstParameters.Add(qmP);
            // The event fires only on the change from zero to one parameter, not on every add.
            if (this.m_lstParameters.Count == 1)
            {
                if (this.OnParameterStatusChanged != null)
                {
                    QueryModelEventArgs eArgs = new QueryModelEventArgs(QUERYMODEL_EVENT_TYPE.HAS_PARAMETERS);
                    eArgs.obj = true;
                    this.OnParameterStatusChanged(this, eArgs);
                }
            }
			return qmP;
		}

        /// <summary>
        /// This method deletes a QueryModelParameter from the existing ParameterList
        /// </summary>
        /// <param name="param">The QueryModelParameter to be deleted ISQLQueryModelParameter interface</param>
		public void DeleteParameterItem ( ISASQueryModelParameter param)
		{
            // A parameter of another ISASQueryModelParameter implementation casts to null and is
            // not found. Deleting it, or one already removed, does nothing.
            QueryModelParameter qmParameter = param as QueryModelParameter;
            if (this.m_lstParameters.Contains(qmParameter))
            {
                this.m_lstParameters.Remove(qmParameter);

                //if Query has no Parameters left, update the UI.
                if (m_lstParameters.Count == 0)
                {
                    if (this.OnParameterStatusChanged != null)
                    {
                        QueryModelEventArgs eArgs = new QueryModelEventArgs(QUERYMODEL_EVENT_TYPE.HAS_PARAMETERS);
                        eArgs.obj = false;
                        this.OnParameterStatusChanged(this, eArgs);
                    }
                }
            }
		}

        /// <summary>
        /// This method gets the count of QueryModelParameters in the ParameterList
        /// </summary>
        /// <returns>The count of ISQLQueryModelParameter objects in the ParameterList</returns>
        public int GetParameterItemCount()
		{
            return this.m_lstParameters.Count;
		}

		/// <summary>
		/// This method retrieves the ISQLQueryModelParameters in the QueryModelParamList
		/// </summary>
		/// <returns>An array of ISQLQueryModelParameter objects</returns>
		public ISASQueryModelParameter [ ] GetParameterItems ()
		{
			ISASQueryModelParameter [] sP = null;
            // An empty list returns null, not an empty array.
            if (this.m_lstParameters.Count > 0)
            {
                sP = new ISASQueryModelParameter[this.m_lstParameters.Count];
                for (int i = 0; i < m_lstParameters.Count; i++)
                {
                    sP[i] = m_lstParameters[i] as ISASQueryModelParameter;
                }
            }
			return sP;
		}

		/// <summary>
		/// This method gets the position in the ParameterList of the ISQLQueryModelParameter object provided
		/// </summary>
		/// <param name="param">An ISQLQueryModelParameter item to look for</param>
		/// <returns>An int value representing the position</returns>
		public int GetPositionForParameterItem ( ISASQueryModelParameter param)
		{
			// Returns -1 when the list is empty or the parameter is not in it.
			int nPos = -1;
            if (this.m_lstParameters.Count > 0)
            {
                nPos = this.m_lstParameters.IndexOf(param as QueryModelParameter);
            }
			return nPos;
		}

		/// <summary>
		/// This method moves a ISQLQueryModelParameter object to the specified location.
		/// </summary>
		/// <param name="param">The parameter to be moved</param>
		/// <param name="ToPosition">The position to move it to within the list</param>
		public void MoveParameterItem ( ISASQueryModelParameter param, int ToPosition )
		{
            // ToPosition is checked against the count before removal. After RemoveAt it is at most
            // Count, so Insert stays valid. Example: moving A in [A,B,C] to 2 gives [B,C] then
            // [B,C,A].
            if (ToPosition >= this.m_lstParameters.Count || ToPosition < 0)
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Invalid Location", null);
            }
            
            int lFrom = this.m_lstParameters.IndexOf(param as QueryModelParameter);
            if (lFrom == -1)
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Parameter not found", null);
            }
            else if (lFrom != ToPosition)
            {
                this.m_lstParameters.RemoveAt(lFrom);
                this.m_lstParameters.Insert(ToPosition, (param as QueryModelParameter));
			}
		}
		#endregion

		#region Private Members
		private const string PARAMETER_TAG = "Parameter";
		private ArrayList m_lstParameters;

		#endregion

		#region Event defintions
		internal delegate void ParameterStatusChangeHandler(object sender, QueryModelEventArgs ea);
		internal event ParameterStatusChangeHandler OnParameterStatusChanged;
		#endregion
	}
}
