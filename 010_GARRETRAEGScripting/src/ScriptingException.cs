/*
 * Exception types that carry a COM HRESULT for scripting errors. ScriptingException builds its own
 * message, either from a resource string named after the error code or from the caller's text plus
 * trace details, and returns it through an overridden Message. The other two exception types store
 * their fixed return code as HResult.
 */
using System;
using System.Runtime.InteropServices;
using System.Resources;
using System.Reflection;

namespace GARRETRA.EG.Scripting
{
	[ComVisible(false)]
	public class ScriptingException : ApplicationException
	{
		public ScriptingException(SASEGReturnCodes errorCode)
		{
			message = string.Empty;
			HResult = MakeHResult((int)errorCode);
			// Looks up the resource whose name matches the enum member name; if that string is
			// empty, the member name itself becomes the message.
			string s = rm.GetString(errorCode.ToString());
			if (s != string.Empty)
			{
				message = s; 
			}
			else
			{
				message = errorCode.ToString();
			}
		}
		protected string message = string.Empty;
		public ScriptingException(SASEGReturnCodes errorCode, string message) : base (string.Empty)
		{
			// The trace comes from GetBaseException: the innermost inner exception, or this
			// exception itself when there is none.
			this.message = message + BuildTraceMessage();
			HResult = MakeHResult((int)errorCode);
		}

		public ScriptingException(SASEGReturnCodes errorCode, string message, Exception innerException) : base (string.Empty, innerException)
		{
			this.message = message + BuildTraceMessage();
			HResult = MakeHResult((int)errorCode);
		}

		private string BuildTraceMessage()
		{
			Exception e = GetBaseException();
			return String.Format("\r\n{0}\r\n{1}\r\n{2}", e.Source, e.TargetSite, e.StackTrace);
		}
		public override string Message
		{
			get
			{
				return message;
			}
		}
		protected int MakeHResult(int  errorCode)
		{
			// Sets the severity bit and facility 4 above the code, so code 0x201 becomes
			// 0x80040201.
			return unchecked((int)0x80040000 | errorCode);
        }
        protected static ResourceManager rm = new ResourceManager("GARRETRA.EG.Scripting.Strings", Assembly.GetExecutingAssembly());
    }

	[ComVisible(false)]
	public class OpenFailedException : ApplicationException
	{
		public OpenFailedException()
		{
			// Uses the return code directly as HResult, without MakeHResult.
			HResult = (int)SASEGReturnCodes.EG_E_OPENFAILED;
		}
		public OpenFailedException(string message) : base (message)
		{
			HResult = (int)SASEGReturnCodes.EG_E_OPENFAILED;
		}
		public OpenFailedException(string message, Exception innerException) : base (message, innerException)
		{
			HResult = (int)SASEGReturnCodes.EG_E_OPENFAILED;
		}
		
	}

	[ComVisible(false)]
	public class NewProjectFailedException : ApplicationException
	{
		public NewProjectFailedException()
		{
			HResult = (int)SASEGReturnCodes.EG_E_NEWPROJECTFAILED;
		}
		public NewProjectFailedException(string message) : base (message)
		{
			HResult = (int)SASEGReturnCodes.EG_E_NEWPROJECTFAILED;
		}
		public NewProjectFailedException(string message, Exception innerException) : base (message, innerException)
		{
			HResult = (int)SASEGReturnCodes.EG_E_NEWPROJECTFAILED;
		}
	}

}
