/*
 * Tests the stored-process model against a per-test copy of a file-backed seed repository and
 * against remote applications built in memory. Connect copies the seed metadata and points
 * GARRETRAEG_METADATA at it, then clears cached logins and answers prompts through OnPrompt. Open
 * wraps a stored process and answers its message boxes. NewApp, AddGroup and Add build
 * applications, groups and parameters. Order walks a group's linked list of parameters, and Page
 * renders a parameter web page to text. Dispose undoes the process-wide changes: the prompt
 * handler, cached credentials, the environment variable and the static AppModel.Repository.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using GARRETRA.EG.DataAccess.Credentials;
using GARRETRA.EG.StoredProcesses.Model;
using GARRETRA.EG.StoredProcesses.Model.Utilities;
using GARRETRA.EG.Utilities;
using GARRETRAMetadata;
using Xunit;

namespace GARRETRAEG.Tests
{
	public class StoredProcessTests : TemporaryFolderTests
	{
		/// <summary>
		/// Open name of the sample stored process in the seed repository; GetIDFromOpenName
		/// resolves it to SP000001 in the tests below.
		/// </summary>
		private const string MONTHLY_REPORT = "GARRETRA:\\StoredProcess\\Stored Processes\\Samples\\Reports\\Monthly report";
		/// <summary>
		/// Labels of the resources a login was asked for, in order. OnPrompt also uses the count to
		/// stop answering after three prompts.
		/// </summary>
		private ArrayList m_lstPrompts = new ArrayList();
		/// <summary>
		/// Captions of the message boxes raised by stored processes made through Open.
		/// </summary>
		private ArrayList m_lstQuestions = new ArrayList();
		/// <summary>
		/// Password given at the next prompt. OnPrompt resets it to "spuser" after each answer, so
		/// setting it to a wrong value spoils exactly one login.
		/// </summary>
		private string m_strServerPassword = "spuser";

		/// <summary>
		/// A unique path under the test folder; the folder itself is not created.
		/// </summary>
		private string NewFolder()
		{
			return Path.Combine(m_strFolder, Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// Connects to a copy of the seed repository (and of its server's files) in the test's
		/// folder. The execution server's logins are answered with spuser and m_strServerPassword,
		/// each prompt counted in m_lstPrompts.
		/// </summary>
		private Repository Connect(EConnectToOmsUsing route)
		{
			// Each test works on its own copy, so saves and deletes never change the seed files.
			// CopyFolder needs the target to be fresh.
			CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine("data", "metadata")), Path.Combine(m_strFolder, "metadata"));
			Environment.SetEnvironmentVariable("GARRETRAEG_METADATA", Path.Combine(m_strFolder, Path.Combine("metadata", "repository.xml")));
			// Clearing cached logins first makes the execution server ask again, so the prompts
			// are counted from zero.
			CredentialManager.Clear();
			// The handler is added on each call, so a test calls Connect only once; Dispose
			// removes it.
			CredentialManager.Prompt += OnPrompt;
			AppModel.Repository = new Repository();
			AppModel.Repository.connectToOMS(route);
			return AppModel.Repository;
		}

		/// <summary>
		/// Answers with spuser and the current password until more than three prompts have been
		/// recorded, then gives null credentials. For example, after the password is set to
		/// "wrong", prompt 1 gets the wrong one and prompt 2 gets "spuser".
		/// </summary>
		private void OnPrompt(object reserved, PromptEventArgs e)
		{
			m_lstPrompts.Add(e.Resource.Label);
			e.Credentials = m_lstPrompts.Count > 3 ? null : new UserPassCredentials("spuser", m_strServerPassword);
			m_strServerPassword = "spuser";
		}

		/// <summary>
		/// A stored process of the repository, the model's application; its questions are
		/// answered Yes and their captions kept in m_lstQuestions.
		/// </summary>
		private RemoteAppStoredProcess Open(Repository repository, string strId)
		{
			RemoteAppStoredProcess sp = new RemoteAppStoredProcess(repository, null);
			// Makes the new stored process the model's current application before anything is
			// loaded into it.
			AppModel.Application = sp;
			sp.Notification.AppNotification_Changed += delegate(object sender, SPNotificationEventArgs e)
			{
				if (e.NotificationType == EApplicationNotification.MessageBox)
				{
					m_lstQuestions.Add(e.Caption);
					e.Result = UtilErrorDialog.EDialogResult.Yes;
				}
			};
			// A null id leaves a new, unsaved stored process, as
			// SavesANewStoredProcessWithItsCodeAndPage needs.
			if (null != strId)
			{
				sp.loadFromOMS(strId);
			}
			return sp;
		}

		/// <summary>
		/// The folder in the copied metadata that holds the execution server's stored-process code
		/// files.
		/// </summary>
		private string ServerFile(string strName)
		{
			return Path.Combine(m_strFolder, Path.Combine("metadata", Path.Combine("server", Path.Combine("storedprocesses", strName))));
		}

		/// <summary>
		/// Copies the files and then recurses into each subfolder. File.Copy is called without
		/// overwrite, so a file already present at the target throws.
		/// </summary>
		private static void CopyFolder(string strFrom, string strTo)
		{
			Directory.CreateDirectory(strTo);
			foreach (string strFile in Directory.GetFiles(strFrom))
			{
				File.Copy(strFile, Path.Combine(strTo, Path.GetFileName(strFile)));
			}
			foreach (string strSub in Directory.GetDirectories(strFrom))
			{
				CopyFolder(strSub, Path.Combine(strTo, Path.GetFileName(strSub)));
			}
		}

		/// <summary>
		/// Linear search over the parameters by their variable name; returns null when none
		/// matches.
		/// </summary>
		private static SPParameter Parameter(RemoteAppBase app, string strVariable)
		{
			foreach (SPParameter p in app.Parameters.Values)
			{
				if (p.GARRETRAVariableName == strVariable)
				{
					return p;
				}
			}
			return null;
		}

		/// <summary>
		/// Safe even if Connect never ran: removing a handler that was not added does nothing.
		/// </summary>
		public override void Dispose()
		{
			CredentialManager.Prompt -= OnPrompt;
			CredentialManager.Clear();
			Environment.SetEnvironmentVariable("GARRETRAEG_METADATA", null);
			AppModel.Repository = null;
			base.Dispose();
		}

		/// <summary>
		/// A remote application named Listing whose program and page go to the folder; its message
		/// boxes get the answer and are counted in questions.
		/// </summary>
		private static RemoteAppIntrNet NewApp(string strFolder, UtilErrorDialog.EDialogResult answer, ArrayList questions)
		{
			// Null settings give a new application. The program refers to the parameter as
			// &maxage, so generated code and parameters must agree on that variable name.
			RemoteAppIntrNet app = new RemoteAppIntrNet(null);
			app.Notification.AppNotification_Changed += delegate(object sender, SPNotificationEventArgs e)
			{
				if (e.NotificationType == EApplicationNotification.MessageBox)
				{
					questions.Add(e.Caption);
					e.Result = answer;
				}
			};
			app.Name = "Listing";
			app.Description = "Class listing";
			app.OriginalSAScode = "proc print data=sample.students;\r\n  where age <= &maxage;\r\nrun;";
			// The program and the page are written into the same folder, so one missing-folder
			// question covers both.
			app.RAMSettings.GARRETRAOutputDirectory = strFolder;
			app.RAMSettings.GARRETRAOutputFilename = "listing.code";
			app.RAMSettings.HTMLFilePath = strFolder;
			app.RAMSettings.HTMLFileName = "listing.html";
			app.RAMSettings.WebURL = "http://localhost/cgi-bin/broker";
			app.RAMSettings.WebProgramLib = "sample";
			return app;
		}

		/// <summary>
		/// Gives the parameter a unique id, and a variable name that is the lower-cased display
		/// name ("MaxAge" becomes "maxage"). The type is looked up by name and SQL type code. The
		/// parameter is registered in app.Parameters first; SetGroupID then links it at the end of
		/// the group's list, as the A B C order in ParametersReorderWithinAndAcrossGroups shows.
		/// </summary>
		private static SPParameter Add(RemoteAppBase app, SPParameterGroup group, string strName, string strType, int nSqlType, string strDefault)
		{
			SPParameter p = new SPParameter();
			p.Id = "Param #" + AppModel.GetNextUniqueValue();
			p.Name = strName;
			p.GARRETRAVariableName = strName.ToLower();
			p.DefaultValue = strDefault;
			p.ParameterType = app.ParameterDataTypes[strType, nSqlType];
			p.IsVisible = true;
			p.IsModifiable = true;
			app.Parameters.Add(p.Id, p);
			p.SetGroupID(group.Id, app);
			return p;
		}

		/// <summary>
		/// The id joins the name with a unique number, so two groups with the same name never
		/// clash. Each new group is added as a child of the root.
		/// </summary>
		private static SPParameterGroup AddGroup(RemoteAppBase app, string strName)
		{
			SPParameterGroup g = new SPParameterGroup(strName + " #" + AppModel.GetNextUniqueValue());
			g.Name = strName;
			app.ParameterGroups.Add(g, app.RootGroup.Id);
			return g;
		}

		/// <summary>
		/// Starts at FirstParameterID and follows each NextParameterId until null, joining the
		/// names with spaces. An empty group gives an empty string.
		/// </summary>
		private static string Order(RemoteAppBase app, SPParameterGroup group)
		{
			string strOrder = string.Empty;
			for (string strId = group.FirstParameterID; null != strId; strId = ((SPParameter)app.Parameters[strId]).NextParameterId)
			{
				strOrder += ((SPParameter)app.Parameters[strId]).Name + " ";
			}
			return strOrder.Trim();
		}

		/// <summary>
		/// Renders the page for the app's parameters into a fresh folder with fixed form settings,
		/// and returns the file's text.
		/// </summary>
		private string Page(RemoteAppBase app)
		{
			string strFolder = NewFolder();
			Directory.CreateDirectory(strFolder);
			WebPageCreator wpc = new WebPageCreator(app.Notification);
			wpc.Name = app.Name;
			wpc.Description = app.Description;
			wpc.HTTPMethod = "post";
			wpc.WebURL = "http://localhost/cgi-bin/broker";
			wpc.WebProgramName = "sample.listing.code";
			wpc.WebServiceName = "";
			wpc.Parameters = app.Parameters;
			wpc.ParameterGroups = app.ParameterGroups;
			wpc.HTMLFilePath = strFolder;
			wpc.HTMLFileName = "page.html";
			wpc.generateWebPage(WebPageCreator.WebPageType.IntrNet, false);
			return File.ReadAllText(Path.Combine(strFolder, "page.html"));
		}

		[Fact]
		public void SaveToDiskWritesProgramAndPageIntoTheFolderAndTheSettingsReload()
		{
			string strFolder = NewFolder();
			ArrayList questions = new ArrayList();
			RemoteAppIntrNet app = NewApp(strFolder, UtilErrorDialog.EDialogResult.Yes, questions);
			SPParameterGroup filters = AddGroup(app, "Filters");
			Add(app, filters, "MaxAge", "Integer", 4, "14");
			// The generated code is rebuilt after the parameters are added so that the saved
			// program declares maxage.
			app.UpdateGeneratedGARRETRACode();

			Assert.True(app.AppContainsAllRequiredFields());
			Assert.Equal(ESaveStoredProcessResult.Successful, app.saveToDisk());

			// The output folder does not exist yet, so exactly one question is asked, and it is
			// answered Yes.
			Assert.Single(questions);
			string strProgram = File.ReadAllText(Path.Combine(strFolder, "listing.code"));
			Assert.Contains("%global  maxage;", strProgram);
			Assert.Contains("%macro appsrv_setup;", strProgram);
			Assert.Contains("ods &_ODSDEST close;", strProgram);
			Assert.Contains("name=\"_program\" value=\"sample.listing.code\"", File.ReadAllText(Path.Combine(strFolder, "listing.html")));

			// Rebuilding from the serialized settings must bring back the name, the root group id,
			// the group tree, the parameter order and the original code.
			RemoteAppIntrNet reloaded = new RemoteAppIntrNet(app.RAMSettings.SerializeMe());
			Assert.Equal("Listing", reloaded.Name);
			Assert.Equal(app.RootGroup.Id, reloaded.RootGroup.Id);
			SPParameterGroup loadedFilters = (SPParameterGroup)reloaded.RootGroup.FirstChild;
			Assert.Equal("Filters", loadedFilters.Name);
			Assert.Equal("MaxAge", Order(reloaded, loadedFilters));
			Assert.Equal(app.OriginalSAScode, reloaded.RAMSettings.OriginalSAScode);

			// No to the questions whether to overwrite keeps both files as they are.
			File.WriteAllText(Path.Combine(strFolder, "listing.code"), "kept");
			File.WriteAllText(Path.Combine(strFolder, "listing.html"), "kept");
			app = NewApp(strFolder, UtilErrorDialog.EDialogResult.No, questions);
			app.UpdateGeneratedGARRETRACode();
			app.saveToDisk();
			// Two more questions are expected, one per existing file. Answering No to both leaves
			// both files untouched.
			Assert.Equal(3, questions.Count);
			Assert.Equal("kept", File.ReadAllText(Path.Combine(strFolder, "listing.code")));
			Assert.Equal("kept", File.ReadAllText(Path.Combine(strFolder, "listing.html")));
		}

		[Fact]
		public void SaveToDiskStopsWhenTheUserCancelsTheMissingFolder()
		{
			string strFolder = NewFolder();
			ArrayList questions = new ArrayList();
			RemoteAppIntrNet app = NewApp(strFolder, UtilErrorDialog.EDialogResult.Cancel, questions);
			app.UpdateGeneratedGARRETRACode();

			ESaveStoredProcessResult result = app.saveToDisk();

			// Cancelling the missing-folder question stops the save: the result carries the
			// metadata bit plus UserCanceled, and no folder is created.
			Assert.Equal(ESaveStoredProcessResult.MetadataSuccessful | ESaveStoredProcessResult.UserCanceled, result);
			Assert.False(Directory.Exists(strFolder));

			// A blank page file name fails the required-fields check only while a web interface is
			// to be created.
			app.RAMSettings.HTMLFileName = " ";
			Assert.False(app.AppContainsAllRequiredFields());
			app.RAMSettings.CreateWebInterface = false;
			Assert.True(app.AppContainsAllRequiredFields());
		}

		[Fact]
		public void FailedProgramWriteKeepsItsCause()
		{
			RemoteAppIntrNet app = NewApp(NewFolder(), UtilErrorDialog.EDialogResult.No, new ArrayList());
			app.RAMSettings.CreateWebInterface = false;
			app.UpdateGeneratedGARRETRACode();

			// The answer No stops the folder from being made, so writing the program fails. The
			// resulting warning keeps the IOException as its inner exception.
			ApplicationWarningException e = Assert.Throws<ApplicationWarningException>(() => app.saveToDisk());

			Assert.IsAssignableFrom<IOException>(e.InnerException);
		}

		[Fact]
		public void GeneratedCodeCarriesTheParametersAndStripsBackToTheOriginal()
		{
			RemoteAppIntrNet app = NewApp(NewFolder(), UtilErrorDialog.EDialogResult.Yes, new ArrayList());
			SPParameter sex = Add(app, app.RootGroup, "Sex", "String", 12, "F");
			sex.ConstraintType = SPParameterType.EConstraintTypes.EnumeratedList;
			sex.EnumeratedPairs = new string[,] { { "Female", "F" }, { "Male", "M" } };
			SPParameterGroup filters = AddGroup(app, "Filters");
			SPParameter maxAge = Add(app, filters, "MaxAge", "Integer", 4, "14");
			Add(app, filters, "Title", "String", 12, "Listing");
			app.UpdateGeneratedGARRETRACode();
			string strCode = app.GeneratedSAScode;

			// Stripping the generated parts gives back the original program, apart from
			// surrounding whitespace.
			Assert.Equal(app.OriginalSAScode, RemoteAppBase.StripEGGeneratedCode(strCode).Trim());

			RemoteAppIntrNet fromCode = new RemoteAppIntrNet(null);
			fromCode.ParameterGroups = new HierarchicalHashtable();
			// The leading comment line shows that parsing finds the generated block even after
			// other text. An empty group table is set first for the parsed groups to fill.
			fromCode.LoadParametersFromCode("* pasted;\r\n" + strCode);

			Assert.Equal(app.RootGroup.Id, fromCode.RootGroup.Id);
			Assert.Equal("Sex", Order(fromCode, fromCode.RootGroup));
			Assert.Equal("MaxAge Title", Order(fromCode, (SPParameterGroup)fromCode.RootGroup.FirstChild));
			Assert.Equal("M", ((SPParameter)fromCode.Parameters[sex.Id]).EnumeratedPairs[1, 1]);
			Assert.Equal("14", ((SPParameter)fromCode.Parameters[maxAge.Id]).DefaultValue);
		}

		[Fact]
		public void LibrefsOfTheCatalogueLibrariesGoIntoTheProgram()
		{
			RemoteAppIntrNet app = NewApp(NewFolder(), UtilErrorDialog.EDialogResult.Yes, new ArrayList());

			// The dataset's open name yields a libref for its library on its host, and
			// AppendLibref makes the generated code include a LIBNAME statement for it.
			app.ConfigureLibrefs(new ArrayList(new string[] { "GARRETRA:\\Dataset\\localhost\\Sample\\STUDENTS" }), null);
			app.UpdateGeneratedGARRETRACode();

			LibrefWrapper lw = (LibrefWrapper)app.RAMSettings.LibrefData[0];
			Assert.Equal("Sample", lw.Libname);
			Assert.Equal("localhost", lw.HostName);
			Assert.True(app.RAMSettings.AppendLibref);
			Assert.Matches(@"LIBNAME SAMPLE "".*sample"";", app.GeneratedSAScode);
		}

		[Fact]
		public void LibnameWithALoginShowsThePasswordMaskedAndWritesItExposed()
		{
			// The {0} and {1} in the template are filled with the username and password. The plain
			// statement masks the password, while the exposed one writes it out.
			LibrefWrapper lw = new LibrefWrapper("DB", "LIBNAME DB odbc user={0} pw={1}", LibrefWrapper.EDatasetType.Input, "localhost");
			lw.Username = "ann";
			lw.Password = "abc";

			Assert.Equal("LIBNAME DB odbc user=ann pw=***", lw.LibnameStatement);
			Assert.Equal("LIBNAME DB odbc user=ann pw=abc", lw.LibnameStatementWithExposedPasswords);
			lw.UseCustomLibnameStatement = true;
			// With a custom statement, placeholders asking for the login replace the stored
			// values.
			Assert.Equal("LIBNAME DB odbc user=<Insert username here> pw=<Insert password here>", lw.LibnameStatement);
		}

		[Fact]
		public void ParametersReorderWithinAndAcrossGroups()
		{
			RemoteAppIntrNet app = NewApp(NewFolder(), UtilErrorDialog.EDialogResult.Yes, new ArrayList());
			SPParameter a = Add(app, app.RootGroup, "A", "String", 12, "");
			SPParameter b = Add(app, app.RootGroup, "B", "String", 12, "");
			SPParameter c = Add(app, app.RootGroup, "C", "String", 12, "");
			SPParameterGroup other = AddGroup(app, "Other");

			// Starting from A B C: swapping A and B gives B A C. Putting C after B gives B C A,
			// with A last. Moving A to the front gives A B C. Moving B and C to the other group
			// leaves A as both first and last of the root.
			SPParameter.SwapParameters(a, b, app);
			Assert.Equal("B A C", Order(app, app.RootGroup));

			c.AddParameterToList(app.RootGroup.Id, b, app);
			Assert.Equal("B C A", Order(app, app.RootGroup));
			Assert.Equal(a.Id, app.RootGroup.LastParameterID);

			a.AddParameterToBeginningOfList(app.RootGroup.Id, app);
			Assert.Equal("A B C", Order(app, app.RootGroup));

			b.SetGroupID(other.Id, app);
			c.SetGroupID(other.Id, app);
			Assert.Equal("A", Order(app, app.RootGroup));
			Assert.Equal("B C", Order(app, other));
			Assert.Equal(a.Id, app.RootGroup.FirstParameterID);
			Assert.Equal(a.Id, app.RootGroup.LastParameterID);
		}

		[Fact]
		public void GroupTreePromotesDemotesAndKeepsItsRoot()
		{
			RemoteAppIntrNet app = NewApp(NewFolder(), UtilErrorDialog.EDialogResult.Yes, new ArrayList());
			SPParameterGroup first = AddGroup(app, "First");
			SPParameterGroup second = AddGroup(app, "Second");

			// Second starts as the last child of the root. Promoting moves it in front of First,
			// promoting it again fails because it is already first, and demoting puts it back.
			Assert.True(second.PromoteMe());
			Assert.Same(second, app.RootGroup.FirstChild);
			Assert.False(second.PromoteMe());
			Assert.True(second.DemoteMe());
			Assert.Same(first, app.RootGroup.FirstChild);
			// A group dropped onto itself stays where it is.
			second.AddChild(second, app.ParameterGroups);
			Assert.Same(app.RootGroup, second.Parent);

			// Removing the root empties the table. Removing the table's root through Remove is
			// still refused with an ArgumentException.
			app.ParameterGroups.Remove(app.RootGroup);
			Assert.Equal(0, app.ParameterGroups.Count);
			ArgumentException e = Assert.Throws<ArgumentException>(() => app.ParameterGroups.Remove(app.ParameterGroups.Root));
			Assert.Equal("You cannot remove the root node", e.Message);
		}

		[Fact]
		public void ParameterAndGroupSurviveTheirXml()
		{
			RemoteAppIntrNet app = NewApp(NewFolder(), UtilErrorDialog.EDialogResult.Yes, new ArrayList());
			SPParameter p = Add(app, app.RootGroup, "Weight", "Float", 6, "1.5");
			p.ConstraintType = SPParameterType.EConstraintTypes.FloatingPointRange;
			p.FloatRangeMinimum = 0.5;
			p.FloatRangeMinimumExclusive = true;
			// double.MinValue is stored as the maximum and must come back unchanged from the XML.
			p.FloatRangeMaximum = double.MinValue;
			p.IsRequired = true;
			p.IsExpert = true;
			p.ListOptionType = SPParameterType.EListOptionTypes.MultipleSelection;
			// The third pair has an empty value; the round trip keeps all three pairs.
			p.EnumeratedPairs = new string[,] { { "Light", "0.5" }, { "Heavy", "9" }, { "Any", "" } };

			SPParameter q = new SPParameter();
			// A fresh parameter loaded from the XML must match the original's type, constraint,
			// list option, range bounds and group id.
			q.LoadFromXML(p.SaveToXML());

			Assert.Equal("*EMRV", q.OptionsString);
			Assert.Equal("Float", q.TypeName);
			Assert.Equal(6, q.SQLType);
			Assert.Equal(SPParameterType.EConstraintTypes.FloatingPointRange, q.ConstraintType);
			Assert.Equal(SPParameterType.EListOptionTypes.MultipleSelection, q.ListOptionType);
			Assert.Equal(0.5, q.FloatRangeMinimum);
			Assert.True(q.FloatRangeMinimumExclusive);
			Assert.Equal(double.MinValue, q.FloatRangeMaximum);
			Assert.Equal("Heavy", q.EnumeratedPairs[1, 0]);
			Assert.Equal(3, q.EnumeratedPairs.GetLength(0));
			Assert.Equal(app.RootGroup.Id, q.GroupID);

			SPParameterGroup g = new SPParameterGroup("Plots #1");
			g.Name = "Plots";
			g.IsExpert = true;
			SPParameterGroup h = new SPParameterGroup("x");
			// The id in the XML replaces the one given to the constructor. A second round trip
			// keeps the name, and the loaded group is not marked new.
			h.LoadFromXML(g.SaveToXML());
			Assert.Equal("Plots #1", h.Id);
			Assert.Equal("EV", h.OptionsString);
			Assert.True(h.PropertyGroup.Visible);
			SPParameterGroup i = new SPParameterGroup("y");
			i.LoadFromXML(h.SaveToXML());
			Assert.Equal("Plots", i.Name);
			Assert.False(i.IsNew);
		}

		[Fact]
		public void EachTypeOffersItsConstraints()
		{
			// Types are looked up by name and SQL type code. Sorted makes the key comparisons
			// independent of hash order.
			SPParameterTypes types = new SPParameterTypes();

			Assert.Equal(new object[] { SPParameterType.EConstraintTypes.None, SPParameterType.EConstraintTypes.EnumeratedList, SPParameterType.EConstraintTypes.StringLength },
				Sorted(types["String", 12].SupportedConstraintTypes.Keys));
			Assert.Equal(new object[] { SPParameterType.EConstraintTypes.None, SPParameterType.EConstraintTypes.IntegerRange },
				Sorted(types["Integer", 4].SupportedConstraintTypes.Keys));
			Assert.Equal("Floating point range", types["Float", 6].SupportedConstraintTypes[SPParameterType.EConstraintTypes.FloatingPointRange]);
			Assert.Equal(new object[] { SPParameterType.EConstraintTypes.None }, Sorted(types["Boolean", 16].SupportedConstraintTypes.Keys));
			Assert.True(types["Multi-line Text", -1].SupportsMultiLineText);
			// A name the table does not know gives a new type object on each lookup, keeping the
			// name it was asked for.
			SPParameterType unknown = types["Text", 12];
			Assert.Equal("Text", unknown.OriginalName);
			Assert.NotSame(unknown, types["Text", 12]);
		}

		/// <summary>
		/// Copies the keys into an array and sorts them, so results can be compared in a fixed
		/// order.
		/// </summary>
		private static object[] Sorted(ICollection keys)
		{
			object[] a = new object[keys.Count];
			keys.CopyTo(a, 0);
			Array.Sort(a);
			return a;
		}

		[Fact]
		public void PageHasAnInputForEachKindOfParameter()
		{
			RemoteAppIntrNet app = NewApp(NewFolder(), UtilErrorDialog.EDialogResult.Yes, new ArrayList());
			// One parameter per kind of input: a boolean, a multiple-choice list, a limited
			// string, multi-line text, a read-only value, a hidden value and a deleted one.
			Add(app, app.RootGroup, "Flag", "Boolean", 16, "false");
			SPParameter colors = Add(app, app.RootGroup, "Colors", "String", 12, "R");
			colors.ConstraintType = SPParameterType.EConstraintTypes.EnumeratedList;
			colors.ListOptionMinimum = 1;
			colors.ListOptionMaximum = int.MinValue;
			colors.EnumeratedPairs = new string[,] { { "Red", "R" }, { "Blue", "B" } };
			SPParameter name = Add(app, app.RootGroup, "Name", "String", 12, "a<b");
			name.StringLengthMaximum = 8;
			Add(app, app.RootGroup, "Notes", "Multi-line Text", -1, "none");
			Add(app, app.RootGroup, "Fixed", "Integer", 4, "7").IsModifiable = false;
			Add(app, app.RootGroup, "Hidden", "String", 12, "h").IsVisible = false;
			// The deleted parameter must leave no input on the page.
			Add(app, app.RootGroup, "Gone", "String", 12, "g").Delete();

			string strPage = Page(app);

			Assert.Contains("<input type=\"radio\" name=\"flag\" value=\"false\" checked>No", strPage);
			Assert.Contains("<select name=\"colors\" size=\"2\" multiple>", strPage);
			Assert.Contains("<option value=\"R\" selected>Red</option>", strPage);
			// The unset maximum on the list must not add an empty option.
			Assert.DoesNotContain("<option value=\"\"", strPage);
			Assert.Contains("<input type=\"text\" name=\"name\" maxlength=\"8\" value=\"a&lt;b\">", strPage);
			Assert.Contains("<textarea name=\"notes\">none</textarea>", strPage);
			Assert.Matches("Fixed\\s*</th>\\s*<td[^>]*>\\s*7\\s*</td>", strPage);
			Assert.Contains("<input type=\"hidden\" name=\"hidden\" value=\"h\">", strPage);
			Assert.DoesNotContain("name=\"gone\"", strPage);
			Assert.Contains("<input type=\"checkbox\" name=\"_debug\" value=\"131\">Show GARRETRA Log", strPage);
		}

		[Fact]
		public void PageValidatesOnlyTheBoundsThatAreSetUnderUniqueNames()
		{
			RemoteAppIntrNet app = NewApp(NewFolder(), UtilErrorDialog.EDialogResult.Yes, new ArrayList());
			SPParameter age = Add(app, app.RootGroup, "Age", "Integer", 4, "12");
			age.ConstraintType = SPParameterType.EConstraintTypes.IntegerRange;
			// int.MaxValue as the minimum and int.MinValue as the string maximum are left out of
			// the script, while the bounds that are set appear.
			age.IntegerRangeMinimum = int.MaxValue;
			age.IntegerRangeMaximum = 16;
			age.IntegerRangeIncrement = 2;
			age.IsRequired = true;
			for (int i = 0; i < 3; i++)
			{
				// Three parameters share the name X, so the page gives them the unique object
				// names obj_x, obj_x_1 and obj_x_2.
				SPParameter x = Add(app, app.RootGroup, "X", "String", 12, "");
				x.ConstraintType = SPParameterType.EConstraintTypes.StringLength;
				x.StringLengthMinimum = 1;
				x.StringLengthMaximum = int.MinValue;
			}

			string strPage = Page(app);

			Assert.Contains("var varsToValidate = [\"obj_age\", \"obj_x\", \"obj_x_1\", \"obj_x_2\"];", strPage);
			Assert.Contains("var requiredVars = [\"obj_age\"];", strPage);
			Assert.Contains("obj_age.maxValue = 16;", strPage);
			Assert.Contains("obj_age.increment = 2;", strPage);
			Assert.DoesNotContain("obj_age.minValue", strPage);
			Assert.Contains("obj_x_2.minLength = 1;", strPage);
			Assert.DoesNotContain(".maxLength = ", strPage);
			Assert.Contains("alert('alert(The value for the field named \\\\\\\\ +~3');", strPage);
			Assert.Contains("alert('alert(Function GARRETRA_Validate_Value +' +" + Environment.NewLine + "          \"\\nElement name: \"", strPage);
		}

		/// <summary>
		/// What the model reports when the metadata server refuses the connection with this message.
		/// </summary>
		private static ApplicationTerminateOMSErrorException ConnectionError(string strMessage)
		{
			// Calls the private static handler by reflection. Invoke wraps what it throws in a
			// TargetInvocationException, so the inner exception is returned.
			MethodInfo handle = typeof(AppModel).GetMethod("HandleOMSConnectionErrors", BindingFlags.NonPublic | BindingFlags.Static);
			TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => handle.Invoke(null, new object[] { new COMException(strMessage) }));
			return (ApplicationTerminateOMSErrorException)e.InnerException;
		}

		[Fact]
		public void ConnectionErrorsAreExplainedFromTheServersReply()
		{
			string nl = Environment.NewLine;

			// An XML reply listing connection attempts is turned into text naming the machine,
			// port and login, followed by the server's description.
			ApplicationTerminateOMSErrorException e = ConnectionError("<connectionAttempts><connectionAttempt><status>0x8007052E</status>"
				+ "<saslogin>ann</saslogin><sasmachinednsname>localhost</sasmachinednsname><sasport>8561</sasport>"
				+ "<description>Bad password</description></connectionAttempt></connectionAttempts>");

			Assert.Equal("Metadata server error", e.Caption);
			Assert.Equal("Login attempt failed.The following connection information is being used" + nl + nl + "Machine name:localhost" + nl
				+ "Port:8561" + nl + "Login:ann" + nl + nl + "Please check to see that your login and password a" + nl + nl
				+ "Server error message:Bad password", e.Details);
			// A reply holding only Exceptions is reported as an unrecognized error, and plain text
			// is passed through unchanged.
			Assert.Equal("Unrecognized error:" + nl + nl + "GARRETRA EG encountered an unrecognized error" + nl + nl + "Server error message:Out of memory",
				ConnectionError("<Exceptions>Out of memory</Exceptions>").Details);
			Assert.Equal("Server unreachable", ConnectionError("Server unreachable").Details);
		}

		[Fact]
		public void DiffMarksLinesNormalChangedAddedAndDeleted()
		{
			string nl = Environment.NewLine;
			FilePartition a, b;

			// The lines are aligned so that both sides have six lines. "two" against "2" is
			// Changed, "3.5" and "five" are Added on the right, and the rest are Normal.
			Diff.DoDiff("one" + nl + "two" + nl + "three" + nl + "four", "one" + nl + "2" + nl + "three" + nl + "3.5" + nl + "four" + nl + "five", out a, out b);

			Assert.Equal(6, a.GetNonBlankLines());
			Assert.Equal(6, b.GetNonBlankLines());
			string[] expected = { "one|one|Normal", "two|2|Changed", "three|three|Normal", "|3.5|Added", "four|four|Normal", "|five|Added" };
			for (int i = 0; i < expected.Length; i++)
			{
				Assert.Equal(expected[i], a.GetLine(i) + "|" + b.GetLine(i) + "|" + b.GetStatusLine(i));
			}

			// A line only on the left is marked Deleted in the left partition, and the lines after
			// it stay aligned, so "end" sits at index 2 on the right.
			Diff.DoDiff("keep" + nl + "drop" + nl + "end", "keep" + nl + "end", out a, out b);
			Assert.Equal(ELineStatus.Deleted, a.GetStatusLine(1));
			Assert.Equal("drop", a.GetLine(1));
			Assert.Equal("end", b.GetLine(2));
		}
	
		[Fact]
		public void ConnectsThroughTheActiveRepositoryAndDirectly()
		{
			// Through the active repository there is no metadata server definition. The direct
			// route fills one in with the host and port.
			Repository sds = Connect(EConnectToOmsUsing.SDS);
			Assert.Equal("A5SEED01", sds.RepositoryMetadataObject.Id);
			Assert.Null(sds.CurrentMetadataServerDef);

			Repository direct = new Repository();
			direct.connectToOMS(EConnectToOmsUsing.MetadataDLL);
			Assert.Equal("Foundation", direct.RepositoryMetadataObject.Name);
			Assert.Equal("localhost", direct.CurrentMetadataServerDef.MachineDNSName);
			Assert.Equal(8561, direct.CurrentMetadataServerDef.Port);
		}

		[Fact]
		public void BrowsesFoldersStoredProcessesAndServers()
		{
			Repository repository = Connect(EConnectToOmsUsing.SDS);

			Assert.Equal("Foundation", repository.MetadataTree.Nodes[0].Text);
			Assert.Equal("Samples", repository.MetadataTree.Nodes[0].Nodes[0].Text);
			Assert.Equal(2, repository.MetadataTree.Nodes[0].Nodes[0].Nodes.Count);
			// The lookup finds the node under a lower-cased path, and this listing returns its key
			// in lower case. The Drafts listing below, called with other flags, returns keys as
			// saved.
			Hashtable listing = repository.GetStoredProcesses((NodeWrapper)repository.TreeNodesLookupTable["//foundation/samples/reports"], true, false);
			Assert.Equal(new string[] { "monthly report" }, new ArrayList(listing.Keys).ToArray());
			Assert.Empty(repository.GetStoredProcesses((NodeWrapper)repository.TreeNodesLookupTable["//Foundation/Samples/Drafts"], false, false));
			ServerWrapper server = (ServerWrapper)repository.ExecutionServerLookupTable["LS000001"];
			Assert.Equal(EServerType.StoredProcessServer, server.ServerType);
			Assert.Equal("Main - Logical Stored Process Server", server.Name);
			ServerWrapper dav = (ServerWrapper)repository.DAVServerLookupTable["DV000001"];
			Assert.Equal("WebDAV Server", dav.Name);
			PermanentOutputWrapper output = new PermanentOutputWrapper();
			output.ServerContext = dav.MetadataObject;
			Assert.Equal("/davroot", output.BasePathCollection.Item(0).Name);
		}

		[Fact]
		public void LoadsTheStoredProcessWithItsGroupsAndConstraints()
		{
			Repository repository = Connect(EConnectToOmsUsing.SDS);

			// Resolves the open name to an id and loads that stored process from the metadata.
			RemoteAppStoredProcess sp = Open(repository, repository.GetIDFromOpenName(MONTHLY_REPORT));

			Assert.Equal("Monthly report", sp.Name);
			Assert.Equal("students", sp.Keywords);
			Assert.Equal("Main - Logical Stored Process Server", sp.SPExecutionLogicalServer.Name);
			Assert.Equal("/storedprocesses", sp.SPCodeDirectory.GetAttribute("DirectoryName"));
			Assert.Equal("monthly_report.code", sp.SPSourceCodeFileName);
			Assert.Equal("//Foundation/Samples/Reports", sp.FullMetadataPath);
			Assert.Equal(RemoteAppStoredProcess.EResultPackageType.Transient, sp.ResultPackageType);
			Assert.Equal("General", sp.RootGroup.Name);
			Assert.Equal("Title", Order(sp, sp.RootGroup));
			Assert.Equal("Oldest age Sex", Order(sp, (SPParameterGroup)sp.RootGroup.FirstChild));
			SPParameter title = Parameter(sp, "title");
			Assert.Equal(SPParameterType.EConstraintTypes.StringLength, title.ConstraintType);
			Assert.Equal(40, title.StringLengthMaximum);
			Assert.True(title.IsRequired);
			Assert.Equal(16, Parameter(sp, "maxage").IntegerRangeMaximum);
			Assert.Equal("Male", Parameter(sp, "sex").EnumeratedPairs[1, 0]);
			Assert.True(Parameter(sp, "sex").IsExpert);
			// Masking with OptionalObjects keeps only the optional parts, which must be the
			// description, the parameters and the groups.
			Assert.Equal(RemoteAppStoredProcess.EStoredProcessStatus.DescriptionDefined | RemoteAppStoredProcess.EStoredProcessStatus.ParametersDefined
				| RemoteAppStoredProcess.EStoredProcessStatus.GroupsDefined, sp.SPStatus & RemoteAppStoredProcess.EStoredProcessStatus.OptionalObjects);
		}

		[Fact]
		public void SavesANewStoredProcessWithItsCodeAndPage()
		{
			Repository repository = Connect(EConnectToOmsUsing.SDS);
			RemoteAppStoredProcess sp = Open(repository, null);
			sp.Name = "Class list";
			sp.Description = "All students";
			sp.Keywords = "class, list";
			sp.OriginalSAScode = "proc print data=sample.students;\r\nrun;";
			Add(sp, sp.RootGroup, "Sex", "String", 12, "M");
			SPParameter weight = Add(sp, sp.RootGroup, "Weight", "Float", 6, "40.5");
			weight.ConstraintType = SPParameterType.EConstraintTypes.FloatingPointRange;
			weight.FloatRangeMinimum = 20.5;
			// double.MinValue leaves the maximum unset, so only the minimum goes to the page and
			// the metadata.
			weight.FloatRangeMaximum = double.MinValue;
			sp.SPTree = ((NodeWrapper)repository.TreeNodesLookupTable["//Foundation/Samples/Drafts"]).MetadataObject;
			sp.SPExecutionLogicalServer = ((ServerWrapper)repository.ExecutionServerLookupTable["LS000001"]).MetadataObject;
			sp.SPCodeDirectory = sp.SPSourceCodeRepositories.Item(0).MetadataObject;
			sp.SPSourceCodeFileName = "class_list.code";
			sp.RAMSettings.CreateWebInterface = true;
			sp.RAMSettings.HTMLFilePath = m_strFolder;
			sp.RAMSettings.HTMLFileName = "classlist.html";
			sp.RAMSettings.WebURL = "http://localhost/stp";

			// Where a comma separates the decimals, the bound still reaches the page and the
			// metadata as a number.
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				Assert.Equal(ESaveStoredProcessResult.Successful, sp.saveToOMS());
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}

			Assert.Contains("proc print data=sample.students;", File.ReadAllText(ServerFile("class_list.code")));
			Assert.Contains("Samples/Drafts/Class list", File.ReadAllText(Path.Combine(m_strFolder, "classlist.html")));
			Assert.Contains("obj_weight.minValue = 20.5;", File.ReadAllText(Path.Combine(m_strFolder, "classlist.html")));
			// Reloading by the new open name checks that the id, keywords, default, bound and code
			// file name were all stored.
			RemoteAppStoredProcess loaded = Open(repository, repository.GetIDFromOpenName("GARRETRA:\\StoredProcess\\Stored Processes\\Samples\\Drafts\\Class list"));
			Assert.Equal(sp.Id, loaded.Id);
			Assert.Equal("class, list", loaded.Keywords);
			Assert.Equal("M", Parameter(loaded, "sex").DefaultValue);
			Assert.Equal(20.5, Parameter(loaded, "weight").FloatRangeMinimum);
			Assert.Equal("class_list.code", loaded.SPSourceCodeFileName);
			Hashtable listing = repository.GetStoredProcesses((NodeWrapper)repository.TreeNodesLookupTable["//Foundation/Samples/Drafts"], false, false);
			Assert.Equal(new string[] { "Class list" }, new ArrayList(listing.Keys).ToArray());
		}

		[Fact]
		public void SavesAnUpdateInPlaceOfTheParameters()
		{
			Repository repository = Connect(EConnectToOmsUsing.SDS);
			RemoteAppStoredProcess sp = Open(repository, repository.GetIDFromOpenName(MONTHLY_REPORT));
			// The code on the server becomes the original, so saving the update keeps the existing
			// program.
			sp.ReadCodeFromStoredProcessServer();
			sp.OriginalSAScode = sp.ServerSideGARRETRACode;
			sp.Description = "Changed";
			sp.Keywords = "students, monthly";
			Parameter(sp, "maxage").DefaultValue = "15";
			sp.ResultPackageType = RemoteAppStoredProcess.EResultPackageType.Permanent_DAVlocation;
			sp.PermanentOutputOptions.ServerContext = ((ServerWrapper)repository.DAVServerLookupTable["DV000001"]).MetadataObject;
			sp.PermanentOutputOptions.BasePath = sp.PermanentOutputOptions.BasePathCollection.Item(0).MetadataObject;
			sp.PermanentOutputOptions.DavCollectionPath = "/reports/monthly";
			// Moves sex out of its group into the root, after title.
			Parameter(sp, "sex").AddParameterToList(sp.RootGroup.Id, Parameter(sp, "title"), sp);

			Assert.Equal(ESaveStoredProcessResult.Successful, sp.saveToOMS());

			RemoteAppStoredProcess loaded = Open(repository, "SP000001");
			Assert.Equal("Changed", loaded.Description);
			Assert.Equal("students, monthly", loaded.Keywords);
			Assert.Equal(RemoteAppStoredProcess.EResultPackageType.Permanent_DAVlocation, loaded.ResultPackageType);
			Assert.Equal("/reports/monthly", loaded.PermanentOutputOptions.DavCollectionPath);
			Assert.Equal("DV000001", loaded.PermanentOutputOptions.ServerContext.Id);
			Assert.Equal("Title Sex", Order(loaded, loaded.RootGroup));
			Assert.Equal("Oldest age", Order(loaded, (SPParameterGroup)loaded.RootGroup.FirstChild));
			Assert.Equal("15", Parameter(loaded, "maxage").DefaultValue);
			// The minimum from the seed is unchanged, because the update rewrites the parameters
			// in place.
			Assert.Equal(11, Parameter(loaded, "maxage").IntegerRangeMinimum);
			// The object with this id is gone from the saved repository file after the update.
			Assert.DoesNotContain("PR000003", File.ReadAllText(Path.Combine(m_strFolder, Path.Combine("metadata", "repository.xml"))));

			// Saved as a new stored process, the copy gets its keywords and the original keeps its own.
			loaded.disassociateFromExistingStoredProcess();
			loaded.Name = "Copy";
			loaded.Keywords = "monthly, copy";
			loaded.SPTree = ((NodeWrapper)repository.TreeNodesLookupTable["//Foundation/Samples/Drafts"]).MetadataObject;
			loaded.SPSourceCodeFileName = "copy.code";
			Assert.Equal(ESaveStoredProcessResult.Successful, loaded.saveToOMS());
			Assert.Equal("monthly, copy", Open(repository, loaded.Id).Keywords);
			Assert.Equal("students, monthly", Open(repository, "SP000001").Keywords);
		}

		[Fact]
		public void DeletesTheStoredProcessAndWhatBelongsToIt()
		{
			Repository repository = Connect(EConnectToOmsUsing.SDS);

			// Deleting by id removes the stored process and the listed objects tied to it, while
			// PT000003 stays in the file.
			RemoteAppStoredProcess.DeleteStoredProcess("SP000001", repository);

			Assert.Equal(string.Empty, repository.GetIDFromOpenName(MONTHLY_REPORT));
			string strRepository = File.ReadAllText(Path.Combine(m_strFolder, Path.Combine("metadata", "repository.xml")));
			foreach (string strId in new string[] { "SP000001", "FI000001", "RP000001", "PG000002", "PS000001", "PR000001", "TS000003" })
			{
				Assert.DoesNotContain(strId, strRepository);
			}
			Assert.Contains("PT000003", strRepository);
		}

		[Fact]
		public void CodeIsReadFromAndWrittenToTheExecutionServer()
		{
			Repository repository = Connect(EConnectToOmsUsing.MetadataDLL);
			RemoteAppStoredProcess sp = Open(repository, "SP000001");

			sp.ReadCodeFromStoredProcessServer();
			Assert.Equal("/storedprocesses/monthly_report.code", sp.OriginalFilePath);
			Assert.StartsWith("proc print data=sample.students label;", sp.ServerSideGARRETRACode);

			sp.OriginalSAScode = "proc means data=sample.students;\r\nrun;";
			sp.SPSourceCodeFileName = "means.code";
			// Three writes raise exactly one duplicate-file warning, which is answered Yes.
			// Afterwards both files hold the same code once generated parts are stripped.
			sp.WriteCodeToStoredProcessServer();
			sp.WriteCodeToStoredProcessServer();
			sp.SPSourceCodeFileName = "monthly_report.code";
			sp.WriteCodeToStoredProcessServer();
			Assert.Equal(new string[] { "Duplicate file warning" }, m_lstQuestions.ToArray());
			Assert.Equal(RemoteAppBase.StripEGGeneratedCode(File.ReadAllText(ServerFile("means.code"))), RemoteAppBase.StripEGGeneratedCode(File.ReadAllText(ServerFile("monthly_report.code"))));
		}

		[Fact]
		public void CodeDirectoriesAreListedMadeRenamedAndDeleted()
		{
			Repository repository = Connect(EConnectToOmsUsing.SDS);
			RemoteAppStoredProcess sp = Open(repository, "SP000001");
			DirectoryWrapper code = sp.SPSourceCodeRepositories.Item(0);
			Assert.Equal("monthly_report.code", ((GARRETRACodeFileWrapper)code.FilesInDirectory[0]).Name);

			// Creating the wrapper registers a second code directory for the execution server,
			// which then appears at index 1.
			new DirectoryWrapper("/archive", "Old programs", sp.SPExecutionServerContext, sp.SPExecutionLogicalServer, DirectoryWrapper.EDirectoryType.GARRETRACodeDirectory);
			DirectoryWrapper archive = sp.SPSourceCodeRepositories.Item(1);
			Assert.Equal("/archive", archive.Name);
			archive.Name = "/attic";
			archive.SaveToMetadataServer();
			Assert.Equal("/attic", sp.SPSourceCodeRepositories.Item(1).Name);
			sp.SPSourceCodeRepositories.Item(1).DeleteFromMetadataServer();
			Assert.Equal(1, sp.SPSourceCodeRepositories.Count);

			// The directory still used by the stored process cannot be deleted: the call throws,
			// and the list keeps it.
			ApplicationWarningException e = Assert.Throws<ApplicationWarningException>(() => code.DeleteFromMetadataServer());
			Assert.EndsWith(" 1", e.Details);
			Assert.Equal(1, sp.SPSourceCodeRepositories.Count);
		}

		[Fact]
		public void DataOnTheServersHostFindsItsExecutionServer()
		{
			Repository repository = Connect(EConnectToOmsUsing.SDS);
			RemoteAppStoredProcess sp = Open(repository, "SP000001");

			// The dataset lives on the same host as the execution server, so that server is
			// offered and the list of all execution servers is not shown.
			sp.ConfigureLibrefs(new ArrayList(new string[] { "GARRETRA:\\Dataset\\localhost\\Sample\\STUDENTS" }), null);

			Assert.Equal("Main - Logical Stored Process Server", sp.DataServers["LS000001"]);
			Assert.False(sp.RAMSettings.ShowAllExecutionServers);
			Assert.Equal("Sample", ((LibrefWrapper)sp.RAMSettings.LibrefData[0]).Libname);
		}

		[Fact]
		public void HostLooksUpIdEntityAndServerFromTheOpenName()
		{
			Connect(EConnectToOmsUsing.SDS);
			StoredProcessModelUtilities utilities = new StoredProcessModelUtilities();
			IEntity entity;
			int nTotal, nExpert;

			Assert.Equal("SP000001", utilities.GetStoredProcessIDFromOpenName(MONTHLY_REPORT));
			utilities.GetStoredProcessEntity(MONTHLY_REPORT, string.Empty, out entity, out nTotal, out nExpert);
			Assert.Equal("Monthly report", ((Entity)entity).Name);
			// The sample has three parameters, one of which is marked expert.
			Assert.Equal(3, nTotal);
			Assert.Equal(1, nExpert);
			ServerInformation info = utilities.GetServerInformation(MONTHLY_REPORT, string.Empty);
			Assert.Equal(EServerType.StoredProcessServer, info.ServerType);
			Assert.Equal("Stored Process", info.ProductName);
			Assert.Equal("9.1", info.SoftwareVersion);
			Assert.Equal("localhost", info.PhysicalMachine);
		}

		[Fact]
		public void UnknownOpenNameFindsNoIdAndLoadsNothing()
		{
			Repository repository = Connect(EConnectToOmsUsing.SDS);

			// A name that does not exist and a real name in the wrong folder both give an empty
			// id.
			Assert.Equal(string.Empty, repository.GetIDFromOpenName("GARRETRA:\\StoredProcess\\Stored Processes\\Samples\\Reports\\Yearly report"));
			Assert.Equal(string.Empty, repository.GetIDFromOpenName("GARRETRA:\\StoredProcess\\Stored Processes\\Samples\\Archive\\Monthly report"));
			// Loading an unknown id raises a terminate error that wraps the COM failure.
			ApplicationTerminateOMSErrorException e = Assert.Throws<ApplicationTerminateOMSErrorException>(() => Open(repository, "SP999999"));
			Assert.IsType<COMException>(e.InnerException);
		}

		[Fact]
		public void RefusedServerLoginIsAskedAgainUntilGivenOrCancelled()
		{
			Repository repository = Connect(EConnectToOmsUsing.SDS);
			RemoteAppStoredProcess sp = Open(repository, "SP000001");
			m_strServerPassword = "wrong";

			// Prompt 1 gets the wrong password and is refused, and prompt 2 gets "spuser" and
			// succeeds, so there are two prompts. The second read uses the cached login and asks
			// nothing.
			sp.ReadCodeFromStoredProcessServer();
			Assert.Equal(2, m_lstPrompts.Count);
			Assert.Equal("Main - Logical Stored Process Server", m_lstPrompts[0]);
			sp.ReadCodeFromStoredProcessServer();
			Assert.Equal(2, m_lstPrompts.Count);

			CredentialManager.Clear();
			// The two dummy entries push the count to four, so the next prompt is the fifth, gets
			// null credentials and cancels the read.
			m_lstPrompts.Add("cancel from now on");
			m_lstPrompts.Add("cancel from now on");
			Assert.Throws<ApplicationUserCancelException>(() => sp.ReadCodeFromStoredProcessServer());
		}
	}
}
