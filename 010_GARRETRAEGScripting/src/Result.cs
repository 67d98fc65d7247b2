/*
 * Wraps an ODS result of the project as a scripting object tagged egResult. Saving and mailing are
 * forwarded to Application helpers. Style reads and writes the element's client style name,
 * turning two kinds of rejection into EG_E_INVALID_STYLE. Format reduces the element's result type
 * to a SASEGResultFormat code as an int.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for Result.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ProgId(""), Guid("29EAE05D-0D9E-44d4-8AA5-0F38DF159B62")]
	public class Result : Element, ISASEGResult
	{
		public Result(object parent, GARRETRA.EG.ProjectElements.ODSResult element) : base(parent, element)
		{
			type = SASEGItemType.egResult;
		}

		protected internal GARRETRA.EG.ProjectElements.ODSResult Element
		{
			get
			{
				return (GARRETRA.EG.ProjectElements.ODSResult)element;
			}
			set
			{
				element = value;
			}
		}

		protected internal override void Init(GARRETRA.EG.ProjectElements.ProjectCollection pc)
		{
			// Adds nothing to the base initialisation and only passes the project collection on.
			base.Init (pc);
		}

		#region ISASEGResult Members

		public void SaveAs(string fileName)
		{
			Application.SaveAs(this.Element, fileName);
		}

		public void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text)
		{
			// Passes the untyped base element field, the same object the typed Element property
			// returns.
			Application.SendToMail(element, profile, password, toList, copyList, subject, text);
		}

		public string Style
		{
			get
			{
				return this.Element.ClientStyleName;
			}
			set
			{
				// NotSupportedException and ArgumentOutOfRangeException both become
				// EG_E_INVALID_STYLE naming the rejected value. The inner exception is not
				// attached, and any other exception passes through unchanged.
				try
				{
					this.Element.ClientStyleName = value;
				}
				catch(System.NotSupportedException)
				{
					string errMsg = string.Format(Application.GetErrorString("EG_E_INVALID_STYLE"), value);
					throw new ScriptingException(SASEGReturnCodes.EG_E_INVALID_STYLE, errMsg);
				}
				catch(System.ArgumentOutOfRangeException)
				{
					string errMsg = string.Format(Application.GetErrorString("EG_E_INVALID_STYLE"), value);
					throw new ScriptingException(SASEGReturnCodes.EG_E_INVALID_STYLE, errMsg);					
				}
			}
		}

		public ISASEGPublishActions PublishActions
		{
			get
			{
				// Returns the publish actions held by the base class.
				return _publishActions;
			}
		}

		public int Format
		{
			// Maps result types to the codes of SASEGResultFormat: console output, app logging and
			// text are text, HTML is HTML, RTF is RTF. Any other type returns -1.
			get {
				int value = -1;
				// The enum values are cast to int, so the -1 start value can mark a type that no
				// case names.
				switch (this.Element.ResultType) {
					case GARRETRA.EG.ProjectElements.ODSResult.ODSResultTypes.GARRETRA_CONSOLEOUTPUT:
						value = (int)SASEGResultFormat.egTextResult;
						break;
					case GARRETRA.EG.ProjectElements.ODSResult.ODSResultTypes.EG_CONSOLAPPLOGGING:
						value = (int)SASEGResultFormat.egTextResult;
						break;
					case GARRETRA.EG.ProjectElements.ODSResult.ODSResultTypes.GARRETRA_TEXT:
						value = (int)SASEGResultFormat.egTextResult;
						break;
					case GARRETRA.EG.ProjectElements.ODSResult.ODSResultTypes.GARRETRA_HTML:
						value = (int)SASEGResultFormat.egHTMLResult;
						break;
					case GARRETRA.EG.ProjectElements.ODSResult.ODSResultTypes.GARRETRA_RTF:
						value = (int)SASEGResultFormat.egRTFResult;
						break;

				}
				return value;
			}
		}

		#endregion


	}
}
