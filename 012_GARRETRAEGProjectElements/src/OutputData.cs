using System;
using System.Xml;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// The output of a task: data of the project, whose Id is the text of its DataSet child.
	/// </summary>
	public class OutputData : Element, IExportable
	{
		private Data m_DataSet = null;

		internal OutputData() : base(string.Empty, ElementType.eOutputData)
		{
		}

		public Data DataSet
		{
			get { return m_DataSet; }
		}

		public string Server
		{
			get { return m_DataSet.Server; }
		}

		/// <summary>
		/// The open name of the data.
		/// </summary>
		public string FileName
		{
			get { return m_DataSet.ActiveDataSource; }
		}

		/// <summary>
		/// Copies the columns and rows of the data to the file named or, for a dataset open name
		/// (see Data.GetOpenName), to that member of that library of that server.
		/// </summary>
		/// <exception cref="System.Runtime.InteropServices.COMException">The data can't be read,
		/// or the target's server or library is unknown or the target can't be written.</exception>
		public void Export(string strTarget)
		{
			m_DataSet.CopyTo(strTarget);
		}

		/// <exception cref="ElementException">The project has no data with that Id.</exception>
		internal override void Read(XmlElement node)
		{
			string strID = ChildText(node, "DataSet");
			m_DataSet = Container.GetElement(strID) as Data;
			if (null == m_DataSet)
			{
				throw new ElementException(string.Format("The data {0} it refers to is not in the project", strID));
			}
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "DataSet", m_DataSet.ID);
		}
	}
}
