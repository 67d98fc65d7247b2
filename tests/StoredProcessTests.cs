using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using GARRETRA.EG.StoredProcesses.Model;
using GARRETRA.EG.StoredProcesses.Model.Utilities;
using GARRETRA.EG.Utilities;
using GARRETRAMetadata;
using Xunit;

namespace GARRETRAEG.Tests
{
	public class StoredProcessTests : TemporaryFolderTests
	{
		private string NewFolder()
		{
			return Path.Combine(m_strFolder, Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// A remote application named Listing whose program and page go to the folder; its message
		/// boxes get the answer and are counted in questions.
		/// </summary>
		private static RemoteAppIntrNet NewApp(string strFolder, UtilErrorDialog.EDialogResult answer, ArrayList questions)
		{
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
			app.RAMSettings.GARRETRAOutputDirectory = strFolder;
			app.RAMSettings.GARRETRAOutputFilename = "listing.code";
			app.RAMSettings.HTMLFilePath = strFolder;
			app.RAMSettings.HTMLFileName = "listing.html";
			app.RAMSettings.WebURL = "http://localhost/cgi-bin/broker";
			app.RAMSettings.WebProgramLib = "sample";
			return app;
		}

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

		private static SPParameterGroup AddGroup(RemoteAppBase app, string strName)
		{
			SPParameterGroup g = new SPParameterGroup(strName + " #" + AppModel.GetNextUniqueValue());
			g.Name = strName;
			app.ParameterGroups.Add(g, app.RootGroup.Id);
			return g;
		}

		private static string Order(RemoteAppBase app, SPParameterGroup group)
		{
			string strOrder = string.Empty;
			for (string strId = group.FirstParameterID; null != strId; strId = ((SPParameter)app.Parameters[strId]).NextParameterId)
			{
				strOrder += ((SPParameter)app.Parameters[strId]).Name + " ";
			}
			return strOrder.Trim();
		}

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
			app.UpdateGeneratedGARRETRACode();

			Assert.True(app.AppContainsAllRequiredFields());
			Assert.Equal(ESaveStoredProcessResult.Successful, app.saveToDisk());

			Assert.Single(questions);
			string strProgram = File.ReadAllText(Path.Combine(strFolder, "listing.code"));
			Assert.Contains("%global  maxage;", strProgram);
			Assert.Contains("%macro appsrv_setup;", strProgram);
			Assert.Contains("ods &_ODSDEST close;", strProgram);
			Assert.Contains("name=\"_program\" value=\"sample.listing.code\"", File.ReadAllText(Path.Combine(strFolder, "listing.html")));

			RemoteAppIntrNet reloaded = new RemoteAppIntrNet(app.RAMSettings.SerializeMe());
			Assert.Equal("Listing", reloaded.Name);
			Assert.Equal(app.RootGroup.Id, reloaded.RootGroup.Id);
			SPParameterGroup loadedFilters = (SPParameterGroup)reloaded.RootGroup.FirstChild;
			Assert.Equal("Filters", loadedFilters.Name);
			Assert.Equal("MaxAge", Order(reloaded, loadedFilters));
			Assert.Equal(app.OriginalSAScode, reloaded.RAMSettings.OriginalSAScode);
		}

		[Fact]
		public void SaveToDiskStopsWhenTheUserCancelsTheMissingFolder()
		{
			string strFolder = NewFolder();
			ArrayList questions = new ArrayList();
			RemoteAppIntrNet app = NewApp(strFolder, UtilErrorDialog.EDialogResult.Cancel, questions);
			app.UpdateGeneratedGARRETRACode();

			ESaveStoredProcessResult result = app.saveToDisk();

			Assert.Equal(ESaveStoredProcessResult.MetadataSuccessful | ESaveStoredProcessResult.UserCanceled, result);
			Assert.False(Directory.Exists(strFolder));

			app.RAMSettings.HTMLFileName = " ";
			Assert.False(app.AppContainsAllRequiredFields());
			app.RAMSettings.CreateWebInterface = false;
			Assert.True(app.AppContainsAllRequiredFields());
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

			Assert.Equal(app.OriginalSAScode, RemoteAppBase.StripEGGeneratedCode(strCode).Trim());

			RemoteAppIntrNet fromCode = new RemoteAppIntrNet(null);
			fromCode.ParameterGroups = new HierarchicalHashtable();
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
			LibrefWrapper lw = new LibrefWrapper("DB", "LIBNAME DB odbc user={0} pw={1}", LibrefWrapper.EDatasetType.Input, "localhost");
			lw.Username = "ann";
			lw.Password = "abc";

			Assert.Equal("LIBNAME DB odbc user=ann pw=***", lw.LibnameStatement);
			Assert.Equal("LIBNAME DB odbc user=ann pw=abc", lw.LibnameStatementWithExposedPasswords);
			lw.UseCustomLibnameStatement = true;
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

			Assert.True(second.PromoteMe());
			Assert.Same(second, app.RootGroup.FirstChild);
			Assert.False(second.PromoteMe());
			Assert.True(second.DemoteMe());
			Assert.Same(first, app.RootGroup.FirstChild);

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
			p.FloatRangeMaximum = double.MinValue;
			p.IsRequired = true;
			p.IsExpert = true;
			p.ListOptionType = SPParameterType.EListOptionTypes.MultipleSelection;
			p.EnumeratedPairs = new string[,] { { "Light", "0.5" }, { "Heavy", "9" }, { "Any", "" } };

			SPParameter q = new SPParameter();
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
			SPParameterTypes types = new SPParameterTypes();

			Assert.Equal(new object[] { SPParameterType.EConstraintTypes.None, SPParameterType.EConstraintTypes.EnumeratedList, SPParameterType.EConstraintTypes.StringLength },
				Sorted(types["String", 12].SupportedConstraintTypes.Keys));
			Assert.Equal(new object[] { SPParameterType.EConstraintTypes.None, SPParameterType.EConstraintTypes.IntegerRange },
				Sorted(types["Integer", 4].SupportedConstraintTypes.Keys));
			Assert.Equal("Floating point range", types["Float", 6].SupportedConstraintTypes[SPParameterType.EConstraintTypes.FloatingPointRange]);
			Assert.Equal(new object[] { SPParameterType.EConstraintTypes.None }, Sorted(types["Boolean", 16].SupportedConstraintTypes.Keys));
			Assert.True(types["Multi-line Text", -1].SupportsMultiLineText);
			SPParameterType unknown = types["Text", 12];
			Assert.Equal("Text", unknown.OriginalName);
			Assert.NotSame(unknown, types["Text", 12]);
		}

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
			Add(app, app.RootGroup, "Gone", "String", 12, "g").Delete();

			string strPage = Page(app);

			Assert.Contains("<input type=\"radio\" name=\"flag\" value=\"false\" checked>No", strPage);
			Assert.Contains("<select name=\"colors\" size=\"2\" multiple>", strPage);
			Assert.Contains("<option value=\"R\" selected>Red</option>", strPage);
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
			age.IntegerRangeMinimum = int.MaxValue;
			age.IntegerRangeMaximum = 16;
			age.IntegerRangeIncrement = 2;
			age.IsRequired = true;
			for (int i = 0; i < 3; i++)
			{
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
			MethodInfo handle = typeof(AppModel).GetMethod("HandleOMSConnectionErrors", BindingFlags.NonPublic | BindingFlags.Static);
			TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => handle.Invoke(null, new object[] { new COMException(strMessage) }));
			return (ApplicationTerminateOMSErrorException)e.InnerException;
		}

		[Fact]
		public void ConnectionErrorsAreExplainedFromTheServersReply()
		{
			string nl = Environment.NewLine;

			ApplicationTerminateOMSErrorException e = ConnectionError("<connectionAttempts><connectionAttempt><status>0x8007052E</status>"
				+ "<saslogin>ann</saslogin><sasmachinednsname>localhost</sasmachinednsname><sasport>8561</sasport>"
				+ "<description>Bad password</description></connectionAttempt></connectionAttempts>");

			Assert.Equal("Metadata server error", e.Caption);
			Assert.Equal("Login attempt failed.The following connection information is being used" + nl + nl + "Machine name:localhost" + nl
				+ "Port:8561" + nl + "Login:ann" + nl + nl + "Please check to see that your login and password a" + nl + nl
				+ "Server error message:Bad password", e.Details);
			Assert.Equal("Unrecognized error:" + nl + nl + "GARRETRA EG encountered an unrecognized error" + nl + nl + "Server error message:Out of memory",
				ConnectionError("<Exceptions>Out of memory</Exceptions>").Details);
			Assert.Equal("Server unreachable", ConnectionError("Server unreachable").Details);
		}

		[Fact]
		public void DiffMarksLinesNormalChangedAddedAndDeleted()
		{
			string nl = Environment.NewLine;
			FilePartition a, b;

			Diff.DoDiff("one" + nl + "two" + nl + "three" + nl + "four", "one" + nl + "2" + nl + "three" + nl + "3.5" + nl + "four" + nl + "five", out a, out b);

			Assert.Equal(6, a.GetNonBlankLines());
			Assert.Equal(6, b.GetNonBlankLines());
			string[] expected = { "one|one|Normal", "two|2|Changed", "three|three|Normal", "|3.5|Added", "four|four|Normal", "|five|Added" };
			for (int i = 0; i < expected.Length; i++)
			{
				Assert.Equal(expected[i], a.GetLine(i) + "|" + b.GetLine(i) + "|" + b.GetStatusLine(i));
			}

			Diff.DoDiff("keep" + nl + "drop" + nl + "end", "keep" + nl + "end", out a, out b);
			Assert.Equal(ELineStatus.Deleted, a.GetStatusLine(1));
			Assert.Equal("drop", a.GetLine(1));
			Assert.Equal("end", b.GetLine(2));
		}
	}
}
