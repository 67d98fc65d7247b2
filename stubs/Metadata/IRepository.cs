// Stand-in for the metadata server's repositories (SDS.Metadata): a repository.
namespace GARRETRA.EG.SDS.Metadata
{
	/// <summary>
	/// A metadata repository, which defines servers.
	/// </summary>
	public interface IRepository
	{
		string Name { get; }

		Repository.eType Type { get; }

		/// <summary>
		/// The connection to the metadata server that holds the repository.
		/// </summary>
		object Connection { get; }

		/// <summary>
		/// The repository's id on its metadata server.
		/// </summary>
		string Parm { get; }
	}
}
