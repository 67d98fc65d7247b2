namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// Something that asks for credentials, such as a server or a metadata repository.
	/// </summary>
	public class Resource
	{
		private string m_strLabel;

		public Resource(string strLabel)
		{
			m_strLabel = strLabel;
		}

		/// <summary>
		/// A resource of that kind at that location; only its name tells it from others.
		/// </summary>
		public Resource(string strName, string strLocation, ResourceType type, bool bPersist) : this(strName)
		{
		}

		/// <summary>
		/// The name the user knows it by.
		/// </summary>
		public string Label
		{
			get { return m_strLabel; }
		}
	}
}
