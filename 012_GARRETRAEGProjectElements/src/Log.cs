namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// The log of the last run of the task (or stored process) that is its Parent.
	/// </summary>
	public class Log : TextElement
	{
		internal Log(string strText) : base(ElementType.Log, strText)
		{
		}

		public string UnformattedText
		{
			get { return Text; }
		}
	}
}
