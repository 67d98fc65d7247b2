using System;
using System.Globalization;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A number box bound to a PropertyDouble or PropertyInt: it shows the value, and a number
	/// typed sets it (an empty box leaves it undefined where that is allowed).
	/// </summary>
	public class GARRETRANumericEdit : TextBox
	{
		private Property m_Property;
		private StateWatcher m_Watcher;
		private bool m_bUpdating;

		public GARRETRANumericEdit()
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
			PropertyNumericBase number = m_Property as PropertyNumericBase;
			if (m_Property == null)
				return;
			m_bUpdating = true;
			try
			{
				// The text being typed stays while it is the box's own.
				if (number != null && !Focused)
					Text = number.ValueIsUndefined ? string.Empty : number.ValueAsString;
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
			PropertyNumericBase number = m_Property as PropertyNumericBase;
			if (m_bUpdating || number == null)
				return;
			double d;
			if (Text.Trim().Length == 0)
			{
				if (number.AllowUndefinedValue)
					number.ValueIsUndefined = true;
			}
			else if (double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				if (number is PropertyDouble)
					((PropertyDouble)number).Value = d;
				else if (number is PropertyInt && d == Math.Floor(d))
					((PropertyInt)number).Value = (int)d;
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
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
