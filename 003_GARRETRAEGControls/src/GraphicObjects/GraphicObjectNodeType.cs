// Left out of the build (see README): the first commit's second, shorter NodeType, which stood
// in GraphicObject.cs beside the fuller one in Enums.cs that the code uses.
namespace GARRETRA.EG.Controls.GraphicObjects
{
	/// <summary>
	/// None means no node was hit; the other eight name handles clockwise from the top edge.
	/// </summary>
	public enum NodeType
	{
		None,
		Top,		
		TopRight,
		Right,
		BottomRight,
		Bottom,		
		BottomLeft,
		Left,	
		TopLeft
	};
}
