namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// A request for the password of a dataset; the handler sets Credentials, or leaves them null
	/// when the user cancels.
	/// </summary>
	public class DatasetPromptEventArgs : PromptEventArgs
	{
		public DatasetPromptEventArgs(Resource resource) : base(resource)
		{
		}
	}
}
