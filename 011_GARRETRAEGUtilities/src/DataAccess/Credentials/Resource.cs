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
		/// The name the user knows it by.
		/// </summary>
		public string Label
		{
			get { return m_strLabel; }
		}
	}
}
