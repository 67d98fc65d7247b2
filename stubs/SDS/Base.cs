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
			LIBREFS_ORIGIN_BOTH
		}

		private string m_strName;

		protected Base(string strName)
		{
			m_strName = strName;
		}

		public string Name
		{
			get { return m_strName; }
		}
	}
}
