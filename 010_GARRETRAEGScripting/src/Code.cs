using System;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{

	/// <summary>
	/// Script wrapper for a code node that holds program text submitted to a server.
	/// </summary>
	[GuidAttribute("7A2BCE9D-68E4-48f7-9142-B932F7238C66"), ClassInterface(ClassInterfaceType.None), ProgId("")]
	public class Code : SubmitableElement, ISASEGCode
	{
		public Code(object parent, CodeTask element) : base(parent, element)
		{
			// Sets the item type so scripts can tell this element apart from other project items.
			type = SASEGItemType.egCode;
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the underlying element
		/// </summary>
		protected internal new CodeTask Element
		{
			get { return (CodeTask)element; }
			set { element = value; }
		}

		#endregion

		#region Protected and Private Methods

		protected internal override void Init(ProjectCollection pc)
		{
			base.Init (pc);
		}

		#endregion

		#region ISASEGCode Members

		public void Run()
		{
			Application.RunElement(Element);
		}

		public void SaveAs(string fileName)
		{
			Application.SaveAs(Element, fileName);
		}

		/// <summary>
		/// Gets or Sets the GARRETRA application server that the code node will submit
		/// its code to.
		/// </summary>
		public string Server
		{
			get
			{
				return Element.Server;
			}
			set
			{
				// SetModified follows the assignment so the project records the change to the
				// server.
				Element.Server = value;
				Element.SetModified();
			}
		}

		/// <summary>
		/// Gets or Sets the code to be submitted to GARRETRA.
		/// </summary>
		/// <remarks>
		/// This string should be a valid garretra program, written in the GARRETRA language.
		/// </remarks>
		public string Text
		{
			get
			{
				return Element.SubmitString;
			}
			set
			{
				// The project is marked modified after the new program text is stored, just as for
				// Server.
				Element.SubmitString = value;
				Element.SetModified();
			}
		}

		/// <summary>
		/// Gets the Log
		/// </summary>
		/// <value>
		/// The log associated with a run of the task
		/// </value>
		public ISASEGLog Log
		{
			get
			{
				// This is null until the node has a log, either from Init or from a submission.
				return _log;
			}
		}

		/// <summary>
		/// Gets the TaskCode which was submitted for the last run of the task
		/// </summary>
		public ISASEGTaskCode TaskCode
		{
			get
			{
				return _taskCode;
			}
		}

		/// <summary>
		/// Gets the Notes for this element.
		/// </summary>
		/// <value>
		/// Notes attached to the code as defined in the garretraPublishingCode.html file.
		/// </value>
		public ISASEGNotes Notes
		{
			get
			{
				return notes as ISASEGNotes;
			}
		}

		/// <summary>
		/// Gets the results from the last submission of this task.
		/// </summary>
		public ISASEGResults Results
		{
			get
			{
				return _results as ISASEGResults;
			}
		}

		/// <summary>
		/// Gets the output datasets for the last submission of this task
		/// </summary>
		public ISASEGOutputDatasets OutputDatasets
		{
			get
			{
				return _outputDatasets as ISASEGOutputDatasets;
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
		/// Sends this code node via the mail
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
