/*
 * Drives the project maintenance window through reflection: its private click handlers are called
 * with a null sender and empty event arguments, and its private fields are read by name.
 * Dialogs.Answer runs a step and hands each modal form that step opens to the matching answer
 * delegate. Each test copies sample.egp from the test output folder into the temporary folder
 * (m_strFolder) under a chosen name, so the example itself is never changed. Dispose unhooks the
 * form's credential prompt from the static CredentialManager.Prompt event before the form goes
 * away.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.EG.DataAccess.Credentials;
using GARRETRA.EG.EGProjectFileAdjuster;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.SDS.Metadata;
using Xunit;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// The project maintenance program's jobs, run through its window's own handlers on copies of
	/// examples/Projects/sample.egp; modal dialogs are answered as a user would.
	/// </summary>
	public class ProjectFileAdjusterTests : TemporaryFolderTests
	{
		/// <summary>
		/// xUnit builds a new class instance for each test, so every test starts with a fresh form
		/// and no loaded project.
		/// </summary>
		private MainForm m_Form = new MainForm();

		public override void Dispose()
		{
			// Delegates compare equal by target and method, so this newly built delegate matches
			// the one the form added and the removal takes effect. The event is static, so a
			// handler left behind would outlive this form.
			MethodInfo prompt = typeof(MainForm).GetMethod("PromptForCredentials", BindingFlags.NonPublic | BindingFlags.Instance);
			CredentialManager.Prompt -= (PromptEventHandler)Delegate.CreateDelegate(typeof(PromptEventHandler), m_Form, prompt);
			m_Form.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// File.Copy throws if the target exists, so a test uses each name once; copying to another
		/// name, such as original.egp, gives an untouched copy to compare against.
		/// </summary>
		private string CopySample(string strName)
		{
			string strFile = Path.Combine(m_strFolder, strName);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.egp"), strFile);
			return strFile;
		}

		private object Field(string strName)
		{
			// GetField returns null for an unknown name, so a misspelt field name fails here with
			// a NullReferenceException rather than returning null.
			return typeof(MainForm).GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Form);
		}

		private void Click(string strHandler)
		{
			// Handlers take (object, EventArgs), hence the null sender; an exception thrown by the
			// handler arrives wrapped in a TargetInvocationException.
			typeof(MainForm).GetMethod(strHandler, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(m_Form, new object[] { null, EventArgs.Empty });
		}

		/// <summary>
		/// Clicks and answers the dialogs that the click opens.
		/// </summary>
		private void Click(string strHandler, params Action<Form>[] answers)
		{
			// The answers are listed in the order the test expects the dialogs to open.
			Dialogs.Answer(delegate { Click(strHandler); }, answers);
		}

		private void Load(string strFile)
		{
			((TextBox)Field("txtProjFile")).Text = strFile;
			// Loading reads the path from the text box, as it does when a user types it and clicks
			// Load.
			Click("btnLoad_Click");
		}

		private ProjectCollection Project
		{
			// Null while no project is loaded, as after a missing file.
			get { return (ProjectCollection)Field("m_PC"); }
		}

		private static string[] Items(object listBox)
		{
			ArrayList items = new ArrayList();
			foreach (object item in ((ListBox)listBox).Items)
			{
				// ToString turns the list entries into strings so they can be compared with string
				// arrays.
				items.Add(item.ToString());
			}
			return (string[])items.ToArray(typeof(string));
		}

		private static Action<Form> RenameTo(string strServer)
		{
			return delegate(Form dialog)
			{
				((Rename)dialog).NewName = strServer;
				// Sets the new name on the rename dialog first; pressing OK then closes it with
				// that name.
				Dialogs.Press(dialog, "OK");
			};
		}

		[Fact]
		public void LoadListsTheServersOfTheSample()
		{
			Load(CopySample("sample.egp"));

			Assert.Equal(new string[] { "localhost", "Analytics" }, Items(Field("LbServers")));
			Assert.Equal(new string[] { "localhost" }, Items(Field("LbCubeServers")));
			// The label names the project's repository, Local in the sample.
			Assert.Equal("Servers defined in Local:", ((Label)Field("lblRepServers")).Text);
			Assert.Equal("localhost", ((TreeView)Field("m_View")).Nodes[0].Text);
			Assert.False(Project.IsDirty);
		}

		[Fact]
		public void ServerChangeReachesEveryElementAndSurvivesSaveAndReopen()
		{
			string strFile = CopySample("sample.egp");
			Load(strFile);

			// localhost joins the Analytics row, so that Analytics then reaches the elements of both.
			((ListBox)Field("LbServers")).SelectedItem = "localhost";
			// After this rename only one entry is left, since localhost has merged into Analytics.
			Click("cmdRename_Click", RenameTo("Analytics"));
			Assert.Equal(new string[] { "Analytics" }, Items(Field("LbServers")));
			((ListBox)Field("LbServers")).SelectedItem = "Analytics";
			Click("cmdRename_Click", RenameTo("Remote"));
			Click("cmdSave_Click");

			// The backup must match an untouched copy, so it holds the file as it was before the
			// save.
			Assert.Equal(File.ReadAllText(CopySample("original.egp")), File.ReadAllText(Path.Combine(m_strFolder, "sample_backup.egp")));
			// A fresh collection reads the saved file, so the checks below test what was written,
			// not the form's state in memory.
			ProjectCollection pc = new ProjectCollection();
			pc.OpenProjectViaAutomation(strFile);
			ShortCutToData shortcut = (ShortCutToData)pc.GetAllElementsOfType(ElementType.ShortCutToData)[0];
			Assert.Equal("Remote", shortcut.Server);
			// Only the server part of the dataset path changes: localhost becomes Remote, and the
			// library and member stay the same.
			Assert.Equal(@"GARRETRA:\Dataset\Remote\Sample\STUDENTS", ((Data)shortcut.ReferenceElement).ActiveDataSource);
			Assert.Equal(@"GARRETRA:\Dataset\Remote\Work\QURY0001", ((OutputData)pc.GetAllElementsOfType(ElementType.eOutputData)[0]).DataSet.ActiveDataSource);
			foreach (SubmitableElement task in pc.GetAllElementsOfType(ElementType.eSubmitableQuery))
			{
				Assert.Equal("Remote", task.Server);
			}
			CodeTask code = (CodeTask)pc.GetAllElementsOfType(ElementType.eSubmitableQuery)[1];
			// For file paths the bracketed part after the server is kept, and the server before it
			// is replaced.
			Assert.Equal(@"GARRETRA:\File\Remote[/srv/analytics]/programs/summary.code", code.FilePath);
			Assert.Equal(@"GARRETRA:\File\Remote[/srv/analytics]/notes/readme.txt", ((ExternalFile)pc.GetAllElementsOfType(ElementType.eExFile)[0]).FilePath);
		}

		[Fact]
		public void OlapServerChangeRebuildsTheCubeName()
		{
			Load(CopySample("sample.egp"));

			((ListBox)Field("LbCubeServers")).SelectedIndex = 0;
			// The OLAP rename rewrites the Data Source part of the cube's open name, and the cube
			// list then shows the new server.
			Click("cmdChangeCubeServer_Click", RenameTo("olap2"));

			Cube cube = (Cube)Project.GetAllElementsOfType(ElementType.CubeTarget)[0];
			Assert.Equal(@"GARRETRA:\Cube\Provider=GARRETRA.OLAP;Data Source=olap2;Initial Catalog=SALES;Cube=SALESCUBE", cube.OpenName.ToString());
			Assert.Equal(new string[] { "olap2" }, Items(Field("LbCubeServers")));
			Assert.True(Project.IsDirty);
		}

		[Fact]
		public void RepositoryChangeAsksForTheLoginAndMarksTheProjectDirty()
		{
			Load(CopySample("sample.egp"));
			Action<Form> pickProduction = delegate(Form dialog)
			{
				((ListBox)Dialogs.Find(dialog, "lstRepositories")).SelectedItem = "Production";
				Dialogs.Press(dialog, "OK");
			};

			// Kept credentials that don't fit are asked for again. Should the login loop on them
			// instead, the deadline ends it with a refusal, and the test fails.
			CredentialManager.SeedCredentials(new Resource("Production"), new UserPassCredentials("analyst", "wrong"));
			RepositoryLoginHandler refuse = delegate(string strRepository, ref string strUser, ref string strPassword) { return false; };
			// The timer swaps in a refusing login handler after 30 seconds; leaving the using
			// block disposes it, so if the click returns first the swap never happens.
			using (new System.Threading.Timer(delegate { Repository.LoginHandler = refuse; }, null, 30000, Timeout.Infinite))
			{
				// The second dialog is the login prompt; cancelling it leaves the repository at
				// Local and the project unchanged.
				Click("ChangeRepo_Click", pickProduction, delegate(Form dialog) { Dialogs.Press(dialog, "Cancel"); });
			}
			Assert.Equal("Local", Project.Repository);
			Assert.False(Project.IsDirty);

			// With a password that fits, the repository changes, the project becomes dirty, Save
			// is enabled and the tree shows two nodes.
			Click("ChangeRepo_Click", pickProduction, delegate(Form dialog)
			{
				Dialogs.Find(dialog, "txtUserName").Text = "analyst";
				Dialogs.Find(dialog, "txtPassword").Text = "analyst";
				Dialogs.Press(dialog, "OK");
			});
			Assert.Equal("Production", Project.Repository);
			Assert.True(Project.IsDirty);
			Assert.True(((Button)Field("cmdSave")).Enabled);
			Assert.Equal(2, ((TreeView)Field("m_View")).Nodes.Count);
		}

		[Fact]
		public void LoginAskedForOnAnotherThreadIsAskedOnTheWindowsThread()
		{
			// Reading Handle creates the window handle, which InvokeRequired and calls marshalled
			// to the form's thread depend on.
			Assert.NotEqual(IntPtr.Zero, m_Form.Handle);
			UserPassCredentials given = null;
			Thread thread = new Thread(delegate() { given = CredentialManager.GetCredentials(new Resource("Elsewhere")); });
			bool bOnTheWindowsThread = false;

			Dialogs.Answer(delegate
			{
				thread.Start();
				// Join with a 50 ms timeout, together with DoEvents, keeps this thread pumping
				// messages, so a prompt marshalled to it can run; a plain Join would block it.
				while (!thread.Join(50))
				{
					Application.DoEvents();
				}
			}, delegate(Form dialog)
			{
				// Records whether the dialog is answered on the form's thread.
				bOnTheWindowsThread = !m_Form.InvokeRequired;
				Dialogs.Find(dialog, "txtUserName").Text = "analyst";
				Dialogs.Find(dialog, "txtPassword").Text = "analyst";
				Dialogs.Press(dialog, "OK");
			});

			Assert.True(bOnTheWindowsThread);
			Assert.Equal("analyst", given.UserName);
		}

		[Fact]
		public void LoadingAnotherProjectOffersToSaveTheChanges()
		{
			string strFile = CopySample("sample.egp");
			Load(strFile);
			((ListBox)Field("LbServers")).SelectedItem = "Analytics";
			Click("cmdRename_Click", RenameTo("Remote"));

			// The first load left unsaved changes, so the second load first asks whether to save;
			// Yes saves sample.egp before other.egp is read.
			Dialogs.Answer(delegate { Load(CopySample("other.egp")); }, delegate(Form dialog) { Dialogs.Press(dialog, "Yes"); });

			Assert.Contains(@"GARRETRA:\File\Remote[", File.ReadAllText(strFile));
			Assert.False(Project.IsDirty);
			// The backup is of the saved project, not of the file named in the box.
			Assert.Equal(File.ReadAllText(CopySample("original.egp")), File.ReadAllText(Path.Combine(m_strFolder, "sample_backup.egp")));
			// other.egp itself is only loaded, so no backup is made of it.
			Assert.False(File.Exists(Path.Combine(m_strFolder, "other_backup.egp")));
		}

		[Fact]
		public void ClosingOffersToSaveTheChanges()
		{
			Load(CopySample("sample.egp"));
			// SetModified marks the project dirty without changing it; Show makes the form
			// visible, so Visible can show whether Close took effect.
			Project.SetModified();
			m_Form.Show();

			// Cancel aborts the close, so the form stays up and the project stays dirty; Yes below
			// saves, which also writes the backup, and then closes.
			Dialogs.Answer(m_Form.Close, delegate(Form dialog) { Dialogs.Press(dialog, "Cancel"); });
			Assert.True(m_Form.Visible);
			Assert.True(Project.IsDirty);

			Dialogs.Answer(m_Form.Close, delegate(Form dialog) { Dialogs.Press(dialog, "Yes"); });
			Assert.False(m_Form.Visible);
			Assert.False(Project.IsDirty);
			Assert.True(File.Exists(Path.Combine(m_strFolder, "sample_backup.egp")));
		}

		[Fact]
		public void UnhandledExceptionIsShownInTheErrorDialog()
		{
			// The handler is static, so it is invoked with a null target.
			MethodInfo handler = typeof(MainForm).GetMethod("CurrentDomain_UnhandledException", BindingFlags.NonPublic | BindingFlags.Static);
			UnhandledExceptionEventArgs args = new UnhandledExceptionEventArgs(new InvalidOperationException("Lost"), true);
			Thread thread = new Thread(delegate() { handler.Invoke(null, new object[] { null, args }); });
			string strCaption = null;
			string strDetails = null;

			// The handler waits for its dialog's thread, so this one goes on answering dialogs.
			Dialogs.Answer(delegate
			{
				thread.Start();
				while (!thread.Join(50))
				{
					Application.DoEvents();
				}
			}, delegate(Form dialog)
			{
				strCaption = dialog.Text;
				// Scans only the dialog's top-level controls and keeps the text of the last
				// TextBox found.
				foreach (Control control in dialog.Controls)
				{
					strDetails = control is TextBox ? control.Text : strDetails;
				}
				Dialogs.Press(dialog, "Exit");
			});

			Assert.Equal("Application Error", strCaption);
			// The details start with the exception's type name, a blank line and then its message.
			Assert.StartsWith("System.InvalidOperationException" + Environment.NewLine + Environment.NewLine + "Lost", strDetails);
		}

		[Fact]
		public void MissingFileIsReported()
		{
			// The message box about the missing file is closed with OK, and the same text goes to
			// the log.
			Dialogs.Answer(delegate { Load(Path.Combine(m_strFolder, "missing.egp")); }, delegate(Form dialog) { Dialogs.Press(dialog, "OK"); });

			Assert.Contains("missing.egp\" does not exist.", ((RichTextBox)Field("txtLog")).Text);
			Assert.Null(Project);
		}

		[Fact]
		public void SaveKeepsWhatTheModelDoesNotHold()
		{
			string strFile = CopySample("sample.egp");
			ProjectCollection pc = new ProjectCollection();
			// Opens and saves without the form, so only the collection's own save is tested.
			pc.OpenProjectViaAutomation(strFile);
			pc.Save();

			XmlDocument doc = new XmlDocument();
			doc.Load(strFile);
			// The ProcessFlow type and the query's input DataID come through the save unchanged.
			Assert.Equal("ProcessFlow", ((XmlElement)doc.SelectSingleNode("/Project/Element[@Id='P1']")).GetAttribute("Type"));
			Assert.Equal("D1", doc.SelectSingleNode("//Element[@Id='Q1']/QueryModel/InputTables/Table/DataID").InnerText);
		}

		[Fact]
		public void ElementsThatCantBeReadAreLeftOutAndNamed()
		{
			string strFile = Path.Combine(m_strFolder, "broken.egp");
			// S1 refers to D9, which the file does not define, so the shortcut cannot be read.
			File.WriteAllText(strFile, "<Project Repository=\"Local\">"
				+ "<Element Id=\"D1\" Type=\"Data\" Label=\"STUDENTS\"><OpenName>GARRETRA:\\Dataset\\localhost\\Sample\\STUDENTS</OpenName></Element>"
				+ "<Element Id=\"S1\" Type=\"ShortCutToData\" Label=\"Lost shortcut\"><Reference>D9</Reference></Element></Project>");
			ProjectCollection pc = new ProjectCollection();

			// The exception names the unreadable element by its label, yet loading has gone on:
			// the Data element is present and the shortcut is left out.
			ElementException e = Assert.Throws<ElementException>(delegate { pc.OpenProjectViaAutomation(strFile); });
			Assert.Contains("\"Lost shortcut\"", e.Message);
			Assert.Empty(pc.GetAllElementsOfType(ElementType.eShortCutToData));
			Assert.Equal("localhost", ((Data)pc.GetAllElementsOfType(ElementType.eData)[0]).Server);
		}
	}
}
