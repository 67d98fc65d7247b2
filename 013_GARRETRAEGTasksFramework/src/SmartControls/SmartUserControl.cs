using System;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// The base of the list controls bound to a state object: it watches the object and its
	/// task's state, and calls UpdateFromState when they change.
	/// </summary>
	public class SmartUserControl : UserControl
	{
		private StateObject m_Property;
		private System.Type[] m_ValidPropertyTypes = new System.Type[0];
		private bool m_bUseStandardContextHelp;
		private StateWatcher m_Watcher;
		private bool m_bUpdating;

		public SmartUserControl()
		{
			m_Watcher = new StateWatcher(new EventHandler(OnStateChanged));
		}

		public StateObject Property
		{
			get { return m_Property; }
			set
			{
				m_Property = value;
				m_Watcher.Watch(value);
				OnStateChanged(this, EventArgs.Empty);
			}
		}

		public System.Type[] ValidPropertyTypes
		{
			get { return m_ValidPropertyTypes; }
			set { m_ValidPropertyTypes = value; }
		}

		public bool UseStandardContextHelp
		{
			get { return m_bUseStandardContextHelp; }
			set { m_bUseStandardContextHelp = value; }
		}

		/// <summary>
		/// True while the control shows the state, so that its own change events set nothing.
		/// </summary>
		protected bool Updating
		{
			get { return m_bUpdating; }
		}

		/// <summary>
		/// Shows the state of Property; the base enables the control by its condition.
		/// </summary>
		protected virtual void UpdateFromState()
		{
			SmartControlHelper.ApplyCondition(this, m_Property, false);
		}

		private void OnStateChanged(object sender, EventArgs e)
		{
			if (m_Property == null || m_bUpdating)
				return;
			m_bUpdating = true;
			try
			{
				UpdateFromState();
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
