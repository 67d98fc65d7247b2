/*
 * Exception kept out of COM that marks a failed save. Each of its constructors sets HResult to
 * EG_E_SAVEFAILED, so the code is the same whichever overload is used.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for SaveFailedException.
	/// </summary>
	[ComVisible(false)]
	public class SaveFailedException : ApplicationException
	{
		public SaveFailedException()
		{
			// HResult is set after the base constructor, overriding the default value set by
			// ApplicationException.
			HResult = (int)SASEGReturnCodes.EG_E_SAVEFAILED;	
		}

		public SaveFailedException(string message) : base(message)
		{
			HResult = (int)SASEGReturnCodes.EG_E_SAVEFAILED;
		}
		public SaveFailedException(string message, Exception innerException) : base(message, innerException)
		{
			HResult = (int)SASEGReturnCodes.EG_E_SAVEFAILED;
		}
	}
}
