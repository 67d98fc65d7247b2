// Stand-in for the object manager's COM library (GARRETRAObjectManager): the interface of a login.
namespace GARRETRAObjectManager
{
	/// <summary>
	/// A login: user, domain and password.
	/// </summary>
	public interface ILoginDef
	{
		string LoginName { get; set; }

		string DomainName { get; set; }

		string Password { get; set; }
	}
}
