// Stand-in for the server/library catalogue (SDS.Model) of the statistics servers: the common base
// of its objects. The catalogue is read from stubs/catalogue.xml (see Root).
namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// A named object of the catalogue.
	/// </summary>
	public class Base
	{
		/// <summary>
		/// Which libraries a server lists: those defined for it and those assigned since.
		/// </summary>
		public enum eOrigin
		{
			LIBREFS_ORIGIN_BOTH,
			Client = LIBREFS_ORIGIN_BOTH
		}

		private string m_strName;
		private Base m_Parent = null;

		protected Base(string strName)
		{
			m_strName = strName;
		}

		/// <summary>
		/// The name the catalogue knows the object by.
		/// </summary>
		public string Name
		{
			get { return m_strName; }
		}

		/// <summary>
		/// The object that holds this one, such as a library's server; null for a server.
		/// </summary>
		public Base Parent
		{
			get { return m_Parent; }
		}

		/// <summary>
		/// Whether nothing holds the object, as for a server.
		/// </summary>
		public bool IsRootObject
		{
			get { return null == m_Parent; }
		}

		internal void SetParent(Base parent)
		{
			m_Parent = parent;
		}
	}
}
