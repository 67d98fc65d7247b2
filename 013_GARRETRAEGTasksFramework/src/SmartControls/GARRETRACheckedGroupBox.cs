using System;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A group box whose caption is a check box bound to a PropertyBool; its controls are
	/// enabled while it is checked, and the whole box by the property's condition.
	/// </summary>
	public class GARRETRACheckedGroupBox : GARRETRA.EG.Controls.GARRETRAGroupBox
	{
		private Property m_Property;
		private StateWatcher m_Watcher;
		private bool m_bUpdating;

		public GARRETRACheckedGroupBox()
		{
			m_Watcher = new StateWatcher(new EventHandler(OnStateChanged));
			AutoEnableDisable = true;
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

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			PropertyBool p = m_Property as PropertyBool;
			if (!m_bUpdating && p != null)
				p.Value = Checked;
		}

		private void OnStateChanged(object sender, EventArgs e)
		{
			if (m_Property == null)
				return;
			m_bUpdating = true;
			try
			{
				SmartControlHelper.ApplyText(this, m_Property);
				PropertyBool p = m_Property as PropertyBool;
				if (p != null)
					Checked = p.Value;
				SmartControlHelper.ApplyCondition(this, m_Property, false);
			}
			finally
			{
				m_bUpdating = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}
	}
}
