using System;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A check box bound to a PropertyBool: it shows the value and the description, sets the
	/// value when clicked, and is enabled by the property's condition.
	/// </summary>
	public class GARRETRACheckBox : CheckBox
	{
		private Property m_Property;
		private StateWatcher m_Watcher;
		private bool m_bUpdating;

		public GARRETRACheckBox()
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
				RefreshFromState();
			}
		}

		private bool m_bForceNotVisible;

		public bool ForceNotVisible
		{
			get { return m_bForceNotVisible; }
			set
			{
				m_bForceNotVisible = value;
				RefreshFromState();
			}
		}

		private bool m_bThemesEnabled;

		public bool ThemesEnabled
		{
			get { return m_bThemesEnabled; }
			set { m_bThemesEnabled = value; }
		}

		/// <summary>
		/// Shows the property's value, description and condition.
		/// </summary>
		private void RefreshFromState()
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
				SmartControlHelper.ApplyCondition(this, m_Property, m_bForceNotVisible);
			}
			finally
			{
				m_bUpdating = false;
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
			RefreshFromState();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}
	}
}
