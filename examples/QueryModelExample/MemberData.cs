using System;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.Utilities;

namespace QueryModelExample
{
	/// <summary>
	/// The host's part: data of a server, named by an open name or a file path, handed to the
	/// query model as input data. Its accessor is opened on demand and closed when asked, after
	/// AccessorClosing.
	/// </summary>
	public class MemberData : ICanBeInputData
	{
		private DmBridge m_Model = new DmBridge();
		private ISASDataAccessor m_Accessor = null;
		private string m_strID = Guid.NewGuid().ToString();

		public MemberData(string strServer, string strSource)
		{
			m_Model.Server = strServer;
			m_Model.ActiveDataSource = strSource;
		}

		public event CloseAccessorHandler AccessorClosing;

		public string ID
		{
			get { return m_strID; }
		}

		public object DataModel
		{
			get { return m_Model; }
		}

		public string ActiveDataSource
		{
			get { return m_Model.ActiveDataSource; }
		}

		public string Server
		{
			get { return m_Model.Server; }
		}

		public string Library
		{
			get { return new GARRETRA.EG.SDS.Model.OpenName(ActiveDataSource).LibraryName; }
		}

		public string Label
		{
			get { return new GARRETRA.EG.SDS.Model.OpenName(ActiveDataSource).DatasetName; }
		}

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
	}
}
