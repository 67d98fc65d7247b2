using GARRETRA.EG.SDS.Metadata;

namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// Routes the logins that the metadata repositories ask for to the CredentialManager, so that
	/// the program's Prompt handler answers them.
	/// </summary>
	public class SdsCredentialRouter
	{
		public SdsCredentialRouter()
		{
			Repository.LoginHandler = new RepositoryLoginHandler(OnRepositoryLogin);
		}

		private bool OnRepositoryLogin(string strRepository, ref string strUser, ref string strPassword)
		{
			try
			{
				UserPassCredentials creds = CredentialManager.GetCredentials(new Resource(strRepository));
				strUser = creds.UserName;
				strPassword = creds.Password;
				return true;
			}
			catch (CredentialException)
			{
				return false;
			}
		}
	}
}
