/*
 * Wraps a publish action of the project as a runnable scripting object tagged egPublishAction. Its
 * properties read and write channel, server, title, abstract and expiration date directly on the
 * model element. Only the channel and server setters translate model ElementExceptions into
 * ScriptingExceptions with specific return codes. Run passes the element to
 * Application.RunElement, and Log returns the log kept by the base class.
 */
using System;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for PublishAction.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ProgId(""), Guid("623A5160-F420-45f4-9939-C8CBD3D7D954")]
	public class PublishAction : SubmitableElement, ISASEGPublishAction
	{
		public PublishAction(object parent, GARRETRA.EG.ProjectElements.PublishAction element) : base(parent, element)
		{
			type = SASEGItemType.egPublishAction;
		}
		/// <summary>
		/// "new" hides the base class Element so callers in this assembly get the publish-action
		/// type without casting.
		/// </summary>
		protected internal new GARRETRA.EG.ProjectElements.PublishAction Element
		{
			get
			{
				return (GARRETRA.EG.ProjectElements.PublishAction)element;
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

		#region ISASEGPublishAction Members

		public void Run()
		{
			Application.RunElement(this.Element);
		}

		public ISASEGLog Log
		{
			get
			{
				// Returns the log held by the base class.
				return _log;
			}
		}

		public string Channel
		{
			get
			{
				return this.Element.Channel;
			}
			set
			{
				// Only ElementException is translated, to EG_E_INVALIDCHANNEL with the action's
				// label in the message; other exceptions pass through unchanged.
				try{this.Element.Channel = value;}
				catch(ElementException e)
				{
					string errMsg = string.Format(Application.GetErrorString("EG_E_INVALIDCHANNEL"), this.Element.Label, e.Message);
					throw new ScriptingException(SASEGReturnCodes.EG_E_INVALIDCHANNEL, errMsg, e);
				}
			}
		}

		public string GARRETRAServer
		{
			get
			{
				return this.Element.GARRETRAServer;
			}
			set
			{
				// The same pattern as Channel, reporting EG_E_INVALIDSERVER.
				try{this.Element.GARRETRAServer = value;}
				catch(ElementException e)
				{
					string errMsg = string.Format(Application.GetErrorString("EG_E_INVALIDSERVER"), this.Element.Label, e.Message);
					throw new ScriptingException(SASEGReturnCodes.EG_E_INVALIDSERVER, errMsg, e);
				}
			}
		}

		public string Title
		{
			get
			{
				return this.Element.Title;
			}
			set
			{
				// No translation here; whatever the model element throws reaches the caller as is.
				this.Element.Title = value;
			}
		}

		public string Abstract
		{
			get
			{
				return this.Element.Abstract;
			}
			set
			{
				this.Element.Abstract = value;
			}
		}

		public DateTime ExpirationDate
		{
			get
			{
				return this.Element.ExpirationDate;
			}
			set
			{
				this.Element.ExpirationDate = value;
			}
		}

		#endregion

	}
}
