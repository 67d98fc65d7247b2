/*
 * Wraps a project-model log element as a COM-visible scripting object. The constructor tags the
 * item as egLog, and the typed Element property casts the base element field back to the log type.
 * The interface members forward mailing and saving to Application helpers and read the text
 * straight from the wrapped log.
 */
using System;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for Log.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ProgId(""), Guid("030E4437-8613-4653-9397-D34973E14BE7")]
	public class Log : Element, ISASEGLog
	{
		public Log(object parent, GARRETRA.EG.ProjectElements.Log element) : base(parent, element)
		{
			type = SASEGItemType.egLog;
		}

		internal GARRETRA.EG.ProjectElements.Log Element
		{
			get
			{
				// The cast succeeds as long as only the constructor or this setter, both typed to
				// the log class, have assigned the base field.
				return (GARRETRA.EG.ProjectElements.Log)element;
			}
			set
			{
				element = value;
			}
		}

		#region ISASEGLog Members

		public void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text)
		{
			Application.SendToMail(element, profile, password, toList, copyList, subject, text);
		}

		public void SaveAs(string fileName)
		{
			Application.SaveAs(this.Element, fileName);
		}

		public string Text
		{
			get
			{
				// Returns the log's unformatted text, so callers get plain text rather than any
				// formatted form.
				return this.Element.UnformattedText;
			}
		}


		#endregion
	}
}
