using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using GARRETRA.EG.AddIns.Management;
using GARRETRA.EG.DataAccess.Credentials;
using GARRETRA.EG.JobManagement;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A project, new or opened from its project file (*.egp): an XML document whose root
	/// &lt;Project&gt; has the attributes Label, Repository, DefaultServer and, for a project with a
	/// password, PasswordHash (the SHA-256 hash of the password's UTF-8 bytes, in base 64), and
	/// holds an &lt;Element&gt; for each element (see Element). The Type attribute tells the kind:
	/// Data, ShortCutToData, OutputData, Query, CodeTask, Task, ExternalFile, Cube, CubeDetail,
	/// CubeSlice, ProcessFlow, StoredProcess, PublishAction, DocumentBuilder, Note, Log, Code or
	/// ODSResult; elements of other kinds, and whatever else the file holds, are kept as they are.
	/// An element that belongs to another (a note, a publish action, what a run left, a view of a
	/// cube) has a Parent child holding that element's Id.
	/// </summary>
	public class ProjectCollection : Element, IDisposable
	{
		private const string PROJECT_TAG = "Project";
		private const string ELEMENT_TAG = "Element";
		private const string REPOSITORY_ATTRIBUTE = "Repository";
		private const string DEFAULT_SERVER_ATTRIBUTE = "DefaultServer";
		private const string PASSWORD_ATTRIBUTE = "PasswordHash";

		private static EGOptions s_Options = null;
		private static AddInRegistry s_AddIns = null;
		private static JobManager s_JobManager = null;
		private XmlDocument m_Doc = new XmlDocument();
		private string m_strFileName = string.Empty;
		private string m_strRepository = string.Empty;
		private string m_strDefaultServer = string.Empty;
		private ArrayList m_lstElements = new ArrayList();
		private Hashtable m_htElements = new Hashtable();
		private bool m_bDirty = false;
		private bool m_bReadOnly = false;
		private string m_strReadOnlyReason = string.Empty;

		/// <summary>
		/// A new project, with no elements and no file yet.
		/// </summary>
		public ProjectCollection() : base(string.Empty, ElementType.Project)
		{
			m_Doc.AppendChild(m_Doc.CreateElement(PROJECT_TAG));
		}

		/// <summary>
		/// The options of the program that opens projects.
		/// </summary>
		public static EGOptions AppOptions
		{
			get { return s_Options; }
			set { s_Options = value; }
		}

		/// <summary>
		/// The task add-ins of the program.
		/// </summary>
		public static AddInRegistry AddInReg
		{
			get { return s_AddIns; }
			set { s_AddIns = value; }
		}

		/// <summary>
		/// Runs the jobs of the program.
		/// </summary>
		public static JobManager JobManager
		{
			get { return s_JobManager; }
			set { s_JobManager = value; }
		}

		/// <summary>
		/// The project file; empty until the project is opened or saved.
		/// </summary>
		public string FileName
		{
			get { return m_strFileName; }
		}

		/// <summary>
		/// The server that the project's tasks run on when they name none.
		/// </summary>
		public string DefaultServer
		{
			get { return m_strDefaultServer; }
			set { m_strDefaultServer = null == value ? string.Empty : value; }
		}

		/// <summary>
		/// The name of the metadata repository the project's servers are defined in; empty when it
		/// names none. A new name marks the project changed.
		/// </summary>
		public string Repository
		{
			get { return m_strRepository; }
			set
			{
				string strRepository = null == value ? string.Empty : value;
				if (strRepository != m_strRepository)
				{
					m_strRepository = strRepository;
					SetModified();
				}
			}
		}

		/// <summary>
		/// Whether the project has changed since it was opened or saved.
		/// </summary>
		public bool IsDirty
		{
			get { return m_bDirty; }
		}

		/// <summary>
		/// Whether the project file can't be written; ReadOnlyReason tells why.
		/// </summary>
		public bool IsReadOnly
		{
			get { return m_bReadOnly; }
		}

		public string ReadOnlyReason
		{
			get { return m_strReadOnlyReason; }
		}

		/// <summary>
		/// Opens a project file. The elements that can't be read are left out and named in the
		/// ElementException thrown at the end; the others are open. The file's DefaultServer, when
		/// it names one, replaces the project's. A project with a password asks the
		/// CredentialManager for it (a Package resource named by the file name as given).
		/// </summary>
		/// <exception cref="FileNotFoundException">There is no such file.</exception>
		/// <exception cref="XmlException">The file is not XML.</exception>
		/// <exception cref="ElementException">The file is not a project, its password is wrong, or
		/// some elements can't be read.</exception>
		/// <exception cref="CredentialException">No password was given.</exception>
		public void OpenProjectViaAutomation(string strFileName)
		{
			if (!File.Exists(strFileName))
			{
				throw new FileNotFoundException(string.Format("Project file {0} not found", strFileName), strFileName);
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(strFileName);
			if (doc.DocumentElement.Name != PROJECT_TAG)
			{
				throw new ElementException(string.Format("{0} is not a project file", strFileName));
			}
			string strHash = doc.DocumentElement.GetAttribute(PASSWORD_ATTRIBUTE);
			Resource resource = new Resource(strFileName, strFileName, ResourceType.Package, true);
			if (strHash.Length > 0 && HashPassword(CredentialManager.GetCredentials(resource).Password) != strHash)
			{
				CredentialManager.Remove(resource);
				throw new ElementException(string.Format("The password of {0} is wrong", strFileName));
			}
			m_Doc = doc;
			m_strFileName = Path.GetFullPath(strFileName);
			m_strRepository = doc.DocumentElement.GetAttribute(REPOSITORY_ATTRIBUTE);
			if (doc.DocumentElement.GetAttribute(DEFAULT_SERVER_ATTRIBUTE).Length > 0)
			{
				m_strDefaultServer = doc.DocumentElement.GetAttribute(DEFAULT_SERVER_ATTRIBUTE);
			}
			Label = doc.DocumentElement.GetAttribute("Label");
			m_bDirty = false;
			m_bReadOnly = (File.GetAttributes(m_strFileName) & FileAttributes.ReadOnly) != 0;
			m_strReadOnlyReason = m_bReadOnly ? "The project file is read-only." : string.Empty;

			foreach (XmlElement node in doc.DocumentElement.SelectNodes(ELEMENT_TAG))
			{
				Element element = NewElement(node.GetAttribute("Type"));
				if (null != element)
				{
					element.Attach(this, node);
					m_lstElements.Add(element);
					m_htElements[element.ID] = element;
				}
			}
			StringBuilder sbErrors = new StringBuilder();
			foreach (Element element in m_lstElements.ToArray())
			{
				try
				{
					element.Read(element.Node);
				}
				catch (Exception e)
				{
					m_lstElements.Remove(element);
					m_htElements.Remove(element.ID);
					sbErrors.AppendFormat("{0}\"{1}\": {2}", sbErrors.Length > 0 ? Environment.NewLine : string.Empty,
						element.Label, e.Message);
				}
			}
			if (sbErrors.Length > 0)
			{
				throw new ElementException(string.Format("These elements of the project can't be read:{0}{1}",
					Environment.NewLine, sbErrors));
			}
		}

		/// <summary>
		/// The elements of that kind, in the order of the project file.
		/// </summary>
		public ArrayList GetAllElementsOfType(ElementType type)
		{
			ArrayList elements = new ArrayList();
			foreach (Element element in m_lstElements)
			{
				if (element.Type == type)
				{
					elements.Add(element);
				}
			}
			return elements;
		}

		/// <summary>
		/// The tasks of that kind (not stored processes or publish actions), in the order of the
		/// project file.
		/// </summary>
		public ArrayList GetAllTasksOfTaskType(TaskType type)
		{
			ArrayList tasks = new ArrayList();
			foreach (Element element in GetAllElementsOfType(ElementType.eSubmitableQuery))
			{
				if (((SubmitableElement)element).TypeOfTask == type)
				{
					tasks.Add(element);
				}
			}
			return tasks;
		}

		/// <summary>
		/// Every element of the project, in the order of the project file.
		/// </summary>
		public ArrayList GetElementList()
		{
			return new ArrayList(m_lstElements);
		}

		/// <summary>
		/// The notes on the element; on the project, those that belong to no element.
		/// </summary>
		public ArrayList GetElementNotes(Element element)
		{
			return GetChildren(element, typeof(Note));
		}

		public ArrayList GetPublishChildren(Element element)
		{
			return GetChildren(element, typeof(PublishAction));
		}

		/// <summary>
		/// The elements that belong to the stored process, such as the log and results of its
		/// last run.
		/// </summary>
		public ArrayList GetStoredProcessChildren(StoredProcess sp)
		{
			return GetChildren(sp, typeof(Element));
		}

		public ArrayList GetCubeChildren(Cube cube, CubeChild.CHILDType type)
		{
			return GetChildren(cube, type == CubeChild.CHILDType.Detail ? typeof(CubeDetail) : typeof(CubeSlice));
		}

		/// <summary>
		/// The tasks that read the data (or, for a shortcut, the data it refers to).
		/// </summary>
		public ArrayList GetTasksThatUseThisData(ICanBeInputData data)
		{
			ShortCutToElement shortcut = data as ShortCutToElement;
			string strReference = null == shortcut ? data.ID : shortcut.ReferenceElement.ID;
			ArrayList tasks = new ArrayList();
			foreach (Element element in m_lstElements)
			{
				SubmitableElement task = element as SubmitableElement;
				if (null != task && (task.InputIDs.Contains(data.ID) || task.InputIDs.Contains(strReference)))
				{
					tasks.Add(task);
				}
			}
			return tasks;
		}

		/// <summary>
		/// A Process for each task and stored process that no process flow runs, in the order of
		/// the project file.
		/// </summary>
		public ArrayList GetProcessList()
		{
			ArrayList inFlows = new ArrayList();
			foreach (PFD pfd in GetAllElementsOfType(ElementType.PFD))
			{
				inFlows.AddRange(pfd.ProcessIDs);
			}
			ArrayList processes = new ArrayList();
			foreach (Element element in m_lstElements)
			{
				if ((element.Type == ElementType.eSubmitableQuery || element.Type == ElementType.StoredProcess) && !inFlows.Contains(element.ID))
				{
					processes.Add(new Process(element));
				}
			}
			return processes;
		}

		/// <summary>
		/// Removes what the last run of the stored process left.
		/// </summary>
		public void DeleteStoredProcessChildren(StoredProcess sp)
		{
			DeleteRunOutput(sp);
		}

		/// <summary>
		/// Removes what the last run of the task left.
		/// </summary>
		public void DeleteSubmitableElementChildren(SubmitableElement task)
		{
			DeleteRunOutput(task);
		}

		public void RenameElement(Element element, string strLabel)
		{
			element.Label = strLabel;
		}

		/// <summary>
		/// A label for a new code task that no element has: Code, or else Code (2), Code (3), ...
		/// </summary>
		public string GetDefaultCodeName()
		{
			string strLabel = "Code";
			for (int n = 2; HasLabel(strLabel); n++)
			{
				strLabel = string.Format("Code ({0})", n);
			}
			return strLabel;
		}

		/// <summary>
		/// Adds a new element to the project.
		/// </summary>
		public void AddElement(Element element)
		{
			AddElement(element, null);
		}

		/// <summary>
		/// Adds a new element to the project, belonging to another element (or, for null, to none).
		/// Its Type in the project file is the name of its class.
		/// </summary>
		internal void AddElement(Element element, Element parent)
		{
			int nID = m_lstElements.Count + 1;
			while (m_htElements.Contains("E" + nID))
			{
				nID++;
			}
			XmlElement node = m_Doc.CreateElement(ELEMENT_TAG);
			node.SetAttribute("Id", "E" + nID);
			node.SetAttribute("Type", element.GetType().Name);
			node.SetAttribute("Label", element.Label);
			if (null != parent)
			{
				node.AppendChild(m_Doc.CreateElement("Parent")).InnerText = parent.ID;
			}
			m_Doc.DocumentElement.AppendChild(node);
			element.Attach(this, node);
			element.Write(node);
			m_lstElements.Add(element);
			m_htElements[element.ID] = element;
			SetModified();
		}

		/// <summary>
		/// Makes data of the project name what the new data names. The data keeps its Id and
		/// Label, so what refers to it refers to the new path.
		/// </summary>
		/// <param name="bValidate">Unused: the path is taken as given, without opening the data.</param>
		/// <exception cref="ElementException">The data is not in this project.</exception>
		public void ChangeDataPath(Data oldData, Data newData, ProjectCollection container, bool bValidate)
		{
			if (container != this || !m_lstElements.Contains(oldData))
			{
				throw new ElementException(string.Format("\"{0}\" is not data of this project", oldData.Label));
			}
			oldData.ChangePath(newData);
		}

		/// <summary>
		/// Writes every element back into the project file it was opened from or saved as.
		/// </summary>
		/// <exception cref="InvalidOperationException">The project has no file yet, or it is
		/// read-only.</exception>
		public void Save()
		{
			if (m_strFileName.Length == 0 || m_bReadOnly)
			{
				throw new InvalidOperationException(m_bReadOnly ? m_strReadOnlyReason : "The project has no file yet");
			}
			Write(m_strFileName);
		}

		/// <summary>
		/// Writes the project into that file, which it is then saved to.
		/// </summary>
		public void SaveAs(string strFileName)
		{
			Write(strFileName);
			m_strFileName = Path.GetFullPath(strFileName);
			m_bReadOnly = false;
			m_strReadOnlyReason = string.Empty;
		}

		private void Write(string strFileName)
		{
			m_Doc.DocumentElement.SetAttribute("Label", Label);
			m_Doc.DocumentElement.SetAttribute(REPOSITORY_ATTRIBUTE, m_strRepository);
			m_Doc.DocumentElement.SetAttribute(DEFAULT_SERVER_ATTRIBUTE, m_strDefaultServer);
			foreach (Element element in m_lstElements)
			{
				element.Write(element.Node);
			}
			using (XmlTextWriter xWriter = new XmlTextWriter(strFileName, new UTF8Encoding(false)))
			{
				xWriter.Formatting = Formatting.Indented;
				xWriter.IndentChar = '\t';
				xWriter.Indentation = 1;
				m_Doc.Save(xWriter);
			}
			m_bDirty = false;
		}

		public void Dispose()
		{
			m_Doc = null;
			m_lstElements.Clear();
			m_htElements.Clear();
		}

		/// <summary>
		/// The element with that Id; null when the project has none.
		/// </summary>
		public Element GetElement(string strID)
		{
			return m_htElements[strID] as Element;
		}

		public override void SetModified()
		{
			m_bDirty = true;
		}

		/// <summary>
		/// The elements of that type that belong to the element.
		/// </summary>
		internal ArrayList GetChildren(Element parent, Type type)
		{
			ArrayList children = new ArrayList();
			foreach (Element element in m_lstElements)
			{
				if (element.ParentID == parent.ID && element != parent && type.IsInstanceOfType(element))
				{
					children.Add(element);
				}
			}
			return children;
		}

		private void DeleteRunOutput(Element task)
		{
			foreach (Element element in GetChildren(task, typeof(Element)))
			{
				if (element is Log || element is Code || element is ODSResult || element is OutputData)
				{
					m_lstElements.Remove(element);
					m_htElements.Remove(element.ID);
					element.Node.ParentNode.RemoveChild(element.Node);
					SetModified();
				}
			}
		}

		private bool HasLabel(string strLabel)
		{
			foreach (Element element in m_lstElements)
			{
				if (element.Label == strLabel)
				{
					return true;
				}
			}
			return false;
		}

		private static string HashPassword(string strPassword)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(strPassword)));
			}
		}

		private static Element NewElement(string strType)
		{
			switch (strType)
			{
				case "Data":
					return new Data();
				case "ShortCutToData":
					return new ShortCutToData();
				case "OutputData":
					return new OutputData();
				case "Query":
					return new Query();
				case "CodeTask":
					return new CodeTask();
				case "Task":
					return new EGTask();
				case "ExternalFile":
					return new ExternalFile();
				case "Cube":
					return new Cube();
				case "CubeDetail":
					return new CubeDetail();
				case "CubeSlice":
					return new CubeSlice();
				case "ProcessFlow":
					return new PFD();
				case "StoredProcess":
					return new StoredProcess();
				case "PublishAction":
					return new PublishAction();
				case "DocumentBuilder":
					return new DocBuilderElement();
				case "Note":
					return new Note();
				case "Log":
					return new Log(string.Empty);
				case "Code":
					return new Code(string.Empty);
				case "ODSResult":
					return new ODSResult();
			}
			return null;
		}
	}
}
