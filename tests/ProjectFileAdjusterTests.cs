using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.EG.DataAccess.Credentials;
using GARRETRA.EG.EGProjectFileAdjuster;
using GARRETRA.EG.ProjectElements;
using Xunit;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// The project maintenance program's jobs, run through its window's own handlers on copies of
	/// examples/Projects/sample.egp; modal dialogs are answered as a user would.
	/// </summary>
	public class ProjectFileAdjusterTests : IDisposable
	{
		private string m_strFolder = Path.Combine(Path.GetTempPath(), "adjuster" + Guid.NewGuid().ToString("N"));
		private MainForm m_Form = new MainForm();
		private Timer m_Timer = new Timer();

		public ProjectFileAdjusterTests()
		{
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			m_Timer.Dispose();
			MethodInfo prompt = typeof(MainForm).GetMethod("PromptForCredentials", BindingFlags.NonPublic | BindingFlags.Instance);
			CredentialManager.Prompt -= (PromptEventHandler)Delegate.CreateDelegate(typeof(PromptEventHandler), m_Form, prompt);
			m_Form.Dispose();
			Directory.Delete(m_strFolder, true);
		}

		private string CopySample(string strName)
		{
			string strFile = Path.Combine(m_strFolder, strName);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.egp"), strFile);
			return strFile;
		}

		private object Field(string strName)
		{
			return typeof(MainForm).GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Form);
		}

		private void Click(string strHandler)
		{
			typeof(MainForm).GetMethod(strHandler, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(m_Form, new object[] { null, EventArgs.Empty });
		}

		private void Load(string strFile)
		{
			((TextBox)Field("txtProjFile")).Text = strFile;
			Click("btnLoad_Click");
		}

		private ProjectCollection Project
		{
			get { return (ProjectCollection)Field("m_PC"); }
		}

		private static string[] Items(object listBox)
		{
			ArrayList items = new ArrayList();
			foreach (object item in ((ListBox)listBox).Items)
			{
				items.Add(item.ToString());
			}
			return (string[])items.ToArray(typeof(string));
		}

		private static Control Find(Form dialog, string strName)
		{
			return dialog.Controls.Find(strName, true)[0];
		}

		/// <summary>
		/// Presses the dialog's button that has this text.
		/// </summary>
		private static void Press(Form dialog, string strText)
		{
			Button found = null;
			Stack controls = new Stack(dialog.Controls);
			while (null == found && controls.Count > 0)
			{
				Control control = (Control)controls.Pop();
				foreach (Control child in control.Controls)
				{
					controls.Push(child);
				}
				if (control is Button && control.Text.Replace("&", string.Empty) == strText)
				{
					found = (Button)control;
				}
			}
			found.PerformClick();
		}

		private static Action<Form> RenameTo(string strServer)
		{
			return delegate(Form dialog)
			{
				((Rename)dialog).NewName = strServer;
				Press(dialog, "OK");
			};
		}

		/// <summary>
		/// Answers the modal dialogs that the next call opens, in turn.
		/// </summary>
		private void Answer(params Action<Form>[] answers)
		{
			ArrayList answered = new ArrayList();
			Timer timer = m_Timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate(object sender, EventArgs e)
			{
				foreach (Form dialog in Application.OpenForms)
				{
					if (dialog.Modal && dialog.Visible && !answered.Contains(dialog))
					{
						answered.Add(dialog);
						if (answered.Count == answers.Length)
						{
							timer.Stop();
						}
						answers[answered.Count - 1](dialog);
						break;
					}
				}
			};
			timer.Start();
		}

		[Fact]
		public void LoadListsTheServersOfTheSample()
		{
			Load(CopySample("sample.egp"));

			Assert.Equal(new string[] { "localhost", "Analytics" }, Items(Field("LbServers")));
			Assert.Equal(new string[] { "localhost" }, Items(Field("LbCubeServers")));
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
			Answer(RenameTo("Analytics"));
			Click("cmdRename_Click");
			Assert.Equal(new string[] { "Analytics" }, Items(Field("LbServers")));
			((ListBox)Field("LbServers")).SelectedItem = "Analytics";
			Answer(RenameTo("Remote"));
			Click("cmdRename_Click");
			Click("cmdSave_Click");

			Assert.Equal(File.ReadAllText(CopySample("original.egp")), File.ReadAllText(Path.Combine(m_strFolder, "sample_backup.egp")));
			ProjectCollection pc = new ProjectCollection();
			pc.OpenProjectViaAutomation(strFile);
			ShortCutToData shortcut = (ShortCutToData)pc.GetAllElementsOfType(ElementType.ShortCutToData)[0];
			Assert.Equal("Remote", shortcut.Server);
			Assert.Equal(@"GARRETRA:\Dataset\Remote\Sample\STUDENTS", ((Data)shortcut.ReferenceElement).ActiveDataSource);
			Assert.Equal(@"GARRETRA:\Dataset\Remote\Work\QURY0001", ((OutputData)pc.GetAllElementsOfType(ElementType.eOutputData)[0]).DataSet.ActiveDataSource);
			foreach (SubmitableElement task in pc.GetAllElementsOfType(ElementType.eSubmitableQuery))
			{
				Assert.Equal("Remote", task.Server);
			}
			CodeTask code = (CodeTask)pc.GetAllElementsOfType(ElementType.eSubmitableQuery)[1];
			Assert.Equal(@"GARRETRA:\File\Remote[/srv/analytics]/programs/summary.code", code.FilePath);
			Assert.Equal(@"GARRETRA:\File\Remote[/srv/analytics]/notes/readme.txt", ((ExternalFile)pc.GetAllElementsOfType(ElementType.eExFile)[0]).FilePath);
		}

		[Fact]
		public void OlapServerChangeRebuildsTheCubeName()
		{
			Load(CopySample("sample.egp"));

			((ListBox)Field("LbCubeServers")).SelectedIndex = 0;
			Answer(RenameTo("olap2"));
			Click("cmdChangeCubeServer_Click");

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
				((ListBox)Find(dialog, "lstRepositories")).SelectedItem = "Production";
				Press(dialog, "OK");
			};

			Answer(pickProduction, delegate(Form dialog) { Press(dialog, "Cancel"); });
			Click("ChangeRepo_Click");
			Assert.Equal("Local", Project.Repository);
			Assert.False(Project.IsDirty);

			Answer(pickProduction, delegate(Form dialog)
			{
				Find(dialog, "txtUserName").Text = "analyst";
				Find(dialog, "txtPassword").Text = "analyst";
				Press(dialog, "OK");
			});
			Click("ChangeRepo_Click");
			Assert.Equal("Production", Project.Repository);
			Assert.True(Project.IsDirty);
			Assert.True(((Button)Field("cmdSave")).Enabled);
			Assert.Equal(2, ((TreeView)Field("m_View")).Nodes.Count);
		}

		[Fact]
		public void LoadingAnotherProjectOffersToSaveTheChanges()
		{
			string strFile = CopySample("sample.egp");
			Load(strFile);
			((ListBox)Field("LbServers")).SelectedItem = "Analytics";
			Answer(RenameTo("Remote"));
			Click("cmdRename_Click");

			Answer(delegate(Form dialog) { Press(dialog, "Yes"); });
			Load(CopySample("other.egp"));

			Assert.Contains(@"GARRETRA:\File\Remote[", File.ReadAllText(strFile));
			Assert.False(Project.IsDirty);
		}

		[Fact]
		public void MissingFileIsReported()
		{
			Answer(delegate(Form dialog) { Press(dialog, "OK"); });
			Load(Path.Combine(m_strFolder, "missing.egp"));

			Assert.Contains("missing.egp\" does not exist.", ((RichTextBox)Field("txtLog")).Text);
			Assert.Null(Project);
		}

		[Fact]
		public void SaveKeepsWhatTheModelDoesNotHold()
		{
			string strFile = CopySample("sample.egp");
			ProjectCollection pc = new ProjectCollection();
			pc.OpenProjectViaAutomation(strFile);
			pc.Save();

			XmlDocument doc = new XmlDocument();
			doc.Load(strFile);
			Assert.Equal("ProcessFlow", ((XmlElement)doc.SelectSingleNode("/Project/Element[@Id='P1']")).GetAttribute("Type"));
			Assert.Equal("D1", doc.SelectSingleNode("//Element[@Id='Q1']/QueryModel/InputTables/Table/DataID").InnerText);
		}

		[Fact]
		public void ElementsThatCantBeReadAreLeftOutAndNamed()
		{
			string strFile = Path.Combine(m_strFolder, "broken.egp");
			File.WriteAllText(strFile, "<Project Repository=\"Local\">"
				+ "<Element Id=\"D1\" Type=\"Data\" Label=\"STUDENTS\"><OpenName>GARRETRA:\\Dataset\\localhost\\Sample\\STUDENTS</OpenName></Element>"
				+ "<Element Id=\"S1\" Type=\"ShortCutToData\" Label=\"Lost shortcut\"><Reference>D9</Reference></Element></Project>");
			ProjectCollection pc = new ProjectCollection();

			ElementException e = Assert.Throws<ElementException>(delegate { pc.OpenProjectViaAutomation(strFile); });
			Assert.Contains("\"Lost shortcut\"", e.Message);
			Assert.Empty(pc.GetAllElementsOfType(ElementType.eShortCutToData));
			Assert.Equal("localhost", ((Data)pc.GetAllElementsOfType(ElementType.eData)[0]).Server);
		}
	}
}
