namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// A password without a user name, such as the password of a project file.
	/// </summary>
	public class PassCredentials : UserPassCredentials
	{
		public PassCredentials() : base(string.Empty, string.Empty)
		{
		}

		public new string Password
		{
			get { return m_strPassword; }
			set { m_strPassword = value; }
		}
	}
}
