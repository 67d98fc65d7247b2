/*
 * Holds process-wide static state and helpers for the model. It keeps a lookup for translated
 * strings, built on first use, and a counter for unique numbers. It also keeps the repository,
 * host environment and remote application, which callers set and read. The numeric parsers read
 * with invariant culture and return 0 when the text is malformed. HandleOMSConnectionErrors uses
 * the string lookup for its captions and turns any metadata server connection error into a
 * terminating exception.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Forms;

namespace GARRETRA.EG.StoredProcesses.Model
{
	public class AppModel
	{
		public AppModel()
		{
		}

		private static ResourceManager m_rm = null; 
		private static ResourceManager RM
		{
			get
			{
				if (m_rm == null)
				{
					// Built on first use from the Translate resources of this assembly and reused
					// for every later lookup.
					m_rm = new ResourceManager(@"GARRETRA.EG.StoredProcesses.Model.Translate", Assembly.GetExecutingAssembly());
				}
				return m_rm;
			}
		}

		internal static String r(String key)
		{
			return RM.GetString(key);
		}

		private static int m_uniqueNumber = 0;

		/// <summary>
		/// Interlocked increment, so concurrent callers get distinct values; the first call returns
		/// 1.
		/// </summary>
		public static int GetNextUniqueValue()
		{
			return System.Threading.Interlocked.Increment(ref m_uniqueNumber);
		}

		private static Repository m_repository = null;
		public static Repository Repository
		{
			set{ m_repository = value; }
			get{ return m_repository; }
		}

		public enum ECurrentApplicationEnvironment
		{
			StandaloneApp,
			EG_21,
			EG_30,
		}

		private static AppModel.ECurrentApplicationEnvironment 
			m_environment = ECurrentApplicationEnvironment.StandaloneApp;
		public static AppModel.ECurrentApplicationEnvironment 
			CurrentApplicationEnvironment
		{
      set{ m_environment = value; }
			get{ return m_environment; }
		}

		private static RemoteAppBase m_application = null;
		public static RemoteAppBase Application
		{
			set{ m_application = value; }
			get{ return m_application; }
		}

		public static int ConvertToInt32(String stringVal)
		{
			try
			{
				// Only FormatException maps to 0; a value outside the Int32 range still throws
				// OverflowException.
				return Convert.ToInt32(stringVal, System.Globalization.NumberFormatInfo.InvariantInfo);
			}
			catch (FormatException)
			{
				return 0;
			}
		}

		public static double ConvertToDecimal(String stringVal)
		{
			try
			{
				return Convert.ToDouble(stringVal, System.Globalization.NumberFormatInfo.InvariantInfo);
			}
			catch (FormatException)
			{
				return 0;
			}
		}

		internal static void HandleOMSConnectionErrors(System.Exception ex)
		{
			ObjectManagerErrorInfo info = new ObjectManagerErrorInfo(
				ex.Message, ObjectManagerErrorInfo.EServerType.MetadataServer); 

			throw new ApplicationTerminateOMSErrorException(true, true, false,
				GARRETRA.EG.StoredProcesses.Model.EExceptionType.Error,
				r("Metadata server error"),
				r("Enterprise Guide was not able to connect to the SA"),
				info.ErrorMessage, info.ErrorId, ex);	

		}

	}
}
