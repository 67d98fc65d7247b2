using System;
using System.Runtime.InteropServices;

using GARRETRA.EG.Controls.StyleEditor;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Script wrapper for a document builder node.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), GuidAttribute("55C842B3-F2AC-4a22-BAC9-134181DEF84F"), ProgId("")]
	public class DocumentBuilder : Element, ISASEGDocumentBuilder
	{
		public DocumentBuilder (object parent, DocBuilderElement element) : base(parent, element)
		{
			type = SASEGItemType.egDocBuilder;
		}
		
		#region Public Properties

		/// <summary>
		/// Gets or sets the underlying element
		/// </summary>
		protected internal new DocBuilderElement Element
		{
			get { return (DocBuilderElement)element; }
			set { element = value; }
		}

		#endregion

		#region Protected and Private Methods
		protected internal override void Init(ProjectCollection pc)
		{
			base.Init (pc);
		}
		#endregion

		#region ISASEGDocumentBuilder Members

		public void SaveAs(string fileName)
		{
			Application.SaveAs(Element, fileName);
		}
		/// <summary>
		/// Gets or sets the ODS style for the docbuilder element.
		/// </summary>
		public string Style
		{
			get
			{
				return Element.Style.Name;
			}
			set
			{
				// The full style list is rebuilt on every set. The name match ignores case, and
				// the first match wins.
				StyleInfo si = null;
				StyleFinder finder = new StyleFinder();
				finder.BuildStyleList();
				foreach (StyleInfo sit in finder.AllStyles)
				{
					if (String.Compare(value, sit.Name, true) == 0)
					{
						si = sit;
						break;
					}
				}
				if (si != null)
				{
					Element.Style = si;
				}
				else
				{
					// If no style matches, the current style is kept and INVALID_STYLE is thrown.
					string message = string.Format(Application.GetErrorString("EG_E_INVALID_STYLE"),value);
					throw new ScriptingException(SASEGReturnCodes.EG_E_INVALID_STYLE, message);
				}
			}
		}
		/// <summary>
		/// Gets the publish actions for this element.
		/// </summary>
		/// <value>
		/// A collection of publish actions for this element
		/// </value>
		public ISASEGPublishActions PublishActions
		{
			get
			{
				return _publishActions as ISASEGPublishActions;
			}
		}
		/// <summary>
		/// Gets the Notes for this element.
		/// </summary>
		/// <value>
		/// Notes attached to the data as defined in the garretraPublishingDocBuilder.html file.
		/// </value>
		public ISASEGNotes Notes
		{
			get
			{
                return notes as ISASEGNotes;
			}
		}
		/// <summary>
		/// Sends this doc builder via the mail
		/// </summary>
		/// <param name="profile">
		/// The mail profile to use
		/// </param>
		/// <param name="password">
		/// The password associated with the profile; empty string for a cached password.
		/// </param>
		/// <param name="toList">
		/// String array with the list of mail addresses to mail to
		/// </param>
		/// <param name="copyList">
		/// String array with the list of mail addresses to cc to
		/// </param>
		/// <param name="subject">
		/// The subject line of the mail
		/// </param>
		/// <param name="text">
		/// The body of the mail.
		/// </param>
		public void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text)
		{
			Application.SendToMail(element, profile, password, toList, copyList, subject, text);
		}
		#endregion
	}

}
