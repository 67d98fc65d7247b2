/*
 * Stores a real-number setting and writes it with a fixed number of decimals when DecimalPlaces is
 * set. It is saved in round-trip form together with its undefined flag.
 */
using System.Globalization;
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A real-number setting.
	/// </summary>
	public class PropertyDouble : PropertyNumericBase
	{
		private double m_dValue;

		public PropertyDouble(string name, TaskModel model)
			: base(name, model)
		{
		}

		public PropertyDouble(string name, PropertyGroup owner)
			: base(name, owner)
		{
		}

		public double Value
		{
			get { return m_dValue; }
			set
			{
				// Assigning the same number still goes through while the value is undefined, so
				// the assignment defines the value and raises the change.
				if (m_dValue == value && !ValueIsUndefined)
					return;
				m_dValue = value;
				ValueIsUndefined = false;
				OnValueChanged();
			}
		}

		public override string ValueAsString
		{
			get
			{
				// Example: 3.14159 with DecimalPlaces 2 uses "F2" and gives "3.14"; the default of
				// -1 writes the full value.
				if (DecimalPlaces >= 0)
					return m_dValue.ToString("F" + DecimalPlaces.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
				return m_dValue.ToString(CultureInfo.InvariantCulture);
			}
		}

		public override double NumericValue
		{
			get { return m_dValue; }
		}

		protected internal override void SaveState(XmlElement element)
		{
			// "R" keeps every digit, so the parsed value equals the saved one.
			element.SetAttribute("Value", m_dValue.ToString("R", CultureInfo.InvariantCulture));
			element.SetAttribute("Undefined", ValueIsUndefined ? "1" : "0");
		}

		protected internal override void LoadState(XmlElement element)
		{
			Value = double.Parse(element.GetAttribute("Value"), CultureInfo.InvariantCulture);
			// Must come after the Value assignment, which clears the flag; in the other order a
			// saved undefined value would load as defined.
			ValueIsUndefined = element.GetAttribute("Undefined") == "1";
		}
	}
}
