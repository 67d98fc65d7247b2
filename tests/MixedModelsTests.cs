/*
 * Tests the mixed models task as a host uses it. Each task is connected to SCORES, its roles,
 * properties and request groups are set, and the checks read the program text from GARRETRACode
 * and the validation reason from TaskHost.Reason. Further tests cover the XML state, migrated
 * pre-3 state and the panels bound to the state. Expected code is matched as exact substrings, CR
 * LF and tabs included, so any change in the generator's spacing shows up here. The base class
 * supplies m_strFolder, where one test writes a project file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.MixedModels;
using Xunit;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// The mixed models task as its host drives it, on the stand-in catalogue's SCORES (ID,
	/// Subject, Score, Taken).
	/// </summary>
	public class MixedModelsTests : TemporaryFolderTests
	{
		/// <summary>
		/// A catalogue path with server localhost, library Sample and member SCORES; the generated
		/// code refers to it as SAMPLE.SCORES.
		/// </summary>
		private const string Scores = "GARRETRA:\\Dataset\\localhost\\Sample\\SCORES";

		/// <summary>
		/// A task on SCORES with Score as the dependent variable and the CLASS variables and
		/// effects given (an effect of CLASS variables only is a class effect).
		/// </summary>
		private static MixedModels NewTask(string classes, params string[] effects)
		{
			MixedModels task = new MixedModels();
			task.Connect(Scores);
			task.State.Roles["RoleDEP"].Variables.Add(task.ActiveData.Columns["Score"]);
			foreach (string v in classes.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				task.State.Roles["RoleCLASS"].Variables.Add(task.ActiveData.Columns[v]);
			foreach (string e in effects)
				task.GetPropertyGLMEffects("GLMEffects").Effects.Add(e, e, e != "Taken");
			return task;
		}

		private static T AddRequest<T>(MixedModels task, string settings) where T : PropertyGroup
		{
			PropertyGroup container = task.GetPropertyGroup(settings);
			// A request group is made through its constructor that takes a name and the task. It
			// is named obj plus the group's current count, so requests added one after another get
			// obj0, obj1 and so on.
			T request = (T)Activator.CreateInstance(typeof(T), "obj" + container.Properties.Count, (TaskModel)task);
			container.Properties.Add(request);
			return request;
		}

		private static PropertyOptionList Effects(PropertyGroup request)
		{
			// Each request picks its effects from this option list of class effects, and an option
			// is selected by the effect's name.
			return request.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects");
		}

		private static void Select(PropertyOptionList list, string option)
		{
			// Sets the list's value to the option stored under that key.
			list.Value = list.Options[option];
		}

		[Fact]
		public void ProgramFromRolesAndOptions()
		{
			// CLASS holds Subject and ID, and the model has the single effect Subject.
			MixedModels task = NewTask("Subject ID", "Subject");
			Select(task.GetPropertyOptionList("PropMethod"), "ML");
			Select(task.GetPropertyOptionList("PropDDFM"), "SATTERTH");
			task.GetPropertyGroup("HypothesisGroup").GetPropertyBool("HType1").Value = true;
			RandomEffectsPropertyGroup random = AddRequest<RandomEffectsPropertyGroup>(task, "RandomEffectsSettings");
			Effects(random).Options["ID"].Selected = true;
			random.GetPropertyGroup("PropGMatrixOptions").GetPropertyBool("PropG").Value = true;
			RepeatedEffectsPropertyGroup repeated = AddRequest<RepeatedEffectsPropertyGroup>(task, "RepeatedEffectsSettings");
			Effects(repeated).Options["Subject"].Selected = true;
			// The option AR_1_ is written as TYPE=AR(1).
			Select(repeated.GetPropertyGroup("PropCovariates").GetPropertyOptionList("PropCovariatesOptions"), "AR_1_");
			LeastSquaresEffectsPropertyGroup lsmeans = AddRequest<LeastSquaresEffectsPropertyGroup>(task, "LeastSquaresEffectsSettings");
			Effects(lsmeans).Options["Subject"].Selected = true;
			Select(lsmeans.GetPropertyGroup("Comparisons").GetPropertyOptionList("PDIFF"), "ALL");
			Select(lsmeans.GetPropertyGroup("Comparisons").GetPropertyOptionList("ADJUST"), "TUKEY");
			lsmeans.GetPropertyGroup("ConfidenceLimits").GetPropertyBool("CL").Value = true;
			task.GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_OriginalSample").Value = true;

			// A null reason means the task is valid; the later validity tests read the reason
			// string the same way.
			Assert.Null(TaskHost.Reason(task));
			string code = task.GARRETRACode();
			// The title names the dependent variable once there is one.
			Assert.Contains("TITLE1 \"TitleProcReg_Default2 Score\";", code);
			Assert.Contains("PROC MIXED DATA = SAMPLE.SCORES\r\nMETHOD=ML\r\n;\r\n\tCLASS Subject ID\r\n\t;\r\n\tMODEL Score=Subject\t\t/\r\n", code);
			// HType1, turned on here, joins HType3, which is on by default, giving HTYPE=1 3.
			Assert.Contains("\t\tHTYPE=1 3\r\n", code);
			// With the original sample chosen for predictions, the output data sets WORK.PREDM and
			// WORK.PRED are named on the same line as DDFM.
			Assert.Contains("DDFM=SATTERTH\r\n OUTPM=WORK.PREDM OUTP=WORK.PRED;\r\n", code);
			// PropG adds G, and VC is the covariance type when none is chosen.
			Assert.Contains("RANDOM ID / G  TYPE=VC;\r\n", code);
			Assert.Contains("REPEATED Subject / TYPE=AR(1);\r\n", code);
			Assert.Contains("LSMEANS Subject / PDIFF=ALL ADJUST=TUKEY CL ALPHA=0.05;\r\nRUN;\r\nQUIT;\r\n", code);
			// No plot was asked for, so no GPLOT step is made.
			Assert.DoesNotContain("GPLOT", code);

			// The random-effect residuals are plotted against the predicted values also after the
			// plots against the grouping variables.
			PropertyGroup residuals = task.GetPropertyGroup("ResidualPlotsGroup");
			residuals.GetPropertyGroup("PropResidualPlots").GetPropertyBool("PropResVsIndep").Value = true;
			residuals.GetPropertyGroup("PropRandomResidualPlots").GetPropertyBool("PropRandResVsPred").Value = true;
			code = task.GARRETRACode();
			// The plot against ID and the plot against the predicted values both use the same axes
			// and draw a reference line at zero through VREF=0.
			Assert.Contains("\tPLOT RESID * ID = 1 / VAXIS=AXIS1 HAXIS=AXIS2 VREF=0;\r\n", code);
			Assert.Contains("AXIS2 LABEL=(\"LABEL_PREDICTED Score out of 100\");\r\n\tPLOT RESID * PRED = 1 / VAXIS=AXIS1 HAXIS=AXIS2 VREF=0;\r\n", code);
		}

		[Fact]
		public void TaskOfAProjectRunsThroughItsPlugIn()
		{
			MixedModels model = NewTask("Subject", "Subject");
			string file = Path.Combine(m_strFolder, "mixed.egp");
			// A minimal project: a data element D1 that opens SCORES, and a task element on server
			// localhost that takes D1 as input, names the task's class by its GUID and carries the
			// task's XML state.
			File.WriteAllText(file, "<Project Label=\"Mixed\">"
				+ "<Element Id=\"D1\" Type=\"Data\" Label=\"SCORES\"><OpenName>" + Scores + "</OpenName></Element>"
				+ "<Element Id=\"T1\" Type=\"Task\" Label=\"Mixed Models\"><Server>localhost</Server><Input>D1</Input>"
				+ "<ClassID>" + GARRETRA.EG.Tasks.CommonTaskClasses.TaskGlobals.TaskGUID(GARRETRA.EG.Tasks.CommonTaskClasses.TaskGlobals.Tasks.MixedModels) + "</ClassID><State>" + model.XmlState + "</State></Element>"
				+ "</Project>");
			string code = TaskHost.SubmitString(file);
			// The host's code must equal the code of the task built directly, so loading through
			// the project loses nothing that reaches the program.
			Assert.Equal(model.GARRETRACode(), code);
			Assert.Contains("PROC MIXED DATA = SAMPLE.SCORES", code);
		}

		[Fact]
		public void Pre3StateMigrates()
		{
			// Pre-3 state stores each setting as an element with a Value attribute. Effects carry
			// numeric IDs, 11 for Subject and 12 for ID, and the LSMEANS and RANDOM requests refer
			// to effects by these IDs, not by name.
			string pre3 = "<MixedModels>"
				+ "<m_strDMServer Value=\"localhost\"/>"
				+ "<m_listQuantVars><v Value=\"Taken\"/></m_listQuantVars>"
				+ "<m_listEffects>"
				+ "<e><m_strEffect Value=\"Subject\"/><m_strFriendlyEffect Value=\"Subject\"/><m_bIsClassEffect Value=\"1\"/><m_lEffectID Value=\"11\"/></e>"
				+ "<e><m_strEffect Value=\"ID\"/><m_strFriendlyEffect Value=\"ID\"/><m_bIsClassEffect Value=\"1\"/><m_lEffectID Value=\"12\"/></e>"
				+ "</m_listEffects>"
				+ "<m_strDependentVar Value=\"Score\"/>"
				+ "<m_listClassVars><v Value=\"Subject\"/><v Value=\"ID\"/></m_listClassVars>"
				+ "<m_lEstMethod Value=\"1\"/><m_lDF Value=\"3\"/><m_fHypothesisType Value=\"5\"/><m_bIntercept Value=\"0\"/>"
				+ "<m_bSolution Value=\"1\"/><m_fConfLimitsOpts Value=\"4\"/><m_strConfidenceLevel Value=\"90\"/>"
				+ "<m_mapTaskVarLabels><l><m_strKey Value=\"Score\"/><m_strValue Value=\"Test score\"/></l></m_mapTaskVarLabels>"
				+ "<m_arrayLSMeans><r><m_arrayEffectIDs><m_lID Value=\"11\"/></m_arrayEffectIDs><m_lDiff Value=\"2\"/><m_lAdjust Value=\"1\"/>"
				+ "<m_bCL Value=\"1\"/><m_strConfLevel Value=\"99\"/><m_strAt Value=\"(Taken) = (2.5)\"/></r></m_arrayLSMeans>"
				+ "<m_arrayRandom><r><m_arrayEffectIDs><m_lID Value=\"12\"/></m_arrayEffectIDs><m_bSolution Value=\"1\"/></r></m_arrayRandom>"
				+ "<m_mapCodeStatements><s><m_lResID Value=\"11010\"/><m_aryCodePieces><m_aryCodePieces_1><m_lstrCode Value=\"\tRESIDUAL\r\n\"/><m_strLabel Value=\"x\"/></m_aryCodePieces_1></m_aryCodePieces></s></m_mapCodeStatements>"
				+ "</MixedModels>";
			string guid = "guid";
			// guid is passed by ref, so the migration could change it; the assert below checks
			// that it comes back unchanged.
			string xml3 = null;
			// A node that fails to migrate shows a message box: none may open.
			Dialogs.Answer(delegate { new MixedModels().ProcessPre3TaskStateXML(pre3, ref guid, out xml3); });
			Assert.Equal("guid", guid);

			MixedModels task = new MixedModels();
			task.Connect(Scores);
			task.XmlState = xml3;
			string code = task.GARRETRACode();
			Assert.Contains("METHOD=ML\r\n", code);
			// The values map as these asserts trace them: estimation method 1 gives METHOD=ML,
			// m_lDF 3 gives DDFM=SATTERTH, hypothesis value 5 gives HTYPE=1 3, intercept 0 gives
			// NOINT and a confidence level of 90 gives ALPHA=0.1. The saved RESIDUAL piece lands
			// right after the MODEL line, and the stored variable label becomes a LABEL statement.
			Assert.Contains("\t;\r\n\tLABEL Score=\"Test score\";\r\n\tMODEL Score=Subject ID\t\t/\r\n\tRESIDUAL\r\n\t\tNOINT\r\n\t\tHTYPE=1 3\r\n\t\tSOLUTION\r\n\t\tCL\r\n\t\tALPHA=0.1\r\nDDFM=SATTERTH\r\n", code);
			Assert.Contains("RANDOM ID / SOLUTION  TYPE=VC;\r\n", code);
			// Difference 2 gives PDIFF=ALL, adjustment 1 gives ADJUST=BON, level 99 gives
			// ALPHA=0.01, and the saved AT text is rewritten as AT (Taken )=(2.5).
			Assert.Contains("LSMEANS Subject / PDIFF=ALL ADJUST=BON CL ALPHA=0.01 AT (Taken )=(2.5);\r\n", code);
		}

		[Fact]
		public void ANodeThatFailsToMigrateIsReportedAndTheRestMigrates()
		{
			// Resource ID 99999 is not one the migration knows, so that code piece fails, while
			// the dependent variable and estimation method around it still migrate.
			string pre3 = "<MixedModels><m_strDependentVar Value=\"Score\"/>"
				+ "<m_mapCodeStatements><s><m_lResID Value=\"99999\"/><m_aryCodePieces><m_aryCodePieces_0><m_lstrCode Value=\"x\"/><m_strLabel Value=\"x\"/></m_aryCodePieces_0></m_aryCodePieces></s></m_mapCodeStatements>"
				+ "<m_lEstMethod Value=\"2\"/></MixedModels>";
			string guid = "guid";
			string xml3 = null;
			string message = null;
			// One answer is given: the message box is expected, its caption is read and OK is
			// pressed. Answer fails if no box opens.
			Dialogs.Answer(delegate { new MixedModels().ProcessPre3TaskStateXML(pre3, ref guid, out xml3); },
				delegate(Form box)
				{
					message = box.Text;
					Dialogs.Press(box, "OK");
				});
			Assert.Equal("Task Migration", message);
			MixedModels task = new MixedModels();
			task.Connect(Scores);
			task.XmlState = xml3;
			Assert.Equal("Score", task.State.Roles["RoleDEP"].Variables[0].Name);
			// Estimation method 2 comes out as METHOD=MIVQUE0.
			Assert.Contains("METHOD=MIVQUE0", task.GARRETRACode());
		}

		[Fact]
		public void StateRoundTrips()
		{
			// Taken is an effect that is not a class effect. It is also made an independent
			// variable, so the LSMEANS request has a per-variable AT value to set.
			MixedModels task = NewTask("Subject", "Subject", "Taken");
			task.State.Roles["RoleINDEP"].Variables.Add(task.ActiveData.Columns["Taken"]);
			LeastSquaresEffectsPropertyGroup lsmeans = AddRequest<LeastSquaresEffectsPropertyGroup>(task, "LeastSquaresEffectsSettings");
			Effects(lsmeans).Options["Subject"].Selected = true;
			Select(lsmeans.GetPropertyGroup("PropCovariates").GetPropertyOptionList("PropCovariatesOptions"), "PERVAR");
			PropertyDouble at = lsmeans.GetPropertyGroup("PropPerVarGroup").GetPropertyDouble("Taken");
			// A per-variable value is written only once it is marked defined; here Taken gets 4.
			at.ValueIsUndefined = false;
			at.Value = 4;
			Effects(AddRequest<RandomEffectsPropertyGroup>(task, "RandomEffectsSettings")).Options["Subject"].Selected = true;
			task.GetPropertyGroup("MeansPlotsGroup").GetPropertyGroup("PropMainEffectsGroup").GetPropertyBool("PropMainPredMeans").Value = true;
			task.GetPropertyBool("PropIncludeIntercept").Value = false;
			// Custom code placed before the PROC MIXED step is part of the state too.
			task.State.CustomCode["BeforeProcMIXED"].UserCode = "* mine;\r\n";
			string code = task.GARRETRACode();
			Assert.Contains("AT (Taken )=(4);", code);

			MixedModels loaded = new MixedModels();
			loaded.Connect(Scores);
			// Assigning XmlState to a fresh task connected to the same data rebuilds it. The
			// asserts check that the requests come back as their own group types and that both the
			// code and the XML are identical.
			loaded.XmlState = task.XmlState;
			Assert.IsType<LeastSquaresEffectsPropertyGroup>(loaded.GetPropertyGroup("LeastSquaresEffectsSettings").Properties[0]);
			Assert.IsType<RandomEffectsPropertyGroup>(loaded.GetPropertyGroup("RandomEffectsSettings").Properties[0]);
			Assert.Equal(code, loaded.GARRETRACode());
			Assert.Equal(task.XmlState, loaded.XmlState);
		}

		/// <summary>
		/// The property a smart control of the panel is bound to.
		/// </summary>
		private static object Bound(Control panel, string control)
		{
			Control c = panel.Controls.Find(control, true)[0];
			// The first control with that name at any depth; its public Property member is read
			// through reflection.
			return c.GetType().GetProperty("Property").GetValue(c, null);
		}

		private static T PanelOf<T>(TaskView view) where T : TaskPanel
		{
			// Returns the first panel of the view that is a T; a missing panel ends the test with
			// an exception that names the type.
			foreach (TaskPanel panel in view.Panels)
				if (panel is T)
					return (T)panel;
			throw new InvalidOperationException("No " + typeof(T).Name);
		}

		[Fact]
		public void PanelsOpenBoundToTheState()
		{
			MixedModels task = NewTask("Subject", "Subject");
			task.DefineViews();
			TaskView view = task.Views[0];
			view.BindPanels();
			PropertyGroup options = task.GetPropertyGroup("PropModelOptionsGroup");
			ModelPanel model = PanelOf<ModelPanel>(view);
			ModelOptionsPanel modelOptions = PanelOf<ModelOptionsPanel>(view);
			MeansPlotsPanel means = PanelOf<MeansPlotsPanel>(view);
			ResidualPlotsPanel residuals = PanelOf<ResidualPlotsPanel>(view);
			PredictionsPanel predictions = PanelOf<PredictionsPanel>(view);
			using (Form form = new Form())
			{
				// Each panel is shown on its own: it is added, the form is shown, pending messages
				// are handled, and the panel is checked for visibility and a nonzero width before
				// being removed ahead of the next one.
				foreach (TaskPanel panel in view.Panels)
				{
					form.Controls.Add(panel);
					form.Show();
					Application.DoEvents();
					Assert.True(panel.Visible && panel.Width > 0, panel.GetType().Name);
					form.Controls.Remove(panel);
				}
				// Assert.Same checks identity: each smart control must hold the very property
				// object of the state.
				Assert.Same(task.State.Properties["GLMEffects"], Bound(model, "glmModelCtl"));
				Assert.Same(task.State.Properties["PropIncludeIntercept"], Bound(model, "_Intercept"));
				Assert.Same(task.State.Properties["PropMethod"], Bound(modelOptions, "methodCtl"));
				Assert.Same(task.State.Properties["PropDDFM"], Bound(modelOptions, "ddfmCtl"));
				Assert.Same(task.State.Properties["HypothesisGroup"], Bound(modelOptions, "hypothesisCtl"));
				Assert.Same(options.Properties["ConfidenceLevel"], Bound(modelOptions, "confidenceLevelCtl"));
				Assert.Same(task.GetPropertyGroup("PropAdvancedOptions").Properties["PropZeta"], Bound(modelOptions, "zetaCtl"));
				Assert.Same(task.GetPropertyGroup("MeansPlotsGroup").Properties["StandardErrorBarHeight"], Bound(means, "errorBarHeightCtl"));
				Assert.Same(task.GetPropertyGroup("ResidualPlotsGroup").Properties["PropRandomResidualPlots"], Bound(residuals, "_RandomResidualPlots"));
				Assert.Same(task.GetPropertyGroup("PredictionsGroup").Properties["Properties_SavePredictedMeans"], Bound(predictions, "savePredictedMeansCtl"));
				Control outpm = predictions.Controls.Find("_OUTPMDataset", true)[0];
				// The output data control is bound through its Dataset member rather than
				// Property, to the state's output data set for predicted means.
				Assert.Same(task.State.OutputData["OutDatasets_PredMeansOut"], outpm.GetType().GetProperty("Dataset").GetValue(outpm, null));
			}
		}

		[Fact]
		public void WithoutInterceptTheModelNeedsAVariableAndAnEffect()
		{
			MixedModels task = NewTask(string.Empty);
			// With the intercept on and no independent variables, CLASS needs one variable.
			Assert.Equal(1, task.State.Roles["RoleCLASS"].MinNumVars);
			task.GetPropertyBool("PropIncludeIntercept").Value = false;
			// Turning the intercept off leaves the empty model invalid until another variable is
			// given.
			Assert.Equal("GARRETRACodeInvalid_NeedAdditionalVariable", TaskHost.Reason(task));
			task.State.Roles["RoleINDEP"].Variables.Add(task.ActiveData.Columns["Taken"]);
			// Once an independent variable exists, the minimum moves from CLASS to INDEP: CLASS
			// may be empty, and INDEP needs one variable.
			Assert.Equal(0, task.State.Roles["RoleCLASS"].MinNumVars);
			Assert.Equal(1, task.State.Roles["RoleINDEP"].MinNumVars);
			Assert.Equal("GARRETRACodeInvalid_NeedAtLeastOneEffect", TaskHost.Reason(task));
			// Taken, added as a non-class effect, completes the model, which is written with
			// NOINT.
			task.GetPropertyGLMEffects("GLMEffects").Effects.Add("Taken", "Taken", false);
			Assert.Null(TaskHost.Reason(task));
			Assert.Contains("\tMODEL Score=Taken\t\t/\r\n\t\tNOINT\r\n", task.GARRETRACode());
			task.GetPropertyBool("PropIncludeIntercept").Value = true;
			// Turning the intercept back on drops the INDEP minimum to 0 and removes the NOINT
			// option.
			Assert.Equal(0, task.State.Roles["RoleINDEP"].MinNumVars);
			Assert.DoesNotContain("NOINT", task.GARRETRACode());
		}

		[Fact]
		public void EachRequestNeedsAnEffect()
		{
			MixedModels task = NewTask("Subject", "Taken");
			LeastSquaresEffectsPropertyGroup lsmeans = AddRequest<LeastSquaresEffectsPropertyGroup>(task, "LeastSquaresEffectsSettings");
			// With only the non-class effect Taken in the model, an LSMEANS request gives
			// NOTASSIGNED. Once Subject is a class effect, the request still needs it selected,
			// which gives NOTDEFINED.
			Assert.Equal("NOTVALID_LSMEANS_EFFECT_NOTASSIGNED", TaskHost.Reason(task));
			task.GetPropertyGLMEffects("GLMEffects").Effects.Add("Subject", "Subject", true);
			Assert.Equal("NOTVALID_LSMEANS_EFFECT_NOTDEFINED", TaskHost.Reason(task));
			Effects(lsmeans).Options["Subject"].Selected = true;
			Assert.Null(TaskHost.Reason(task));

			RandomEffectsPropertyGroup random = AddRequest<RandomEffectsPropertyGroup>(task, "RandomEffectsSettings");
			// A RANDOM request with no effect selected gives NOTDEFINED, even though the model has
			// a class effect.
			Assert.Equal("NOTVALID_RANDOM_EFFECT_NOTDEFINED", TaskHost.Reason(task));
			Effects(random).Options["Subject"].Selected = true;
			Assert.Null(TaskHost.Reason(task));

			task.State.Roles["RoleCLASS"].Variables.Clear();
			task.State.Roles["RoleINDEP"].Variables.Add(task.ActiveData.Columns["Taken"]);
			task.GetPropertyGroup("LeastSquaresEffectsSettings").Properties.Remove(lsmeans);
			task.GetPropertyGroup("RandomEffectsSettings").Properties.Remove(random);
			AddRequest<RepeatedEffectsPropertyGroup>(task, "RepeatedEffectsSettings");
			// With CLASS emptied and the other requests removed, a REPEATED request has no class
			// effect to pick, and the reason is NOTASSIGNED.
			Assert.Equal("NOTVALID_REPEATED_EFFECT_NOTASSIGNED", TaskHost.Reason(task));
		}

		[Fact]
		public void DataToPredictChoosesTheMergeAndTheOutputOptions()
		{
			MixedModels task = NewTask("Subject", "Subject");
			PropertyGroup predictions = task.GetPropertyGroup("PredictionsGroup");
			predictions.GetPropertyBool("Properties_AdditionalData").Value = true;
			// Asking for additional data makes the task invalid until that input data set is named
			// by server, library and member.
			Assert.Equal("GARRETRACodeInvalid_MustSupplyAdditionalData", TaskHost.Reason(task));
			Dataset more = task.State.InputData["AdditionalDataToPredict"];
			more.Server = "localhost";
			more.Libref = "SAMPLE";
			more.Member = "SCORES";
			Assert.Null(TaskHost.Reason(task));

			string code = task.GARRETRACode();
			// The two data sets are stacked into WORK._PS, and the first is flagged with IN= so
			// its rows can be told apart.
			Assert.Contains("DATA WORK._PS;\r\n\tSET SAMPLE.SCORES(IN=PropAdditionalDataFlag) SAMPLE.SCORES;\r\n", code);
			Assert.Contains("PROC MIXED DATA = WORK._PS\r\n", code);
			// Both outputs are filtered with WHERE NOT on the flag column, and a DATA step then
			// sets Score from the temporary column.
			Assert.Contains(" OUTPM=WORK.PREDM(WHERE=(NOT PropAdditionalDataFlagName)) OUTP=WORK.PRED(WHERE=(NOT PropAdditionalDataFlagName));", code);
			Assert.Contains("DATA WORK.PRED; \r\n\tset WORK.PRED; \r\n\tScore=PropTempDependentVarName; \r\n", code);

			predictions.GetPropertyBool("Properties_OriginalSample").Value = true;
			predictions.GetPropertyBool("Properties_SavePredictions").Value = false;
			code = task.GARRETRACode();
			// With the original sample also wanted and predictions not saved, the output goes to
			// WORK._PRED with the flag column dropped.
			Assert.Contains(" OUTP=WORK._PRED(DROP=PropAdditionalDataFlagName);", code);

			predictions.GetPropertyBool("Properties_AdditionalData").Value = false;
			code = task.GARRETRACode();
			// Without additional data there is no merge: PROC MIXED reads SAMPLE.SCORES, and the
			// output has no filter.
			Assert.Contains("PROC MIXED DATA = SAMPLE.SCORES\r\n", code);
			Assert.DoesNotContain("_PS", code);
			Assert.Contains(" OUTP=WORK._PRED;", code);
		}

		[Fact]
		public void HelperColumnsAvoidTheColumnsOfTheData()
		{
			MixedModels task = NewTask("Subject", "Subject");
			// A hand-made active data set whose columns already use the helper names, so the
			// generator has to pick other names.
			Dataset data = new Dataset("ActiveData", task);
			data.Libref = "SAMPLE";
			data.Member = "SCORES2";
			foreach (string column in new string[] { "Score", "Subject", "PropAdditionalDataFlag", "PropTempDependentVarName", "PropTempDependentVarName1" })
				data.Columns.Add(new Variable(column, data, task));
			task.ActiveData = data;
			PropertyGroup predictions = task.GetPropertyGroup("PredictionsGroup");
			predictions.GetPropertyBool("Properties_AdditionalData").Value = true;
			Dataset more = task.State.InputData["AdditionalDataToPredict"];
			more.Server = "localhost";
			more.Libref = "SAMPLE";
			more.Member = "SCORES";
			// The flag becomes PropAdditionalDataFlag1 and the temporary dependent column becomes
			// PropTempDependentVarName12; neither is a column of SCORES2.
			Assert.Contains("\tSET SAMPLE.SCORES2(IN=PropAdditionalDataFlag1) SAMPLE.SCORES;\r\n\tPropAdditionalDataFlagName=PropAdditionalDataFlag1;\r\n\tPropTempDependentVarName12=Score;\r\n", task.GARRETRACode());

			// Choosing the data to predict again renames a name that clashes.
			PropertyString flag = predictions.GetPropertyString("Properties_AdditionalDataFlag");
			flag.Value = "Subject";
			more.Member = "STUDENTS";
			// Setting the flag to the existing column Subject is accepted at first, and choosing
			// another data set then renames it to Subject1.
			Assert.Equal("Subject1", flag.Value);
		}

		[Fact]
		public void ModelOptionsFollowTheirConditions()
		{
			MixedModels task = NewTask("Subject", "Subject");
			PropertyGroup options = task.GetPropertyGroup("PropModelOptionsGroup");
			PropertyGroup advanced = task.GetPropertyGroup("PropAdvancedOptions");
			options.GetPropertyBool("CL").Value = true;
			advanced.GetPropertyBool("PropE3").Value = true;
			string code = task.GARRETRACode();
			// CL, ALPHA and ZETA stay out of the code while their conditions are off; the asserts
			// below show them appearing once parameter estimates and tuning parameters are turned
			// on.
			Assert.DoesNotContain("\t\tCL\r\n", code);
			Assert.DoesNotContain("ALPHA=", code);
			Assert.DoesNotContain("ZETA=", code);

			options.GetPropertyBool("ShowParameterEstimates").Value = true;
			task.GetPropertyBool("PropTuningParameters").Value = true;
			task.GetPropertyGroup("HypothesisGroup").GetPropertyBool("HType3").Value = false;
			code = task.GARRETRACode();
			Assert.Contains("\t\tSOLUTION\r\n\t\tCL\r\n\t\tALPHA=0.05\r\n", code);
			Assert.Contains("E3", code);
			Assert.Contains("ZETA=", code);
			Assert.Contains("SINGULAR=", code);
			// HType1 is off by default, so with HType3 off no HTYPE option remains.
			Assert.DoesNotContain("HTYPE", code);

			advanced.GetPropertyBool("PropE3").Value = false;
			code = task.GARRETRACode();
			// ZETA follows E3, while SINGULAR stays as long as the tuning parameters are on.
			Assert.DoesNotContain("ZETA=", code);
			Assert.Contains("SINGULAR=", code);

			// A model with neither effects nor intercept has no options at all.
			task.GetPropertyGLMEffects("GLMEffects").Effects.Clear();
			task.GetPropertyBool("PropIncludeIntercept").Value = false;
			code = task.GARRETRACode();
			Assert.DoesNotContain("METHOD=", code);
			// With no effects and no intercept, the option block is left out entirely.
			Assert.DoesNotContain("SOLUTION", code);
		}

		[Fact]
		public void LsmeansAtValuesFollowTheIndependentVariables()
		{
			MixedModels task = NewTask("Subject", "Subject");
			LeastSquaresEffectsPropertyGroup lsmeans = AddRequest<LeastSquaresEffectsPropertyGroup>(task, "LeastSquaresEffectsSettings");
			Effects(lsmeans).Options["Subject"].Selected = true;
			PropertyGroup perVar = lsmeans.GetPropertyGroup("PropPerVarGroup");
			// The per-variable group holds one value per independent variable: it is empty before
			// any are added and holds two once Taken and ID join.
			Assert.Equal(0, perVar.Properties.Count);
			task.State.Roles["RoleINDEP"].Variables.Add(task.ActiveData.Columns["Taken"]);
			task.State.Roles["RoleINDEP"].Variables.Add(task.ActiveData.Columns["ID"]);
			Assert.Equal(2, perVar.Properties.Count);
			Select(lsmeans.GetPropertyGroup("PropCovariates").GetPropertyOptionList("PropCovariatesOptions"), "PERVAR");
			lsmeans.GetPropertyGroup("ConfidenceLimits").GetPropertyBool("CL").Value = true;
			// PERVAR with no value defined writes no AT clause.
			Assert.Contains("LSMEANS Subject / CL ALPHA=0.05;", task.GARRETRACode());
			PropertyDouble at = perVar.GetPropertyDouble("ID");
			at.ValueIsUndefined = false;
			at.Value = 7.5;
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// Under German culture the decimal separator is a comma, yet the code must still write
			// 7.5; the finally restores the thread's culture for the tests that follow.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Assert.Contains("LSMEANS Subject / CL ALPHA=0.05 AT (ID )=(7.5);", task.GARRETRACode());
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
			task.State.Roles["RoleINDEP"].Variables.RemoveAt(1);
			// Removing ID from the role removes its value from the group, and the AT clause goes
			// with it.
			Assert.Null(perVar.GetPropertyDouble("ID"));
			Assert.Contains("LSMEANS Subject / CL ALPHA=0.05;", task.GARRETRACode());
		}

		[Fact]
		public void MeansPlotsReadTheLsmeansTableAndNameVariables()
		{
			// Subject*ID is a two-way class effect, so it feeds the two-way means plots.
			MixedModels task = NewTask("Subject ID", "Subject", "Subject*ID");
			PropertyGroup means = task.GetPropertyGroup("MeansPlotsGroup");
			means.GetPropertyGroup("PropMainEffectsGroup").GetPropertyBool("PropMainPredMeans").Value = true;
			means.GetPropertyGroup("PropMainEffectsGroup").GetPropertyBool("PropMainObsMeans").Value = true;
			means.GetPropertyGroup("PropTwoWayEffectsGroup").GetPropertyBool("PropTwoWayObsMeans").Value = true;
			string code = task.GARRETRACode();
			// ODS OUTPUT is placed before PROC MIXED so that the LSMEANS table is saved to
			// WORK._LSM.
			Assert.StartsWith("ODS OUTPUT LSMEANS=WORK._LSM;\r\nPROC MIXED", code.Substring(code.IndexOf("ODS OUTPUT")));
			// The LSMEANS statement lists the main and two-way effects, and a DATA step on
			// WORK._LSM follows the procedure.
			Assert.Contains("LSMEANS  Subject Subject*ID;\r\nRUN;\r\nQUIT;\r\nDATA WORK._LSM;\r\n\tLENGTH effect $ 65;\r\n", code);
			Assert.Contains("PROC GPLOT DATA=WORK._LSM\r\n;\r\n", code);
			// A main effect's predicted means are drawn from its own rows of the table, picked by
			// the upper-cased effect name.
			Assert.Contains("\tWHERE UPCASE(effect) = \"SUBJECT\";\r\n\tPLOT estimate * Subject = 1 /\r\n\t\tVAXIS=AXIS1 HAXIS=AXIS2\r\n\t;\r\n", code);
			// The observed two-way means are plotted from the predictions, by the variable's name.
			Assert.Contains("PROC GPLOT DATA=WORK._PRED\r\n", code);
			Assert.Contains("SYMBOL10 VALUE=NONE COLOR=CX000080 INTERPOL=STD2MTJ;\r\n\tPLOT Score * Subject = ID /\r\n", code);
			// The observed means of a main effect put the dependent variable first (the vertical axis).
			Assert.Contains("\tPLOT Score * Subject = 1 / VAXIS=AXIS1 HAXIS=AXIS2;\r\n", code);
			// Generating the code again gives the same text, so producing it leaves the output
			// unchanged.
			Assert.Equal(code, task.GARRETRACode());
		}
	}
}
