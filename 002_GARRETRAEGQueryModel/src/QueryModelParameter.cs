namespace GARRETRA.EG.QueryModel
{
	using System;
	using System.Xml;
	
	/// <summary>
	/// This class describes a parameter of a Generic Query Editor
	/// </summary>
	/// <Seealso cref="ISASQueryModelParameter">GARRETRA.EG.QueryModel.ISASQueryModelParameter</Seealso>
	internal class QueryModelParameter : ISASQueryModelParameter
	{
		#region Constructors 
		/// <summary>
		/// Intializes the QueryModelParameter
		/// </summary>
		/// <returns>An initialized instance of a QueryModelParameter object</returns>
		public QueryModelParameter() 
		{
            // A new parameter starts string-typed and string-quoted with no validation and no
            // flags. Its data width stays 0 from the field initializer, whereas the XML
            // constructor uses -1 when DataWidth is absent.
            this.m_vtType = CSQLPARM_VALIDATIONTYPES.CSQLPARM_VALIDATIONTYPE_NONE;
            this.m_qtStyle = CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_STRING;
            this.m_Flags = CSQLPARM_FLAGS.CSQLPARM_FLAG_NONE;
            this.m_ptType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_STRING;
        }

		/// <summary>
		/// Creates a QueryModelParameter object from an XmlNode returned by the QueryModel serialization
		/// </summary>
		/// <returns>An initialized instance of the QueryModelParameter object</returns>
        public QueryModelParameter(XmlNode xNode) 
		{
            // The current value is never part of the XML. m_bUseDefault keeps its initial true, so
            // ParameterValue returns the default until a value is set.
            this.m_strPValue = System.String.Empty;
			
            // The indexer returns the first child element with exactly this name, so element order
            // in the XML does not matter. It need not match the order WriteSerializationString
            // uses.
            XmlElement xTemp = xNode[SEP_TAG];
			if (xTemp != null)
				this.m_strSep = xTemp.InnerText;
			else
                this.m_strSep = System.String.Empty;
			
			xTemp = xNode[PROMPT_TAG];
			if (xTemp !=null)
                this.m_strPrompt = xTemp.InnerText;
			else
                this.m_strPrompt = System.String.Empty;

			xTemp = xNode[PARAMNAME_TAG];
			if (xTemp !=null)
                this.m_strPName = xTemp.InnerText;
			else
                this.m_strPName = System.String.Empty;

			xTemp = xNode[DEFAULT_TAG];
			if (xTemp !=null)
                this.m_strPDefault = xTemp.InnerText;
			else
                this.m_strPDefault = System.String.Empty;

			xTemp = xNode[PARAMRULE_TAG];
			if (xTemp !=null)
                this.m_strValidRule = xTemp.InnerText;
			else
                this.m_strValidRule = System.String.Empty;

			// Convert.ToInt32 throws on non-numeric text. Only a missing element yields -1.
			xTemp = xNode[DATAWIDTH_TAG];
			if (xTemp != null)
                this.m_nDataWidth = Convert.ToInt32(xTemp.InnerText);
			else
                this.m_nDataWidth = -1;

			// Enum.Parse throws unless the text is a member name or number. The writer stores
			// ToString() names, so renaming an enum member stops saved queries from loading.
			xTemp = xNode[VALIDTYPE_TAG];
			if (xTemp != null)
                this.m_vtType = (CSQLPARM_VALIDATIONTYPES) System.Enum.Parse(typeof(CSQLPARM_VALIDATIONTYPES), xTemp.InnerText);
			else
                this.m_vtType = CSQLPARM_VALIDATIONTYPES.CSQLPARM_VALIDATIONTYPE_NONE;

			// A missing type falls back to COMMENT here, while the default constructor uses
			// STRING. A missing quote style likewise falls back to NONE rather than STRING.
			xTemp = xNode[PARAMTYPE_TAG];
			if (xTemp != null)
                this.m_ptType = (CSQLPARM_PARAMTYPES) System.Enum.Parse(typeof(CSQLPARM_PARAMTYPES), xTemp.InnerText);
			else
                this.m_ptType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_COMMENT;

			xTemp = xNode[QUOTESTYLE_TAG];
			if (xTemp != null)
                this.m_qtStyle = (CSQLPARM_QUOTESTYLES) System.Enum.Parse(typeof(CSQLPARM_QUOTESTYLES), xTemp.InnerText);
			else
                this.m_qtStyle = CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_NONE;

			xTemp = xNode[PARAMFLAGS_TAG];
			if (xTemp != null)
                this.m_Flags = (CSQLPARM_FLAGS) System.Enum.Parse(typeof(CSQLPARM_FLAGS), xTemp.InnerText);
			else
                this.m_Flags = CSQLPARM_FLAGS.CSQLPARM_FLAG_NONE;
		} 
		#endregion

		#region ISASQueryModelParameter Members
		/// <summary>
		/// Returns the display width of the parameter.  This was set as part of the XML from
		/// the metadata.  Ignored in the sql.
		/// </summary>
        public int ParameterDataWidth
		{
			get
			{
                return this.m_nDataWidth;
			}
			set
			{
                this.m_nDataWidth = value;
			}
		}

		/// <summary>
		/// The default value of the parameter.
		/// </summary>
        public string ParameterDefault
		{
			get
			{
                return this.m_strPDefault;
			}
			set
			{
                this.m_strPDefault = value;
			}
		}

		/// <summary>
		/// Flags that control the behavior of the parameter.
		/// </summary>
        public CSQLPARM_FLAGS ParameterFlags
		{
			get
			{
                return this.m_Flags;
			}
			set
			{
                this.m_Flags = value;
			}
		}

		/// <summary>
		/// The name of the parameter.
		/// </summary>
        public string ParameterName
		{
			get
			{
                return this.m_strPName;
			}
			set
			{
                this.m_strPName = value;
			}
		}

		/// <summary>
		/// The prompt that is displayed to the user for the parameter.
		/// </summary>
        public string ParameterPrompt
		{
			get
			{
                return this.m_strPrompt;
			}
			set
			{
                this.m_strPrompt = value;
			}
		}

		/// <summary>
		/// The quote style of the parameter
		/// </summary>
        public CSQLPARM_QUOTESTYLES ParameterQuoteStyle
		{
			get
			{
                return this.m_qtStyle;
			}
			set
			{
                this.m_qtStyle = value;
			}
		}

		/// <summary>
		/// The seperator that is used between values on multi-select parameters.
		/// </summary>
        public string ParameterSeperator
		{
			get
			{
                return this.m_strSep;
			}
			set
			{
                this.m_strSep = value;
			}
		}

		/// <summary>
		/// The controls the way the parameter will be displayed to the user and returned.
		/// </summary>
        public CSQLPARM_PARAMTYPES ParameterType
		{
			get
			{
				return this.m_ptType;
			}
			set
			{
                this.m_ptType = value;
			}
		}

		/// <summary>
		/// A reg exp or a fuction that returns 1 if valid.
		/// </summary>
        public string ParameterValidationRule
		{
			get
			{
                return this.m_strValidRule;
			}
			set
			{
                this.m_strValidRule = value;
			}
		}

		/// <summary>
		/// The type of validation that will be performed on the parameter.
		/// </summary>
        public CSQLPARM_VALIDATIONTYPES ParameterValidationType
		{
			get
			{
                return this.m_vtType;
			}
			set
			{
                this.m_vtType = value;
			}
		}

		/// <summary>
		/// The value of the parameter.  This will be returned as a string.
		/// </summary>
        public string ParameterValue
		{
			get
			{
                // While m_bUseDefault is true, the current default is returned. A later change to
                // ParameterDefault therefore shows through until a value is assigned.
                if (this.m_bUseDefault)
					return this.m_strPDefault;
				else
                    return this.m_strPValue;
			}
			set
			{
                // Any assignment, even an empty string, stops the default from showing through.
                this.m_bUseDefault = false;
                this.m_strPValue = value;
			}
		} 
		#endregion

		#region Internal Methods

		/// <summary>
		/// Writes only the child elements; the caller opens and closes the enclosing element. The
		/// current value is not written, so it resets to the default on reload.
		/// </summary>
		internal void WriteSerializationString(XmlTextWriter xWriter)
		{
            xWriter.WriteElementString(VALIDTYPE_TAG, this.m_vtType.ToString());
            xWriter.WriteElementString(PARAMRULE_TAG, this.m_strValidRule);
            xWriter.WriteElementString(PARAMTYPE_TAG, this.m_ptType.ToString());
            xWriter.WriteElementString(SEP_TAG, this.m_strSep);
            xWriter.WriteElementString(QUOTESTYLE_TAG, this.m_qtStyle.ToString());
            xWriter.WriteElementString(PROMPT_TAG, this.m_strPrompt);
            xWriter.WriteElementString(PARAMNAME_TAG, this.m_strPName);
            xWriter.WriteElementString(PARAMFLAGS_TAG, this.m_Flags.ToString());
            xWriter.WriteElementString(DEFAULT_TAG, this.m_strPDefault);
            xWriter.WriteElementString(DATAWIDTH_TAG, this.m_nDataWidth.ToString());
            return;
		}

		/// <summary>
		/// This will set the parameter value back to it's default.
		/// </summary>
		public void ResetParameterValue()
		{
            // Copying the default as well keeps m_strPValue meaningful if the flag is later
            // cleared by an assignment.
            this.m_bUseDefault = true;
            this.m_strPValue = this.m_strPDefault;
        }
		
		#endregion

		#region Private Members 
		private CSQLPARM_VALIDATIONTYPES m_vtType;
        private string m_strValidRule = string.Empty;
        private int m_nDataWidth = 0;

		private CSQLPARM_PARAMTYPES m_ptType;
        private string m_strSep = string.Empty;
        
		private CSQLPARM_QUOTESTYLES m_qtStyle;
        private string m_strPrompt = string.Empty;
        private string m_strPName = string.Empty;
        private string m_strPDefault = string.Empty;
        private CSQLPARM_FLAGS m_Flags;
        private string m_strPValue = string.Empty;
        /// <summary>
        /// True means ParameterValue follows the default rather than m_strPValue.
        /// </summary>
        private bool m_bUseDefault = true;
        
        private const string VALIDTYPE_TAG = "ValidationType";
        private const string PARAMRULE_TAG = "Rule";
        private const string PARAMTYPE_TAG = "ParameterType";
        private const string SEP_TAG = "Seperator";
        private const string QUOTESTYLE_TAG = "QuoteStyle";
        private const string PROMPT_TAG = "Prompt";
        private const string PARAMNAME_TAG = "Name";
        private const string PARAMFLAGS_TAG = "Flags";
        private const string DEFAULT_TAG = "Default";
        private const string DATAWIDTH_TAG = "DataWidth"; 
		#endregion
	}
}
