/*
 * Edits where a dataset lives through a text box and a reset button. The watcher follows both the
 * property and the dataset. OnStateChanged shows the dataset's short name unless the box has
 * focus, shows the reset button only for an output, and enables the control by the property's
 * condition or, when there is no property, the dataset's. Typed text is split into libref and
 * member by OnNameChanged, and leaving the box shows the stored name again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A chooser of a dataset's location: a box that shows and takes LIBREF.MEMBER (on the
	/// dataset's server), and a button that resets an output to its automatic WORK name. It
	/// is enabled by the condition of its property, or else of its dataset.
	/// </summary>
	public class GARRETRADatasetSel : UserControl
	{
		private TextBox m_NameBox = new TextBox();
		private Button m_ResetButton = new Button();
		private StateWatcher m_Watcher;
		private bool m_bUpdating;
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

		public GARRETRADatasetSel()
		{
			m_Watcher = new StateWatcher(new EventHandler(OnStateChanged));
			m_NameBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_ResetButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			m_ResetButton.Text = "Reset";
			m_ResetButton.Click += new EventHandler(OnResetClick);
			m_NameBox.TextChanged += new EventHandler(OnNameChanged);
			// Leaving the box rewrites it from the dataset, because the name is not refreshed
			// while the box has focus.
			m_NameBox.Leave += new EventHandler(OnStateChanged);
			Height = 24;
			// The box and button are placed for the width at construction; after that, their
			// anchors stretch the box and keep the button at the right edge.
			m_NameBox.Bounds = new Rectangle(0, 0, Width - 80, 20);
			m_ResetButton.Bounds = new Rectangle(Width - 76, 0, 76, 22);
			Controls.Add(m_NameBox);
			Controls.Add(m_ResetButton);
		}

		public Dataset Dataset
		{
			get { return m_Dataset; }
			set
			{
				m_Dataset = value;
				// The watcher is given the property together with the new dataset, so a change to
				// either one refreshes the control.
				m_Watcher.Watch(m_Property, value);
				OnStateChanged(this, EventArgs.Empty);
			}
		}

		public Property Property
		{
			get { return m_Property; }
			set
			{
				m_Property = value;
				m_Watcher.Watch(value, m_Dataset);
				OnStateChanged(this, EventArgs.Empty);
			}
		}

		private void OnStateChanged(object sender, EventArgs e)
		{
			// Without a dataset there is nothing to show, even when a property is set.
			if (m_Dataset == null)
				return;
			m_bUpdating = true;
			try
			{
				// The text is not replaced while the user types, which keeps the caret and the
				// partly typed name.
				if (!m_NameBox.Focused)
					m_NameBox.Text = m_Dataset.ShortName;
				m_ResetButton.Visible = m_bOutput;
				SmartControlHelper.ApplyCondition(this, m_Property != null ? (StateObject)m_Property : m_Dataset, false);
			}
			finally
			{
				m_bUpdating = false;
			}
		}

		/// <summary>
		/// Takes the location typed: LIBREF.MEMBER, or a member of WORK; nothing leaves an
		/// output to its automatic name.
		/// </summary>
		private void OnNameChanged(object sender, EventArgs e)
		{
			if (m_bUpdating || m_Dataset == null)
				return;
			string name = m_NameBox.Text.Trim();
			int dot = name.IndexOf('.');
			// Server, when not empty, is always given to the dataset. Otherwise an empty server on
			// the dataset is filled from the model's active data, and a server it already has is
			// kept.
			if (m_strServer.Length > 0)
				m_Dataset.Server = m_strServer;
			else if (m_Dataset.Server.Length == 0 && m_Dataset.Model != null && m_Dataset.Model.ActiveData != null)
				m_Dataset.Server = m_Dataset.Model.ActiveData.Server;
			// For example, "MYLIB.CARS" gives libref MYLIB and member CARS, and "CARS" gives WORK
			// and CARS. Empty text clears both. ".CARS" has its dot at 0, so it gives WORK and
			// member ".CARS".
			m_Dataset.Libref = dot > 0 ? name.Substring(0, dot) : (name.Length > 0 ? "WORK" : string.Empty);
			m_Dataset.Member = dot > 0 ? name.Substring(dot + 1) : name;
		}

		private void OnResetClick(object sender, EventArgs e)
		{
			if (m_Dataset == null)
				return;
			// Reset clears the libref and puts back OutputMember, then refreshes the box directly
			// so that it shows the restored name.
			m_Dataset.Libref = string.Empty;
			m_Dataset.Member = m_strOutputMember;
			OnStateChanged(this, e);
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
			set
			{
				// The text is also put on the button at once.
				m_strResetButtonText = value;
				m_ResetButton.Text = value;
			}
		}

		public string ResetButtonTooltipText
		{
			get { return m_strResetButtonTooltipText; }
			set { m_strResetButtonTooltipText = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}

		/// <summary>
		/// When it is not empty, this server is given to the dataset on each typed change, in place
		/// of the dataset's own.
		/// </summary>
		public string Server
		{
			get { return m_strServer; }
			set { m_strServer = value; }
		}
	}
}
