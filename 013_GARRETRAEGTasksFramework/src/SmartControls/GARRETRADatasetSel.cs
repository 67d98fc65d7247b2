using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A chooser of a dataset's location.
	/// </summary>
	public class GARRETRADatasetSel : UserControl
	{
		private Dataset m_Dataset;
		private Property m_Property;
		private bool m_bOutput;
		private object m_Consumer;
		private string m_strBrowseButtonText = string.Empty;
		private string m_strBrowseButtonTooltipText = string.Empty;
		private string m_strCookie = string.Empty;
		private string m_strOutputMember = string.Empty;
		private string m_strResetButtonText = string.Empty;
		private string m_strResetButtonTooltipText = string.Empty;
		private string m_strServer = string.Empty;

		public Dataset Dataset
		{
			get { return m_Dataset; }
			set { m_Dataset = value; }
		}

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}

		public bool Output
		{
			get { return m_bOutput; }
			set { m_bOutput = value; }
		}

		public object Consumer
		{
			get { return m_Consumer; }
			set { m_Consumer = value; }
		}

		public string BrowseButtonText
		{
			get { return m_strBrowseButtonText; }
			set { m_strBrowseButtonText = value; }
		}

		public string BrowseButtonTooltipText
		{
			get { return m_strBrowseButtonTooltipText; }
			set { m_strBrowseButtonTooltipText = value; }
		}

		public string Cookie
		{
			get { return m_strCookie; }
			set { m_strCookie = value; }
		}

		public string OutputMember
		{
			get { return m_strOutputMember; }
			set { m_strOutputMember = value; }
		}

		public string ResetButtonText
		{
			get { return m_strResetButtonText; }
			set { m_strResetButtonText = value; }
		}

		public string ResetButtonTooltipText
		{
			get { return m_strResetButtonTooltipText; }
			set { m_strResetButtonTooltipText = value; }
		}

		public string Server
		{
			get { return m_strServer; }
			set { m_strServer = value; }
		}
	}
}
