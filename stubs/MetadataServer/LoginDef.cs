// Stand-in for the object manager's COM library (GARRETRAObjectManager): a login.
namespace GARRETRAObjectManager
{
	/// <summary>
	/// A user, domain and password to start a server with.
	/// </summary>
	public class LoginDef : ILoginDef
	{
		private string m_strLoginName;
		private string m_strDomainName;
		private string m_strPassword;

		public string LoginName
		{
			get { return m_strLoginName; }
			set { m_strLoginName = value; }
		}

		public string DomainName
		{
			get { return m_strDomainName; }
			set { m_strDomainName = value; }
		}

		public string Password
		{
			get { return m_strPassword; }
			set { m_strPassword = value; }
		}
	}
}
