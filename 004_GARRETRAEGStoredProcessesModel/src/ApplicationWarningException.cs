using System;

namespace GARRETRA.EG.StoredProcesses.Model
{
	//-----------------------------------------------------------------------
	/// <summary>
	/// A step failed but the rest may go on; Status carries what was done so far. The dialog is
	/// shown unless ShowErrorDialog is cleared.
	/// </summary>
	public class ApplicationWarningException : ApplicationGenericException
	{
		public ApplicationWarningException(string caption, Exception innerException)
			: base(caption, innerException)
		{
			ShowErrorDialog = true;
			ExceptionType = EExceptionType.Warning;
			Caption = caption;
		}

		public ApplicationWarningException(bool showErrorDialog, bool allowExit, bool allowContinue,
			EExceptionType exceptionType, string caption, string description, string details, int helpId,
			Exception innerException)
			: base(showErrorDialog, allowExit, allowContinue, exceptionType, caption, description, details, helpId, innerException)
		{
		}
	}
}
