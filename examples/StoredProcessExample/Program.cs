using System;
using System.IO;
using GARRETRA.EG.StoredProcesses.Model;
using GARRETRA.EG.StoredProcesses.Model.Utilities;
using GARRETRA.EG.Utilities;

namespace StoredProcessExample
{
	/// <summary>
	/// Plays the host of a remote (IntrNet) application: builds one with a text, a number range and
	/// a list parameter in two groups, writes its program and launch page to a folder (the first
	/// argument, or a new temporary folder), reloads its settings, reads its parameters back from
	/// the program written, and diffs two short texts.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			string strFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "StoredProcessExample");

			RemoteAppIntrNet app = new RemoteAppIntrNet(null);
			app.Notification.AppNotification_Changed += new AppNotification.SPNotificationEventHandler(OnNotification);
			app.Name = "Class listing";
			app.Description = "Students of one sex up to an age";
			app.OriginalSAScode = "title \"&title\";" + Environment.NewLine
				+ "proc print data=sample.students;" + Environment.NewLine
				+ "  where age <= &maxage and sex = \"&sex\";" + Environment.NewLine
				+ "run;";

			SPParameterGroup filters = new SPParameterGroup("Filters #" + AppModel.GetNextUniqueValue());
			filters.Name = "Filters";
			app.ParameterGroups.Add(filters, app.RootGroup.Id);

			SPParameter title = NewParameter(app, app.RootGroup, "Title", "title", "String", 12, "Class listing");
			title.ConstraintType = SPParameterType.EConstraintTypes.StringLength;
			title.StringLengthMinimum = 1;
			title.StringLengthMaximum = 40;
			title.IsRequired = true;

			SPParameter maxAge = NewParameter(app, filters, "Oldest age", "maxage", "Integer", 4, "14");
			maxAge.ConstraintType = SPParameterType.EConstraintTypes.IntegerRange;
			maxAge.IntegerRangeMinimum = 11;
			maxAge.IntegerRangeMaximum = 16;
			maxAge.IntegerRangeIncrement = 1;

			SPParameter sex = NewParameter(app, filters, "Sex", "sex", "String", 12, "F");
			sex.ConstraintType = SPParameterType.EConstraintTypes.EnumeratedList;
			sex.ListOptionType = SPParameterType.EListOptionTypes.SingleSelection;
			sex.ListOptionMinimum = int.MaxValue;
			sex.ListOptionMaximum = int.MinValue;
			sex.EnumeratedPairs = new string[,] { { "Female", "F" }, { "Male", "M" } };

			app.RAMSettings.GARRETRAOutputDirectory = strFolder;
			app.RAMSettings.GARRETRAOutputFilename = "classlist.code";
			app.RAMSettings.HTMLFilePath = strFolder;
			app.RAMSettings.HTMLFileName = "classlist.html";
			app.RAMSettings.WebURL = "http://localhost/cgi-bin/broker";
			app.RAMSettings.WebProgramLib = "sample";
			app.UpdateGeneratedGARRETRACode();
			Console.WriteLine("All required fields given: {0}", app.AppContainsAllRequiredFields());
			Console.WriteLine("Saved: {0}", (int)app.saveToDisk());
			string strProgram = Path.Combine(strFolder, app.RAMSettings.GARRETRAOutputFilename);
			Console.WriteLine("Wrote {0} and {1}", strProgram, Path.Combine(strFolder, app.RAMSettings.HTMLFileName));
			Console.WriteLine("--- The program without the generated code ---");
			Console.WriteLine(RemoteAppBase.StripEGGeneratedCode(File.ReadAllText(strProgram)).Trim());

			RemoteAppIntrNet reloaded = new RemoteAppIntrNet(app.RAMSettings.SerializeMe());
			Console.WriteLine("--- Reloaded from the settings: {0} ---", reloaded.Name);
			PrintGroup(reloaded, reloaded.RootGroup, string.Empty);

			RemoteAppIntrNet fromCode = new RemoteAppIntrNet(null);
			fromCode.ParameterGroups = new HierarchicalHashtable();
			fromCode.LoadParametersFromCode(File.ReadAllText(strProgram));
			Console.WriteLine("--- Read back from the program ---");
			PrintGroup(fromCode, fromCode.RootGroup, string.Empty);

			FilePartition a, b;
			Diff.DoDiff(string.Join(Environment.NewLine, new string[] { "data a;", "  x = 1;", "run;" }),
				string.Join(Environment.NewLine, new string[] { "data a;", "  x = 2;", "run;", "proc print; run;" }), out a, out b);
			Console.WriteLine("--- Diff ---");
			for (int i = 0; i < a.GetNonBlankLines(); i++)
			{
				Console.WriteLine("{0,-10}|{1,-10}| {2,-18}| {3}", a.GetStatusLine(i), b.GetStatusLine(i), a.GetLine(i), b.GetLine(i));
			}
		}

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
			if (e.NotificationType == EApplicationNotification.MessageBox)
			{
				Console.WriteLine("[{0}] {1} -> Yes", e.Caption, e.Message);
				e.Result = UtilErrorDialog.EDialogResult.Yes;
			}
		}
	}
}
