/*
 * Binds a text box both ways to a user item list or a string property. A state change rewrites the
 * text unless the box has focus, and each edit is written straight back. m_bUpdating marks text
 * the control sets itself, so that text is not written back.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A text box bound to a PropertyUserItemList (its items, separated by the delimiter) or
	/// a PropertyString.
	/// </summary>
	public class GARRETRAStringEdit : TextBox
	{
		private Property m_Property;
		private StateWatcher m_Watcher;
		private bool m_bUpdating;

		public GARRETRAStringEdit()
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
			if (m_Property == null)
				return;
			m_bUpdating = true;
			try
			{
				if (!Focused)
				{
					PropertyUserItemList list = m_Property as PropertyUserItemList;
					if (list != null)
					{
						StringBuilder sb = new StringBuilder();
						foreach (string item in list.Items)
							sb.Append(sb.Length > 0 ? list.Delimiter.ToString() + " " : string.Empty).Append(item);
						Text = sb.ToString();
					}
					else if (m_Property is PropertyString)
						Text = ((PropertyString)m_Property).Value;
				}
				SmartControlHelper.ApplyCondition(this, m_Property, false);
			}
			finally
			{
				m_bUpdating = false;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (m_bUpdating)
				return;
			if (m_Property is PropertyUserItemList)
				((PropertyUserItemList)m_Property).Items.FromString(Text);
			else if (m_Property is PropertyString)
				((PropertyString)m_Property).Value = Text;
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			// Leaving the box refreshes it from the state, so the typed text is replaced by the
			// state's form of it, such as the item list joined again.
			OnStateChanged(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}
	}
}
