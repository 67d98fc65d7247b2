namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// The code that the last run of the task that is its Parent submitted.
	/// </summary>
	public class Code : TextElement
	{
		internal Code(string strText) : base(ElementType.Code, strText)
		{
		}
	}
}
