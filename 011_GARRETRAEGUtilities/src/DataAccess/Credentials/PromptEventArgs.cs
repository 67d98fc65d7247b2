using System;

namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// A request for the credentials of a resource; the handler sets Credentials, or leaves them
	/// null when the user cancels.
	/// </summary>
	public class PromptEventArgs : EventArgs
	{
		private Resource m_Resource;
		private UserPassCredentials m_Credentials = null;

		public PromptEventArgs(Resource resource)
		{
			m_Resource = resource;
		}

		public Resource Resource
		{
			get { return m_Resource; }
		}

		public UserPassCredentials Credentials
		{
			get { return m_Credentials; }
			set { m_Credentials = value; }
		}
	}
}
