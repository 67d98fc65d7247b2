namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A note on the element whose Id is the text of its Parent child, or, without one, on the
	/// project.
	/// </summary>
	public class Note : TextElement
	{
		internal Note() : base(ElementType.Note, string.Empty)
		{
		}
	}
}
