using System;
using System.IO;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// Where the program finds what is installed with it and what it keeps for its user.
	/// </summary>
	public static class EGEnvironment
	{
		private const string USER_FOLDER_VARIABLE = "GARRETRAEG_USER_FOLDER";

		/// <summary>
		/// The folder of the task plug-ins installed with the program: Tasks beside its assemblies.
		/// </summary>
		public static string BuiltInTasksFolder
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tasks"); }
		}

		/// <summary>
		/// The folder of the user's options and saved credentials: GARRETRAEG in the user's
		/// application data, or the folder that the environment variable GARRETRAEG_USER_FOLDER
		/// names.
		/// </summary>
		public static string UserFolder
		{
			get
			{
				string strFolder = Environment.GetEnvironmentVariable(USER_FOLDER_VARIABLE);
				return string.IsNullOrEmpty(strFolder)
					? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GARRETRAEG") : strFolder;
			}
		}
	}
}
