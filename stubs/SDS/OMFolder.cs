// Stand-in for the server/library catalogue (SDS.Model): the kind of catalogue object that a folder
// of the metadata repository (GARRETRA:\OMFolder\...) is. The catalogue holds no such folders.
namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// A folder of the metadata repository.
	/// </summary>
	public class OMFolder : Base
	{
		private OMFolder(string strName) : base(strName)
		{
		}
	}
}
