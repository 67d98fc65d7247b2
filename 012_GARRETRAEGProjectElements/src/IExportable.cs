namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// An element whose content can be written to a file.
	/// </summary>
	public interface IExportable
	{
		void Export(string strFileName);
	}
}
