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
		public CredentialPersistMode CredentialPersistMode { get; set; }

		/// <summary>
		/// Whose key protects the passwords kept on this machine.
		/// </summary>
		public DataProtectionScope CredentialsLocalAlgorithm { get; set; }

		/// <summary>
		/// The server that tasks run on when they name none.
		/// </summary>
		public string DefaultServer { get; set; }

		public bool HtmlGenerate { get; set; }

		public bool RtfGenerate { get; set; }

		public bool PdfGenerate { get; set; }

		/// <summary>
		/// Whether the listing (text output) is made.
		/// </summary>
		public bool ShowOutput { get; set; }

		public GarretraGraphDevice GraphDevice { get; set; }

		/// <summary>
		/// The names of the output styles (see Controls.StyleEditor.StyleFinder).
		/// </summary>
		public string HtmlStyleName { get; set; }

		public string RtfStyle { get; set; }

		public string PdfStyle { get; set; }

		public string TaskDefaultFootnote { get; set; }

		public bool TaskSortUseProcSQL { get; set; }

		public bool InsertGARRETRACodeBeforeTask { get; set; }

		public bool InsertGARRETRACodeAfterTask { get; set; }

		public bool InsertGARRETRACodeBeforeCode { get; set; }

		public bool InsertGARRETRACodeAfterCode { get; set; }

		/// <summary>
		/// Whether the code shown for a task holds all the code generated around it.
		/// </summary>
		public bool CodeDisplayGARRETRACode { get; set; }

		public QueryOutputResultSet QueryOutputType { get; set; }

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
