/*
 * Each constructor calls the matching base constructor and then sets the type to UserCancel, so
 * the type is UserCancel whichever overload is used.
 */
using System;

namespace GARRETRA.EG.StoredProcesses.Model
{
	//-----------------------------------------------------------------------
	/// <summary>
	/// The user cancelled a prompt; nothing is shown.
	/// </summary>
	public class ApplicationUserCancelException : ApplicationGenericException
	{
		public ApplicationUserCancelException()
		{
			ExceptionType = EExceptionType.UserCancel;
		}

		public ApplicationUserCancelException(string caption)
			: base(caption)
		{
			ExceptionType = EExceptionType.UserCancel;
		}

		public ApplicationUserCancelException(string caption, Exception innerException)
			: base(caption, innerException)
		{
			ExceptionType = EExceptionType.UserCancel;
		}
	}
}
