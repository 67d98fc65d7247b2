using System;
using System.Xml;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A shortcut to data of the project; tasks read it as that data.
	/// </summary>
	public class ShortCutToData : ShortCutToElement, ICanBeInputData, IExportable
	{
		internal ShortCutToData() : base(ElementType.eShortCutToData)
		{
		}

		public event CloseAccessorHandler AccessorClosing
		{
			add { DataElement.AccessorClosing += value; }
			remove { DataElement.AccessorClosing -= value; }
		}

		/// <summary>
		/// The server of the data; empty for a file of this machine.
		/// </summary>
		public string Server
		{
			get { return DataElement.Server; }
		}

		/// <summary>
		/// The open name of the data.
		/// </summary>
		public string FileName
		{
			get { return DataElement.ActiveDataSource; }
		}

		public string ActiveDataSource
		{
			get { return DataElement.ActiveDataSource; }
		}

		public string Library
		{
			get { return DataElement.Library; }
		}

		public object DataModel
		{
			get { return DataElement.DataModel; }
		}

		private Data DataElement
		{
			get { return (Data)ReferenceElement; }
		}

		public object GetOpenDataAccessor(long mode)
		{
			return DataElement.GetOpenDataAccessor(mode);
		}

		public bool ProtectAccessor()
		{
			return DataElement.ProtectAccessor();
		}

		public bool IsAccessorBeingUsed()
		{
			return DataElement.IsAccessorBeingUsed();
		}

		public bool CloseAccessor()
		{
			return DataElement.CloseAccessor();
		}

		/// <summary>
		/// Copies the columns and rows of the data to the file named or, for a dataset open name
		/// (see Data.GetOpenName), to that member of that library of that server.
		/// </summary>
		/// <exception cref="System.Runtime.InteropServices.COMException">The data can't be read,
		/// or the target's server or library is unknown or the target can't be written.</exception>
		public void Export(string strTarget)
		{
			DataElement.CopyTo(strTarget);
		}

		/// <exception cref="ElementException">What it refers to is not data of the project.</exception>
		internal override void Read(XmlElement node)
		{
			base.Read(node);
			if (!(ReferenceElement is Data))
			{
				throw new ElementException(string.Format("The element {0} it refers to is not data", ReferenceElement.ID));
			}
		}
	}
}
