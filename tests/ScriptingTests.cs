/*
 * Drives the scripting object model end to end, as a script would. Each test builds an Application
 * through NewApp, then creates a project or opens a fresh copy of the sample made by CopySample.
 * It works through the ISASEG interfaces and checks what is saved, reloaded or refused. Every
 * Application is kept in m_lstApps so Dispose can quit each one before the base class cleans up.
 * Fails pins a scripting error down by its HRESULT, and Names turns any collection into one
 * pipe-joined string of item names, so both content and order can be compared at once.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.JobManagement;
using GARRETRA.EG.Scripting;
using Xunit;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// The automation object model's jobs, run through Application as a script would, on new
	/// projects and copies of examples/Projects/sample.egp. The user's options are read from a
	/// temporary folder.
	/// </summary>
	public class ScriptingTests : TemporaryFolderTests
	{
		/// <summary>
		/// Every Application made by NewApp, in creation order, so that Dispose can quit each of
		/// them.
		/// </summary>
		private ArrayList m_lstApps = new ArrayList();

		/// <summary>
		/// Quits every application first, then hands over to the base class. This order means no
		/// application is still running when the shared test state is torn down.
		/// </summary>
		public override void Dispose()
		{
			foreach (Application app in m_lstApps)
			{
				TaskHost.Quit(app);
			}
			base.Dispose();
		}

		/// <summary>
		/// Prompting is turned off so a test that needs a login fails at once instead of waiting
		/// for input. The last Open test relies on this when it expects the "No credentials"
		/// message.
		/// </summary>
		private ISASEGApplication NewApp()
		{
			Application app = new Application();
			app.PromptForCredentials = false;
			m_lstApps.Add(app);
			return app;
		}

		/// <summary>
		/// Overwrites any earlier copy, because the third argument is true. Each test therefore
		/// edits its own file, and Save or SaveAs never change the sample shipped next to the test
		/// binaries.
		/// </summary>
		private string CopySample()
		{
			string strFile = Path.Combine(m_strFolder, "sample.egp");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.egp"), strFile, true);
			return strFile;
		}

		/// <summary>
		/// Expects the action to throw a ScriptingException whose HResult is the return code ORed
		/// into 0x80040000, the COM error-severity bit with the interface facility. For example, a
		/// code of 5 must arrive as 0x80040005. The literal needs unchecked because it exceeds
		/// int.MaxValue. The exception is returned so callers can also check its Message.
		/// </summary>
		private static ScriptingException Fails(SASEGReturnCodes code, Action action)
		{
			ScriptingException e = Assert.Throws<ScriptingException>(delegate { action(); });
			Assert.Equal(unchecked((int)0x80040000) | (int)code, e.HResult);
			return e;
		}

		/// <summary>
		/// Reads Name by reflection so one helper serves every collection type. The separator goes
		/// only between items, so two items give "Code|Code (2)" and an empty collection gives an
		/// empty string. An item without a public Name property makes GetProperty return null, and
		/// the call then throws.
		/// </summary>
		private static string Names(IEnumerable items)
		{
			StringBuilder sb = new StringBuilder();
			foreach (object item in items)
			{
				sb.Append(sb.Length > 0 ? "|" : string.Empty).Append(item.GetType().GetProperty("Name").GetValue(item, null));
			}
			return sb.ToString();
		}

		[Fact]
		public void StartReadsTheUsersOptionsAndNewProjectsTakeItsDefaultServer()
		{
			// The options file must exist before NewApp, because the test expects the Application
			// to read it at start. The asserts below show "Gif" coming back upper-cased as "GIF"
			// and HtmlGenerate False turning off GenHTML.
			File.WriteAllText(Path.Combine(m_strFolder, "EGOptions.xml"),
				"<Options><DefaultServer>Analytics</DefaultServer><HtmlGenerate>False</HtmlGenerate><GraphDevice>Gif</GraphDevice></Options>");
			ISASEGApplication app = NewApp();

			Assert.Equal("GARRETRA EG", app.Name);
			Assert.False(app.GenHTML);
			Assert.Equal("GIF", app.GraphImageFormat);
			ISASEGProject prj = app.New();
			// The default server is read from the static current project, not from prj, because
			// New makes the new project that current one.
			Assert.Equal("Analytics", GARRETRA.EG.ProjectElements.Project.EGProject.DefaultServer);
			Assert.False(prj.Modified);
			Assert.Equal(0, prj.ProjectItems.Count);
		}

		[Fact]
		public void OpenedProjectWithoutDefaultServerTakesTheOptionsOne()
		{
			// The project file has no default server of its own, so after Open the options value
			// must fill the static project's one.
			File.WriteAllText(Path.Combine(m_strFolder, "EGOptions.xml"), "<Options><DefaultServer>Analytics</DefaultServer></Options>");
			string strFile = Path.Combine(m_strFolder, "plain.egp");
			File.WriteAllText(strFile, "<Project Label=\"Plain\" />");

			NewApp().Open(strFile);

			Assert.Equal("Analytics", GARRETRA.EG.ProjectElements.Project.EGProject.DefaultServer);
		}

		[Fact]
		public void AddedCodeNodeKeepsItsProgramServerAndOptionsThroughSaveAsAndOpen()
		{
			ISASEGApplication app = NewApp();
			ISASEGProject prj = app.New();
			ISASEGCode code = prj.CodeCollection.Add();
			code.Text = "proc print data=sample.students; run;";
			code.Server = "localhost";
			// A new code node starts out following the application's options, so the GenRTF change
			// on the application shows through on the node.
			Assert.True(code.UseApplicationOptions);
			app.GenRTF = true;
			Assert.True(code.GenRTF);
			// Setting a style of its own detaches the node from the application's options. After
			// the application turns RTF off, the node still keeps its own GenRTF true.
			code.HTMLODSStyle = "Plain";
			app.GenRTF = false;
			Assert.False(code.UseApplicationOptions);
			Assert.True(code.GenRTF);
			// A second Add gets the base name with a running number, because "Code" is already
			// taken.
			Assert.Equal("Code (2)", prj.CodeCollection.Add().Name);
			Assert.True(prj.Modified);
			string strFile = Path.Combine(m_strFolder, "new.egp");
			prj.SaveAs(strFile);
			Assert.False(prj.Modified);
			Assert.Equal(strFile, prj.Path);

			prj = app.Open(strFile);

			Assert.Equal("Code|Code (2)", Names(prj.CodeCollection));
			code = (ISASEGCode)prj.CodeCollection["Code"];
			Assert.Equal("proc print data=sample.students; run;", code.Text);
			Assert.Equal("localhost", code.Server);
			Assert.False(code.UseApplicationOptions);
			Assert.Equal("Plain", code.HTMLODSStyle);
			Assert.True(code.GenRTF);
			// The second node was never changed, so it still follows the application's options
			// after the save and reopen.
			Assert.True(((ISASEGCode)prj.CodeCollection[1]).UseApplicationOptions);
			Fails(SASEGReturnCodes.EG_E_INVALID_GRAPH_IMAGE_FORMAT, delegate { code.GraphImageFormat = "BMP"; });
		}

		[Fact]
		public void OpenedSampleShowsEveryCollectionByIndexAndByName()
		{
			ISASEGApplication app = NewApp();
			ISASEGProject prj = app.Open(CopySample());
			// Opening the saved path a second time reads the project back from disk, so the
			// asserts see what the file holds.
			prj = app.Open(prj.Path);

			Assert.Equal("Sample project", prj.Name);
			Assert.Equal("A sample project with one of each kind of element.", ((ISASEGNote)prj.Notes[0]).Text);
			// The one task of an add-in reads FITNESS, so it is reached through that data.
			Assert.Equal("", Names(prj.Tasks));
			Assert.Equal("Linear Regression", Names(((ISASEGData)prj.DataCollection["FITNESS"]).Tasks));
			ISASEGData data = (ISASEGData)prj.DataCollection["STUDENTS"];
			Assert.Equal(@"GARRETRA:\Dataset\localhost\Sample\STUDENTS", data.FileName);
			Assert.Equal("Query for STUDENTS|Summary Statistics", Names(data.Tasks));
			Assert.Equal("Sales cube", Names(prj.CubeCollection));
			ISASEGCube cube = (ISASEGCube)prj.CubeCollection[0];
			Assert.Equal("localhost", cube.Server);
			Assert.Equal("Sales details", Names(cube.CubeDetailCollection));
			ISASEGCubeSlice slice = (ISASEGCubeSlice)cube.CubeSliceCollection["Sales by region"];
			Assert.StartsWith("SELECT [Region].MEMBERS", slice.MDX);
			ISASEGCode code = (ISASEGCode)prj.CodeCollection["Summary program"];
			Assert.Equal("About the program", Names(code.Notes));
			// Index 1 is the second line of the log text once it is split on newlines.
			Assert.Equal("NOTE: The code was read.", code.Log.Text.Split('\n')[1]);
			ISASEGPublishAction action = (ISASEGPublishAction)((Code)code).PublishActions[0];
			Assert.Equal("Reports", action.Channel);
			Assert.Equal(new DateTime(2030, 12, 31), action.ExpirationDate);
			Assert.Equal("Process Flow", Names(prj.ProcessFlowCollection));
			Assert.Equal("Monthly report", Names(prj.StoredProcessCollection));
			Assert.Equal("Default", ((ISASEGDocumentBuilder)prj.DocumentBuilderCollection[0]).Style);
			Assert.Equal("STUDENTS|FITNESS|Sales cube|Query for STUDENTS|Summary program|Process Flow|Monthly report|Report document", Names(prj.ProjectItems));
			// The sample has exactly one code node, so index 1 is out of range.
			Fails(SASEGReturnCodes.EG_E_INVALIDINDEX, delegate { object o = prj.CodeCollection[1]; });
			// Lookup by name is case-sensitive: "students" does not find "STUDENTS".
			Fails(SASEGReturnCodes.EG_E_INVALIDINDEX, delegate { object o = prj.DataCollection["students"]; });
		}

		[Fact]
		public void StoredProcessParametersComeFromItsMetadataWithTheirValues()
		{
			ISASEGStoredProcess sp = (ISASEGStoredProcess)NewApp().Open(CopySample()).StoredProcessCollection[0];

			Assert.Equal("title|maxage|sex", Names(sp.Parameters));
			ISASEGStoredProcessParameter maxAge = (ISASEGStoredProcessParameter)sp.Parameters["maxage"];
			Assert.Equal("Oldest age", maxAge.UserPrompt);
			Assert.Equal("Integer", maxAge.Type);
			Assert.Equal("14", maxAge.Value);
			// The value set through one wrapper is seen by a fresh lookup of the same parameter,
			// while DefaultValue keeps the metadata's value.
			maxAge.Value = "12";
			Assert.Equal("12", ((ISASEGStoredProcessParameter)sp.Parameters["maxage"]).Value);
			Assert.Equal("14", maxAge.DefaultValue);
			Assert.True(((ISASEGStoredProcessParameter)sp.Parameters["sex"]).Expert);
		}

		[Fact]
		public void QueryParametersAndOutputSettingsReachTheQuery()
		{
			ISASEGProject prj = NewApp().Open(CopySample());
			ISASEGQuery query = (ISASEGQuery)prj.QueryCollection[0];

			ISASEGQueryParameter param = (ISASEGQueryParameter)query.Parameters["MinAge"];
			Assert.Equal(QueryParameterType.QueryParmTypeNumber, param.Type);
			Assert.True(param.Required);
			Assert.Equal("12", param.Value);
			param.Value = "14";
			// ResetParameters puts the value back to its default, and the param object fetched
			// earlier reflects it.
			query.ResetParameters();
			Assert.Equal("12", param.Value);
			Assert.Equal("USEAPPOPTION", query.QueryOutputTableType);
			// The output table type is stored upper-cased, so "view" reads back as "VIEW".
			query.QueryOutputTableType = "view";
			Assert.Equal("VIEW", query.QueryOutputTableType);
			query.QueryOutputTableName = "WORK.YOUNG";
			Assert.Equal("WORK.YOUNG", query.QueryOutputTableName);
			query.QueryOutObsEnabled = true;
			query.QueryOutObs = 10;
			prj.Save();

			query = (ISASEGQuery)prj.QueryCollection[0];
			// A second Application opens the saved file, which proves the enabled flag was written
			// and not just held in memory.
			Assert.True(((ISASEGQuery)NewApp().Open(prj.Path).QueryCollection[0]).QueryOutObsEnabled);
			Fails(SASEGReturnCodes.EG_E_INVALID_OUTPUT_TABLE_TYPE, delegate { query.QueryOutputTableType = "FILE"; });
			// Each bad name fails with its own code, and each message quotes the rejected text:
			// one with no library part, one with a library name too long, and one whose member
			// starts with a digit.
			Assert.Contains("NOLIB", Fails(SASEGReturnCodes.EG_E_INVALIDLIBREFFORMAT, delegate { query.QueryOutputTableName = "NOLIB"; }).Message);
			Assert.Contains("LONGLIBRARY.OUT", Fails(SASEGReturnCodes.EG_E_INVALIDLIBRARYNAME, delegate { query.QueryOutputTableName = "LONGLIBRARY.OUT"; }).Message);
			Assert.Contains("WORK.1OUT", Fails(SASEGReturnCodes.EG_E_INVALIDDATASETNAME, delegate { query.QueryOutputTableName = "WORK.1OUT"; }).Message);
		}

		[Fact]
		public void RenamedItemsAndChangedNotesAndStylesAreSaved()
		{
			ISASEGApplication app = NewApp();
			ISASEGProject prj = app.Open(CopySample());
			((ISASEGData)prj.DataCollection[0]).Name = "Students";
			((ISASEGNote)prj.Notes[0]).Text = "Changed";
			ISASEGDocumentBuilder doc = (ISASEGDocumentBuilder)prj.DocumentBuilderCollection[0];
			// A known style given in lower case is stored under its proper casing, "Plain". The
			// unknown style is rejected and leaves the stored value as it was.
			doc.Style = "plain";
			Fails(SASEGReturnCodes.EG_E_INVALID_STYLE, delegate { doc.Style = "Fancy"; });
			Assert.True(prj.Modified);
			prj.Save();

			prj = app.Open(prj.Path);

			Assert.Equal("Students", ((ISASEGData)prj.DataCollection[0]).Name);
			Assert.Equal("Changed", ((ISASEGNote)prj.Notes[0]).Text);
			Assert.Equal("Plain", ((ISASEGDocumentBuilder)prj.DocumentBuilderCollection[0]).Style);
		}

		[Fact]
		public void CloseEmptiesTheProjectAndQuitCancelsTheJobsNotStarted()
		{
			ISASEGApplication app = NewApp();
			ISASEGProject prj = app.Open(CopySample());

			prj.Close();

			// After Close, the static project is gone, and every collection of the closed wrapper
			// reads as empty.
			Assert.Null(Project.EGProject);
			Assert.Equal(0, prj.ProjectItems.Count + prj.DataCollection.Count + prj.CodeCollection.Count + prj.Tasks.Count + prj.Notes.Count);

			// The first job holds the queue until Quit has run.
			ManualResetEvent release = new ManualResetEvent(false);
			ManualResetEvent done = new ManualResetEvent(false);
			WorkspaceJob first = new WorkspaceJob("localhost", "First", "run;", null, false, null);
			// When the first job starts running, its handler blocks the job thread until release
			// is set. This keeps the second job waiting in the queue.
			first.StateChanged += delegate(object sender, JobEventArgs e) { if (e.JobState == GarretraJobState.Running) release.WaitOne(); };
			WorkspaceJob second = new WorkspaceJob("localhost", "Second", "run;", null, false, null);
			GarretraJobState state = GarretraJobState.Queued;
			// Records the second job's latest state and signals each change it sees.
			second.StateChanged += delegate(object sender, JobEventArgs e)
			{
				state = e.JobState;
				done.Set();
			};
			GARRETRA.EG.ProjectElements.ProjectCollection.JobManager.SubmitJob(first);
			GARRETRA.EG.ProjectElements.ProjectCollection.JobManager.SubmitJob(second);
			// Clears any signal the second job gave while being queued, so the wait below only
			// sees a change that comes after Quit.
			done.Reset();

			// Quit runs while the first job still holds the queue. Only then is the first job
			// released, so the second job must be cancelled before it can start.
			app.Quit();
			release.Set();

			// The 10-second timeout turns a hang into a failed assert instead of a blocked test
			// run.
			Assert.True(done.WaitOne(10000));
			Assert.Equal(GarretraJobState.Cancelled, state);
		}

		/// <summary>
		/// The columns and the shown values of every row of the data an open name (or path) names.
		/// </summary>
		private static string ReadData(string strOpenName)
		{
			// Wraps the open name in a Data element and opens a read accessor on it; CloseAccessor
			// below releases it.
			GARRETRA.EG.ProjectElements.Data data = new GARRETRA.EG.ProjectElements.Data("Read", new GARRETRA.EG.SDS.Model.OpenName(strOpenName));
			ISASDataAccessor acc = (ISASDataAccessor)data.GetOpenDataAccessor((int)OPEN_MODE.READ);
			StringBuilder sb = new StringBuilder();
			// Columns are numbered from 1 and rows from 0. The result is one
			// "name|group|format|label," entry per column, then one newline-led line per row with
			// a comma after every cell.
			for (int c = 1; c <= acc.NumCols; c++)
			{
				ISASColumn col = acc.GetColumns()[c];
				sb.AppendFormat("{0}|{1}|{2}|{3},", col.Name, col.DMColumnGroup, col.FormatName, col.Label);
			}
			for (int r = 0; r < acc.NumRows; r++)
			{
				sb.Append('\n');
				for (int c = 1; c <= acc.NumCols; c++)
				{
					object label = null;
					object value = null;
					// The cursor is placed for every cell, so each GetValueEx reads from the row
					// r.
					acc.PositionCursor(null, r);
					// Only the shown (formatted) value in label is kept; the raw value is ignored.
					acc.GetValueEx(c, ref label, ref value);
					sb.Append(label).Append(',');
				}
			}
			data.CloseAccessor();
			return sb.ToString();
		}

		[Fact]
		public void DataSavedToAFileOpensAgainWithItsColumnsAndRows()
		{
			ISASEGData data = (ISASEGData)NewApp().Open(CopySample()).DataCollection["STUDENTS"];
			string strFile = Path.Combine(m_strFolder, "copy.csv");

			data.SaveAs(strFile);

			// Reading the source and the saved file through the same routine shows that the copy
			// keeps each column's name, group, format and label and every shown value.
			string strData = ReadData(data.FileName);
			Assert.Contains("Born|DMCOLGROUP_NUMERICDATE|DATE9.|Date of birth,\n1,Amira,F,14,2011-03-05,", strData);
			Assert.Equal(strData, ReadData(strFile));
		}

		[Fact]
		public void DataSavedAsADatasetOfAnotherLibraryOpensAgainAsData()
		{
			ISASEGData data = (ISASEGData)NewApp().Open(CopySample()).DataCollection["STUDENTS"];
			// Eight hex digits from a new Guid keep the member name unique across runs. The folder
			// it maps to is shared and not cleaned up by the base class.
			string strMember = "COPY" + Guid.NewGuid().ToString("N").Substring(0, 8);
			// The test expects the WORK library of the local server to be stored as CSV files
			// under data/work next to the binaries; the finally block deletes the file.
			string strFile = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), Path.Combine("work", strMember + ".csv"));
			try
			{
				data.SaveAsDataset("localhost", "WORK", strMember);

				Assert.True(File.Exists(strFile));
				Assert.Equal(ReadData(data.FileName), ReadData(GARRETRA.EG.ProjectElements.Data.GetOpenName("localhost", "Work", strMember)));
			}
			finally
			{
				File.Delete(strFile);
			}
		}

		[Fact]
		public void DataSavedIntoAnUnknownLibraryFails()
		{
			ISASEGData data = (ISASEGData)NewApp().Open(CopySample()).DataCollection["STUDENTS"];

			// Saving into an unknown library fails in two ways. SaveAsDataset throws a
			// COMException naming the library, while SaveAs with an open name into that library is
			// reported as EG_E_SAVEASFAILED.
			Assert.Contains("Nowhere", Assert.Throws<COMException>(delegate { data.SaveAsDataset("localhost", "Nowhere", "COPY"); }).Message);
			Fails(SASEGReturnCodes.EG_E_SAVEASFAILED, delegate { data.SaveAs(GARRETRA.EG.ProjectElements.Data.GetOpenName("localhost", "Nowhere", "COPY")); });
		}

		[Fact]
		public void DocumentBuilderSavesTheProjectsLogsInItsStyle()
		{
			ISASEGProject prj = NewApp().Open(CopySample());
			ISASEGDocumentBuilder doc = (ISASEGDocumentBuilder)prj.DocumentBuilderCollection[0];
			doc.Style = "Plain";
			string strFile = Path.Combine(m_strFolder, "report.html");

			doc.SaveAs(strFile);

			string strHtml = File.ReadAllText(strFile);
			Assert.Contains("Output style \"Plain\"", strHtml);
			// The log section is headed by the code node's name, and its body holds the numbered
			// program line followed by the log notes.
			Assert.Contains("<h2>Log for Summary program</h2>\n<pre>1    proc means data=sample.students; run;\nNOTE: The code was read.</pre>", strHtml);
		}

		[Fact]
		public void CubeSliceSavesTheCellsTheOlapServerAnswersForItsMDX()
		{
			ISASEGCube cube = (ISASEGCube)NewApp().Open(CopySample()).CubeCollection[0];
			string strFile = Path.Combine(m_strFolder, "slice.csv");

			((ISASEGCubeSlice)cube.CubeSliceCollection[0]).SaveAs(strFile);

			// The file has a header row holding the measure, then one row per member set of the
			// slice's MDX.
			Assert.Equal(",[Measures].[Amount]\n[Region].MEMBERS,\n", File.ReadAllText(strFile));
		}

		[Fact]
		public void MailedLogLandsInThePickupFolderWithItsRecipientsAndTheLogAttached()
		{
			string strPickup = Path.Combine(m_strFolder, "mail");
			// The environment variable sends mail to a pickup folder as files instead of
			// delivering it. It is cleared again before the asserts.
			Environment.SetEnvironmentVariable("GARRETRAEG_MAIL_PICKUP", strPickup);
			ISASEGLog log = ((ISASEGCode)NewApp().Open(CopySample()).CodeCollection["Summary program"]).Log;

			log.SendMail("", "", new object[] { "analyst@example.com" }, new object[] { "boss@example.com" }, "The log", "See the log.");

			Environment.SetEnvironmentVariable("GARRETRAEG_MAIL_PICKUP", null);
			// Exactly one mail is expected, so the first file in the folder is the one sent.
			string strMail = File.ReadAllText(Directory.GetFiles(strPickup)[0]);
			Assert.Contains("To: analyst@example.com", strMail);
			Assert.Contains("Cc: boss@example.com", strMail);
			Assert.Contains("Subject: The log", strMail);
			Assert.Contains("See the log.", strMail);
			// Adding 35 moves one character past the end of the 34-character filename marker. The
			// rest, up to the next MIME boundary "--", is the base64 body; its line breaks are
			// removed before decoding.
			string strAttached = strMail.Substring(strMail.IndexOf("filename=\"Log for Summary program\"") + 35);
			strAttached = strAttached.Substring(0, strAttached.IndexOf("--")).Replace("\r", "").Replace("\n", "");
			Assert.Equal(log.Text, Encoding.UTF8.GetString(Convert.FromBase64String(strAttached)));
		}

		[Fact]
		public void MailWithoutRecipientOrWithAnEmptyAddressFailsWithItsMapiError()
		{
			string strPickup = Path.Combine(m_strFolder, "mail");
			Environment.SetEnvironmentVariable("GARRETRAEG_MAIL_PICKUP", strPickup);
			ISASEGProject prj = NewApp().Open(CopySample());
			ISASEGDocumentBuilder doc = (ISASEGDocumentBuilder)prj.DocumentBuilderCollection[0];

			// An empty recipient list and a list holding one empty address fail with different
			// MAPI codes.
			Fails(SASEGReturnCodes.EG_E_MAPI_INVALID_RECIPS, delegate { doc.SendMail("", "", new object[0], new object[0], "Report", ""); });
			Fails(SASEGReturnCodes.EG_E_MAPI_UNKNOWN_RECIPIENT, delegate { prj.SendMail("", "", new object[] { "" }, new object[0], "Project", ""); });

			Environment.SetEnvironmentVariable("GARRETRAEG_MAIL_PICKUP", null);
			// Neither failure creates the pickup folder, so no mail is written when recipients are
			// rejected.
			Assert.False(Directory.Exists(strPickup));
		}

		[Fact]
		public void ResultsTellTheirFormat()
		{
			string strFile = Path.Combine(m_strFolder, "results.egp");
			// Builds one code element with four ODS results as its children, one for each result
			// type, so the reopened code node lists them as its Results.
			StringBuilder sb = new StringBuilder("<Project Label=\"Results\"><Element Id=\"C1\" Type=\"CodeTask\" Label=\"Program\"><Program>run;</Program></Element>");
			foreach (string strType in new string[] { "GARRETRA_HTML", "GARRETRA_RTF", "GARRETRA_TEXT", "GARRETRA_CONSOLEOUTPUT" })
			{
				sb.AppendFormat("<Element Id=\"{0}\" Type=\"ODSResult\" Label=\"{0}\"><Parent>C1</Parent><ResultType>{0}</ResultType></Element>", strType);
			}
			File.WriteAllText(strFile, sb.Append("</Project>").ToString());
			// Empties the builder so it can be reused to collect the results' names and formats.
			sb.Length = 0;

			foreach (ISASEGResult result in ((ISASEGCode)NewApp().Open(strFile).CodeCollection[0]).Results)
			{
				sb.AppendFormat("{0}={1} ", result.Name, (SASEGResultFormat)result.Format);
			}

			// Both the text and console output types map to egTextResult. Every entry ends with a
			// space, including the last.
			Assert.Equal("GARRETRA_HTML=egHTMLResult GARRETRA_RTF=egRTFResult GARRETRA_TEXT=egTextResult GARRETRA_CONSOLEOUTPUT=egTextResult ", sb.ToString());
		}

		[Fact]
		public void OpenRefusesOtherFileTypesMissingFilesAndWrongPasswords()
		{
			ISASEGApplication app = NewApp();
			string strFile = Path.Combine(m_strFolder, "locked.egp");
			using (SHA256 sha = SHA256.Create())
			{
				// The project stores the Base64 SHA-256 of the password's UTF-8 bytes, so Open has
				// something to compare the given password against.
				File.WriteAllText(strFile, string.Format("<Project Label=\"Locked\" PasswordHash=\"{0}\" />",
					Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes("secret")))));
			}

			// A non-.egp path is refused as a project file before any read, and the message names
			// the file.
			Assert.Contains("package.seg", Fails(SASEGReturnCodes.EG_E_INVALID_PROJECT_FILE, delegate { app.Open(Path.Combine(m_strFolder, "package.seg")); }).Message);
			Fails(SASEGReturnCodes.EG_E_OPENFAILED, delegate { app.Open(Path.Combine(m_strFolder, "missing.egp")); });
			Assert.Contains("wrong", Fails(SASEGReturnCodes.EG_E_OPENFAILED, delegate { app.Open(strFile, "guess"); }).Message);
			// The wrong password is not kept: it is asked for again, and here nobody answers.
			Assert.Contains("No credentials", Fails(SASEGReturnCodes.EG_E_OPENFAILED, delegate { app.Open(strFile); }).Message);
			// The right password opens the project, even after three failed attempts on the same
			// Application.
			Assert.Equal("Locked", app.Open(strFile, "secret").Name);
		}
	}
}
