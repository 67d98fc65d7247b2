/*
 * Runs one automation session from the console. Main builds a project with one code node, saves
 * it, reopens it and prints it through List, then renames the node and saves again. It then opens
 * a copy of the sample project kept beside the executable and passes it to SaveAndMail.
 * SaveAndMail writes out that project's data, document builder and first cube slice, reopening
 * each data copy through PrintData. It also mails the code log and prints what reaches the pickup
 * folder. Names turns any collection into a comma list, and Main quits the application last.
 */
using System;
using System.IO;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.Scripting;

namespace ScriptingExample
{
	/// <summary>
	/// A script's part: makes a project with a code node through the automation object model,
	/// saves it, opens it again, lists what it holds, renames its code node and saves it; then
	/// opens a copy of the sample project, lists what that holds, saves its data, document builder
	/// and a cube slice and mails its code node's log. The projects and copies are written into
	/// the folder named on the command line, or a new folder in the temporary folder.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			// Without an argument, the folder name gets a 32-digit GUID in the "N" form, so
			// repeated runs each get their own folder. CreateDirectory does nothing if the folder
			// already exists.
			string strFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "ScriptingExample" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strFolder);
			ISASEGApplication app = new Application();
			Console.WriteLine("{0} {1}", app.Name, app.Version);

			// The code node added to the new, empty project is its only code item, so after
			// reopening it is found at index 0.
			ISASEGProject prj = app.New();
			ISASEGCode code = prj.CodeCollection.Add();
			code.Text = "proc means data=sample.students;\n\tvar age;\nrun;";
			code.Server = "localhost";
			code.GenRTF = true;
			code.HTMLODSStyle = "Plain";
			// The graph format is set on the application, not on the code node, and List later
			// prints the node's own GraphImageFormat.
			app.GraphImageFormat = "gif";
			string strFile = Path.Combine(strFolder, "script.egp");
			prj.SaveAs(strFile);
			Console.WriteLine("Saved {0} (modified: {1})", prj.Path, prj.Modified);

			// prj is replaced here, so from now on every call works on the project read back from
			// disk, not the one built in memory.
			prj = app.Open(strFile);
			List(prj);
			code = (ISASEGCode)prj.CodeCollection[0];
			code.Name = "Age summary";
			// The node is read back through the collection's string indexer under its new name, so
			// the printed name comes from the collection rather than from the local reference.
			Console.WriteLine("Renamed the code node to \"{0}\" (modified: {1})", ((ISASEGCode)prj.CodeCollection["Age summary"]).Name, prj.Modified);
			prj.Save();
			Console.WriteLine("Saved (modified: {0})", prj.Modified);

			string strSample = Path.Combine(strFolder, "sample.egp");
			// The sample is copied with overwrite on, so the saves and the mail below touch only
			// the copy, and a rerun into the same folder does not fail.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.egp"), strSample, true);
			prj = app.Open(strSample);
			List(prj);
			SaveAndMail(prj, strFolder);
			app.Quit();
		}

		/// <summary>
		/// Saves the sample's data to a file and as a dataset of the Work library and opens both
		/// copies, saves the document builder and a cube slice, and mails the code node's log into
		/// a pickup folder in the folder.
		/// </summary>
		private static void SaveAndMail(ISASEGProject prj, string strFolder)
		{
			Console.WriteLine();
			// SaveAndMail expects these items in the sample project: a data item STUDENTS, at
			// least one document builder, a cube with at least one slice, and a code node named
			// Summary program.
			ISASEGData data = (ISASEGData)prj.DataCollection["STUDENTS"];
			string strFile = Path.Combine(strFolder, "students.csv");
			data.SaveAs(strFile);
			PrintData("Data saved to " + strFile, strFile);
			data.SaveAsDataset("localhost", "Work", "STUDENTS_COPY");
			// GetOpenName builds the open name of the dataset just saved, so PrintData can open it
			// the same way it opens the CSV path.
			PrintData("Data saved as dataset", GARRETRA.EG.ProjectElements.Data.GetOpenName("localhost", "Work", "STUDENTS_COPY"));

			strFile = Path.Combine(strFolder, "report.html");
			((ISASEGDocumentBuilder)prj.DocumentBuilderCollection[0]).SaveAs(strFile);
			Console.WriteLine("Document builder saved to {0}:", strFile);
			Console.WriteLine(File.ReadAllText(strFile));
			strFile = Path.Combine(strFolder, "slice.csv");
			ISASEGCube cube = (ISASEGCube)prj.CubeCollection[0];
			ISASEGCubeSlice slice = (ISASEGCubeSlice)cube.CubeSliceCollection[0];
			slice.SaveAs(strFile);
			Console.WriteLine("Cube slice ({0}) saved to {1}:", slice.MDX, strFile);
			Console.WriteLine(File.ReadAllText(strFile));

			string strPickup = Path.Combine(strFolder, "mail");
			// The pickup variable is set before SendMail, and the loop below reads that same
			// folder.
			Environment.SetEnvironmentVariable("GARRETRAEG_MAIL_PICKUP", strPickup);
			ISASEGCode code = (ISASEGCode)prj.CodeCollection["Summary program"];
			code.Log.SendMail(string.Empty, string.Empty, new object[] { "analyst@example.com" }, new object[0],
				"Log of the summary program", "The log of the last run is attached.");
			foreach (string strMail in Directory.GetFiles(strPickup))
			{
				Console.WriteLine("Mail in the pickup folder ({0}):", strMail);
				Console.WriteLine(File.ReadAllText(strMail));
			}
		}

		/// <summary>
		/// Opens a saved copy, given as a file path or a dataset open name, as a new data element
		/// with a read accessor. It prints the row count and column names, then closes the
		/// accessor. Columns are numbered 1 to NumCols, and only later names get a leading comma,
		/// so three columns A, B and C print as "A, B, C".
		/// </summary>
		private static void PrintData(string strTitle, string strOpenName)
		{
			GARRETRA.EG.ProjectElements.Data copy = new GARRETRA.EG.ProjectElements.Data("Copy", new GARRETRA.EG.SDS.Model.OpenName(strOpenName));
			ISASDataAccessor acc = (ISASDataAccessor)copy.GetOpenDataAccessor((int)OPEN_MODE.READ);
			ISASColumns cols = acc.GetColumns();
			string strLine = string.Empty;
			for (int c = 1; c <= acc.NumCols; c++)
			{
				strLine += (c > 1 ? ", " : string.Empty) + cols[c].Name;
			}
			Console.WriteLine("{0}, opened again ({1}): {2} rows of {3}", strTitle, strOpenName, acc.NumRows, strLine);
			copy.CloseAccessor();
		}

		/// <summary>
		/// Prints each kind of item the project holds, one collection after another, indented under
		/// the project's name and path. Query and stored-process parameters get a deeper indent.
		/// </summary>
		private static void List(ISASEGProject prj)
		{
			Console.WriteLine();
			Console.WriteLine("Project \"{0}\" ({1})", prj.Name, prj.Path);
			foreach (ISASEGNote note in prj.Notes)
			{
				Console.WriteLine("  Note: {0}", note.Text);
			}
			foreach (ISASEGTask task in prj.Tasks)
			{
				Console.WriteLine("  Task: {0}", task.Name);
			}
			foreach (ISASEGData data in prj.DataCollection)
			{
				Console.WriteLine("  Data: {0} ({1}), read by {2}", data.Name, data.FileName, Names(data.Tasks));
			}
			foreach (ISASEGCube cube in prj.CubeCollection)
			{
				Console.WriteLine("  Cube: {0} on {1}, details: {2}, slices: {3}", cube.Name, cube.Server, Names(cube.CubeDetailCollection), Names(cube.CubeSliceCollection));
			}
			foreach (ISASEGQuery query in prj.QueryCollection)
			{
				Console.WriteLine("  Query: {0}, output {1} ({2}), read by {3}", query.Name, query.QueryOutputTableName, query.QueryOutputTableType, Names(query.Tasks));
				foreach (ISASEGQueryParameter param in query.Parameters)
				{
					Console.WriteLine("    Parameter: {0} ({1}) \"{2}\" = {3}", param.Name, param.Type, param.Prompt, param.Value);
				}
			}
			foreach (ISASEGCode code in prj.CodeCollection)
			{
				Console.WriteLine("  Code: {0} on {1}, HTML {2} in style {3}, RTF {4}, graphs {5}, notes: {6}",
					code.Name, code.Server, code.GenHTML, code.HTMLODSStyle, code.GenRTF, code.GraphImageFormat, Names(code.Notes));
				Console.WriteLine("    Program: {0}", code.Text.Replace("\n", " "));
				// The log is printed only when the node has one, with its newlines turned into " |
				// " so it stays on one line.
				if (null != code.Log)
				{
					Console.WriteLine("    Log: {0}", code.Log.Text.Replace("\n", " | "));
				}
			}
			foreach (ISASEGProcessFlow flow in prj.ProcessFlowCollection)
			{
				Console.WriteLine("  Process flow: {0}", flow.Name);
			}
			foreach (ISASEGStoredProcess sp in prj.StoredProcessCollection)
			{
				Console.WriteLine("  Stored process: {0}", sp.Name);
				foreach (ISASEGStoredProcessParameter param in sp.Parameters)
				{
					Console.WriteLine("    Parameter: {0} ({1}) \"{2}\" = {3}", param.GARRETRAVariableName, param.Type, param.UserPrompt, param.Value);
				}
			}
			foreach (ISASEGDocumentBuilder doc in prj.DocumentBuilderCollection)
			{
				Console.WriteLine("  Document builder: {0}, style {1}", doc.Name, doc.Style);
			}
			Console.WriteLine("  Project items: {0}", Names(prj.ProjectItems));
		}

		/// <summary>
		/// Reads each item's Name by reflection, so any collection of model objects can be listed
		/// without a shared interface. Two items A and B give "A, B", and an empty collection gives
		/// "-".
		/// </summary>
		private static string Names(System.Collections.IEnumerable items)
		{
			string strNames = string.Empty;
			foreach (object item in items)
			{
				strNames += (strNames.Length > 0 ? ", " : string.Empty) + item.GetType().GetProperty("Name").GetValue(item, null);
			}
			return strNames.Length > 0 ? strNames : "-";
		}
	}
}
