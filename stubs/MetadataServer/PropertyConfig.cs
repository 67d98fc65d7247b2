// Stand-in for the metadata server's COM library (GARRETRAMetadata): the interface of the
// constraints on a property's value, as far as part 004 uses it.
namespace GARRETRAMetadata
{
	/// <summary>
	/// The constraints on a property's value: a list of values, a string length or a range. A
	/// bound is set when its value is not null.
	/// </summary>
	public interface PropertyConfig
	{
		ConfigTypes Type { get; set; }

		int EnumCount { get; }

		bool EnumOthersAllowed { get; set; }

		string EnumMaxSelections { get; set; }

		string EnumMinSelections { get; set; }

		bool EnumMaxSelSet { get; }

		bool EnumMinSelSet { get; }

		string StringLengthMax { get; set; }

		string StringLengthMin { get; set; }

		bool StringLengthMaxSet { get; }

		bool StringLengthMinSet { get; }

		string MaxValue { get; set; }

		string MinValue { get; set; }

		string Increment { get; set; }

		bool MaxValueSet { get; }

		bool MinValueSet { get; }

		bool IncrementSet { get; }

		bool MaxIsExclusive { get; set; }

		bool MinIsExclusive { get; set; }

		string GetEnumValue(int nIndex);

		string GetEnumLabel(string strValue, object reserved);

		void AddEnumValue(string strValue, string strLabel, object reserved);
	}
}
