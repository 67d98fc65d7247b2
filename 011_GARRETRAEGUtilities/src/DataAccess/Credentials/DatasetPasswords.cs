namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// The kinds of password a dataset can have.
	/// </summary>
	public enum DatasetPasswords
	{
		READ
	}
}
