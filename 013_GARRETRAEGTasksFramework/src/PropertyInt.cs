/*
 * Stores a whole-number setting, written and saved in invariant form together with its undefined
 * flag.
 */
using System.Globalization;
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A whole-number setting (read by conditions as pInt:).
	/// </summary>
	public class PropertyInt : PropertyNumericBase
	{
		private int m_nValue;

		public PropertyInt(string name, TaskModel model)
			: base(name, model)
		{
		}

		public PropertyInt(string name, PropertyGroup owner)
			: base(name, owner)
		{
		}

		public int Value
		{
			get { return m_nValue; }
			set
			{
				// An equal number still goes through while the value is undefined, so the
				// assignment defines it.
				if (m_nValue == value && !ValueIsUndefined)
					return;
				m_nValue = value;
				ValueIsUndefined = false;
				OnValueChanged();
			}
		}

		public override string ValueAsString
		{
			get { return m_nValue.ToString(CultureInfo.InvariantCulture); }
		}

		public override double NumericValue
		{
			get { return m_nValue; }
		}

		protected internal override void SaveState(XmlElement element)
		{
			element.SetAttribute("Value", ValueAsString);
			element.SetAttribute("Undefined", ValueIsUndefined ? "1" : "0");
		}

		protected internal override void LoadState(XmlElement element)
		{
			// int.Parse throws on a missing or non-integer attribute. The flag is restored after
			// Value, because the Value setter clears it.
			Value = int.Parse(element.GetAttribute("Value"), CultureInfo.InvariantCulture);
			ValueIsUndefined = element.GetAttribute("Undefined") == "1";
		}
	}
}
