namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A slice of a cube.
	/// </summary>
	public class CubeSlice : CubeChild
	{
		internal CubeSlice() : base(ElementType.CubeSlice)
		{
		}
	}
}
