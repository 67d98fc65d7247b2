using System;
using System.Reflection;
using GARRETRA.EG.AddIns.Management;
using GARRETRA.EG.DataAccess.Credentials;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.Scripting;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// What the tests ask of a task and of the automation object as their host does.
	/// </summary>
	internal static class TaskHost
	{
		/// <summary>
		/// Why the task's program can't run, or null when it can.
		/// </summary>
		public static string Reason(TaskModel model)
		{
			bool valid;
			string reason;
			model.GARRETRACodeValidity(out valid, out reason);
			return valid ? null : reason;
		}

		/// <summary>
		/// The program of the task T1 of a project file, opened with the task plug-ins installed
		/// in the Tasks folder; the add-in registry is put back after.
		/// </summary>
		public static string SubmitString(string file)
		{
			AddInRegistry.SharedLocation = GARRETRA.EG.Utilities.EGEnvironment.BuiltInTasksFolder;
			AddInRegistry installed = new AddInRegistry();
			installed.Read();
			AddInRegistry before = ProjectCollection.AddInReg;
			ProjectCollection.AddInReg = installed;
			try
			{
				ProjectCollection project = new ProjectCollection();
				project.OpenProjectViaAutomation(file);
				return ((EGTask)project.GetElement("T1")).SubmitString;
			}
			finally
			{
				ProjectCollection.AddInReg = before;
			}
		}

		/// <summary>
		/// Ends an Application the test made: its credential prompts are taken off the
		/// CredentialManager, then it quits.
		/// </summary>
		public static void Quit(Application app)
		{
			MethodInfo prompt = typeof(Application).GetMethod("PromptUserForCredentials", BindingFlags.NonPublic | BindingFlags.Instance);
			CredentialManager.Prompt -= (PromptEventHandler)Delegate.CreateDelegate(typeof(PromptEventHandler), app, prompt);
			prompt = typeof(Application).GetMethod("PromptUserForDatasetCredentials", BindingFlags.NonPublic | BindingFlags.Instance);
			CredentialManager.DatasetPrompt -= (DatasetPromptEventHandler)Delegate.CreateDelegate(typeof(DatasetPromptEventHandler), app, prompt);
			app.Quit();
		}
	}
}
