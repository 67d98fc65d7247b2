namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// How an error is reported to the user.
	/// </summary>
	public enum EExceptionType
	{
		eExceptionTypeDialog
	}
}
