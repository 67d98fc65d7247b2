using System.Xml;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A task, which runs on a server: the text of its Server child, empty until it has run.
	/// </summary>
	public class SubmitableElement : Element
	{
		private TaskType m_TaskType;
		private string m_strServer = string.Empty;

		internal SubmitableElement(TaskType taskType) : base(string.Empty, ElementType.eSubmitableQuery)
		{
			m_TaskType = taskType;
		}

		public TaskType TypeOfTask
		{
			get { return m_TaskType; }
		}

		public virtual string Server
		{
			get { return m_strServer; }
			set
			{
				m_strServer = value;
				SetModified();
			}
		}

		internal override void Read(XmlElement node)
		{
			m_strServer = ChildText(node, "Server");
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "Server", m_strServer);
		}
	}
}
