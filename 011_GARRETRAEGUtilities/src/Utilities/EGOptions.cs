using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml;
using GARRETRA.EG.DataAccess.Credentials;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// The program's options, which it hands to the project model (ProjectCollection.AppOptions).
	/// Load reads the user's option file, EGOptions.xml in EGEnvironment.UserFolder: a root
	/// element holding one child per option, named after its property, whose text is the value
	/// (e.g. &lt;DefaultServer&gt;localhost&lt;/DefaultServer&gt;, &lt;HtmlGenerate&gt;False&lt;/HtmlGenerate&gt;).
	/// Options the file leaves out keep their defaults.
	/// </summary>
	public class EGOptions
	{
		private const string OPTIONS_FILE = "EGOptions.xml";
		private CredentialPersistMode m_CredentialPersistMode;
		private DataProtectionScope m_CredentialsLocalAlgorithm;
		private string m_strDefaultServer;
		private bool m_bHtmlGenerate;
		private bool m_bRtfGenerate;
		private bool m_bPdfGenerate;
		private bool m_bShowOutput;
		private GarretraGraphDevice m_GraphDevice;
		private string m_strHtmlStyleName;
		private string m_strRtfStyle;
		private string m_strPdfStyle;
		private string m_strTaskDefaultFootnote;
		private bool m_bTaskSortUseProcSQL;
		private bool m_bInsertGARRETRACodeBeforeTask;
		private bool m_bInsertGARRETRACodeAfterTask;
		private bool m_bInsertGARRETRACodeBeforeCode;
		private bool m_bInsertGARRETRACodeAfterCode;
		private bool m_bCodeDisplayGARRETRACode;
		private QueryOutputResultSet m_QueryOutputType;

		public EGOptions()
		{
			CredentialPersistMode = CredentialPersistMode.WithinSession;
			CredentialsLocalAlgorithm = DataProtectionScope.CurrentUser;
			DefaultServer = string.Empty;
			HtmlGenerate = true;
			GraphDevice = GarretraGraphDevice.ActiveX;
			HtmlStyleName = RtfStyle = PdfStyle = "Default";
			TaskDefaultFootnote = string.Empty;
			QueryOutputType = QueryOutputResultSet.Table;
		}

		/// <summary>
		/// Whether the credentials given are kept for later sessions.
		/// </summary>
		public CredentialPersistMode CredentialPersistMode
		{
			get { return m_CredentialPersistMode; }
			set { m_CredentialPersistMode = value; }
		}

		/// <summary>
		/// Whose key protects the passwords kept on this machine.
		/// </summary>
		public DataProtectionScope CredentialsLocalAlgorithm
		{
			get { return m_CredentialsLocalAlgorithm; }
			set { m_CredentialsLocalAlgorithm = value; }
		}

		/// <summary>
		/// The server that tasks run on when they name none.
		/// </summary>
		public string DefaultServer
		{
			get { return m_strDefaultServer; }
			set { m_strDefaultServer = value; }
		}

		public bool HtmlGenerate
		{
			get { return m_bHtmlGenerate; }
			set { m_bHtmlGenerate = value; }
		}

		public bool RtfGenerate
		{
			get { return m_bRtfGenerate; }
			set { m_bRtfGenerate = value; }
		}

		public bool PdfGenerate
		{
			get { return m_bPdfGenerate; }
			set { m_bPdfGenerate = value; }
		}

		/// <summary>
		/// Whether the listing (text output) is made.
		/// </summary>
		public bool ShowOutput
		{
			get { return m_bShowOutput; }
			set { m_bShowOutput = value; }
		}

		public GarretraGraphDevice GraphDevice
		{
			get { return m_GraphDevice; }
			set { m_GraphDevice = value; }
		}

		/// <summary>
		/// The names of the output styles (see Controls.StyleEditor.StyleFinder).
		/// </summary>
		public string HtmlStyleName
		{
			get { return m_strHtmlStyleName; }
			set { m_strHtmlStyleName = value; }
		}

		public string RtfStyle
		{
			get { return m_strRtfStyle; }
			set { m_strRtfStyle = value; }
		}

		public string PdfStyle
		{
			get { return m_strPdfStyle; }
			set { m_strPdfStyle = value; }
		}

		public string TaskDefaultFootnote
		{
			get { return m_strTaskDefaultFootnote; }
			set { m_strTaskDefaultFootnote = value; }
		}

		public bool TaskSortUseProcSQL
		{
			get { return m_bTaskSortUseProcSQL; }
			set { m_bTaskSortUseProcSQL = value; }
		}

		public bool InsertGARRETRACodeBeforeTask
		{
			get { return m_bInsertGARRETRACodeBeforeTask; }
			set { m_bInsertGARRETRACodeBeforeTask = value; }
		}

		public bool InsertGARRETRACodeAfterTask
		{
			get { return m_bInsertGARRETRACodeAfterTask; }
			set { m_bInsertGARRETRACodeAfterTask = value; }
		}

		public bool InsertGARRETRACodeBeforeCode
		{
			get { return m_bInsertGARRETRACodeBeforeCode; }
			set { m_bInsertGARRETRACodeBeforeCode = value; }
		}

		public bool InsertGARRETRACodeAfterCode
		{
			get { return m_bInsertGARRETRACodeAfterCode; }
			set { m_bInsertGARRETRACodeAfterCode = value; }
		}

		/// <summary>
		/// Whether the code shown for a task holds all the code generated around it.
		/// </summary>
		public bool CodeDisplayGARRETRACode
		{
			get { return m_bCodeDisplayGARRETRACode; }
			set { m_bCodeDisplayGARRETRACode = value; }
		}

		public QueryOutputResultSet QueryOutputType
		{
			get { return m_QueryOutputType; }
			set { m_QueryOutputType = value; }
		}

		/// <summary>
		/// Reads the user's option file, when there is one.
		/// </summary>
		/// <exception cref="XmlException">The file is not XML.</exception>
		/// <exception cref="System.Exception">A value doesn't fit its option.</exception>
		public void Load()
		{
			string strFile = Path.Combine(EGEnvironment.UserFolder, OPTIONS_FILE);
			if (!File.Exists(strFile))
			{
				return;
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(strFile);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				PropertyInfo option = node is XmlElement ? GetType().GetProperty(node.Name) : null;
				if (null != option)
				{
					option.SetValue(this, TypeDescriptor.GetConverter(option.PropertyType).ConvertFromInvariantString(node.InnerText), null);
				}
			}
		}
	}
}
