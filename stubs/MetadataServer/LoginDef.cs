// Stand-in for the object manager's COM library (GARRETRAObjectManager): a login.
namespace GARRETRAObjectManager
{
	/// <summary>
	/// A user, domain and password to start a server with.
	/// </summary>
	public class LoginDef : ILoginDef
	{
		public string LoginName { get; set; }

		public string DomainName { get; set; }

		public string Password { get; set; }
	}
}
