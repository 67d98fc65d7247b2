using System.Collections;
using System.Xml;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A process flow: the tasks it runs, in order, are the elements whose Ids are the text of its
	/// Process children.
	/// </summary>
	public class PFD : Element
	{
		private ArrayList m_lstProcessIDs = new ArrayList();

		internal PFD() : base(string.Empty, ElementType.PFD)
		{
		}

		/// <summary>
		/// The Ids of the tasks of the flow.
		/// </summary>
		internal ArrayList ProcessIDs
		{
			get { return m_lstProcessIDs; }
		}

		/// <summary>
		/// A Process for each task of the flow that is in the project, in order.
		/// </summary>
		public ArrayList GetProcessList()
		{
			ArrayList processes = new ArrayList();
			foreach (string strID in m_lstProcessIDs)
			{
				Element element = Container.GetElement(strID);
				if (null != element)
				{
					processes.Add(new Process(element));
				}
			}
			return processes;
		}

		internal override void Read(XmlElement node)
		{
			foreach (XmlElement process in node.SelectNodes("Process"))
			{
				m_lstProcessIDs.Add(process.InnerText);
			}
		}
	}
}
