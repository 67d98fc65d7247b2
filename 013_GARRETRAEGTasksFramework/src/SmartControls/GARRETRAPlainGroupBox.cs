using System;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A group box whose controls are enabled by a property's condition; its caption is the
	/// property's description.
	/// </summary>
	public class GARRETRAPlainGroupBox : GARRETRA.EG.Controls.GARRETRAGroupBox
	{
		private Property m_Property;
		private StateWatcher m_Watcher;

		public GARRETRAPlainGroupBox()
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
			SmartControlHelper.ApplyText(this, m_Property);
			SmartControlHelper.ApplyCondition(this, m_Property, false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}
	}
}
