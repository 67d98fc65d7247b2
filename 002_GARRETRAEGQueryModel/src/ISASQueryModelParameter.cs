/*
 * Describes one query parameter through settable members: name, prompt, default, kind, quote
 * style, data width, flag bits, validation rule and type, current value and separator.
 * ParameterFlags combines CSQLPARM_FLAGS bits, so one parameter can be marked, for example, both
 * required and password at once.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
	[Guid("394CEB97-5038-46fa-B3FB-2A4BE0A27C4A")]
	public interface ISASQueryModelParameter
	{
		string ParameterName
		{
			set; get;
		}

		string ParameterPrompt
		{
			set; get;
		}

		string ParameterDefault
		{
			set; get;
		}

		CSQLPARM_PARAMTYPES ParameterType
		{
			set; get;
		}

		CSQLPARM_QUOTESTYLES ParameterQuoteStyle
		{
			set; get;
		}

		int ParameterDataWidth
		{
			set; get;
		}

		CSQLPARM_FLAGS ParameterFlags
		{
			set; get;
		}

		string ParameterValidationRule
		{
			set; get;
		}

		CSQLPARM_VALIDATIONTYPES ParameterValidationType
		{
			set; get;
		}

		string ParameterValue
		{
			get; set;
		}

		string ParameterSeperator
		{
			get; set;
		}

		void ResetParameterValue();
	}
}
