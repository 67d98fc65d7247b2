using System;
using System.Collections;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Base for the cube detail and cube slice wrappers. It adds the tasks that use the child, its
	/// MDX, and save and mail support.
	/// </summary>
	[ComVisible(false)]
	public class CubeChild : Element
	{
		protected Tasks _tasks = null;
		
		public CubeChild (object parent, GARRETRA.EG.ProjectElements.CubeChild element) : base(parent, element)
		{
			_tasks = new Tasks(this);
		}
		/// <summary>
		/// Gets or sets the underlying element
		/// </summary>
		public new GARRETRA.EG.ProjectElements.CubeChild Element
		{
			get { return (GARRETRA.EG.ProjectElements.CubeChild)element; }
			set { element = value; }
		}

		protected internal override void Init(ProjectCollection pc)
		{
			base.Init (pc);
			// The element must implement ICanBeInputData or the cast throws. A null list means no
			// tasks.
			ArrayList useList = pc.GetTasksThatUseThisData((ICanBeInputData)Element);
			if (useList != null)
			{
				foreach (object obj in useList)
				{
					// Users that are not runnable nodes are skipped.
					GARRETRA.EG.ProjectElements.SubmitableElement element = obj as GARRETRA.EG.ProjectElements.SubmitableElement;
					if (element != null)
					{
						Task t = new Task(this, element);
						t.Init(pc);
						_tasks.AddElement(t);
					}
				}
			}
		}

		#region Protected and Private Methods

		public void SaveAs(string fileName)
		{
			Application.SaveAs(Element, fileName);
		}
		#endregion

		#region ISASEGCubeChild Members
		/// <summary>
		/// Gets a string containing the GARRETRA Metadata server that this cube comes from.
		/// </summary>
		public string Server
		{
			get
			{
				return Element.CubeServer;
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
		/// Notes attached to the data as defined in the garretraPublishingCube.html,
		/// garretraPublishingCubeDetail.html, garretraPublishingCubeSlice.html files.
		/// </value>
		public ISASEGNotes Notes
		{
			get
			{
				return notes as ISASEGNotes;
			}
		}
		/// <summary>
		/// Gets the tasks that use this cube.
		/// </summary>
		/// <value>
		/// A collection of tasks that use this cube in docbuilder, code, stored process, model, queries
		/// and data prep automations.
		/// </value>
		public ISASEGTasks Tasks
		{
			get
			{
				return _tasks  as ISASEGTasks;
			}
		}
		/// <summary>
		/// Gets the MDX for this cube
		/// </summary>
		public string MDX
		{
			get
			{
				return Element.MDX;
			}
		}
		/// <summary>
		/// Sends this object via the mail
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
