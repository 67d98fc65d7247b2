using System;
using GARRETRA.EG.SDS.Model;

namespace GARRETRA.EG.SDS.Views
{
	/// <summary>
	/// The catalogue object a view selected.
	/// </summary>
	public class ViewEventArgs : EventArgs
	{
		private Base m_SDSObject;

		public ViewEventArgs(Base sdsObject)
		{
			m_SDSObject = sdsObject;
		}

		public Base SDSObject
		{
			get { return m_SDSObject; }
		}
	}
}
