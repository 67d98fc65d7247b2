using System.Collections;
using System.Xml;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// Data of the project, named by an open name. Its children in the project file are OpenName,
	/// Server (the server that holds it; when left out, the open name's server) and TableName
	/// (when it is not the member or file name the open name ends with). It is the input data of
	/// the tasks that read it.
	/// </summary>
	public class Data : Element, ICanBeInputData
	{
		private DmBridge m_Model = new DmBridge();
		private ISASDataAccessor m_Accessor = null;

		public event CloseAccessorHandler AccessorClosing;

		internal Data() : base(string.Empty, ElementType.eData)
		{
		}

		/// <summary>
		/// Data, not yet in a project, for what the open name names.
		/// </summary>
		public Data(string strLabel, GARRETRA.EG.SDS.Model.OpenName openName) : base(strLabel, ElementType.eData)
		{
			m_Model.ActiveDataSource = openName.ToString();
			m_Model.Server = openName.ServerName;
		}

		/// <summary>
		/// The open name of a member of a library of a server.
		/// </summary>
		public static string GetOpenName(string strServer, string strLibrary, string strMember)
		{
			return string.Format("GARRETRA:\\Dataset\\{0}\\{1}\\{2}", strServer, strLibrary, strMember);
		}

		/// <summary>
		/// The open name of the data.
		/// </summary>
		public string ActiveDataSource
		{
			get { return m_Model.ActiveDataSource; }
		}

		/// <summary>
		/// The server that holds the data; empty for a file of this machine.
		/// </summary>
		public string Server
		{
			get { return m_Model.Server; }
			set
			{
				m_Model.Server = value;
				SetModified();
			}
		}

		/// <summary>
		/// The library its open name names; empty for a file.
		/// </summary>
		public string Library
		{
			get { return new GARRETRA.EG.SDS.Model.OpenName(ActiveDataSource).LibraryName; }
		}

		/// <summary>
		/// The data model (a DmBridge).
		/// </summary>
		public object DataModel
		{
			get { return m_Model; }
		}

		/// <summary>
		/// The accessor of the data model, opened in that mode if it is not open yet.
		/// </summary>
		public object GetOpenDataAccessor(long mode)
		{
			if (null == m_Accessor)
			{
				m_Accessor = m_Model.CreateDataAccessor();
				m_Accessor.OpenMode = (int)mode;
			}
			if (!m_Accessor.IsOpen)
			{
				m_Accessor.Open();
			}
			return m_Accessor;
		}

		public bool ProtectAccessor()
		{
			return true;
		}

		public bool IsAccessorBeingUsed()
		{
			return false;
		}

		/// <summary>
		/// Closes the accessor, unless an AccessorClosing handler objects.
		/// </summary>
		public bool CloseAccessor()
		{
			if (null != m_Accessor)
			{
				ICBIDEventArgs ea = new ICBIDEventArgs();
				if (null != AccessorClosing)
				{
					AccessorClosing(this, ref ea);
				}
				if (ea.Cancel)
				{
					return false;
				}
				m_Accessor.Close();
				m_Accessor = null;
			}
			return true;
		}

		/// <summary>
		/// Copies the columns and rows of the data to the file named or, for a dataset open name
		/// (see GetOpenName), to that member of that library of that server, so that the copy
		/// opens as data.
		/// </summary>
		/// <exception cref="System.Runtime.InteropServices.COMException">The data can't be read, or
		/// the target's server or library is unknown or the target can't be written.</exception>
		internal void CopyTo(string strTarget)
		{
			ISASDataAccessor source = m_Model.CreateDataAccessor();
			source.OpenMode = (int)OPEN_MODE.READ;
			source.OpenPreRead();
			try
			{
				ArrayList rows = new ArrayList();
				for (int r = 0; r < source.NumRows; r++)
				{
					object[] row = new object[source.NumCols];
					for (int c = 0; c < row.Length; c++)
					{
						object label = null;
						source.PositionCursor(null, r);
						source.GetValueEx(c + 1, ref label, ref row[c]);
					}
					rows.Add(row);
				}
				DmBridge target = new DmBridge();
				target.ActiveDataSource = strTarget;
				target.WriteData(source.GetColumns(), source.NumCols, rows);
			}
			finally
			{
				source.Close();
			}
		}

		/// <summary>
		/// Takes the data model of the other data, so that this element names its data.
		/// </summary>
		internal void ChangePath(Data newData)
		{
			CloseAccessor();
			m_Model = newData.m_Model;
			SetModified();
		}

		internal override void Read(XmlElement node)
		{
			m_Model.ActiveDataSource = ChildText(node, "OpenName");
			m_Model.Server = null == node["Server"]
				? new GARRETRA.EG.SDS.Model.OpenName(m_Model.ActiveDataSource).ServerName : ChildText(node, "Server");
			m_Model.TableName = ChildText(node, "TableName");
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			DmBridge plain = new DmBridge();
			plain.ActiveDataSource = m_Model.ActiveDataSource;
			SetChildText(node, "OpenName", m_Model.ActiveDataSource);
			SetChildText(node, "Server", m_Model.Server);
			SetChildText(node, "TableName", plain.TableName == m_Model.TableName ? string.Empty : m_Model.TableName);
		}
	}
}
