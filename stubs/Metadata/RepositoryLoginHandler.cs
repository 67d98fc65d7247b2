// Stand-in for the metadata server's repositories (SDS.Metadata): the hook that answers a login.
namespace GARRETRA.EG.SDS.Metadata
{
	/// <summary>
	/// Gives the user and password for a repository that requires a login; false when the user
	/// cancels.
	/// </summary>
	public delegate bool RepositoryLoginHandler(string strRepository, ref string strUser, ref string strPassword);
}
