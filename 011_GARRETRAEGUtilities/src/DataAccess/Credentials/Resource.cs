namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// Something that asks for credentials, such as a server or a metadata repository.
	/// </summary>
	public class Resource
	{
		private string m_strKey;
		private string m_strLabel;
		private bool m_bRemember;

		public Resource(string strLabel) : this(strLabel, strLabel, ResourceType.Server, false)
		{
		}

		/// <summary>
		/// A resource known by its key, such as sps:machine. When bRemember is set, the
		/// CredentialManager keeps the credentials given for it until they are removed.
		/// </summary>
		public Resource(string strKey, string strLabel, ResourceType type, bool bRemember)
		{
			m_strKey = strKey;
			m_strLabel = strLabel;
			m_bRemember = bRemember;
		}

		/// <summary>
		/// The name the user knows it by.
		/// </summary>
		public string Label
		{
			get { return m_strLabel; }
		}

		internal string Key
		{
			get { return m_strKey; }
		}

		internal bool Remember
		{
			get { return m_bRemember; }
		}
	}
}
