namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// The kinds of resource that ask for credentials.
	/// </summary>
	public enum ResourceType
	{
		Server
	}
}
