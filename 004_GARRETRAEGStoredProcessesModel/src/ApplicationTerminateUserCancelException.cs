/*
 * The parameterless constructor keeps the base class defaults and only sets the type to
 * UserCancel.
 */
using System;

namespace GARRETRA.EG.StoredProcesses.Model
{
	//-----------------------------------------------------------------------
	/// <summary>
	/// The user cancelled, which ends the action.
	/// </summary>
	public class ApplicationTerminateUserCancelException : ApplicationGenericException
	{
		public ApplicationTerminateUserCancelException()
		{
			ExceptionType = EExceptionType.UserCancel;
		}

		/// <summary>
		/// The full constructor hands every flag and text to the base unchanged, so the type is
		/// whatever the caller passes, which need not be UserCancel.
		/// </summary>
		public ApplicationTerminateUserCancelException(bool showErrorDialog, bool allowExit, bool allowContinue,
			EExceptionType exceptionType, string caption, string description, string details, int helpId,
			Exception innerException)
			: base(showErrorDialog, allowExit, allowContinue, exceptionType, caption, description, details, helpId, innerException)
		{
		}
	}
}
