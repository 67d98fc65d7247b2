/*
 * Tests the linear models task on its model object and through the scripting Application. NewTask
 * connects a task to FITNESS with Oxygen as the dependent column, RunTime as an effect and Age as
 * a class effect; each test then changes roles, statements or custom code. The tests check the
 * program, TaskHost.Reason, XmlState round trips, the migration of an old state, panel bindings
 * and a project run. Code asserts validity before generating, so every program check is also a
 * validity check. Dialogs answers the modal box that loading a refused state opens.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GARRETRA.EG.Scripting;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;
using GARRETRA.EG.Tasks.LinearModels;
using Xunit;
using Application = GARRETRA.EG.Scripting.Application;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// The linear models task (006) as a host runs it, on the task framework.
	/// </summary>
	public class LinearModelsTests : TemporaryFolderTests
	{
		/// <summary>
		/// The project test writes this path into XML as it is.
		/// </summary>
		private const string Fitness = "GARRETRA:\\Dataset\\localhost\\Sample\\FITNESS";

		/// <summary>
		/// The task as the host connects it, to the stand-in catalogue's FITNESS: Oxygen by Age
		/// (as a class column) and RunTime.
		/// </summary>
		private static LinearModelsModel NewTask()
		{
			// Connect comes first, because Assign looks columns up in ActiveData. The effects are
			// added apart from the roles, with true only for Age, the CLASS column.
			LinearModelsModel task = new LinearModelsModel();
			task.Connect(Fitness);
			Assign(task, "RoleDEP", "Oxygen");
			Assign(task, "RoleINDEP", "RunTime");
			Assign(task, "RoleCLASS", "Age");
			PropertyGLMEffects effects = task.GetPropertyGLMEffects("GLMEffects");
			effects.Effects.Add("Age", "Age", true);
			effects.Effects.Add("RunTime", "RunTime", false);
			return task;
		}

		private static void Assign(TaskModel task, string role, string column)
		{
			task.State.Roles[role].Variables.Add(task.ActiveData.Columns[column]);
		}

		/// <summary>
		/// A new LSMEANS (or MEANS) statement, as the post-hoc panel adds it, for the effect Age.
		/// </summary>
		private static PropertyGroup AddStatement(LinearModelsModel task, string container, PropertyGroup statement)
		{
			// The statement joins its container before Age is selected. Every statement here uses
			// the id obj0, which custom code keys such as InLSMeansEffectsStmtBeforeSemicolon_obj0
			// refer to.
			task.GetPropertyGroup(container).Properties.Add(statement);
			PropertyOptionList effects = statement.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects");
			effects.Options["Age"].Selected = true;
			return statement;
		}

		/// <summary>
		/// Asserts validity first, so a failing test reports the reason and not just a missing
		/// line.
		/// </summary>
		private static string Code(LinearModelsModel task)
		{
			Assert.Null(TaskHost.Reason(task));
			return task.GARRETRACode();
		}

		/// <summary>
		/// Sets the intercept, SS2, one LS-means statement and one MEANS statement, then checks
		/// each of them in the program.
		/// </summary>
		[Fact]
		public void ProgramFromRolesAndOptions()
		{
			LinearModelsModel task = NewTask();
			task.GetPropertyBool("Intercept").Value = true;
			task.GetPropertyGroup("SSGroup").GetPropertyBool("SS2").Value = true;
			PropertyGroup lsmeans = AddStatement(task, "LSMeansEffectsSettings", new LSMeansEffectsPropertyGroup("obj0", task));
			lsmeans.GetPropertyGroup("Comparisons").GetPropertyOptionList("PDIFF").Value = lsmeans.GetPropertyGroup("Comparisons").GetPropertyOptionList("PDIFF").Options["ALL"];
			lsmeans.GetPropertyGroup("Comparisons").GetPropertyOptionList("ADJUST").Value = lsmeans.GetPropertyGroup("Comparisons").GetPropertyOptionList("ADJUST").Options["T"];
			lsmeans.GetPropertyGroup("ConfidenceLimits").GetPropertyBool("CL").Value = true;
			lsmeans.GetPropertyGroup("ConfidenceLimits").GetPropertyDouble("ALPHA").Value = 90;
			PropertyGroup means = AddStatement(task, "MeansEffectsSettings", new MeansEffectsPropertyGroup("obj0", task));
			means.GetPropertyGroup("Homogeneity").GetPropertyOptionList("HOVTEST").Value = means.GetPropertyGroup("Homogeneity").GetPropertyOptionList("HOVTEST").Options["BARTLETT"];

			string code = Code(task);

			Assert.Contains("PROC GLM DATA=", code);
			Assert.Contains("CLASS Age", code);
			Assert.Contains("MODEL Oxygen=Age RunTime", code);
			// SS1, SS3 and SOLUTION are expected although only SS2 was set here.
			Assert.Matches(@"INTERCEPT\s+SS1\s+SS2\s+SS3\s+SOLUTION", code);
			// The options come in this fixed order, and the percent 90 becomes ALPHA=0.1.
			Assert.Contains("LSMEANS Age / PDIFF=ALL ADJUST=T CL ALPHA=0.1;", code);
			Assert.Matches(@"MEANS Age / .*HOVTEST=BARTLETT;", code);
			// QUIT must follow the MEANS statement so that it closes the procedure after every
			// statement.
			Assert.True(code.IndexOf("QUIT;") > code.IndexOf("MEANS Age"), code);
		}

		/// <summary>
		/// Old custom code: for each place the task knows, a piece before its statement
		/// ("* id;") and one inside it ("/*id*/").
		/// </summary>
		private static string CodeStatements()
		{
			// Eleven entries: ids 8400 to 8409, and 28035. Each has two pieces, so a test can see
			// where each piece landed in the new program.
			string xml = "<m_mapCodeStatements>";
			foreach (string id in new string[] { "8400", "8401", "8402", "8403", "8404", "8405", "8406", "8407", "8408", "8409", "28035" })
				xml += "<Item><m_lResID Value=\"" + id + "\"/><m_aryCodePieces>" +
					"<m_aryCodePieces_0><m_lstrCode Value=\"* " + id + ";\"/></m_aryCodePieces_0>" +
					"<m_aryCodePieces_1><m_lstrCode Value=\" /*" + id + "*/\"/></m_aryCodePieces_1></m_aryCodePieces></Item>";
			return xml + "</m_mapCodeStatements>";
		}

		/// <summary>
		/// Converts an old state under the de-DE culture, loads the result into a connected task
		/// and checks where each old piece and setting lands.
		/// </summary>
		[Fact]
		public void Pre3StateMigrates()
		{
			// The LS-means and MEANS entries both refer to effect id 7, which is Age. The AT value
			// uses a period as its decimal point.
			string pre3 =
				"<LinearModels>" +
				"<m_listDepVars><Item><m_strVarname Value=\"Oxygen\"/></Item></m_listDepVars>" +
				"<m_listIndepVars><Item><m_strVarname Value=\"RunTime\"/></Item></m_listIndepVars>" +
				"<m_listClassVars><Item Value=\"Age\"/></m_listClassVars>" +
				"<m_listEffects>" +
				"<Item><m_strEffect Value=\"Age\"/><m_strFriendlyEffect Value=\"Age\"/><m_bIsClassEffect Value=\"1\"/><m_lEffectID Value=\"7\"/></Item>" +
				"<Item><m_strEffect Value=\"RunTime\"/><m_strFriendlyEffect Value=\"RunTime\"/><m_bIsClassEffect Value=\"0\"/><m_lEffectID Value=\"8\"/></Item>" +
				"</m_listEffects>" +
				CodeStatements() +
				"<m_fSumOfSquares Value=\"12\"/>" +
				"<m_arrayLSMeans><Item><m_arrayEffectIDs><Key Value=\"7\"/></m_arrayEffectIDs><m_lAdjust Value=\"7\"/><m_strAt Value=\"(RunTime) = (1.5)\"/></Item></m_arrayLSMeans>" +
				"<m_arrayMeans><Item><m_arrayEffectIDs><Key Value=\"7\"/></m_arrayEffectIDs><m_lHovtest Value=\"3\"/></Item></m_arrayMeans>" +
				"</LinearModels>";
			string guid = string.Empty;
			string xml;
			LinearModelsModel old = new LinearModelsModel();
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// de-DE writes decimals with a comma, so getting 1.5 in the AT clause shows the value
			// isn't reformatted by the thread's culture.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				old.ProcessPre3TaskStateXML(pre3, ref guid, out xml);
			}
			finally
			{
				// Restored in finally, so later tests on this thread keep their culture even if
				// the migration throws.
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}

			LinearModelsModel task = new LinearModelsModel();
			task.Connect(Fitness);
			task.XmlState = xml;
			string code = Code(task);

			// The first piece of 8400 must come before the procedure.
			Assert.True(code.IndexOf("* 8400;") < code.IndexOf("PROC GLM"), code);
			Assert.Contains("MODEL Oxygen=Age RunTime", code);
			// The old sums-of-squares field must give SS3 and SS4, and no SS1.
			Assert.Matches(@"SS3\s+SS4", code);
			Assert.DoesNotContain("SS1", code);
			Assert.Contains("CLASS Age", code);
			// The AT clause loses the spaces around its equals sign, and the inner piece of 8402
			// sits before the semicolon.
			Assert.Matches(@"LSMEANS Age / ADJUST=T AT \(RunTime\)=\(1.5\) /\*8402\*/\s*;", code);
			Assert.Matches(@"HOVTEST=LEVENE \(TYPE=SQUARE\) /\*8403\*/\s*;", code);
			// The inner piece of 28035 becomes the after-task custom code, with its leading space
			// kept.
			Assert.Equal(" /*28035*/", task.State.CustomCode["Framework_AfterTaskCode"].UserCode);
		}

		/// <summary>
		/// Braces in custom code must come out literally, followed by a CR LF line end.
		/// </summary>
		[Fact]
		public void CustomCodeWithBracesIsWrittenAsGiven()
		{
			LinearModelsModel task = NewTask();
			task.State.CustomCode["BeforeModelStmt"].UserCode = "%put Region {levels};";
			Assert.Contains("%put Region {levels};\r\n", Code(task));
		}

		/// <summary>
		/// Sets a per-variable covariate value and custom code inside the LSMEANS statement, then
		/// expects the same program from a task restored from XmlState.
		/// </summary>
		[Fact]
		public void StateRoundTrip()
		{
			LinearModelsModel task = NewTask();
			task.GetPropertyGroup("EGroup").GetPropertyBool("EType3").Value = true;
			PropertyGroup lsmeans = AddStatement(task, "LSMeansEffectsSettings", new LSMeansEffectsPropertyGroup("obj0", task));
			PropertyOptionList covariates = lsmeans.GetPropertyGroup("PropCovariates").GetPropertyOptionList("PropCovariatesOptions");
			covariates.Value = covariates.Options["PERVAR"];
			lsmeans.GetPropertyGroup("PropPerVarGroup").GetPropertyDouble("RunTime").Value = 60;
			// The flag is cleared after the value is set. With no value, no AT clause is written,
			// as IndependentColumnsFollowTheLSMeansCovariates shows.
			lsmeans.GetPropertyGroup("PropPerVarGroup").GetPropertyDouble("RunTime").ValueIsUndefined = false;
			// Custom code keyed by the statement's id obj0 goes just before its semicolon.
			task.State.CustomCode["InLSMeansEffectsStmtBeforeSemicolon_obj0"].UserCode = " E";
			string code = Code(task);
			Assert.Matches(@"LSMEANS Age / AT \(RunTime\)=\(60\) E\s*;", code);

			LinearModelsModel restored = new LinearModelsModel();
			restored.Connect(Fitness);
			restored.XmlState = task.XmlState;

			Assert.Equal(code, Code(restored));
			// The restored group must keep its LS-means type, not only its settings.
			Assert.IsType<LSMeansEffectsPropertyGroup>(restored.GetPropertyGroup("LSMeansEffectsSettings").Properties[0]);
		}

		/// <summary>
		/// Shows each panel in turn, checks its model and title, and then presses Add on the first
		/// post-hoc panel.
		/// </summary>
		[Fact]
		public void PanelsOpenBoundToTheState()
		{
			LinearModelsModel task = NewTask();
			task.DefineViews();
			TaskView view = task.Views[0];
			view.BindPanels();
			using (Form form = new Form())
			{
				// Each control is taken while its panel is on the form, because Dialogs.Find
				// searches only the form's current controls.
				Control zeta = null, sumsOfSquares = null;
				foreach (TaskPanel panel in view.Panels)
				{
					// Each panel alone fills the cleared form, so every panel is laid out at the
					// form's size.
					form.Controls.Clear();
					panel.Dock = DockStyle.Fill;
					form.Controls.Add(panel);
					form.Show();
					System.Windows.Forms.Application.DoEvents();
					Assert.Same(task, panel.Model);
					Assert.NotEqual(string.Empty, panel.Title);
					if (panel is AdvancedModelPanel)
						zeta = Dialogs.Find(form, "zetaCtl");
					if (panel is ModelOptionsPanel)
						sumsOfSquares = Dialogs.Find(form, "sumsOfSquaresCtl");
				}
				Assert.Same(task.State.Properties["Zeta"], ((GARRETRANumericEdit)zeta).Property);
				// The zeta control's place is checked after its panel was laid out to fill the
				// form.
				Assert.Equal(new System.Drawing.Point(196, 20), zeta.Location);
				Assert.Same(task.State.Properties["SSGroup"], ((GARRETRACheckBoxGroup)sumsOfSquares).Property);
			}

			// The Add button of the first post-hoc panel adds an LSMEANS statement.
			foreach (TaskPanel panel in view.Panels)
			{
				if (panel is GARRETRA.EG.Tasks.CommonTaskClasses.PostHocTestsPanel)
				{
					foreach (Control c in panel.Controls)
						if (c is Button && c.Text == "Add")
							((Button)c).PerformClick();
					// Only the first post-hoc panel is pressed, so exactly one statement is added.
					break;
				}
			}
			PropertyGroup test = (PropertyGroup)task.GetPropertyGroup("LSMeansEffectsSettings").Properties[0];
			Assert.IsType<LSMeansEffectsPropertyGroup>(test);
			test.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects").Options["Age"].Selected = true;
			// An effect with no options leaves nothing between the slash and the semicolon.
			Assert.Contains("LSMEANS Age /;", Code(task));
		}

		/// <summary>
		/// Opens a project holding the task with an LS-means statement, runs the task, and checks
		/// its code and log.
		/// </summary>
		[Fact]
		public void TaskOfAProjectRunsThroughItsPlugIn()
		{
			LinearModelsModel model = NewTask();
			AddStatement(model, "LSMeansEffectsSettings", new LSMeansEffectsPropertyGroup("obj0", model));
			string file = Path.Combine(m_strFolder, "models.egp");
			// The open name goes in unescaped; it holds no XML special character.
			File.WriteAllText(file, "<Project Label=\"Models\" DefaultServer=\"localhost\">" +
				"<Element Id=\"F1\" Type=\"Data\" Label=\"FITNESS\"><OpenName>" + Fitness + "</OpenName><Server>localhost</Server></Element>" +
				"<Element Id=\"S1\" Type=\"ShortCutToData\" Label=\"FITNESS\"><Reference>F1</Reference></Element>" +
				"<Element Id=\"M1\" Type=\"Task\" Label=\"Linear Models\"><Server>localhost</Server><Input>S1</Input>" +
				"<ClassID>" + model.CLSID + "</ClassID><State>" + model.XmlState + "</State></Element></Project>");
			Application app = new Application();
			try
			{
				app.PromptForCredentials = false;
				ISASEGProject prj = ((ISASEGApplication)app).Open(file);
				ISASEGTask task = (ISASEGTask)((ISASEGData)prj.DataCollection["FITNESS"]).Tasks[0];
				task.Run();
				// DATA= is expected to be upper case, SAMPLE.FITNESS, although the open name says
				// Sample.
				Assert.Contains("PROC GLM DATA=SAMPLE.FITNESS", task.TaskCode.Text);
				Assert.Contains("LSMEANS Age /;", task.TaskCode.Text);
				Assert.Contains("NOTE:", task.Log.Text);
			}
			finally
			{
				TaskHost.Quit(app);
			}
		}

		/// <summary>
		/// Follows CLPARM, ZETA and SOLUTION as the estimate options and the CLASS role change.
		/// </summary>
		[Fact]
		public void ConditionsSwitchModelOptions()
		{
			LinearModelsModel task = NewTask();
			task.GetPropertyBool("CLPARM").Value = true;
			// SetPercentValue(90) is expected to give ALPHA=0.1.
			task.State.Properties.GetPropertyConfidenceLevel("ConfidenceLevel").SetPercentValue(90);
			string code = Code(task);
			Assert.Contains("CLPARM", code);
			Assert.Contains("ALPHA=0.1", code);
			Assert.DoesNotContain("ZETA=", code);

			// With class columns, SOLUTION is the user's choice; without CLPARM's condition the limits go too.
			task.GetPropertyBool("ShowParameterEstimates").Value = false;
			task.GetPropertyGroup("EGroup").GetPropertyBool("EType4").Value = true;
			code = Code(task);
			Assert.DoesNotContain("SOLUTION", code);
			Assert.DoesNotContain("CLPARM", code);
			// After both changes, SOLUTION and CLPARM are gone and ZETA= appears.
			Assert.Contains("ZETA=", code);

			// Without class columns SOLUTION is always written.
			task.State.Roles["RoleCLASS"].Variables.RemoveAt(0);
			Assert.Contains("SOLUTION", Code(task));
		}

		[Fact]
		public void IndependentColumnsFollowTheLSMeansCovariates()
		{
			LinearModelsModel task = NewTask();
			PropertyGroup lsmeans = AddStatement(task, "LSMeansEffectsSettings", new LSMeansEffectsPropertyGroup("obj0", task));
			PropertyGroup perVar = lsmeans.GetPropertyGroup("PropPerVarGroup");
			// PropPerVarGroup holds one number for each independent column, named after that
			// column.
			Assert.NotNull(perVar.GetPropertyDouble("RunTime"));

			Assign(task, "RoleINDEP", "Weight");
			Assert.NotNull(perVar.GetPropertyDouble("Weight"));
			// RunTime was the first INDEP column, so RemoveAt(0) removes it, and its number is
			// expected to go too.
			task.State.Roles["RoleINDEP"].Variables.RemoveAt(0);
			Assert.Null(perVar.GetPropertyDouble("RunTime"));

			// No covariate value set: no AT clause.
			PropertyOptionList covariates = lsmeans.GetPropertyGroup("PropCovariates").GetPropertyOptionList("PropCovariatesOptions");
			covariates.Value = covariates.Options["PERVAR"];
			// PERVAR with no number set writes no AT clause, while ADJUSTED writes AT MEANS.
			Assert.Contains("LSMEANS Age /;", Code(task));
			covariates.Value = covariates.Options["ADJUSTED"];
			Assert.Contains("LSMEANS Age / AT MEANS;", Code(task));
		}

		[Fact]
		public void NewDataRenamesClashingHelperColumns()
		{
			LinearModelsModel task = NewTask();
			PropertyString flag = task.GetPropertyGroup("PredictionsGroup").GetPropertyString("Properties_AdditionalDataFlagName");
			flag.Value = "Sex";
			// A second dataset for the same task, pointed at Sample.STUDENTS on localhost. Its
			// columns are read before it replaces ActiveData.
			Dataset students = new Dataset("ActiveData", task);
			students.Server = "localhost";
			students.Libref = "Sample";
			students.Member = "STUDENTS";
			students.ReadColumns();
			task.ActiveData = students;
			// Expects the flag to be renamed Sex1 because it clashes with a column of the new
			// data.
			Assert.Equal("Sex1", flag.Value);
		}

		[Fact]
		public void PredictionSourceSetsThePredictionDatasetOptions()
		{
			LinearModelsModel task = NewTask();
			PropertyGroup predictions = task.GetPropertyGroup("PredictionsGroup");
			Dataset predicted = task.State.OutputData["OutDatasets_PredOut"];
			string flag = predictions.GetPropertyString("Properties_AdditionalDataFlagName").Value;
			predictions.GetPropertyBool("Properties_AdditionalData").Value = true;
			Assert.Equal("WHERE=(NOT " + flag + ")", predicted.Options);
			predictions.GetPropertyBool("Properties_OriginalSample").Value = true;
			// After OriginalSample is set, PredOut itself changes from filtering on the flag to
			// dropping it.
			Assert.Equal("DROP=" + flag, predicted.Options);
			predictions.GetPropertyBool("Properties_AdditionalData").Value = false;
			// TempPredOut has no options once additional data is off.
			Assert.Equal(string.Empty, task.State.OutputData["OutDatasets_TempPredOut"].Options);
		}

		[Fact]
		public void ValidityFailures()
		{
			LinearModelsModel task = NewTask();
			task.GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_DisplayOutput").Value = false;
			// Reasons are compared with the text TaskString gives for each key, so the test holds
			// whatever text a key maps to.
			Assert.Equal(task.TaskString("GARRETRACodeInvalid_DoSomething"), TaskHost.Reason(task));
			task.GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_DisplayOutput").Value = true;

			PropertyGroup lsmeans = new LSMeansEffectsPropertyGroup("obj0", task);
			task.GetPropertyGroup("LSMeansEffectsSettings").Properties.Add(lsmeans);
			Assert.Equal(task.TaskString("NOTVALID_LSMEANS_EFFECT_NOTDEFINED"), TaskHost.Reason(task));
			lsmeans.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects").Options["Age"].Selected = true;

			PropertyGroup means = new MeansEffectsPropertyGroup("obj0", task);
			task.GetPropertyGroup("MeansEffectsSettings").Properties.Add(means);
			// Once the LS-means statement has its effect, the MEANS statement's missing effect is
			// reported next.
			Assert.Equal(task.TaskString("NOTVALID_ARITHMETIC_EFFECT_NOTDEFINED"), TaskHost.Reason(task));

			task.GetPropertyGLMEffects("GLMEffects").Effects.Clear();
			// With no effects at all, the LS-means error comes first. The MEANS error shows only
			// after the LS-means statement is removed.
			Assert.Equal(task.TaskString("NOTVALID_LSMEANS_EFFECT_NOTASSIGNED"), TaskHost.Reason(task));
			task.GetPropertyGroup("LSMeansEffectsSettings").Properties.RemoveAt(0);
			Assert.Equal(task.TaskString("NOTVALID_ARITHMETIC_EFFECT_NOTASSIGNED"), TaskHost.Reason(task));

			task.GetPropertyGroup("MeansEffectsSettings").Properties.RemoveAt(0);
			task.GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_AdditionalData").Value = true;
			Assert.Equal(task.TaskString("GARRETRACodeInvalid_MustSupplyAdditionalData"), TaskHost.Reason(task));
		}

		[Fact]
		public void SecondDependentColumnInStateIsRefused()
		{
			LinearModelsModel task = NewTask();
			// The limit is raised only on this task, so that a second dependent column can be
			// saved.
			task.State.Roles["RoleDEP"].MaxNumVars = 2;
			Assign(task, "RoleDEP", "Weight");
			string xml = task.XmlState;

			LinearModelsModel restored = new LinearModelsModel();
			restored.Connect(Fitness);
			// Loading into a task with the default limit opens one modal box, which is closed
			// here. The role is then expected to be empty, not to hold the first column.
			Dialogs.Answer(delegate { restored.XmlState = xml; }, delegate(Form box) { box.Close(); });
			Assert.Equal(0, restored.State.Roles["RoleDEP"].Variables.Count);
		}
	}
}
