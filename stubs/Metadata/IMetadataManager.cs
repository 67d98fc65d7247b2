// Stand-in for the metadata server's repositories (SDS.Metadata): the manager of the repositories
// that stubs/catalogue.xml names (see Repository).
using System;
using System.Collections;

namespace GARRETRA.EG.SDS.Metadata
{
	/// <summary>
	/// The repositories, the one active for each type of repository, and which type of repository
	/// each kind of catalogue object (Server, Library) is taken from.
	/// </summary>
	public interface IMetadataManager
	{
		/// <summary>
		/// The repositories by name (IRepository values, in name order).
		/// </summary>
		IDictionary Repositories { get; }

		IRepository GetActiveRepository(Repository.eType type);

		Repository.eType GetObjectMapEntry(Type type);

		/// <summary>
		/// Connects to the repository, with a login when it requires one, and makes it the active
		/// one of its type.
		/// </summary>
		void SetActiveRepository(IRepository repository);

		void SetObjectMapEntry(Type type, Repository.eType repositoryType);
	}
}
