/*
 * Exposes a project Code element through the ISASEGTaskCode contract. Text is read from the
 * element, and save-to-file and mail requests are forwarded to Application.
 */
using System;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting 
{
	/// <summary>
	/// TaskCode contains the code for the EGTask.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("")]
	[Guid("FBE7FEE3-5238-462d-99CD-625E49D08F9C")]
	public class TaskCode : Element, ISASEGTaskCode
	{
		public TaskCode(object parent, GARRETRA.EG.ProjectElements.Code element)
			: base(parent, element)
		{
			type = SASEGItemType.egTaskCode;
		}

		internal GARRETRA.EG.ProjectElements.Code Element
		{
			get
			{
				return (GARRETRA.EG.ProjectElements.Code)element;
			}
			set
			{
				this.element = value;
			}
		}

		#region ISASEGTaskCode Members

		/// <summary>
		/// Text has no setter and reads the Code element's text on every call.
		/// </summary>
		public string Text
		{
			get
			{
				return this.Element.Text;
			}
		}

		public void SaveAs(string fileName)
		{
			Application.SaveAs(this.Element, fileName);
		}
		
		public void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text)
		{
			// SendMail passes the base element field, while SaveAs uses the typed Element
			// property. Both refer to the same object.
			Application.SendToMail(element, profile, password, toList, copyList, subject, text);
		}
		#endregion
	}
}
