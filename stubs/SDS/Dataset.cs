// Stand-in for the server/library catalogue (SDS.Model): the kind of catalogue object that a
// dataset open name (GARRETRA:\Dataset\...) names.
namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// A data member of a library.
	/// </summary>
	public class Dataset : Base
	{
		private Dataset(string strName) : base(strName)
		{
		}
	}
}
