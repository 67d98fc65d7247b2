using System.Collections;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Script wrapper for a shortcut to data, listing the tasks that read it.
	/// </summary>
	[GuidAttribute("B2A93C5E-B6A2-450f-8BA5-46F67ECA4F69"), ProgId(""), ClassInterface(ClassInterfaceType.None)]
	public  class Data : Element, ISASEGData
	{
		/// <summary>
		/// This value is only stored here. Nothing in this class reads it.
		/// </summary>
		private string _password;
		private Tasks _tasks = null;
		public Data (object parent, ShortCutToData element) : base(parent, element)
		{
            type = SASEGItemType.egData;
			_tasks = new Tasks(this);
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the underlying element
		/// </summary>
		public new ShortCutToData Element
		{
			get { return (ShortCutToData)element; }
			set { element = value; }
		}

		#endregion

		#region Protected and Private Methods

		protected internal override void Init(ProjectCollection pc)
		{
			base.Init (pc);
            // The same task discovery as CubeChild.Init: only runnable nodes that use this data
            // are wrapped.
            ArrayList useList = pc.GetTasksThatUseThisData((ICanBeInputData)Element);
            if (useList != null)
            {
                foreach (object obj in useList)
                {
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
		#endregion
		#region ISASEGData Members

        public void SaveAsDataset(string server, string libref, string member)
        {
            // The server, libref and member are combined into one open name for the export target.
            Element.Export(GARRETRA.EG.ProjectElements.Data.GetOpenName(server, libref, member));
        }

        public void SaveAs(string fileName)
        {
            Application.SaveAs(Element, fileName);
        }

		/// <summary>
		/// Gets a string containing the GARRETRA Metadata server that this
		/// element belongs to.
		/// </summary>
		public string Server 
		{
			get
			{
				return Element.Server;
			}
		}
		/// <summary>
		/// Gets a string containing the file name that this element represents
		/// </summary>
		public string FileName 
		{
			get
			{
				return Element.FileName;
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
		/// Notes attached to the data as defined in the garretraPublishingData.html file.
		/// </value>
		public ISASEGNotes Notes
		{
			get
			{
				return notes as ISASEGNotes;
			}
		}
		/// <summary>
		/// Gets the tasks that use this data.
		/// </summary>
		/// <value>
		/// A collection of tasks that use this data in docbuilder, code, stored process, model, queries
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
		/// Sets the password to be used when saving data to garretra7bdat.
		/// </summary>
		public string Password
		{
			set
			{
				_password = value;
			}
		}
		#endregion

		#region ISASEGData Members

		public void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text)
		{
			Application.SendToMail(element, profile, password, toList, copyList, subject, text);
		}

		#endregion
	}
}
