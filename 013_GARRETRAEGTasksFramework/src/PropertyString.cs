/*
 * Stores a text setting that is never null and writes it after the option prefix only when it is
 * not empty.
 */
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A text setting; its code is "[OPTION=]text".
	/// </summary>
	public class PropertyString : Property
	{
		private string m_strValue = string.Empty;

		public PropertyString(string name, TaskModel model)
			: base(name, model)
		{
		}

		public PropertyString(string name, PropertyGroup owner)
			: base(name, owner)
		{
		}

		public string Value
		{
			get { return m_strValue; }
			set
			{
				// Null becomes empty, so CodeText can read Length without a check.
				if (value == null)
					value = string.Empty;
				if (m_strValue == value)
					return;
				m_strValue = value;
				OnValueChanged();
			}
		}

		protected override string CodeText()
		{
			// An empty value writes nothing, not even the option prefix.
			return m_strValue.Length == 0 ? string.Empty : OptionPrefix() + m_strValue;
		}

		protected internal override void SaveState(XmlElement element)
		{
			element.SetAttribute("Value", m_strValue);
		}

		protected internal override void LoadState(XmlElement element)
		{
			// GetAttribute gives empty text for a missing attribute, so a missing attribute loads
			// an empty value.
			Value = element.GetAttribute("Value");
		}
	}
}
