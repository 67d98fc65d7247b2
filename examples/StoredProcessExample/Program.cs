/*
 * Hosts the stored-process model in two stages. Main builds an IntrNet application in memory, with
 * parameters made by NewParameter in the root group and a Filters group, and writes its program
 * and page. It then rebuilds the application from its serialized settings and again by parsing the
 * written program, printing both with PrintGroup, and shows a line diff. EditStoredProcess copies
 * a metadata repository into the folder and connects to it, answering login prompts itself. It
 * then loads, edits, saves and reloads a stored process. OnNotification answers message boxes for
 * the built application and the edited stored process.
 */
using System;
using System.Collections;
using System.IO;
using GARRETRA.EG.DataAccess.Credentials;
using GARRETRA.EG.StoredProcesses.Model;
using GARRETRA.EG.StoredProcesses.Model.Utilities;
using GARRETRA.EG.Utilities;

namespace StoredProcessExample
{
	/// <summary>
	/// Plays the host of a remote (IntrNet) application: builds one with a text, a number range and
	/// a list parameter in two groups, writes its program and launch page to a folder (the first
	/// argument, or a new temporary folder), reloads its settings, reads its parameters back from
	/// the program written, and diffs two short texts. Then it plays the host of the stored-process
	/// editor on a copy of the stand-in metadata server's repository in the folder: connects, lists
	/// the stored processes of a folder, loads one, changes a parameter, saves it and reads its code
	/// back from the execution server.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			// The default folder has a fixed name, so repeated runs share it.
			string strFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "StoredProcessExample");

			// A null argument starts an empty application, while the reload below passes
			// serialized settings to the same constructor.
			RemoteAppIntrNet app = new RemoteAppIntrNet(null);
			// The handler is attached before any property is set, so message boxes raised during
			// the edits below are answered.
			app.Notification.AppNotification_Changed += new AppNotification.SPNotificationEventHandler(OnNotification);
			app.Name = "Class listing";
			app.Description = "Students of one sex up to an age";
			app.OriginalSAScode = "title \"&title\";" + Environment.NewLine
				+ "proc print data=sample.students;" + Environment.NewLine
				+ "  where age <= &maxage and sex = \"&sex\";" + Environment.NewLine
				+ "run;";

			// Group and parameter ids draw numbers from AppModel.GetNextUniqueValue, and their
			// prefixes "Filters #" and "Param #" keep the two kinds apart.
			SPParameterGroup filters = new SPParameterGroup("Filters #" + AppModel.GetNextUniqueValue());
			filters.Name = "Filters";
			// Filters becomes a child of the root group, so PrintGroup prints it nested one level
			// under the root.
			app.ParameterGroups.Add(filters, app.RootGroup.Id);

			// The title stays in the root group. The numbers 12 and 4 are only the second key of
			// the ParameterDataTypes lookup in NewParameter.
			SPParameter title = NewParameter(app, app.RootGroup, "Title", "title", "String", 12, "Class listing");
			title.ConstraintType = SPParameterType.EConstraintTypes.StringLength;
			title.StringLengthMinimum = 1;
			title.StringLengthMaximum = 40;
			title.IsRequired = true;

			SPParameter maxAge = NewParameter(app, filters, "Oldest age", "maxage", "Integer", 4, "14");
			maxAge.ConstraintType = SPParameterType.EConstraintTypes.IntegerRange;
			maxAge.IntegerRangeMinimum = 11;
			maxAge.IntegerRangeMaximum = 16;
			// The range runs from 11 to 16 in steps of 1, and the default 14 lies inside it.
			maxAge.IntegerRangeIncrement = 1;

			SPParameter sex = NewParameter(app, filters, "Sex", "sex", "String", 12, "F");
			sex.ConstraintType = SPParameterType.EConstraintTypes.EnumeratedList;
			sex.ListOptionType = SPParameterType.EListOptionTypes.SingleSelection;
			sex.ListOptionMinimum = int.MaxValue;
			sex.ListOptionMaximum = int.MinValue;
			// Each row pairs a shown label with its value, and the default F matches the Female
			// row.
			sex.EnumeratedPairs = new string[,] { { "Female", "F" }, { "Male", "M" } };

			// The program is written as classlist.code and the page as classlist.html, both in the
			// folder. The program's path is rebuilt further down to read it back.
			app.RAMSettings.GARRETRAOutputDirectory = strFolder;
			app.RAMSettings.GARRETRAOutputFilename = "classlist.code";
			app.RAMSettings.HTMLFilePath = strFolder;
			app.RAMSettings.HTMLFileName = "classlist.html";
			app.RAMSettings.WebURL = "http://localhost/cgi-bin/broker";
			app.RAMSettings.WebProgramLib = "sample";
			// The generated code is refreshed only after all parameters and settings are in place,
			// and before validation and saveToDisk.
			app.UpdateGeneratedGARRETRACode();
			Console.WriteLine("All required fields given: {0}", app.AppContainsAllRequiredFields());
			Console.WriteLine("Saved: {0}", (int)app.saveToDisk());
			string strProgram = Path.Combine(strFolder, app.RAMSettings.GARRETRAOutputFilename);
			Console.WriteLine("Wrote {0} and {1}", strProgram, Path.Combine(strFolder, app.RAMSettings.HTMLFileName));
			Console.WriteLine("--- The program without the generated code ---");
			// The generated part is stripped and the rest trimmed, so only the hand-written
			// program is shown.
			Console.WriteLine(RemoteAppBase.StripEGGeneratedCode(File.ReadAllText(strProgram)).Trim());

			// SerializeMe round-trips the settings into a second application, which PrintGroup
			// then shows.
			RemoteAppIntrNet reloaded = new RemoteAppIntrNet(app.RAMSettings.SerializeMe());
			Console.WriteLine("--- Reloaded from the settings: {0} ---", reloaded.Name);
			PrintGroup(reloaded, reloaded.RootGroup, string.Empty);

			RemoteAppIntrNet fromCode = new RemoteAppIntrNet(null);
			// An empty HierarchicalHashtable is set first, so the groups come only from what
			// LoadParametersFromCode parses.
			fromCode.ParameterGroups = new HierarchicalHashtable();
			fromCode.LoadParametersFromCode(File.ReadAllText(strProgram));
			Console.WriteLine("--- Read back from the program ---");
			PrintGroup(fromCode, fromCode.RootGroup, string.Empty);

			FilePartition a, b;
			// The texts differ in their second line, and b has one extra line. DoDiff returns one
			// partition per side, and the loop prints each line's status and text side by side,
			// bounded by a's count of non-blank lines.
			Diff.DoDiff(string.Join(Environment.NewLine, new string[] { "data a;", "  x = 1;", "run;" }),
				string.Join(Environment.NewLine, new string[] { "data a;", "  x = 2;", "run;", "proc print; run;" }), out a, out b);
			Console.WriteLine("--- Diff ---");
			for (int i = 0; i < a.GetNonBlankLines(); i++)
			{
				Console.WriteLine("{0,-10}|{1,-10}| {2,-18}| {3}", a.GetStatusLine(i), b.GetStatusLine(i), a.GetLine(i), b.GetLine(i));
			}

			EditStoredProcess(strFolder);
		}

		/// <summary>
		/// Edits the seed repository's stored process in a copy of the repository and of its
		/// server's files in the folder; the execution server's login is given as a user would type
		/// it.
		/// </summary>
		private static void EditStoredProcess(string strFolder)
		{
			string strMetadata = Path.Combine(strFolder, "metadata");
			// The repository is copied recursively, so the save below changes only the copy in the
			// folder.
			CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine("data", "metadata")), strMetadata);
			// The variable points at the copied repository.xml and is set before connectToOMS.
			Environment.SetEnvironmentVariable("GARRETRAEG_METADATA", Path.Combine(strMetadata, "repository.xml"));
			// Any login prompt is answered with the fixed spuser login, and the printed line shows
			// it as if typed.
			CredentialManager.Prompt += delegate(object reserved, PromptEventArgs e)
			{
				Console.WriteLine("[Login to {0}] spuser", e.Resource.Label);
				e.Credentials = new UserPassCredentials("spuser", "spuser");
			};

			Console.WriteLine("--- Stored processes on the metadata server ---");
			// AppModel.Repository is static, shared state that the stored-process models below are
			// given and use.
			AppModel.Repository = new Repository();
			AppModel.Repository.connectToOMS();
			Console.WriteLine("Connected to repository {0} ({1})", AppModel.Repository.RepositoryMetadataObject.Name, AppModel.Repository.RepositoryMetadataObject.Id);
			foreach (ServerWrapper server in AppModel.Repository.ExecutionServerLookupTable.Values)
			{
				Console.WriteLine("Execution server: {0}", server.Name);
			}
			// The folder is looked up in the tree table by its full path.
			NodeWrapper folder = (NodeWrapper)AppModel.Repository.TreeNodesLookupTable["//Foundation/Samples/Reports"];
			Hashtable storedProcesses = AppModel.Repository.GetStoredProcesses(folder, false, true);
			foreach (string strName in storedProcesses.Keys)
			{
				Console.WriteLine("In {0}: {1}", folder.FullPath, strName);
			}

			RemoteAppStoredProcess sp = new RemoteAppStoredProcess(AppModel.Repository, null);
			// AppModel.Application is set to the model being worked on before it loads, and it is
			// switched again for the reload.
			AppModel.Application = sp;
			sp.Notification.AppNotification_Changed += new AppNotification.SPNotificationEventHandler(OnNotification);
			// The stored process is named by its open name, which is turned into a metadata id for
			// loadFromOMS.
			sp.loadFromOMS(AppModel.Repository.GetIDFromOpenName(@"GARRETRA:\StoredProcess\Stored Processes\Samples\Reports\Monthly report"));
			Console.WriteLine("Loaded {0}: {1}, runs on {2}, code {3}", sp.Name, sp.Description, sp.SPExecutionLogicalServer.Name, sp.SPSourceCodeFileName);
			PrintGroup(sp, sp.RootGroup, string.Empty);

			sp.ReadCodeFromStoredProcessServer();
			// The code read from the execution server, with its generated part stripped, becomes
			// the program that saveToOMS writes.
			sp.OriginalSAScode = RemoteAppBase.StripEGGeneratedCode(sp.ServerSideGARRETRACode).Trim();
			// The parameter is found by its variable name, not by id, and every parameter named
			// maxage gets the new default.
			foreach (SPParameter p in sp.Parameters.Values)
			{
				if (p.GARRETRAVariableName == "maxage")
				{
					p.DefaultValue = "15";
				}
			}
			Console.WriteLine("Saved with the oldest age 15: {0} (7: metadata, code and page)", (int)sp.saveToOMS());

			// Reloading by sp.Id reads the saved state back from the repository into a fresh
			// model.
			RemoteAppStoredProcess reloaded = new RemoteAppStoredProcess(AppModel.Repository, null);
			AppModel.Application = reloaded;
			reloaded.loadFromOMS(sp.Id);
			PrintGroup(reloaded, reloaded.RootGroup, string.Empty);
			reloaded.ReadCodeFromStoredProcessServer();
			Console.WriteLine("--- Its code on the execution server, {0} ---", reloaded.OriginalFilePath);
			Console.WriteLine(RemoteAppBase.StripEGGeneratedCode(reloaded.ServerSideGARRETRACode).Trim());
		}

		/// <summary>
		/// Copies a folder tree recursively with overwrite on, so data/metadata/a/b.xml ends up as
		/// strTo/a/b.xml.
		/// </summary>
		private static void CopyFolder(string strFrom, string strTo)
		{
			Directory.CreateDirectory(strTo);
			foreach (string strFile in Directory.GetFiles(strFrom))
			{
				File.Copy(strFile, Path.Combine(strTo, Path.GetFileName(strFile)), true);
			}
			foreach (string strSub in Directory.GetDirectories(strFrom))
			{
				CopyFolder(strSub, Path.Combine(strTo, Path.GetFileName(strSub)));
			}
		}

		/// <summary>
		/// Creates a visible, modifiable parameter with the next "Param #" id and a type looked up
		/// by name and number. It is added to app.Parameters before SetGroupID links it into the
		/// group, and PrintGroup later finds it in that table by id.
		/// </summary>
		private static SPParameter NewParameter(RemoteAppIntrNet app, SPParameterGroup group, string strName,
			string strVariable, string strType, int nSqlType, string strDefault)
		{
			SPParameter p = new SPParameter();
			p.Id = "Param #" + AppModel.GetNextUniqueValue();
			p.Name = strName;
			p.GARRETRAVariableName = strVariable;
			p.Description = strName;
			p.DefaultValue = strDefault;
			p.ParameterType = app.ParameterDataTypes[strType, nSqlType];
			p.IsVisible = true;
			p.IsModifiable = true;
			app.Parameters.Add(p.Id, p);
			p.SetGroupID(group.Id, app);
			return p;
		}

		/// <summary>
		/// Walks the group's parameter chain from FirstParameterID through NextParameterId until it
		/// reaches null. It then recurses into each child through FirstChild and NextSibling,
		/// adding two spaces of indent per level, so the root prints at "", Filters at "  " and
		/// Filters' parameters at "    ".
		/// </summary>
		private static void PrintGroup(RemoteAppBase app, SPParameterGroup group, string strIndent)
		{
			Console.WriteLine("{0}{1}", strIndent, group.Name);
			for (string strId = group.FirstParameterID; null != strId; strId = ((SPParameter)app.Parameters[strId]).NextParameterId)
			{
				SPParameter p = (SPParameter)app.Parameters[strId];
				Console.WriteLine("{0}  {1} (&{2}, {3}, {4}) = {5}", strIndent, p.Name, p.GARRETRAVariableName, p.TypeName, p.ConstraintType, p.DefaultValue);
			}
			for (HierarchicalHashtableElement child = group.FirstChild; null != child; child = child.NextSibling)
			{
				PrintGroup(app, (SPParameterGroup)child, strIndent + "  ");
			}
		}

		/// <summary>
		/// Shows what the model reports and answers its questions with Yes.
		/// </summary>
		private static void OnNotification(object sender, SPNotificationEventArgs e)
		{
			// Only message boxes are answered, and every other notification type is ignored.
			if (e.NotificationType == EApplicationNotification.MessageBox)
			{
				Console.WriteLine("[{0}] {1} -> Yes", e.Caption, e.Message);
				e.Result = UtilErrorDialog.EDialogResult.Yes;
			}
		}
	}
}
