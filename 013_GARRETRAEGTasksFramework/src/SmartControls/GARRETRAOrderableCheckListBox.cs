using System;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A list of check boxes bound to an option list, with buttons that move the chosen option
	/// up or down; the options keep the order given.
	/// </summary>
	public class GARRETRAOrderableCheckListBox : GARRETRACheckListBox
	{
		private Button m_UpButton = new Button();
		private Button m_DownButton = new Button();

		public GARRETRAOrderableCheckListBox()
		{
			Panel buttons = new Panel();
			buttons.Dock = DockStyle.Right;
			buttons.Width = 30;
			m_UpButton.Text = "\u25B2";
			m_UpButton.Bounds = new Rectangle(4, 0, 24, 24);
			m_UpButton.Click += new EventHandler(OnUpClick);
			m_DownButton.Text = "\u25BC";
			m_DownButton.Bounds = new Rectangle(4, 28, 24, 24);
			m_DownButton.Click += new EventHandler(OnDownClick);
			buttons.Controls.Add(m_UpButton);
			buttons.Controls.Add(m_DownButton);
			Controls.Add(buttons);
			List.BringToFront();
		}

		/// <summary>
		/// Moves the option at index by offset places (when the list allows reordering).
		/// </summary>
		private void MoveOption(int index, int offset)
		{
			PropertyOptionList list = Property as PropertyOptionList;
			int target = index + offset;
			if (list == null || !list.AllowReordering || index < 0 || target < 0 || target >= list.Options.Count)
				return;
			list.Options.Move(list.Options[index], target);
			list.OptionsRebuilt();
			List.SelectedIndex = target;
		}

		private void OnUpClick(object sender, EventArgs e)
		{
			MoveOption(List.SelectedIndex, -1);
		}

		private void OnDownClick(object sender, EventArgs e)
		{
			MoveOption(List.SelectedIndex, 1);
		}
	}
}
