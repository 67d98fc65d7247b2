using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A project, opened from its project file (*.egp): an XML document whose root &lt;Project&gt;
	/// has the attributes Label, Repository and DefaultServer and holds an &lt;Element&gt; for each
	/// element (see Element). The Type attribute tells the kind: Data, ShortCutToData, OutputData,
	/// Query, CodeTask, Task, ExternalFile or Cube; elements of other kinds, and whatever else the
	/// file holds, are kept as they are.
	/// </summary>
	public class ProjectCollection : IDisposable
	{
		private const string PROJECT_TAG = "Project";
		private const string ELEMENT_TAG = "Element";
		private const string REPOSITORY_ATTRIBUTE = "Repository";

		private static EGOptions s_Options = null;
		private XmlDocument m_Doc = null;
		private string m_strFileName = string.Empty;
		private string m_strRepository = string.Empty;
		private ArrayList m_lstElements = new ArrayList();
		private Hashtable m_htElements = new Hashtable();
		private bool m_bDirty = false;
		private bool m_bReadOnly = false;
		private string m_strReadOnlyReason = string.Empty;

		/// <summary>
		/// The options of the program that opens projects.
		/// </summary>
		public static EGOptions AppOptions
		{
			set { s_Options = value; }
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
		/// ElementException thrown at the end; the others are open.
		/// </summary>
		/// <exception cref="FileNotFoundException">There is no such file.</exception>
		/// <exception cref="XmlException">The file is not XML.</exception>
		/// <exception cref="ElementException">The file is not a project, or some elements can't be
		/// read.</exception>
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
			m_Doc = doc;
			m_strFileName = Path.GetFullPath(strFileName);
			m_strRepository = doc.DocumentElement.GetAttribute(REPOSITORY_ATTRIBUTE);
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
		/// Writes every element back into the project file it was opened from.
		/// </summary>
		/// <exception cref="InvalidOperationException">No project is open, or it is read-only.</exception>
		public void Save()
		{
			if (null == m_Doc || m_bReadOnly)
			{
				throw new InvalidOperationException(null == m_Doc ? "No project is open" : m_strReadOnlyReason);
			}
			m_Doc.DocumentElement.SetAttribute(REPOSITORY_ATTRIBUTE, m_strRepository);
			foreach (Element element in m_lstElements)
			{
				element.Write(element.Node);
			}
			using (XmlTextWriter xWriter = new XmlTextWriter(m_strFileName, new UTF8Encoding(false)))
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

		internal Element GetElement(string strID)
		{
			return m_htElements[strID] as Element;
		}

		internal void SetModified()
		{
			m_bDirty = true;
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
					return new SubmitableElement(TaskType.EGTask);
				case "ExternalFile":
					return new ExternalFile();
				case "Cube":
					return new Cube();
			}
			return null;
		}
	}
}
