// Stand-in for the metadata server's COM library (GARRETRAMetadata): the constraints of a property,
// made on this machine. A repository keeps them as the XML of ToXml: a <Config> element with an
// attribute for each member that is set (Type, EnumOthersAllowed, StringLengthMax, MinValue, ...)
// and a <Value Label="...">value</Value> for each value of the list.
using System.Collections;
using System.Xml;

namespace GARRETRAMetadata
{
	/// <summary>
	/// A property's constraints; a bound is set when its value is not null. The list of values
	/// keeps each value with its label, in the order they were added.
	/// </summary>
	public class PropertyConfigClass : PropertyConfig
	{
		private ArrayList m_lstValues = new ArrayList();
		private Hashtable m_htLabels = new Hashtable();
		private ConfigTypes m_Type;
		private bool m_bEnumOthersAllowed;
		private string m_strEnumMaxSelections;
		private string m_strEnumMinSelections;
		private string m_strStringLengthMax;
		private string m_strStringLengthMin;
		private string m_strMaxValue;
		private string m_strMinValue;
		private string m_strIncrement;
		private bool m_bMaxIsExclusive;
		private bool m_bMinIsExclusive;

		public ConfigTypes Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public int EnumCount
		{
			get { return m_lstValues.Count; }
		}

		public bool EnumOthersAllowed
		{
			get { return m_bEnumOthersAllowed; }
			set { m_bEnumOthersAllowed = value; }
		}

		public string EnumMaxSelections
		{
			get { return m_strEnumMaxSelections; }
			set { m_strEnumMaxSelections = value; }
		}

		public string EnumMinSelections
		{
			get { return m_strEnumMinSelections; }
			set { m_strEnumMinSelections = value; }
		}

		public bool EnumMaxSelSet
		{
			get { return null != EnumMaxSelections; }
		}

		public bool EnumMinSelSet
		{
			get { return null != EnumMinSelections; }
		}

		public string StringLengthMax
		{
			get { return m_strStringLengthMax; }
			set { m_strStringLengthMax = value; }
		}

		public string StringLengthMin
		{
			get { return m_strStringLengthMin; }
			set { m_strStringLengthMin = value; }
		}

		public bool StringLengthMaxSet
		{
			get { return null != StringLengthMax; }
		}

		public bool StringLengthMinSet
		{
			get { return null != StringLengthMin; }
		}

		public string MaxValue
		{
			get { return m_strMaxValue; }
			set { m_strMaxValue = value; }
		}

		public string MinValue
		{
			get { return m_strMinValue; }
			set { m_strMinValue = value; }
		}

		public string Increment
		{
			get { return m_strIncrement; }
			set { m_strIncrement = value; }
		}

		public bool MaxValueSet
		{
			get { return null != MaxValue; }
		}

		public bool MinValueSet
		{
			get { return null != MinValue; }
		}

		public bool IncrementSet
		{
			get { return null != Increment; }
		}

		public bool MaxIsExclusive
		{
			get { return m_bMaxIsExclusive; }
			set { m_bMaxIsExclusive = value; }
		}

		public bool MinIsExclusive
		{
			get { return m_bMinIsExclusive; }
			set { m_bMinIsExclusive = value; }
		}

		public string GetEnumValue(int nIndex)
		{
			return (string)m_lstValues[nIndex];
		}

		public string GetEnumLabel(string strValue, object reserved)
		{
			return (string)m_htLabels[strValue];
		}

		public void AddEnumValue(string strValue, string strLabel, object reserved)
		{
			m_lstValues.Add(strValue);
			m_htLabels[strValue] = strLabel;
		}
	
		private static readonly string[] TEXTS = { "EnumMaxSelections", "EnumMinSelections", "StringLengthMax", "StringLengthMin", "MaxValue", "MinValue", "Increment" };
		private static readonly string[] FLAGS = { "EnumOthersAllowed", "MaxIsExclusive", "MinIsExclusive" };

		internal string ToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement config = (XmlElement)doc.AppendChild(doc.CreateElement("Config"));
			config.SetAttribute("Type", Type.ToString());
			foreach (string strName in TEXTS)
			{
				object value = GetType().GetProperty(strName).GetValue(this, null);
				if (null != value)
				{
					config.SetAttribute(strName, (string)value);
				}
			}
			foreach (string strName in FLAGS)
			{
				if ((bool)GetType().GetProperty(strName).GetValue(this, null))
				{
					config.SetAttribute(strName, "1");
				}
			}
			foreach (string strValue in m_lstValues)
			{
				XmlElement value = (XmlElement)config.AppendChild(doc.CreateElement("Value"));
				value.SetAttribute("Label", (string)m_htLabels[strValue]);
				value.InnerText = strValue;
			}
			return config.OuterXml;
		}

		internal static PropertyConfigClass FromXml(string strXml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(strXml);
			PropertyConfigClass config = new PropertyConfigClass();
			config.Type = (ConfigTypes)System.Enum.Parse(typeof(ConfigTypes), doc.DocumentElement.GetAttribute("Type"));
			foreach (string strName in TEXTS)
			{
				if (doc.DocumentElement.HasAttribute(strName))
				{
					typeof(PropertyConfigClass).GetProperty(strName).SetValue(config, doc.DocumentElement.GetAttribute(strName), null);
				}
			}
			foreach (string strName in FLAGS)
			{
				typeof(PropertyConfigClass).GetProperty(strName).SetValue(config, doc.DocumentElement.GetAttribute(strName) == "1", null);
			}
			foreach (XmlElement value in doc.DocumentElement.SelectNodes("Value"))
			{
				config.AddEnumValue(value.InnerText, value.GetAttribute("Label"), null);
			}
			return config;
		}
	}
}
