namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A step of a run: a task or stored process to submit.
	/// </summary>
	public class Process
	{
		private Element m_Element;

		public Process(Element element)
		{
			m_Element = element;
		}

		public Element Element
		{
			get { return m_Element; }
		}
	}
}
