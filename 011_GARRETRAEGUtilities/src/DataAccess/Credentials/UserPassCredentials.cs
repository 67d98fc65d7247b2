/*
 * Holds a user name and password fixed at construction and read-only to callers. The password
 * field is protected so PassCredentials can offer a settable Password.
 */
namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// A user name and its password.
	/// </summary>
	public class UserPassCredentials
	{
		private string m_strUserName;
		protected string m_strPassword;

		public UserPassCredentials(string strUserName, string strPassword)
		{
			m_strUserName = strUserName;
			m_strPassword = strPassword;
		}

		public string UserName
		{
			get { return m_strUserName; }
		}

		public string Password
		{
			get { return m_strPassword; }
		}
	}
}
