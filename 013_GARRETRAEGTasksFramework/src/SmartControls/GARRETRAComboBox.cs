/*
 * Keeps a drop-down list and an option list in step both ways. The watcher calls OnStateChanged
 * whenever the property changes; it refills the items only when they differ from the options and
 * shows the selected option. A choice made by the user sets the option list's Value, except while
 * the control is updating itself.
 */
using System;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A drop-down list bound to an option list: its items are the options, the one shown is
	/// the option selected, and choosing one selects it alone.
	/// </summary>
	public class GARRETRAComboBox : ComboBox
	{
		private Property m_Property;
		private StateWatcher m_Watcher;
		private bool m_bUpdating;

		public GARRETRAComboBox()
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
			PropertyOptionList list = m_Property as PropertyOptionList;
			if (m_Property == null)
				return;
			// m_bUpdating keeps the SelectedItem set below from being sent back to the property by
			// OnSelectedIndexChanged.
			m_bUpdating = true;
			try
			{
				if (list != null)
				{
					// Items are compared by reference, so the list is rebuilt only when an option
					// is added, removed or replaced; for example, 3 items against 4 options
					// rebuilds it.
					bool same = Items.Count == list.Options.Count;
					for (int i = 0; same && i < Items.Count; i++)
						same = Items[i] == list.Options[i];
					if (!same)
					{
						Items.Clear();
						foreach (PropertyOptionList.Option o in list.Options)
							Items.Add(o);
					}
					SelectedItem = list.Value;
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
			PropertyOptionList list = m_Property as PropertyOptionList;
			// SelectedItem is null when nothing is chosen, and the property is then left as it is.
			if (!m_bUpdating && list != null && SelectedItem != null)
				list.Value = (PropertyOptionList.Option)SelectedItem;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}
	}
}
