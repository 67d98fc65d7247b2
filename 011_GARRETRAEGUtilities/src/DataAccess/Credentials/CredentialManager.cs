namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// Gets the credentials that resources ask for from the program, which answers its Prompt
	/// event (usually with a CredentialsDialog).
	/// </summary>
	public static class CredentialManager
	{
		public static event PromptEventHandler Prompt;

		/// <summary>
		/// Asks the Prompt handlers for the credentials of the resource.
		/// </summary>
		/// <exception cref="CredentialException">None were given.</exception>
		public static UserPassCredentials GetCredentials(Resource resource)
		{
			PromptEventArgs e = new PromptEventArgs(resource);
			PromptEventHandler handler = Prompt;
			if (null != handler)
			{
				handler(null, e);
			}
			if (null == e.Credentials)
			{
				throw new CredentialException(string.Format("No credentials given for {0}", resource.Label));
			}
			return e.Credentials;
		}
	}
}
