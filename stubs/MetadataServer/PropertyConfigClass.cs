// Stand-in for the metadata server's COM library (GARRETRAMetadata): the constraints of a property,
// made on this machine.
using System.Collections;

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

		public ConfigTypes Type { get; set; }

		public int EnumCount
		{
			get { return m_lstValues.Count; }
		}

		public bool EnumOthersAllowed { get; set; }

		public string EnumMaxSelections { get; set; }

		public string EnumMinSelections { get; set; }

		public bool EnumMaxSelSet
		{
			get { return null != EnumMaxSelections; }
		}

		public bool EnumMinSelSet
		{
			get { return null != EnumMinSelections; }
		}

		public string StringLengthMax { get; set; }

		public string StringLengthMin { get; set; }

		public bool StringLengthMaxSet
		{
			get { return null != StringLengthMax; }
		}

		public bool StringLengthMinSet
		{
			get { return null != StringLengthMin; }
		}

		public string MaxValue { get; set; }

		public string MinValue { get; set; }

		public string Increment { get; set; }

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

		public bool MaxIsExclusive { get; set; }

		public bool MinIsExclusive { get; set; }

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
	}
}
