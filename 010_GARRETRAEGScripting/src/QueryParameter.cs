/*
 * Exposes one parameter of the query model to scripts, tagged egQueryParameter. It wraps no
 * project element; every value comes from the ISASQueryModelParameter passed to the constructor.
 * Type maps the model's parameter type to QueryParameterType, and Disabled, NewPage, Password and
 * Required each test one bit of the parameter's flags. Value writes straight back to the model
 * parameter.
 */
using System;
using System.Runtime.InteropServices;
using QM = GARRETRA.EG.QueryModel;
namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for QueryParameter.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ProgId(""), Guid("929F374E-9133-46b9-86FB-1857CDE7941C")]
	public class QueryParameter : Element , ISASEGQueryParameter
	{
		/// <summary>
		/// Passes null as the base element, so all members read from _qmParam instead of the base
		/// element.
		/// </summary>
		public QueryParameter(object parent, GARRETRA.EG.QueryModel.ISASQueryModelParameter qmParam) : base(parent, null)
		{
			type = SASEGItemType.egQueryParameter;
			this._qmParam = qmParam;
		}

		#region ISASEGQueryParameter Members

		public void ResetParameter()
		{
			// Resets the value on the model parameter.
			this._qmParam.ResetParameterValue();
		}

		public void GetChoices(out string[] choices)
		{
			// not yet implemented
			string errMsg = string.Format(Application.GetErrorString("EG_E_NOTIMPLEMENTEDYET"), "QueryParameter.GetChoices");
			throw new ScriptingException(SASEGReturnCodes.EG_E_NOTIMPLEMENTEDYET, errMsg);
		}

		public QueryParameterType Type
		{
			get
			{
				// Starts as Comment, so a model type not named in the switch is reported as
				// Comment.
				QueryParameterType retVal = QueryParameterType.QueryParmTypeComment;
				switch(_qmParam.ParameterType)
				{
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_COMMENT:
						retVal = QueryParameterType.QueryParmTypeComment;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DATE:
						retVal = QueryParameterType.QueryParmTypeDate;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DATETIME:
						retVal = QueryParameterType.QueryParmTypeDateTime;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DISPLAY:
						retVal = QueryParameterType.QueryParmTypeDisplay;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_MULTILIST:
						retVal = QueryParameterType.QueryParmTypeGARRETRAMultiList;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_NUMBER:
						retVal = QueryParameterType.QueryParmTypeNumber;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_OPENLIST:
						retVal = QueryParameterType.QueryParmTypeOpenList;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_PICKLIST:
						retVal = QueryParameterType.QueryParmTypePickList;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_SASEXPR:
						retVal = QueryParameterType.QueryParmTypeGARRETRAExpression;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_STRING:
						retVal = QueryParameterType.QueryParmTypeString;
						break;
					case QM.CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_TIME:
						retVal = QueryParameterType.QueryParmTypeTime;
						break;
				}
				return retVal;
			}
		}

		public string DefaultValue
		{
			get
			{
				return _qmParam.ParameterDefault;
			}
		}

		public bool Disabled
		{
			get
			{
				// Masks the flags and compares with the flag itself; true only when the CONSTANT
				// bit is set, whatever the other bits are.
				return ((_qmParam.ParameterFlags & QM.CSQLPARM_FLAGS.CSQLPARM_FLAG_CONSTANT) == QM.CSQLPARM_FLAGS.CSQLPARM_FLAG_CONSTANT);
			}
		}

		/// <summary>
		/// Overrides the base name with the model parameter's name, since no element backs this
		/// wrapper.
		/// </summary>
		public override string Name
		{
			get
			{
				return _qmParam.ParameterName;
			}
		}

		public bool NewPage
		{
			get
			{
				// The same bit test as Disabled, for the NEWPAGE flag.
				return ((_qmParam.ParameterFlags & QM.CSQLPARM_FLAGS.CSQLPARM_FLAG_NEWPAGE) == QM.CSQLPARM_FLAGS.CSQLPARM_FLAG_NEWPAGE);
			}
		}

		public bool Password
		{
			get
			{
				// True when the PASSWORD flag bit is set; this reports the flag and does not hold
				// a password.
				return ((_qmParam.ParameterFlags & QM.CSQLPARM_FLAGS.CSQLPARM_FLAG_PASSWORD) == QM.CSQLPARM_FLAGS.CSQLPARM_FLAG_PASSWORD);
			}
		}

		public string Prompt
		{
			get
			{
				return _qmParam.ParameterPrompt;
			}
		}

		public long PromptWidth
		{
			get
			{
				// Returns the model's data width for the parameter.
				return _qmParam.ParameterDataWidth;
			}
		}

		public string Value
		{
			get
			{
				return _qmParam.ParameterValue;
			}
			set
			{
				// Writes directly to the model parameter, so the query sees the value at once.
				_qmParam.ParameterValue = value;
			}
		}

		public bool Required
		{
			get
			{
				// True when the REQUIRED flag bit is set.
				return ((_qmParam.ParameterFlags & QM.CSQLPARM_FLAGS.CSQLPARM_FLAG_REQUIRED) == QM.CSQLPARM_FLAGS.CSQLPARM_FLAG_REQUIRED);
			}
		}

		#endregion

		/// <summary>
		/// Set once in the constructor and read by every member.
		/// </summary>
		private QM.ISASQueryModelParameter _qmParam = null;
	}
}
