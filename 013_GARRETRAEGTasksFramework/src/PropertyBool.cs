/*
 * Holds an on/off setting whose reported value can be forced true, or forced false while the
 * property's condition is off, and turns that value into one of two code strings. The stored flag
 * and the reported value differ. Value applies the overrides, while saving keeps only the stored
 * flag, so the overrides never reach the saved state.
 */
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// An on/off setting; its code is TrueCode or FalseCode.
	/// </summary>
	public class PropertyBool : Property
	{
		/// <summary>
		/// The flag as set by the user or by LoadState; read it through Value to get the effective
		/// setting.
		/// </summary>
		private bool m_bValue;
		private bool m_bValueIsAlwaysTrue;
		private bool m_bFalseWhenDisabled;
		private bool m_bAppendCRLFWhenTrue = true;
		private bool m_bAppendCRLFWhenFalse = true;
		private string m_strTrueCode = string.Empty;
		private string m_strFalseCode = string.Empty;
		private string m_strTrueDescription = string.Empty;
		private string m_strFalseDescription = string.Empty;

		public PropertyBool(string name, TaskModel model)
			: base(name, model)
		{
		}

		public PropertyBool(string name, PropertyGroup owner)
			: base(name, owner)
		{
		}

		/// <summary>
		/// The value; always true when ValueIsAlwaysTrue, false while the condition is false
		/// when FalseWhenDisabled.
		/// </summary>
		public bool Value
		{
			get
			{
				// ValueIsAlwaysTrue is tested first, so it wins even when FalseWhenDisabled holds
				// and the condition is off.
				if (m_bValueIsAlwaysTrue)
					return true;
				if (m_bFalseWhenDisabled && !Condition.Value)
					return false;
				return m_bValue;
			}
			set
			{
				// Compares with the stored flag, not the reported value, so setting false while
				// ValueIsAlwaysTrue holds still stores it and raises the change.
				if (m_bValue == value)
					return;
				m_bValue = value;
				OnValueChanged();
			}
		}

		public bool ValueIsAlwaysTrue
		{
			get { return m_bValueIsAlwaysTrue; }
			set { m_bValueIsAlwaysTrue = value; }
		}

		public bool FalseWhenDisabled
		{
			get { return m_bFalseWhenDisabled; }
			set { m_bFalseWhenDisabled = value; }
		}

		public bool AppendCRLFWhenTrue
		{
			get { return m_bAppendCRLFWhenTrue; }
			set { m_bAppendCRLFWhenTrue = value; }
		}

		public bool AppendCRLFWhenFalse
		{
			get { return m_bAppendCRLFWhenFalse; }
			set { m_bAppendCRLFWhenFalse = value; }
		}

		public string TrueCode
		{
			get { return m_strTrueCode; }
			set { m_strTrueCode = value == null ? string.Empty : value; }
		}

		public string FalseCode
		{
			get { return m_strFalseCode; }
			set { m_strFalseCode = value == null ? string.Empty : value; }
		}

		public string TrueDescription
		{
			get { return m_strTrueDescription; }
			set { m_strTrueDescription = value; }
		}

		public string FalseDescription
		{
			get { return m_strFalseDescription; }
			set { m_strFalseDescription = value; }
		}

		public override string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			bool value = Value;
			// Example: with Value false, AppendCRLF true and AppendCRLFWhenFalse false, FalseCode
			// goes to Decorate with the flag false.
			return Decorate(value ? m_strTrueCode : m_strFalseCode,
				AppendCRLF && (value ? m_bAppendCRLFWhenTrue : m_bAppendCRLFWhenFalse));
		}

		protected internal override void SaveState(XmlElement element)
		{
			element.SetAttribute("Value", m_bValue ? "1" : "0");
		}

		protected internal override void LoadState(XmlElement element)
		{
			// Any attribute text other than "1" loads false, and so does a missing attribute.
			Value = element.GetAttribute("Value") == "1";
		}
	}
}
