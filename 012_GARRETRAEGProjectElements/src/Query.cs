using System.IO;
using System.Xml;
using GARRETRA.EG.QueryModel;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A query task: its query model is the QueryModel child, as EGQueryModel writes it, and its
	/// server is the model's. The input data of each table of the query is the project's data
	/// whose Id is the table's DataID.
	/// </summary>
	public class Query : SubmitableElement
	{
		private EGQueryModel m_Model = null;

		internal Query() : base(TaskType.eTaskTypeQuery)
		{
		}

		public override string Server
		{
			get { return m_Model.Server; }
			set
			{
				m_Model.Server = value;
				SetModified();
			}
		}

		/// <summary>
		/// Gives the query another server without connecting to it.
		/// </summary>
		public void SetServerDisconnected(string strServer)
		{
			m_Model.SetServerDisconnected(strServer);
			SetModified();
		}

		internal override void Read(XmlElement node)
		{
			base.Read(node);
			m_Model = new EGQueryModel(node);
			foreach (ITable table in m_Model.GetTableList())
			{
				table.InputData = Container.GetElement(table.DataID) as ICanBeInputData;
			}
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			StringWriter sw = new StringWriter();
			XmlTextWriter xWriter = new XmlTextWriter(sw);
			m_Model.WriteSerializationString(xWriter);
			xWriter.Flush();
			XmlDocumentFragment fragment = node.OwnerDocument.CreateDocumentFragment();
			fragment.InnerXml = sw.ToString();
			node.ReplaceChild(fragment, node["QueryModel"]);
		}
	}
}
