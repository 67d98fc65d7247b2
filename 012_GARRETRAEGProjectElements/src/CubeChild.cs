using System.IO;
using System.Text;
using System.Xml;
using GARRETRA.EG.DataAccess.Olap;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A view of the cube that is its Parent, chosen by the MDX query that is the text of its MDX
	/// child. Tasks read it as data named by the cube's open name.
	/// </summary>
	public class CubeChild : Element, ICanBeInputData, IExportable
	{
		/// <summary>
		/// The kinds of view: a detail (drill-through rows) or a slice.
		/// </summary>
		public enum CHILDType
		{
			Detail,
			Slice
		}

		private string m_strMDX = string.Empty;
		private Data m_Data = null;

		internal CubeChild(ElementType type) : base(string.Empty, type)
		{
		}

		public event CloseAccessorHandler AccessorClosing
		{
			add { InputData.AccessorClosing += value; }
			remove { InputData.AccessorClosing -= value; }
		}

		private Cube Cube
		{
			get { return (Cube)Container.GetElement(ParentID); }
		}

		/// <summary>
		/// The OLAP server of the cube.
		/// </summary>
		public string CubeServer
		{
			get { return Cube.Server; }
		}

		public string MDX
		{
			get { return m_strMDX; }
		}

		public object DataModel
		{
			get { return InputData.DataModel; }
		}

		public string ActiveDataSource
		{
			get { return InputData.ActiveDataSource; }
		}

		public string Library
		{
			get { return InputData.Library; }
		}

		public string Server
		{
			get { return InputData.Server; }
		}

		private Data InputData
		{
			get
			{
				if (null == m_Data)
				{
					m_Data = new Data(Label, new GARRETRA.EG.SDS.Model.OpenName(Cube.OpenName.ToString()));
				}
				return m_Data;
			}
		}

		public object GetOpenDataAccessor(long mode)
		{
			return InputData.GetOpenDataAccessor(mode);
		}

		public bool ProtectAccessor()
		{
			return InputData.ProtectAccessor();
		}

		public bool IsAccessorBeingUsed()
		{
			return InputData.IsAccessorBeingUsed();
		}

		public bool CloseAccessor()
		{
			return InputData.CloseAccessor();
		}

		/// <summary>
		/// Writes the cells that the cube's OLAP server answers for the MDX to the file as
		/// comma-separated text: a first line with an empty cell and the column positions, then a
		/// line for each row position with its cells.
		/// </summary>
		/// <exception cref="System.Runtime.InteropServices.COMException">The OLAP server refused the
		/// query.</exception>
		public void Export(string strFileName)
		{
			GARRETRA.EG.SDS.Model.OpenName name = new GARRETRA.EG.SDS.Model.OpenName(Cube.OpenName.ToString());
			StringBuilder sb = new StringBuilder();
			foreach (string[] row in new OlapConnection(name.ServerName, name.CubeName).Execute(m_strMDX))
			{
				for (int c = 0; c < row.Length; c++)
				{
					sb.Append(c > 0 ? "," : string.Empty);
					sb.Append(row[c].IndexOfAny(new char[] { ',', '"' }) >= 0 ? "\"" + row[c].Replace("\"", "\"\"") + "\"" : row[c]);
				}
				sb.Append('\n');
			}
			File.WriteAllText(strFileName, sb.ToString());
		}

		internal override void Read(XmlElement node)
		{
			m_strMDX = ChildText(node, "MDX");
			if (!(Container.GetElement(ParentID) is Cube))
			{
				throw new ElementException(string.Format("The cube {0} it belongs to is not in the project", ParentID));
			}
		}
	}
}
