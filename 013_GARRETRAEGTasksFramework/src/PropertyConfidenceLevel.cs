using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A confidence level in percent, chosen from Values (or any level unless
	/// OnlyAllowValuesInList); its code is "ALPHA=" and one minus the level.
	/// </summary>
	public class PropertyConfidenceLevel : Property
	{
		private ArrayList m_lstValues = new ArrayList();
		private bool m_bOnlyAllowValuesInList;
		private string m_strPercent = "95";

		public PropertyConfidenceLevel(string name, TaskModel model)
			: base(name, model)
		{
			GARRETRAOption = "ALPHA";
		}

		public ArrayList Values
		{
			get { return m_lstValues; }
		}

		public bool OnlyAllowValuesInList
		{
			get { return m_bOnlyAllowValuesInList; }
			set { m_bOnlyAllowValuesInList = value; }
		}

		/// <summary>
		/// The level in percent, as text (e.g. "95").
		/// </summary>
		public string Percent
		{
			get { return m_strPercent; }
			set
			{
				if (m_strPercent == value)
					return;
				m_strPercent = value;
				OnValueChanged();
			}
		}

		/// <summary>
		/// Sets the level from a percent (95) or a fraction (0.95).
		/// </summary>
		public void SetPercentValue(double percent)
		{
			if (percent > 0 && percent < 1)
				percent = percent * 100;
			Percent = Math.Round(percent, 6).ToString(CultureInfo.InvariantCulture);
		}

		protected override string CodeText()
		{
			double percent;
			if (!double.TryParse(m_strPercent, NumberStyles.Float, CultureInfo.InvariantCulture, out percent))
				return string.Empty;
			double alpha = Math.Round(1 - percent / 100, 6);
			return OptionPrefix() + alpha.ToString(CultureInfo.InvariantCulture);
		}

		protected internal override void SaveState(XmlElement element)
		{
			element.SetAttribute("Value", m_strPercent);
		}

		protected internal override void LoadState(XmlElement element)
		{
			Percent = element.GetAttribute("Value");
		}
	}
}
