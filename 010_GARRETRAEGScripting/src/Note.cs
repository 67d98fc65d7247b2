/*
 * Wraps a project-model note as a COM-visible scripting object tagged egNote. Its Text property
 * reads and writes the note's text through the TextElement view of the wrapped element, so changes
 * go straight into the project model.
 */
using System;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for Note.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ProgId(""), Guid("E7B9476C-7820-4528-8E23-BCB61010F48D")]
	public class Note : Element, ISASEGNote
	{
		public Note(object parent, GARRETRA.EG.ProjectElements.Note element) : base(parent, element)
		{
			type = SASEGItemType.egNote;
		}

		internal GARRETRA.EG.ProjectElements.Note Element
		{
			get
			{
				return (GARRETRA.EG.ProjectElements.Note)element;
			}
			set
			{
				element = value;
			}
		}

		#region ISASEGNote Members

		public string Text
		{
			get
			{
				// Goes through the TextElement cast, so reads and writes act on the note object
				// held in the project model.
				return ((TextElement)this.Element).Text;
			}
			set
			{
				((TextElement)this.Element).Text = value;
			}
		}

		#endregion
	}
}
