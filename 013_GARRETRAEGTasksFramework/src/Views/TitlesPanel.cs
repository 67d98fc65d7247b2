/*
 * Lets the user edit the text of each title section of the task. The list shows the sections by
 * their Description, choosing one copies its text into the box, and each edit of the box is
 * written straight back to that section. The m_bUpdating flag tells the panel's own writes to the
 * box from the user's.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The standard panel of the titles and footnotes: the sections of the task, and the text
	/// of the one chosen (its default until the user changes it).
	/// </summary>
	public class TitlesPanel : TaskPanel
	{
		private ListBox m_Sections = new ListBox();
		private TextBox m_Text = new TextBox();
		/// <summary>
		/// True while OnSectionChosen fills the text box, so that OnTextChanged doesn't write that
		/// copy back into the section.
		/// </summary>
		private bool m_bUpdating;

		public TitlesPanel()
		{
			Title = TaskString("TitlesPanel.Title");
			Size = new Size(460, 400);
			m_Sections.Bounds = new Rectangle(4, 4, 180, 392);
			m_Sections.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			m_Sections.DisplayMember = "Description";
			m_Sections.SelectedIndexChanged += new EventHandler(OnSectionChosen);
			m_Text.Multiline = true;
			m_Text.Bounds = new Rectangle(190, 4, 266, 392);
			m_Text.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_Text.TextChanged += new EventHandler(OnTextChanged);
			Controls.Add(m_Sections);
			Controls.Add(m_Text);
		}

		protected override void UpdateControlProperties()
		{
			m_Sections.Items.Clear();
			foreach (TitleSection t in Model.State.Titles)
				m_Sections.Items.Add(t);
			// Selecting the first section fires OnSectionChosen, which fills the box.
			if (m_Sections.Items.Count > 0)
				m_Sections.SelectedIndex = 0;
		}

		private void OnSectionChosen(object sender, EventArgs e)
		{
			TitleSection t = m_Sections.SelectedItem as TitleSection;
			m_bUpdating = true;
			// Line ends become CRLF, which a multiline TextBox needs to break lines. Doing the
			// first replace before the second keeps "a\r\nb" from turning into "a\r\r\nb", so both
			// "a\nb" and "a\r\nb" show as two lines.
			m_Text.Text = t == null ? string.Empty : t.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
			m_Text.Enabled = t != null;
			m_bUpdating = false;
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			TitleSection t = m_Sections.SelectedItem as TitleSection;
			if (!m_bUpdating && t != null)
				t.Text = m_Text.Text;
		}
	}
}
