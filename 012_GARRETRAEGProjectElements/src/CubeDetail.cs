namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// The drill-through rows of a cell of a cube.
	/// </summary>
	public class CubeDetail : CubeChild
	{
		internal CubeDetail() : base(ElementType.CubeDetail)
		{
		}
	}
}
