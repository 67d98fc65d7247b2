using System;

namespace GARRETRA.EG.StoredProcesses.Model
{
	//-----------------------------------------------------------------------
	/// <summary>
	/// A metadata server error that ends the action; the flags tell the host's error dialog what
	/// to show.
	/// </summary>
	public class ApplicationTerminateOMSErrorException : ApplicationGenericException
	{
		public ApplicationTerminateOMSErrorException(bool showErrorDialog, bool allowExit, bool allowContinue,
			EExceptionType exceptionType, string caption, string description, string details, int helpId,
			Exception innerException)
			: base(showErrorDialog, allowExit, allowContinue, exceptionType, caption, description, details, helpId, innerException)
		{
		}
	}
}
