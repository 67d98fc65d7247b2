using System.Collections;
using System.IO;
using System.Xml;
using GARRETRA.EG.QueryModel;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A query task: its query model is the QueryModel child, as EGQueryModel writes it, and its
	/// server is the model's. The input data of each table of the query is the project's data
	/// whose Id is the table's DataID. Tasks read it as its output data.
	/// </summary>
	public class Query : SubmitableElement, ICanBeInputData
	{
		private EGQueryModel m_Model = null;
		private Data m_Output = null;

		internal Query() : base(TaskType.eTaskTypeQuery)
		{
		}

		public event CloseAccessorHandler AccessorClosing
		{
			add { Output.AccessorClosing += value; }
			remove { Output.AccessorClosing -= value; }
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

		public IQueryModel QueryModel
		{
			get { return m_Model; }
		}

		/// <summary>
		/// The code that runs the query.
		/// </summary>
		public override string SubmitString
		{
			get { return m_Model.GetSubmitString(false); }
		}

		internal override ArrayList InputIDs
		{
			get
			{
				ArrayList ids = new ArrayList();
				foreach (ITable table in m_Model.GetTableList())
				{
					ids.Add(table.DataID);
				}
				return ids;
			}
		}

		/// <summary>
		/// Asks the user for the values of the query's parameters.
		/// </summary>
		public void PromptForParameters()
		{
			m_Model.PromptForParameters(new PGUILib.PGui(), false);
		}

		/// <summary>
		/// Gives every parameter its default value.
		/// </summary>
		public void ResetParameters()
		{
			m_Model.ResetParameters();
		}

		/// <summary>
		/// Has the server check the query; strLog is its log.
		/// </summary>
		public bool Validate(ref string strLog)
		{
			return ProjectCollection.JobManager.SubmitSynchronous(Server, m_Model.GetValidateSubmitString(), Label, out strLog);
		}

		public bool InObsEnabled
		{
			get { return m_Model.InObsEnabled; }
			set
			{
				m_Model.InObsEnabled = value;
				SetModified();
			}
		}

		public int InObs
		{
			get { return m_Model.NumInObs; }
			set
			{
				m_Model.NumInObs = value;
				SetModified();
			}
		}

		public bool OutObsEnabled
		{
			get { return m_Model.OutObsEnabled; }
			set
			{
				m_Model.OutObsEnabled = value;
				SetModified();
			}
		}

		public int OutObs
		{
			get { return m_Model.NumOutObs; }
			set
			{
				m_Model.NumOutObs = value;
				SetModified();
			}
		}

		public QUERY_OP_TYPE QueryType
		{
			get { return m_Model.QueryOutputStyle; }
			set
			{
				m_Model.QueryOutputStyle = value;
				SetModified();
			}
		}

		/// <summary>
		/// The output table, as libref.member.
		/// </summary>
		public string LibrefString
		{
			get { return m_Model.GetLibrefString(); }
		}

		/// <summary>
		/// Makes the query write its output to that member of that library.
		/// </summary>
		public void SetLibRefString(string strLibrary, string strMember)
		{
			m_Model.Library = strLibrary;
			m_Model.OutputName = strMember;
			m_Output = null;
			SetModified();
		}

		public object DataModel
		{
			get { return Output.DataModel; }
		}

		public string ActiveDataSource
		{
			get { return Output.ActiveDataSource; }
		}

		public string Library
		{
			get { return Output.Library; }
		}

		private Data Output
		{
			get
			{
				if (null == m_Output)
				{
					m_Output = new Data(Label, new GARRETRA.EG.SDS.Model.OpenName(Data.GetOpenName(Server, m_Model.Library, m_Model.OutputName)));
				}
				return m_Output;
			}
		}

		public object GetOpenDataAccessor(long mode)
		{
			return Output.GetOpenDataAccessor(mode);
		}

		public bool ProtectAccessor()
		{
			return Output.ProtectAccessor();
		}

		public bool IsAccessorBeingUsed()
		{
			return Output.IsAccessorBeingUsed();
		}

		public bool CloseAccessor()
		{
			return Output.CloseAccessor();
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
