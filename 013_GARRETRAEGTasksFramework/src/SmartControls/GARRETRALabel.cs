/*
 * Keeps a label's text, and its enabled and visible state, in step with a bound property. Setting
 * Property re-points the watcher and refreshes at once, and each change the watcher reports
 * refreshes the label again.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A label that shows the description of a property (or the member of it that
	/// AutoTextMember names), enabled by the property's condition.
	/// </summary>
	public class GARRETRALabel : Label
	{
		private Property m_Property;
		private StateWatcher m_Watcher;

		public GARRETRALabel()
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

		private string m_strAutoTextMember = string.Empty;

		public string AutoTextMember
		{
			get { return m_strAutoTextMember; }
			// Null is stored as empty, so OnStateChanged can test Length without a null check.
			set { m_strAutoTextMember = value == null ? string.Empty : value; }
		}

		private void OnStateChanged(object sender, EventArgs e)
		{
			if (m_Property == null)
				return;
			// If no public property of the object's runtime type has this name, the result is null
			// and the label shows the property's description instead.
			PropertyInfo member = m_strAutoTextMember.Length > 0 ? m_Property.GetType().GetProperty(m_strAutoTextMember) : null;
			if (member != null)
				Text = Convert.ToString(member.GetValue(m_Property, null));
			else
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
