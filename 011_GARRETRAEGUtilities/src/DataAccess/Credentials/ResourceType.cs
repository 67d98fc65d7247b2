namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// The kinds of resource that ask for credentials: a server, or a package such as a project
	/// file with a password.
	/// </summary>
	public enum ResourceType
	{
		Server,
		Package
	}
}
