/*
 * Scripting root for an open project, holding typed collections of its data, cubes, queries, code,
 * process flows, stored processes, document builders, notes and top-level tasks. Open closes any
 * current project, loads the file into a new ProjectCollection and runs each Init method to wrap
 * model elements and add them to the typed collections. All but tasks and notes also go into
 * ProjectItems. The open project is kept in a static property backed by
 * ProjectElements.Project.EGProject, so it is shared by every instance of this class. Close
 * disposes that project and empties the collections, and Save and SaveAs wrap model failures in
 * ScriptingException.
 */
using System;
using System.Collections;
using System.Security;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GARRETRA.EG.JobManagement;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.Utilities;
using GARRETRA.EG.DataAccess.Credentials;


namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for Project.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ProgId(""), Guid("28C45464-3BA8-4c3d-A8ED-7AD51B031E59")]
	public class Project : ISASEGProject
	{
		/// <summary>
		/// Creates every collection once, empty. Later Open and Close calls refill or empty these
		/// same objects and never replace them.
		/// </summary>
		public Project()
		{
			_tasks				= new Tasks(this);
			_dataColl			= new DataCollection(this);
			_codeColl			= new CodeCollection(this);
			_queryColl			= new QueryCollection(this);
			_processFlowColl	= new ProcessFlowCollection(this);
			_docBuilderColl		= new DocumentBuilderCollection(this);
			_projectItemsColl	= new ProjectItems(this);
			_storedProcessColl	= new StoredProcessCollection(this);
			_notes				= new Notes(this);
			_cubeColl			= new CubeCollection(this);
			// Assigns the shared static project, so constructing a second Project also replaces
			// the project any other instance sees.
			_egProject			= new ProjectCollection();
		}

		/// <summary>
		/// Closes first, so the collections are emptied before new items are added; without that
		/// step, opening twice would duplicate every item.
		/// </summary>
		[ComVisible(false)]
		internal void Open(string fileName, string password, JobManager jobManager, EGOptions options)
		{
			this.Close();
			// The password is stored before the try block, so it keeps the new value even when the
			// open then fails.
			_password = password;
			try
			{
				_egProject = new ProjectCollection();
				// The default server is set before the file is opened so that loading can make use
				// of it.
				_egProject.DefaultServer = options.DefaultServer;
				_egProject.OpenProjectViaAutomation(fileName);
				InitProject();
			}
			catch(SecurityException securityException)
			{
				// All four handlers build the same EG_E_OPENFAILED ScriptingException from the
				// file name and the inner message, keeping the original exception as its cause.
				string errMsg = string.Format(Application.GetErrorString("EG_E_OPENFAILED"), fileName, securityException.Message);
				throw new ScriptingException(SASEGReturnCodes.EG_E_OPENFAILED, errMsg, securityException);
			}
			catch(System.IO.FileNotFoundException fnfException)
			{
				string errMsg = string.Format(Application.GetErrorString("EG_E_OPENFAILED"), fileName, fnfException.Message);
				throw new ScriptingException(SASEGReturnCodes.EG_E_OPENFAILED, errMsg, fnfException);
			}
			catch(ElementException egException)
			{
				string errMsg = string.Format(Application.GetErrorString("EG_E_OPENFAILED"), fileName, egException.Message);
				throw new ScriptingException(SASEGReturnCodes.EG_E_OPENFAILED, errMsg, egException);
			}
			catch(Exception e)
			{
				string errMsg = string.Format(Application.GetErrorString("EG_E_OPENFAILED"), fileName, e.Message);
				throw new ScriptingException(SASEGReturnCodes.EG_E_OPENFAILED, errMsg, e);
			}
		}

		/// <summary>
		/// Static, so it returns whatever project is currently stored in
		/// ProjectElements.Project.EGProject, or null after Close.
		/// </summary>
		[ComVisible(false)]
		public static ProjectCollection EGProject
		{
			get
			{
				return _egProject;
			}
		}

		/// <summary>
		/// Each step reads from the freshly opened _egProject and adds to a collection that Close
		/// has already emptied.
		/// </summary>
		[ComVisible(false)]
		private void InitProject()
		{
			this.InitDataCollection();
			this.InitCubeCollection();
			this.InitQueryCollection();
			this.InitCodeCollection();
			this.InitProcessFlowCollection();
			this.InitStoredProcessCollection();
			this.InitDocumentBuilderCollection();
			this.InitNotesCollection();
			this.InitTasksCollection();
		}

		[ComVisible(false)]
		internal string Password
		{
			// Returns the password given to the last Open call, or an empty string before any
			// open.
			get
			{
				return _password;
			}
		}

		[ComVisible(false)]
		internal void InitDataCollection()
		{
			// Each data shortcut is wrapped, initialised against the open project and added to
			// both the data collection and ProjectItems.
			foreach(ShortCutToData shortCut in _egProject.GetAllElementsOfType(ElementType.ShortCutToData))
			{
				Data tempData = new Data(this, shortCut);
				tempData.Init(_egProject);
				_dataColl.AddElement(tempData);
				_projectItemsColl.AddElement(tempData);
			}
		}

		[ComVisible(false)]
		internal void InitCubeCollection()
		{
			foreach (GARRETRA.EG.ProjectElements.Cube cube in _egProject.GetAllElementsOfType(ElementType.CubeTarget))
			{
				Cube tempCube = new Cube(this, cube);
				tempCube.Init(_egProject);
				_cubeColl.AddElement(tempCube);
				_projectItemsColl.AddElement(tempCube);
			}
		}

		[ComVisible(false)]
		internal void InitQueryCollection()
		{
			// Queries are found by task type rather than element type, the same lookup used for
			// code tasks and tasks.
			foreach (GARRETRA.EG.ProjectElements.Query query in _egProject.GetAllTasksOfTaskType(TaskType.ConcreteQueryTask))
			{
				Query tempQuery = new Query(this, query);
				tempQuery.Init(_egProject);
				_queryColl.AddElement(tempQuery);
				_projectItemsColl.AddElement(tempQuery);
			}
		}

		[ComVisible(false)]
		internal void InitProcessFlowCollection()
		{
			foreach(PFD pfd in _egProject.GetAllElementsOfType(ElementType.PFD))
			{
				ProcessFlow tempProcessFlow = new ProcessFlow(this, pfd);
				tempProcessFlow.Init(_egProject);
				_processFlowColl.AddElement(tempProcessFlow);
				_projectItemsColl.AddElement(tempProcessFlow);
			}
		}

		[ComVisible(false)]
		internal void InitStoredProcessCollection()
		{
			foreach (GARRETRA.EG.ProjectElements.StoredProcess sp in _egProject.GetAllElementsOfType(ElementType.StoredProcess))
			{
				StoredProcess tempSp = new StoredProcess(this, sp);
				tempSp.Init(_egProject);
				_storedProcessColl.AddElement(tempSp);
				_projectItemsColl.AddElement(tempSp);
			}
		}

		[ComVisible(false)]
		internal void InitDocumentBuilderCollection()
		{
			foreach(DocBuilderElement doc in _egProject.GetAllElementsOfType(ElementType.DocBuilder))
			{
				DocumentBuilder tempDoc = new DocumentBuilder(this, doc);
				tempDoc.Init(_egProject);
				_docBuilderColl.AddElement(tempDoc);
				_projectItemsColl.AddElement(tempDoc);
			}
		}


		[ComVisible(false)]
		internal void InitNotesCollection()
		{
			// Only notes attached to the project itself are taken; they are neither initialised
			// nor added to ProjectItems.
			foreach (GARRETRA.EG.ProjectElements.Note note in _egProject.GetElementNotes(_egProject))
			{
				_notes.AddElement(new Note(this, note));
			}
		}

		[ComVisible(false)]
		internal void InitCodeCollection()
		{
			foreach (CodeTask task in _egProject.GetAllTasksOfTaskType(TaskType.CodeTask))
			{
				Code tempCode = new Code(this, task);
				tempCode.Init(_egProject);
				_codeColl.AddElement(tempCode);
				_projectItemsColl.AddElement(tempCode);
			}
		}

		[ComVisible(false)]
		internal void InitTasksCollection()
		{
			// Of all EGTask items, only those with no parent are wrapped, so tasks that hang under
			// another element stay out of this collection.
			foreach(EGTask task in _egProject.GetAllTasksOfTaskType(TaskType.EGTask))
			{
				ArrayList parents = task.GetParents();
				if (parents.Count == 0)
				{
					// this is what I'm after
					Task tempTask = new Task(this, task);
					tempTask.Init(_egProject);
					_tasks.AddElement(tempTask);
				}
			}
		}

		#region ISASEGProject Members

		public ISASEGTasks Tasks
		{
			get
			{
				return _tasks;
			}
		}

		public ISASEGDataCollection DataCollection
		{
			get
			{
				return _dataColl;
			}
		}

		public ISASEGCubeCollection CubeCollection
		{
			get
			{
				return _cubeColl;
			}
		}

		public ISASEGCodeCollection CodeCollection
		{
			get
			{
				return _codeColl;
			}
		}

		public ISASEGQueryCollection QueryCollection
		{
			get
			{
				return _queryColl;
			}
		}

		public ISASEGProcessFlowCollection ProcessFlowCollection
		{
			get
			{
				return _processFlowColl;
			}
		}

		public ISASEGStoredProcessCollection StoredProcessCollection
		{
			get
			{
				return _storedProcessColl;
			}
		}

		public ISASEGDocumentBuilderCollection DocumentBuilderCollection
		{
			get
			{
				return _docBuilderColl;
			}
		}
		
		public ISASEGNotes Notes
		{
			get
			{
				return _notes;
			}
		}

		public ISASEGProjectItems ProjectItems
		{
			get
			{
				return _projectItemsColl;
			}
		}

		public void Run()
		{
			// Runs the whole project through the same Application runner used for single elements.
			Application.RunElement(_egProject);
		}
		public void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text)
		{
			Application.SendToMail(_egProject, profile, password, toList, copyList, subject, text);
		}

		public void Close()
		{
			// The null check makes a second Close do nothing; the collections are only emptied
			// when a project was open.
			if (_egProject != null)
			{
				_egProject.Dispose();
				// Clearing the shared static property also closes the project for every other
				// Project instance.
				_egProject = null;

				this._tasks.RemoveAll();
				this._cubeColl.RemoveAll();
				this._dataColl.RemoveAll();
				this._codeColl.RemoveAll();
				this._queryColl.RemoveAll();
				this._processFlowColl.RemoveAll();
				this._docBuilderColl.RemoveAll();
				this._projectItemsColl.RemoveAll();
				this._storedProcessColl.RemoveAll();
				this._notes.RemoveAll();
			}
		}

		public void Save()
		{
			try
			{
				// Any failure is turned into an EG_E_SAVEFAILED ScriptingException whose message
				// carries the project's file name.
				_egProject.Save();
			}
			catch(Exception e)
			{
				string errMsg = string.Format(Application.GetErrorString("EG_E_SAVEFAILED"), _egProject.FileName, e.Message);
				throw new ScriptingException(SASEGReturnCodes.EG_E_SAVEFAILED, errMsg, e);
			}
		}

		public void SaveAs(string fileName)
		{
			try
			{
				// Failures become EG_E_SAVEASFAILED, with the requested file name in the message.
				_egProject.SaveAs(fileName);
			}
			catch(Exception e)
			{
				string errMsg = string.Format(Application.GetErrorString("EG_E_SAVEASFAILED"), fileName, e.Message);
				throw new ScriptingException(SASEGReturnCodes.EG_E_SAVEASFAILED, errMsg, e);
			}
		}

		public string Path
		{
			get
			{
				// Reads the file name of the open project.
				return _egProject.FileName;
			}
		}

		public bool Modified
		{
			get
			{
				// True when the project has unsaved changes.
				return _egProject.IsDirty;
			}
		}

		public string Name
		{
			get
			{
				return _egProject.Label;
			}
			set
			{

			}
		}

		#endregion

		#region Private field variables
		/// <summary>
		/// The open project of the project model (ProjectElements.Project.EGProject).
		/// </summary>
		protected static ProjectCollection _egProject
		{
			// Every read and write goes to the static ProjectElements.Project.EGProject, so the
			// open project is process-wide state.
			get { return GARRETRA.EG.ProjectElements.Project.EGProject; }
			set { GARRETRA.EG.ProjectElements.Project.EGProject = value; }
		}
		/// <summary>
		/// Created in the constructor and handed out by Tasks; holds only top-level tasks.
		/// </summary>
		private Tasks _tasks = null;
		protected Notes _notes = null;
		protected DataCollection _dataColl = null;
		protected CodeCollection _codeColl = null;
		protected QueryCollection _queryColl = null;
		protected ProcessFlowCollection _processFlowColl = null;
		protected StoredProcessCollection _storedProcessColl = null;
		protected DocumentBuilderCollection _docBuilderColl = null;
		protected CubeCollection _cubeColl = null;
		/// <summary>
		/// Holds every wrapped item except notes and tasks.
		/// </summary>
		protected ProjectItems _projectItemsColl = null;

		/// <summary>
		/// Set by Open and exposed through the internal Password property.
		/// </summary>
		private string _password = string.Empty;
		#endregion
	}
}
