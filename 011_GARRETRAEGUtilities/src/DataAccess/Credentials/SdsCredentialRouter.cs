using GARRETRA.EG.SDS.Metadata;

namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// Routes the logins that the metadata repositories ask for to the CredentialManager, so that
	/// the program's Prompt handler answers them.
	/// </summary>
	public class SdsCredentialRouter
	{
		private string m_strLastRepository = null;

		public SdsCredentialRouter()
		{
			Repository.LoginHandler = new RepositoryLoginHandler(OnRepositoryLogin);
		}

		private bool OnRepositoryLogin(string strRepository, ref string strUser, ref string strPassword)
		{
			Resource resource = new Resource(strRepository);
			// Asked again for the same repository: the credentials kept for it did not fit.
			if (strRepository == m_strLastRepository)
			{
				CredentialManager.Remove(resource);
			}
			m_strLastRepository = strRepository;
			try
			{
				UserPassCredentials creds = CredentialManager.GetCredentials(resource);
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
