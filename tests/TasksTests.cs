/*
 * Runs the linear regression model connected to the FITNESS member and checks several things: the
 * program text it generates, its validity reasons, the conversion of pre-3 state, and XML state
 * round trips. It also covers the framework's conditions, code fragments, input slots, catalogue
 * data and option lists. NewModel gives each test a model with its roles filled, Bool reaches a
 * bool through its groups, and Code asserts validity before reading the program. Two tests run a
 * saved project, one through the automation Application and one through TaskHost.SubmitString. The
 * base class gives each test its own temporary folder, which is also set as the user's folder.
 */
using System;
using System.IO;
using GARRETRA.EG.Scripting;
using GARRETRA.EG.Tasks.CommonTaskClasses;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.LinearRegression;
using Xunit;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// The task framework (part 013) and the linear regression task (007) as a host runs them:
	/// the task connected to the stand-in catalogue's FITNESS member.
	/// </summary>
	public class TasksTests : TemporaryFolderTests
	{
		/// <summary>
		/// Full dataset path of server, library and member; every NewModel connects to it.
		/// </summary>
		private const string FITNESS = "GARRETRA:\\Dataset\\localhost\\Sample\\FITNESS";

		/// <summary>
		/// A null dep leaves the dependent role empty, for tests that load state or need the role
		/// missing. Regressors join in the order given, and the MODEL statement lists them in that
		/// order.
		/// </summary>
		private static LinearRegressionModel NewModel(string dep, params string[] indep)
		{
			LinearRegressionModel model = new LinearRegressionModel();
			model.Connect(FITNESS);
			if (dep != null)
				model.State.Roles["RoleDEP"].Variables.Add(model.ActiveData.Columns[dep]);
			foreach (string v in indep)
				model.State.Roles["RoleINDEP"].Variables.Add(model.ActiveData.Columns[v]);
			return model;
		}

		/// <summary>
		/// Every name but the last is a group, walked down from the model, and the last name is the
		/// bool. For "PredictionsGroup/Properties_SavePredictions" the loop runs once and the bool
		/// is read from that group; a name with no slash reads a bool of the model itself.
		/// </summary>
		private static PropertyBool Bool(TaskModel model, string path)
		{
			string[] names = path.Split('/');
			PropertyGroup g = null;
			for (int i = 0; i < names.Length - 1; i++)
				g = g == null ? model.GetPropertyGroup(names[i]) : g.GetPropertyGroup(names[i]);
			return g == null ? model.GetPropertyBool(names[names.Length - 1]) : g.GetPropertyBool(names[names.Length - 1]);
		}

		/// <summary>
		/// Fails the test with the model's reason when the program is invalid, so no assertion
		/// reads an invalid program.
		/// </summary>
		private static string Code(TaskModel model)
		{
			bool valid;
			string reason;
			model.GARRETRACodeValidity(out valid, out reason);
			Assert.True(valid, reason);
			return model.GARRETRACode();
		}

		[Fact]
		public void RegressionProgramFollowsRolesAndOptions()
		{
			// Default options give SELECTION=NONE; the strings are compared with their exact CRLF
			// line ends and tabs.
			LinearRegressionModel model = NewModel("Oxygen", "RunTime", "Age");
			string code = Code(model);
			Assert.Contains("PROC REG DATA=SAMPLE.FITNESS\r\n\t;\r\n", code);
			Assert.Contains("MODEL Oxygen = RunTime Age\r\n\t\t/\t\tSELECTION=NONE\r\n\t;\r\n", code);
			Assert.DoesNotContain("OUTPUT", code);
			Assert.DoesNotContain("GPLOT", code);
			Assert.DoesNotContain("PROC SORT", code);

			// A BY variable puts a sort step first, and PROC REG then reads the sorted WORK copy
			// and repeats BY.
			model.State.Roles["RoleBY"].Variables.Add(model.ActiveData.Columns["Name"]);
			model.GetPropertyOptionList("Properties_ModelSelectionMethod").Value = model.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "STEPWISE");
			model.GetPropertyOptionList("Properties_EffectsToInclude").Options["Age"].Selected = true;
			model.GetPropertyBool("Properties_IncludeIntercept").Value = false;
			model.GetPropertyOptionList("Properties_EstimateOptions").Options["CLB"].Selected = true;
			// A confidence of 90 percent gives ALPHA=0.1, that is 1 - 0.9.
			model.State.Properties.GetPropertyConfidenceLevel("Properties_ConfidenceLevel").SetPercentValue(0.9);
			// The studentized-residual plots against the regressors add an OUTPUT to WORK.TEMP and
			// a GPLOT step, which repeats BY and has one PLOT for each regressor.
			Bool(model, "ResidualPlotsGroup/Properties_ResidualIndepPlots/Properties_StudVsIndep").Value = true;
			// Saving predictions of the original sample adds a second OUTPUT, to WORK.PREDFITNESS,
			// and no PROC PRINT comes with it.
			Bool(model, "PredictionsGroup/Properties_OriginalSample").Value = true;
			Bool(model, "PredictionsGroup/Properties_SavePredictions").Value = true;
			code = Code(model);
			Assert.Contains("PROC SORT DATA=SAMPLE.FITNESS OUT=WORK.SORTFITNESS;\r\n\tBY Name;", code);
			Assert.Contains("PROC REG DATA=WORK.SORTFITNESS\r\n\t;\r\n\tBY Name;\r\n", code);
			// The forced effect comes first, and INCLUDE counts it.
			Assert.Contains("MODEL Oxygen = Age RunTime\r\n\t\t/\t\tSELECTION=STEPWISE\r\n\t\tSLE=0.5\r\n\t\tSLS=0.1\r\n\t\tINCLUDE=1\r\n\t\tNOINT\r\n\t\tCLB\r\n\t\tALPHA=0.1\r\n\t;", code);
			Assert.Contains("\tOUTPUT OUT=WORK.TEMP\r\n\t\tPREDICTED=_predicted1 RESIDUAL=_residual1", code);
			Assert.Contains("\tOUTPUT OUT=WORK.PREDFITNESS\r\n\t\tPREDICTED=PREDICTED_Oxygen;", code);
			Assert.Contains("PROC GPLOT DATA=WORK.TEMP\r\n\t;\r\n\tBY Name;\r\n", code);
			Assert.Contains("\tPLOT _rstudent1 * RunTime / VAXIS=AXIS1 HAXIS=AXIS2 VREF=0;\r\n", code);
			Assert.Contains("\tPLOT _rstudent1 * Age / VAXIS=AXIS1 HAXIS=AXIS2 VREF=0;\r\n", code);
			Assert.DoesNotContain("PROC PRINT", code);
		}

		[Fact]
		public void ValidityNeedsTheRolesAndSomethingToDo()
		{
			bool valid;
			string reason;
			LinearRegressionModel model = NewModel(null, "RunTime");
			model.GARRETRACodeValidity(out valid, out reason);
			Assert.False(valid);
			// The reason is a key followed by its arguments: the role's description key and the
			// minimum of 1.
			Assert.Equal("GARRETRACodeInvalid_RoleMinimum RoleDEP.Description 1", reason);

			model = NewModel("Oxygen", "RunTime");
			// With output display off and nothing else asked for, there is nothing to do.
			Bool(model, "PredictionsGroup/Properties_DisplayOutput").Value = false;
			model.GARRETRACodeValidity(out valid, out reason);
			Assert.False(valid);
			Assert.Equal("GARRETRACodeInvalid_DoSomething", reason);

			// Predicting on additional data that exists is something to do; a member that does
			// not exist is not.
			Dataset additional = model.State.InputData["AdditionalDataToPredict"];
			Bool(model, "PredictionsGroup/Properties_AdditionalData").Value = true;
			// The additional data is pointed at the active data's server, library and member, so
			// it exists.
			additional.Server = model.ActiveData.Server;
			additional.Libref = model.ActiveData.Libref;
			additional.Member = "FITNESS";
			model.GARRETRACodeValidity(out valid, out reason);
			Assert.True(valid, reason);
			// The member's existence is checked at each validation, so an unknown member makes the
			// task invalid again.
			additional.Member = "NOPE";
			model.GARRETRACodeValidity(out valid, out reason);
			Assert.Equal("GARRETRACodeInvalid_DoSomething", reason);
			Bool(model, "PredictionsGroup/Properties_AdditionalData").Value = false;

			model.GetPropertyOptionList("Properties_ModelSelectionMethod").Value = model.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "FORWARD");
			// An SLE of 1.5 is rejected under FORWARD, and the reason names that property.
			model.State.Properties.GetPropertyDouble("Properties_SLE").Value = 1.5;
			Bool(model, "PredictionsGroup/Properties_DisplayOutput").Value = true;
			model.GARRETRACodeValidity(out valid, out reason);
			Assert.False(valid);
			Assert.Equal("GARRETRACodeInvalid_PropertyValue PropSLE.Description", reason);
		}

		[Fact]
		public void Pre3StateIsMigrated()
		{
			// State in the old field format. The assertions below show the program the converted
			// state produces.
			string pre3 = "<LinearRegression>"
				+ "<m_strDMServer Value=\"localhost\" />"
				+ "<m_listRegressorVars><Item Value=\"RunTime\" /><Item Value=\"Age\" /></m_listRegressorVars>"
				+ "<m_listDepVars><Item Value=\"Oxygen\" /></m_listDepVars>"
				+ "<m_strSLE_0 Value=\"0.3\" />"
				+ "<m_lSelectionMethod Value=\"1\" />"
				+ "<m_bIntercept Value=\"0\" />"
				+ "<m_fModelEstOptions Value=\"33\" />"
				+ "<m_strConfidenceLevel Value=\"99\" />"
				+ "<m_saInclude><Item Value=\"Age\" /></m_saInclude>"
				+ "<m_lPredictionsOptions Value=\"33\" />"
				+ "<m_strPredOutTablePerm Value=\"WORK.FITPRED\" />"
				+ "<m_arySections><Section><m_lResID Value=\"16009\" /><m_strText Value=\"Oxygen model\" /></Section></m_arySections>"
				+ "<m_mapTaskVarLabels><Entry><m_strKey Value=\"Oxygen\" /><m_strValue Value=\"Intake\" /></Entry></m_mapTaskVarLabels>"
				+ "<m_mapCodeStatements><Statement><m_lResID Value=\"8500\" /><m_aryCodePieces><m_aryCodePieces_0>"
				+ "<m_lstrCode Value=\"OPTIONS NODATE;\" /><m_strLabel Value=\"\" /></m_aryCodePieces_0></m_aryCodePieces></Statement></m_mapCodeStatements>"
				+ "</LinearRegression>";
			string guid = null;
			string xml3;
			// A fresh model does the conversion; guid goes in null by ref and the new-format XML
			// comes out in xml3.
			new LinearRegressionModel().ProcessPre3TaskStateXML(pre3, ref guid, out xml3);

			LinearRegressionModel model = NewModel(null);
			model.XmlState = xml3;
			string code = Code(model);
			// The old section text becomes TITLE1, and the old code statement is placed before
			// PROC REG.
			Assert.Contains("TITLE1 \"Oxygen model\";\r\nFOOTNOTE;", code);
			Assert.Contains("OPTIONS NODATE;\r\nPROC REG DATA=SAMPLE.FITNESS", code);
			// A confidence of 99 gives ALPHA=0.01, and the forced Age comes first with INCLUDE=1
			// counting it.
			Assert.Contains("MODEL Oxygen = Age RunTime\r\n\t\t/\t\tSELECTION=FORWARD\r\n\t\tSLE=0.3\r\n\t\tINCLUDE=1\r\n\t\tNOINT\r\n\t\tCLB\r\n\t\tPCORR1 PCORR2\r\n\t\tALPHA=0.01\r\n", code);
			Assert.Contains("\tOUTPUT OUT=WORK.FITPRED\r\n\t\tPREDICTED=PREDICTED_Oxygen;", code);
			Assert.Contains("\tLABEL Oxygen=\"Intake\";\r\n", code);
		}

		[Fact]
		public void StateRoundTripsAndOneDependentVariableIsKept()
		{
			// Sets a selection method, a forced effect, plot options, custom code, a two-line
			// title and an additional member, so the round trip below covers each kind.
			LinearRegressionModel model = NewModel("Oxygen", "RunTime", "Age", "Weight");
			model.GetPropertyOptionList("Properties_ModelSelectionMethod").Value = model.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "BACKWARD");
			model.State.Properties.GetPropertyDouble("Properties_SLS").Value = 0.05;
			model.GetPropertyOptionList("Properties_EffectsToInclude").Options["Weight"].Selected = true;
			Bool(model, "PredictedPlotsGroup/Properties_PredictedPlots/Properties_ObsVsIndep").Value = true;
			model.GetPropertyGroup("PredictedPlotsGroup").GetPropertyOptionList("Properties_ShowLimits").SelectedIndex = 2;
			model.State.CustomCode["BeforeModelStmt"].UserCode = "* a comment;";
			model.State.Titles["TitleProcReg"].Text = "Oxygen\nby run time";
			model.State.InputData["AdditionalDataToPredict"].Member = "NEWRUNNERS";
			string code = Code(model);
			Assert.Contains("SYMBOL1 VALUE=DOT COLOR=BLUE INTERPOL=RLCLI95;", code);

			LinearRegressionModel loaded = NewModel(null);
			bool raised = false;
			loaded.XmlStateChanged += delegate { raised = true; };
			loaded.XmlState = model.XmlState;
			Assert.True(raised);
			// The loaded model makes the same program and writes back identical XML.
			Assert.Equal(code, Code(loaded));
			Assert.Equal(model.XmlState, loaded.XmlState);
			Assert.Equal("NEWRUNNERS", loaded.State.InputData["AdditionalDataToPredict"].Member);

			// The source now has two dependent variables. Loading it shows a message box, which
			// the second delegate answers with OK.
			model.State.Roles["RoleDEP"].Variables.Add(model.ActiveData.Columns["Age"]);
			loaded = NewModel(null);
			Dialogs.Answer(delegate { loaded.XmlState = model.XmlState; }, delegate(System.Windows.Forms.Form box) { Dialogs.Press(box, "OK"); });
			// After that load the dependent role is empty, while all 3 regressors come through.
			Assert.Equal(0, loaded.State.Roles["RoleDEP"].Variables.Count);
			Assert.Equal(3, loaded.State.Roles["RoleINDEP"].Variables.Count);
		}

		[Fact]
		public void TaskOfAProjectRunsThroughItsPlugIn()
		{
			string file = Path.Combine(m_strFolder, "sample.egp");
			// The project is copied into the test's own folder, which the base class deletes after
			// the test.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.egp"), file);
			Application app = new Application();
			try
			{
				app.PromptForCredentials = false;
				ISASEGProject prj = ((ISASEGApplication)app).Open(file);
				// The first task under the FITNESS data element of the opened project.
				ISASEGTask task = (ISASEGTask)((ISASEGData)prj.DataCollection["FITNESS"]).Tasks[0];
				task.Run();
				string code = task.TaskCode.Text;
				Assert.Contains("PROC REG DATA=SAMPLE.FITNESS", code);
				Assert.Contains("MODEL Oxygen = RunTime Age Weight\r\n\t\t/\t\tSELECTION=STEPWISE", code);
				Assert.Contains("\tPLOT _rstudent1 * _predicted1", code);
				Assert.Contains("NOTE:", task.Log.Text);
			}
			finally
			{
				// Quit unhooks the application's credential handlers before quitting; it sits in
				// finally so it runs even when an assertion fails.
				TaskHost.Quit(app);
			}
		}

		[Fact]
		public void TaskOfAProjectWithAnOldStateRunsConverted()
		{
			string file = Path.Combine(m_strFolder, "old.egp");
			// A minimal project: data element D1 opens FITNESS, and task T1, carrying the model's
			// CLSID, holds its state in the old format.
			File.WriteAllText(file, "<Project Label=\"Old\">"
				+ "<Element Id=\"D1\" Type=\"Data\" Label=\"FITNESS\"><OpenName>" + FITNESS + "</OpenName></Element>"
				+ "<Element Id=\"T1\" Type=\"Task\" Label=\"Linear Regression\"><Server>localhost</Server><Input>D1</Input>"
				+ "<ClassID>" + new LinearRegressionModel().CLSID + "</ClassID><State><LinearRegression>"
				+ "<m_listRegressorVars><Item Value=\"RunTime\" /><Item Value=\"Age\" /></m_listRegressorVars>"
				+ "<m_listDepVars><Item Value=\"Oxygen\" /></m_listDepVars>"
				+ "<m_strSLE_1 Value=\"0.3\" /><m_strSLS_1 Value=\"0.1\" /><m_lSelectionMethod Value=\"3\" />"
				+ "</LinearRegression></State></Element></Project>");
			// SubmitString opens the project with the installed task plug-ins and returns T1's
			// program; the old SLE_1 and SLS_1 fields come out as SLE and SLS.
			string code = TaskHost.SubmitString(file);
			Assert.Contains("PROC REG DATA=SAMPLE.FITNESS", code);
			Assert.Contains("MODEL Oxygen = RunTime Age\r\n\t\t/\t\tSELECTION=STEPWISE\r\n\t\tSLE=0.3\r\n\t\tSLS=0.1\r\n", code);
		}

		[Fact]
		public void ConditionsAreEvaluatedWhenRead()
		{
			LinearRegressionModel model = NewModel("Oxygen");
			// A group G with bool B and an inner group holding Deep, an int N and an effects
			// property are added to the state, so the expressions can name them.
			PropertyGroup g = new PropertyGroup("G", model);
			PropertyBool b = new PropertyBool("B", g);
			g.Properties.Add(b);
			PropertyGroup inner = new PropertyGroup("Inner", g);
			g.Properties.Add(inner);
			PropertyBool deep = new PropertyBool("Deep", inner);
			inner.Properties.Add(deep);
			PropertyInt n = new PropertyInt("N", model);
			PropertyGLMEffects effects = new PropertyGLMEffects("Effects", model);
			model.State.Properties.Add(g);
			model.State.Properties.Add(n);
			model.State.Properties.Add(effects);
			// The probe sits in Inner, so pGroup:container in an expression resolves to Inner, the
			// group holding the probe.
			PropertyBool probe = new PropertyBool("Probe", inner);
			inner.Properties.Add(probe);

			string[] expressions = new string[]
			{
				"pGroup:G.pBool:B", "!pGroup:G.pBool:B & 1 = 1", "pGroup:G.pGroup:Inner.pBool:Deep | role:RoleINDEP.count > 0",
				"roleCount:RoleDEP = 1 & pInt:N = 2", "pGroup:G.any(true)", "pGroup:container.pBool:Deep",
				"!(pOpList:Properties_ModelSelectionMethod.NONE | false)", "pGLM:Effects.maxWays > 1 & pGLM:Effects.anyClassEffectWayIs(2)",
				"pGroup:Missing.pBool:B | pBool:Nothing | role:RoleNone.count > 0"
			};
			// Read with every value at its default, only the second expression is true.
			string before = Values(probe, model, expressions);
			b.Value = true;
			deep.Value = true;
			n.Value = 2;
			model.GetPropertyOptionList("Properties_ModelSelectionMethod").Value = model.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "CP");
			effects.Effects.Add("Age*Weight", "Age by weight", true);
			// The string read before the changes differs from the one read after, so each
			// condition is evaluated when its Value is read.
			Assert.Equal("010000000", before);
			// ToString wraps the last expression in parentheses; it names a group, bool and role
			// that don't exist, and it reads false rather than failing.
			Assert.Equal("(pGroup:Missing.pBool:B | pBool:Nothing | role:RoleNone.count > 0)", probe.Condition.ToString());
			// Traced: roleCount:RoleDEP = 1 and N = 2 make the fourth true; CP is not NONE, so the
			// seventh is !(false | false), true; the added Age*Weight effect makes the eighth
			// true.
			Assert.Equal("101111110", Values(probe, model, expressions));
			probe.Condition.SetExpression("pBool:B &", model);
			// A dangling & is accepted by SetExpression and throws FormatException only when Value
			// is read.
			Assert.Throws<FormatException>(delegate { bool v = probe.Condition.Value; });
		}

		/// <summary>
		/// Sets each expression on the probe in turn and appends 1 or 0 for its value; the probe
		/// keeps the last expression.
		/// </summary>
		private static string Values(PropertyBool probe, TaskModel model, string[] expressions)
		{
			string values = string.Empty;
			foreach (string e in expressions)
			{
				probe.Condition.SetExpression(e, model);
				values += probe.Condition.Value ? "1" : "0";
			}
			return values;
		}

		[Fact]
		public void FragmentParametersAreReadWhenTheCodeIsMade()
		{
			LinearRegressionModel model = NewModel("Oxygen", "RunTime", "Age");
			PropertyCodeFragment include = model.GetPropertyCodeFragment("PropInclude");
			model.GetPropertyOptionList("Properties_ModelSelectionMethod").Value = model.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "FORWARD");
			// INCLUDE counts the selected effects to include: 0 here, and 2 once two are selected.
			Assert.Equal("\t\tINCLUDE=0\r\n", include.GARRETRACode(0));
			model.GetPropertyOptionList("Properties_EffectsToInclude").Options["RunTime"].Selected = true;
			model.GetPropertyOptionList("Properties_EffectsToInclude").Options["Age"].Selected = true;
			// A private property of the task, read anew.
			Assert.Equal("\t\tINCLUDE=2\r\n", include.GARRETRACode(0));
			Assert.Equal(string.Empty, include.GARRETRACode(7));

			PropertyCodeFragment f = new PropertyCodeFragment("F", model);
			f.Fragments[0].Code = "{0}|{1}|{2}";
			// Each placeholder gets a parameter read from the regressors through a named member
			// with its arguments: names prefixed with P, names joined by commas, and the count.
			f.Fragments[0].SetParameter(0, model.State.Roles["RoleINDEP"].Variables, "BuildOutVarnamesFromNames", "P");
			f.Fragments[0].SetParameter(1, model.State.Roles["RoleINDEP"].Variables, "GetVars", ',');
			f.Fragments[0].SetParameter(2, model.State.Roles["RoleINDEP"].Variables, "Count");
			f.Fragments[1].Code = "second";
			f.Fragments[1].Condition.SetExpression("roleCount:RoleINDEP > 2", model);
			// Weight joins after the parameters are set and still appears, so they are read when
			// the code is made. The 3 regressors meet the second fragment's condition, and its
			// text follows with no separator.
			model.State.Roles["RoleINDEP"].Variables.Add(model.ActiveData.Columns["Weight"]);
			Assert.Equal("P_RunTime P_Age P_Weight|RunTime,Age,Weight|3second", f.GARRETRACode());
			// A false condition on the property itself empties its code.
			f.Condition.SetExpression("false", model);
			Assert.Equal(string.Empty, f.GARRETRACode(0));
		}

		[Fact]
		public void InputSlotFallsBackToTheNearestLowerActiveSlot()
		{
			LinearRegressionModel model = NewModel("Oxygen", "RunTime");
			CurrentInputDataSelector slots = model.CurrentInputData;
			// Asks for slot 2, the sorted data, which exists only once SortByVariables has had BY
			// variables to sort by.
			slots.State = 2;
			model.SortByVariables(model.ActiveData, model.State.OutputData["Sorted"]);
			// No BY variables: no sort, and neither additional data (slot 1).
			Assert.Equal("SAMPLE.FITNESS", model.CurrentInputDataName);
			model.State.Roles["RoleBY"].Variables.Add(model.ActiveData.Columns["Name"]);
			model.SortByVariables(model.ActiveData, model.State.OutputData["Sorted"]);
			Assert.Equal("WORK.SORTFITNESS", model.CurrentInputDataName);

			slots.State = 5;
			Assert.Equal("WORK._PRED", model.CurrentInputDataName);
			Bool(model, "PredictionsGroup/Properties_SavePredictions").Value = true;
			// Slot 4 (the saved predictions) needs a sample to predict; slot 3 is always made.
			Assert.Equal("WORK.TEMP", model.CurrentInputDataName);
			// With additional data, the saved-predictions slot becomes active, and its name with
			// options adds a WHERE that keeps only rows not from the active data.
			Bool(model, "PredictionsGroup/Properties_AdditionalData").Value = true;
			Assert.Equal("WORK.PREDFITNESS(WHERE=(NOT _FromActiveData))", model.CurrentInputDataNameWithOptions);
		}

		[Fact]
		public void DataComesFromTheCatalogueMember()
		{
			LinearRegressionModel model = NewModel("Oxygen");
			// The name is given in capitals here, and the lookup still finds the column with its
			// display name.
			Variable age = model.ActiveData.Columns["AGE"];
			Assert.Equal("Age in years", age.DisplayName);
			Assert.False(age.IsCharacter);
			Assert.True(model.ActiveData.Columns["Name"].IsCharacter);
			StateChangedEventArgs told = null;
			age.StateChanged += delegate(object sender, StateChangedEventArgs e) { told = e; };
			// Generating discrete values fills them in ascending order and raises the variable's
			// StateChanged with a DiscreteValuesChanged event that names the variable.
			age.GenerateDiscreteValues(true);
			Assert.Equal("38 40 42 43 44 45 47", string.Join(" ", Array.ConvertAll(age.DiscreteValues.ToArray(), System.Convert.ToString)));
			Assert.Same(age, ((VariableChangedEventArgs)told).Variable);
			Assert.Equal(EventTypes.DiscreteValuesChanged, told.EventType);

			Dataset extra = model.State.InputData["AdditionalDataToPredict"];
			extra.Server = "localhost";
			extra.Libref = "SAMPLE";
			extra.Member = "STUDENTS";
			// Exists checks the catalogue at each read: STUDENTS is there, NOSUCH is not.
			Assert.True(extra.Exists);
			extra.Member = "NOSUCH";
			Assert.False(extra.Exists);
		}

		[Fact]
		public void OptionListsFollowTheirRoleAndRoleEventsTellTheVariable()
		{
			LinearRegressionModel model = NewModel("Oxygen", "RunTime", "Age");
			PropertyOptionList list = model.GetPropertyOptionList("Properties_EffectsToInclude");
			Role indep = model.State.Roles["RoleINDEP"];
			string events = string.Empty;
			indep.StateChanged += delegate(object sender, StateChangedEventArgs e)
			{
				RoleChangedEventArgs r = (RoleChangedEventArgs)e;
				// Added variables log +name, removed ones -name, and every other event a dot; each
				// change to the role shows as its own event followed by one more.
				events += e.EventType == EventTypes.VariableInRole ? "+" + r.Variable.Name : e.EventType == StateChangedEventType.VariableRemoved ? "-" + r.Variable.Name : ".";
			};
			// Selecting an option raises no event on the role.
			list.Options["Age"].Selected = true;
			indep.Variables.Add(model.ActiveData.Columns["Weight"]);
			indep.Variables.RemoveAt(0);

			Assert.Equal("+Weight.-RunTime.", events);
			// The list follows the role: RunTime's option is gone, Age keeps its selection and
			// first place, and Weight's option points at the role's own variable object.
			Assert.Equal(2, list.Options.Count);
			Assert.Equal("Age", list.Options[0].Name);
			Assert.True(list.Options[0].Selected);
			Assert.Same(indep.Variables[1], list.Options[1].RelatedObject);
			Assert.Equal("Weight", list.Options[1].GARRETRAOption);
			Assert.Equal(StateChangedEventType.ValueChanged, EventTypes.PropertyChanged);
		}

		[Fact]
		public void NestedAndAddedGroupsRoundTrip()
		{
			LinearRegressionModel model = NewModel("Oxygen", "RunTime");
			// A Container group in the state holds a PredictedPlotsPropertyGroup named obj0, which
			// holds an Inner group with three properties that obj0's class doesn't make.
			PropertyGroup container = new PropertyGroup("Container", model);
			model.State.Properties.Add(container);
			PredictedPlotsPropertyGroup added = new PredictedPlotsPropertyGroup("obj0", model);
			container.Properties.Add(added);
			PropertyGroup inner = new PropertyGroup("Inner", added);
			added.Properties.Add(inner);
			PropertyUserItemList items = new PropertyUserItemList("Items", inner);
			items.Items.FromString("2 5");
			inner.Properties.Add(items);
			PropertyGLMEffects effects = new PropertyGLMEffects("Effects", model);
			effects.Effects.Add("RunTime*Age", "RunTime by Age", false);
			inner.Properties.Add(effects);
			PropertyString text = new PropertyString("Text", inner);
			text.Value = "x";
			inner.Properties.Add(text);
			added.GetPropertyBool("EnableShowLimits").Value = false;
			Bool(model, "Container/obj0/Properties_PredictedPlots/Properties_ObsVsPred").Value = true;

			LinearRegressionModel loaded = NewModel(null);
			loaded.XmlState = model.XmlState;
			PropertyGroup g = loaded.GetPropertyGroup("Container").GetPropertyGroup("obj0");
			// The loaded obj0 is rebuilt as a PredictedPlotsPropertyGroup and keeps both changed
			// bools.
			Assert.IsType<PredictedPlotsPropertyGroup>(g);
			Assert.False(g.GetPropertyBool("EnableShowLimits").Value);
			Assert.True(g.GetPropertyGroup("Properties_PredictedPlots").GetPropertyBool("Properties_ObsVsPred").Value);
			// Children the group's class does not make are made from their own class.
			inner = g.GetPropertyGroup("Inner");
			Assert.Equal("2 5\r\n", inner.GetPropertyUserItemList("Items").GARRETRACode());
			Assert.Equal("RunTime*Age", inner.Properties["Effects"].GARRETRACode());
			Assert.Equal("x", inner.GetPropertyString("Text").Value);
			// The reloaded state writes back XML identical to the source's.
			Assert.Equal(model.XmlState, loaded.XmlState);
		}
	}
}
