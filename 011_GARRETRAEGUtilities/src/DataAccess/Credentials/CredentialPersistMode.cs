namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// How long the credentials given are kept: for the session, or also for later sessions in
	/// the user's table of credentials.
	/// </summary>
	public enum CredentialPersistMode
	{
		WithinSession,
		AcrossSessions
	}
}
