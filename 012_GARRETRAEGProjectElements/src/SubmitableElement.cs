using System;
using System.Collections;
using System.Xml;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A task, which runs on a server: the text of its Server child, empty until it has run. Its
	/// Program child holds the code it submits, its Input children the Ids of the data it reads.
	/// It takes the output options of the program (ProjectCollection.AppOptions) unless it has an
	/// OutputOptions child, whose attributes Html, Rtf, Pdf, Listing (True or False), HtmlStyle,
	/// RtfStyle, PdfStyle and GraphDevice are its own. The Log, Code, ODSResult and OutputData
	/// elements whose Parent is the task hold what its last run left.
	/// </summary>
	public class SubmitableElement : Element
	{
		private const string OPTIONS_TAG = "OutputOptions";

		private TaskType m_TaskType;
		private string m_strServer = string.Empty;
		private string m_strSubmitString = string.Empty;
		private ArrayList m_lstInputs = new ArrayList();
		private bool m_bUseGlobalOptions = true;
		private bool m_bHtml;
		private bool m_bRtf;
		private bool m_bPdf;
		private bool m_bListing;
		private string m_strHtmlStyle = string.Empty;
		private string m_strRtfStyle = string.Empty;
		private string m_strPdfStyle = string.Empty;
		private GarretraGraphDevice m_GraphDevice;
		private bool m_bRunning = false;

		/// <summary>
		/// Raised as a run of the task goes on.
		/// </summary>
		public event SubmitJobEventHandler JobStateChanged;

		internal SubmitableElement(TaskType taskType) : this(taskType, ElementType.eSubmitableQuery)
		{
		}

		internal SubmitableElement(TaskType taskType, ElementType type) : base(string.Empty, type)
		{
			m_TaskType = taskType;
		}

		public TaskType TypeOfTask
		{
			get { return m_TaskType; }
		}

		public virtual string Server
		{
			get { return m_strServer; }
			set
			{
				m_strServer = value;
				SetModified();
			}
		}

		/// <summary>
		/// The code the task submits.
		/// </summary>
		public virtual string SubmitString
		{
			get { return m_strSubmitString; }
			set
			{
				m_strSubmitString = value;
				SetModified();
			}
		}

		public ProjectCollection ProjectCollection
		{
			get { return Container; }
		}

		/// <summary>
		/// The Ids of the data the task reads.
		/// </summary>
		internal virtual ArrayList InputIDs
		{
			get { return m_lstInputs; }
		}

		/// <summary>
		/// The Id of the log of the last run; empty when there is none.
		/// </summary>
		public string LogID
		{
			get { return FirstChildID(typeof(Log)); }
		}

		/// <summary>
		/// The Id of the code of the last run; empty when there is none.
		/// </summary>
		public string CodeID
		{
			get { return FirstChildID(typeof(Code)); }
		}

		/// <summary>
		/// The Ids of the results of the last run.
		/// </summary>
		public ArrayList ResultsList
		{
			get { return ChildIDs(typeof(ODSResult)); }
		}

		/// <summary>
		/// The Ids of the output data of the last run.
		/// </summary>
		public ArrayList OutputDataList
		{
			get { return ChildIDs(typeof(OutputData)); }
		}

		/// <summary>
		/// Whether the task is running (between BeginTask and EndTask).
		/// </summary>
		public bool IsRunning
		{
			get { return m_bRunning; }
		}

		public void BeginTask()
		{
			m_bRunning = true;
		}

		public void EndTask()
		{
			m_bRunning = false;
		}

		/// <summary>
		/// Whether a run has left anything.
		/// </summary>
		public bool HasResults()
		{
			return LogID.Length > 0 || ResultsList.Count > 0 || OutputDataList.Count > 0;
		}

		/// <summary>
		/// Readies the first run: a task that names no server runs on the project's default server.
		/// </summary>
		public void SetupJobRecipe(ProjectCollection project)
		{
			if (Server.Length == 0)
			{
				Server = project.DefaultServer;
			}
		}

		/// <summary>
		/// Publishes what the task stands for, without submitting code (see PublishAction).
		/// </summary>
		/// <exception cref="NotSupportedException">The task is not one that publishes.</exception>
		public virtual void Publish()
		{
			throw new NotSupportedException(string.Format("\"{0}\" doesn't publish", Label));
		}

		/// <summary>
		/// Whether the task takes the output options of the program; setting false gives it a
		/// copy of them as its own.
		/// </summary>
		public bool UseGlobalOptions
		{
			get { return m_bUseGlobalOptions; }
			set
			{
				if (value)
				{
					m_bUseGlobalOptions = true;
					SetModified();
				}
				else
				{
					Override();
				}
			}
		}

		public string HtmlStyleNameEffective
		{
			get { return m_bUseGlobalOptions ? ProjectCollection.AppOptions.HtmlStyleName : m_strHtmlStyle; }
		}

		public string HtmlStyleNameOverride
		{
			set
			{
				Override();
				m_strHtmlStyle = value;
			}
		}

		public string RtfStyleEffective
		{
			get { return m_bUseGlobalOptions ? ProjectCollection.AppOptions.RtfStyle : m_strRtfStyle; }
		}

		public string RtfStyleOverride
		{
			set
			{
				Override();
				m_strRtfStyle = value;
			}
		}

		public string PdfStyleEffective
		{
			get { return m_bUseGlobalOptions ? ProjectCollection.AppOptions.PdfStyle : m_strPdfStyle; }
		}

		public string PdfStyleOverride
		{
			set
			{
				Override();
				m_strPdfStyle = value;
			}
		}

		public bool HtmlActiveEffective
		{
			get { return m_bUseGlobalOptions ? ProjectCollection.AppOptions.HtmlGenerate : m_bHtml; }
		}

		public bool HtmlActiveOverride
		{
			set
			{
				Override();
				m_bHtml = value;
			}
		}

		public bool RtfActiveEffective
		{
			get { return m_bUseGlobalOptions ? ProjectCollection.AppOptions.RtfGenerate : m_bRtf; }
		}

		public bool RtfActiveOverride
		{
			set
			{
				Override();
				m_bRtf = value;
			}
		}

		public bool PdfActiveEffective
		{
			get { return m_bUseGlobalOptions ? ProjectCollection.AppOptions.PdfGenerate : m_bPdf; }
		}

		public bool PdfActiveOverride
		{
			set
			{
				Override();
				m_bPdf = value;
			}
		}

		public bool ListingActiveEffective
		{
			get { return m_bUseGlobalOptions ? ProjectCollection.AppOptions.ShowOutput : m_bListing; }
		}

		public bool ListingActiveOverride
		{
			set
			{
				Override();
				m_bListing = value;
			}
		}

		public GarretraGraphDevice GraphDeviceEffective
		{
			get { return m_bUseGlobalOptions ? ProjectCollection.AppOptions.GraphDevice : m_GraphDevice; }
		}

		public GarretraGraphDevice GraphDeviceOverride
		{
			set
			{
				Override();
				m_GraphDevice = value;
			}
		}

		internal void OnJobStateChanged(SubmitJobState state)
		{
			if (null != JobStateChanged)
			{
				JobStateChanged(this, new SubmitJobEventArgs(state));
			}
		}

		/// <summary>
		/// Makes the task's output options its own, starting from the program's.
		/// </summary>
		private void Override()
		{
			if (m_bUseGlobalOptions)
			{
				EGOptions options = ProjectCollection.AppOptions;
				m_bHtml = options.HtmlGenerate;
				m_bRtf = options.RtfGenerate;
				m_bPdf = options.PdfGenerate;
				m_bListing = options.ShowOutput;
				m_strHtmlStyle = options.HtmlStyleName;
				m_strRtfStyle = options.RtfStyle;
				m_strPdfStyle = options.PdfStyle;
				m_GraphDevice = options.GraphDevice;
				m_bUseGlobalOptions = false;
			}
			SetModified();
		}

		private ArrayList ChildIDs(Type type)
		{
			ArrayList ids = new ArrayList();
			foreach (Element child in Container.GetChildren(this, type))
			{
				ids.Add(child.ID);
			}
			return ids;
		}

		private string FirstChildID(Type type)
		{
			ArrayList ids = ChildIDs(type);
			return ids.Count > 0 ? (string)ids[0] : string.Empty;
		}

		internal override void Read(XmlElement node)
		{
			m_strServer = ChildText(node, "Server");
			m_strSubmitString = ChildText(node, "Program");
			foreach (XmlElement input in node.SelectNodes("Input"))
			{
				m_lstInputs.Add(input.InnerText);
			}
			XmlElement options = node[OPTIONS_TAG];
			m_bUseGlobalOptions = null == options;
			if (null != options)
			{
				m_bHtml = bool.Parse(options.GetAttribute("Html"));
				m_bRtf = bool.Parse(options.GetAttribute("Rtf"));
				m_bPdf = bool.Parse(options.GetAttribute("Pdf"));
				m_bListing = bool.Parse(options.GetAttribute("Listing"));
				m_strHtmlStyle = options.GetAttribute("HtmlStyle");
				m_strRtfStyle = options.GetAttribute("RtfStyle");
				m_strPdfStyle = options.GetAttribute("PdfStyle");
				m_GraphDevice = (GarretraGraphDevice)Enum.Parse(typeof(GarretraGraphDevice), options.GetAttribute("GraphDevice"));
			}
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "Server", m_strServer);
			SetChildText(node, "Program", m_strSubmitString);
			XmlElement options = node[OPTIONS_TAG];
			if (null != options)
			{
				node.RemoveChild(options);
			}
			if (!m_bUseGlobalOptions)
			{
				options = (XmlElement)node.AppendChild(node.OwnerDocument.CreateElement(OPTIONS_TAG));
				options.SetAttribute("Html", m_bHtml.ToString());
				options.SetAttribute("Rtf", m_bRtf.ToString());
				options.SetAttribute("Pdf", m_bPdf.ToString());
				options.SetAttribute("Listing", m_bListing.ToString());
				options.SetAttribute("HtmlStyle", m_strHtmlStyle);
				options.SetAttribute("RtfStyle", m_strRtfStyle);
				options.SetAttribute("PdfStyle", m_strPdfStyle);
				options.SetAttribute("GraphDevice", m_GraphDevice.ToString());
			}
		}
	}
}
