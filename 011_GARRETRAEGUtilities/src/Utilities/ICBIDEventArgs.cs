using System;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// Arguments of the input data's accessor events; a handler sets Cancel to object.
	/// </summary>
	public class ICBIDEventArgs : EventArgs
	{
		private bool m_bCancel = false;

		public bool Cancel
		{
			get { return m_bCancel; }
			set { m_bCancel = value; }
		}
	}
}
