/*
 * Wraps an output-data element of a project for scripting, tagged egOutputData. It exposes the
 * server and file name read from the element. Saving as a file and mailing are forwarded to
 * Application helpers. Saving as a dataset builds an open name from server, libref and member and
 * exports the element to it.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for OutputData.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ProgId(""), Guid("09E114D9-A2C6-4d56-9FF1-02058D8A9C29")]
	public class OutputData : Element, ISASEGOutputData
	{
		public OutputData(object parent, GARRETRA.EG.ProjectElements.OutputData element) : base(parent, element)
		{
			type = SASEGItemType.egOutputData;
		}

		public GARRETRA.EG.ProjectElements.OutputData Element
		{
			get
			{
				return (GARRETRA.EG.ProjectElements.OutputData)element;
			}
			set
			{
				element = value;
			}
		}

		/// <summary>
		/// Adds nothing to the base initialisation and only passes the project collection on.
		/// </summary>
		protected internal override void Init(GARRETRA.EG.ProjectElements.ProjectCollection pc)
		{
			base.Init (pc);
		}

		#region ISASEGOutputData Members

		public void SaveAsDataset(string server, string libref, string member)
		{
			// Data.GetOpenName joins the three parts into the name that Export writes the data to.
			this.Element.Export(GARRETRA.EG.ProjectElements.Data.GetOpenName(server, libref, member));
		}

		public void SaveAs(string fileName)
		{
			Application.SaveAs(this.Element, fileName);
		}

		public GARRETRA.EG.Scripting.ISASEGPublishActions PublishActions
		{
			get
			{
				// Returns the publish-actions collection held by the base class; this class
				// neither creates nor fills it.
				return _publishActions;
			}
		}
		public string Server
		{
			get
			{
				return this.Element.Server;
			}
		}

		public string FileName
		{
			get
			{
				return this.Element.FileName;
			}
		}

		public void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text)
		{
			// Passes the untyped base element field, the same object the typed Element property
			// returns.
			Application.SendToMail(element, profile, password, toList, copyList, subject, text);
		}

		#endregion

	}
}
