/*
 * Binds a combo box to a confidence level both ways. On each change of the property,
 * OnStateChanged sets the style (a closed list when only listed values are allowed). It refills
 * the items when their count differs, writing each value in invariant form, and then selects or
 * types the level. Choosing or typing a level goes through TakeLevel to the property, unless the
 * control is updating itself.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A drop-down list of confidence levels (in percent) bound to a PropertyConfidenceLevel:
	/// its items are the property's Values; another level may be typed unless the property
	/// allows only those.
	/// </summary>
	public class GARRETRAConfidenceLevel : ComboBox
	{
		private Property m_Property;
		private StateWatcher m_Watcher;
		private bool m_bUpdating;

		public GARRETRAConfidenceLevel()
		{
			m_Watcher = new StateWatcher(new EventHandler(OnStateChanged));
		}

		public Property Property
		{
			get { return m_Property; }
			set
			{
				m_Property = value;
				m_Watcher.Watch(value);
				OnStateChanged(this, EventArgs.Empty);
			}
		}

		private void OnStateChanged(object sender, EventArgs e)
		{
			PropertyConfidenceLevel level = m_Property as PropertyConfidenceLevel;
			if (m_Property == null)
				return;
			m_bUpdating = true;
			try
			{
				if (level != null)
				{
					ComboBoxStyle style = level.OnlyAllowValuesInList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
					if (DropDownStyle != style)
						DropDownStyle = style;
					// Only the count is compared, so a new list of the same length but with other
					// values keeps the old items.
					if (Items.Count != level.Values.Count)
					{
						Items.Clear();
						foreach (object v in level.Values)
							Items.Add(Convert.ToDouble(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
					}
					// Items are compared as strings, so Percent must be written the way the items
					// are: a listed 95 becomes "95", which matches Percent "95" but not "95.0".
					int index = Items.IndexOf(level.Percent);
					// A level that is not in the list is typed into an editable box, but not while
					// the box has focus, so the user's typing is not overwritten.
					if (index >= 0)
						SelectedIndex = index;
					else if (DropDownStyle != ComboBoxStyle.DropDownList && !Focused)
						Text = level.Percent;
				}
				SmartControlHelper.ApplyCondition(this, m_Property, false);
			}
			finally
			{
				m_bUpdating = false;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (SelectedIndex >= 0)
				TakeLevel((string)Items[SelectedIndex]);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Every keystroke is tried. Partial text such as "9" sets the level 9 at once, and the
			// focused box keeps its text when the property changes.
			TakeLevel(Text);
		}

		/// <summary>
		/// Sets the property's level from a text that is a level between 0 and 100.
		/// </summary>
		private void TakeLevel(string text)
		{
			PropertyConfidenceLevel level = m_Property as PropertyConfidenceLevel;
			double percent;
			if (m_bUpdating || level == null || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out percent))
				return;
			// Text that is not a number in invariant form, such as "95,5", was already ignored. 0,
			// 100 and anything outside them are ignored too: typing 99.5 sets "99.5", and typing
			// 100 sets nothing.
			if (percent > 0 && percent < 100)
				level.Percent = percent.ToString(CultureInfo.InvariantCulture);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}
	}
}
