// Stand-in for the metadata server's repositories (SDS.Metadata): the one metadata manager of the
// program, over the repositories of stubs/catalogue.xml. At first the active repository of each
// type is the first of that type, and catalogue objects are taken from the type of the first
// repository.
using System;
using System.Collections;
using GARRETRA.EG.SDS.Model;

namespace GARRETRA.EG.SDS.Metadata
{
	/// <summary>
	/// The repositories, the active one of each type and the object map.
	/// </summary>
	internal class RepositoryManager : IMetadataManager
	{
		private static RepositoryManager s_Current = null;
		private SortedList m_lstRepositories = new SortedList(StringComparer.OrdinalIgnoreCase);
		private Hashtable m_htActive = new Hashtable();
		private Hashtable m_htObjectMap = new Hashtable();
		private Repository.eType m_DefaultType = Repository.eType.Local;

		private RepositoryManager(ArrayList repositories)
		{
			foreach (Repository rep in repositories)
			{
				if (m_lstRepositories.Count == 0)
				{
					m_DefaultType = rep.Type;
				}
				m_lstRepositories[rep.Name] = rep;
				if (!m_htActive.Contains(rep.Type))
				{
					m_htActive[rep.Type] = rep;
				}
			}
		}

		internal static RepositoryManager Current
		{
			get
			{
				lock (typeof(RepositoryManager))
				{
					if (null == s_Current)
					{
						s_Current = new RepositoryManager(Root.Current.Repositories);
					}
					return s_Current;
				}
			}
		}

		public IDictionary Repositories
		{
			get { return m_lstRepositories; }
		}

		/// <summary>
		/// The active repository of the type; null when the catalogue has none of that type.
		/// </summary>
		public IRepository GetActiveRepository(Repository.eType type)
		{
			lock (this)
			{
				return m_htActive[type] as IRepository;
			}
		}

		public Repository.eType GetObjectMapEntry(Type type)
		{
			lock (this)
			{
				return m_htObjectMap.Contains(type) ? (Repository.eType)m_htObjectMap[type] : m_DefaultType;
			}
		}

		public void SetActiveRepository(IRepository repository)
		{
			((Repository)repository).Connect();
			lock (this)
			{
				m_htActive[repository.Type] = repository;
			}
		}

		public void SetObjectMapEntry(Type type, Repository.eType repositoryType)
		{
			lock (this)
			{
				m_htObjectMap[type] = repositoryType;
			}
		}
	}
}
