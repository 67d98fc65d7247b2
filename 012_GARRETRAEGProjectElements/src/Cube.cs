using System.Xml;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// An OLAP cube, named by the open name that is the text of its OpenName child (see
	/// SDS.Model.OpenName).
	/// </summary>
	public class Cube : Element
	{
		private GARRETRA.EG.Utilities.OpenName m_OpenName = null;

		internal Cube() : base(string.Empty, ElementType.eCube)
		{
		}

		public GARRETRA.EG.Utilities.OpenName OpenName
		{
			get { return m_OpenName; }
			set
			{
				m_OpenName = value;
				SetModified();
			}
		}

		/// <summary>
		/// The OLAP server of the cube.
		/// </summary>
		public string Server
		{
			get { return new GARRETRA.EG.SDS.Model.OpenName(m_OpenName.ToString()).ServerName; }
		}

		/// <summary>
		/// The OLAP server of the cube (the name the automation model uses).
		/// </summary>
		public string CubeServer
		{
			get { return Server; }
		}

		internal override void Read(XmlElement node)
		{
			m_OpenName = new GARRETRA.EG.SDS.Model.OpenName(ChildText(node, "OpenName"));
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "OpenName", m_OpenName.ToString());
		}
	}
}
