/*
 * Read-only column metadata: group, type code, name, label, maximum length and format name.
 */
namespace GARRETRA.EG.QueryModel
{
	public interface IQMColumnInfo
	{
		int ColGroup
		{
			get;
		}

		int DMType
		{
			get;
		}

		string Name
		{
			get;
		}

		string Label
		{
			get;
		}

		int MaxLen
		{
			get;
		}

		string FormatName
		{
			get;
		}
	}
}
