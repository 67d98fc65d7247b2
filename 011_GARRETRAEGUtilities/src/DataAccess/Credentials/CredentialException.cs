using System;

namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// No credentials were given: the user cancelled, or nothing answers the prompt.
	/// </summary>
	public class CredentialException : Exception
	{
		public CredentialException(string strMessage) : base(strMessage)
		{
		}
	}
}
