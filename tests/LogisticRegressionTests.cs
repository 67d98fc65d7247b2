/*
 * Checks the logistic regression task model through the calls its host makes. Connected builds a
 * model on STUDENTS with a given response and Age as both independent variable and effect. Bool
 * walks nested property groups down to one boolean setting. Each test changes roles or settings
 * and then checks one of these: the program text (with "\n" line ends, via Code), the reason
 * TaskHost gives for refusing to run, output dataset options, saved or migrated XML state, or the
 * properties the built panels bind to. The last test writes a project into the temporary folder,
 * opens and runs it through the scripting Application, and compares its program with the model's.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GARRETRA.EG.Scripting;
using Application = GARRETRA.EG.Scripting.Application;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.LogisticRegression;
using Xunit;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// The logistic regression task (008) as its host drives it: connected to the stand-in
	/// catalogue's STUDENTS (Sex has two levels), given roles and settings, asked whether its
	/// program can run and for the program, its state saved and loaded, old state migrated, and
	/// its panels opened on the state; and a task of a project that runs through the plug-in.
	/// </summary>
	public class LogisticRegressionTests : TemporaryFolderTests
	{
		/// <summary>
		/// Gives every test the same base: one response in RoleDEP, Age in RoleINDEP and an Age
		/// effect; the response name must be a column of STUDENTS.
		/// </summary>
		private static LogisticRegressionModel Connected(string response)
		{
			LogisticRegressionModel m = new LogisticRegressionModel();
			// Connect comes first because the role lines below look their columns up in
			// ActiveData.
			m.Connect(@"GARRETRA:\Dataset\localhost\Sample\STUDENTS");
			m.State.Roles["RoleDEP"].Variables.Add(m.ActiveData.Columns[response]);
			m.State.Roles["RoleINDEP"].Variables.Add(m.ActiveData.Columns["Age"]);
			// The effect is added apart from the role; tests such as
			// InvalidSettingsGiveTheirReason clear the effects while the role stays filled.
			m.GetPropertyGLMEffects("GLMEffects").Effects.Add("Age", "Age", false);
			return m;
		}

		/// <summary>
		/// Every name but the last is a group and the last is the boolean; ("A","B","C") resolves
		/// to m.GetPropertyGroup("A").GetPropertyGroup("B").GetPropertyBool("C"). The path must
		/// hold at least one name.
		/// </summary>
		private static PropertyBool Bool(TaskModel m, params string[] path)
		{
			PropertyGroup g = null;
			// The first group is looked up on the model and each later one on the group before it.
			for (int i = 0; i < path.Length - 1; i++)
				g = g == null ? m.GetPropertyGroup(path[i]) : g.GetPropertyGroup(path[i]);
			// With a single name no group was walked, g stays null, and the boolean is read from
			// the model itself.
			return g == null ? m.GetPropertyBool(path[path.Length - 1]) : g.GetPropertyBool(path[path.Length - 1]);
		}

		/// <summary>
		/// The program with its line ends as "\n" (the task's own lines end in the platform's).
		/// </summary>
		private static string Code(TaskModel m)
		{
			// Normalizing lets the expected strings below use "\n" on any platform.
			return m.GARRETRACode().Replace("\r\n", "\n");
		}

		[Fact]
		public void ProgramFromRolesAndOptions()
		{
			LogisticRegressionModel m = Connected("Sex");
			m.State.Roles["RoleCLASS"].Variables.Add(m.ActiveData.Columns["Name"]);
			m.GetPropertyGLMEffects("GLMEffects").Effects.Add("Name", "Name", true);
			// The REFERENCE coding shows up in the program as "(PARAM=REF)" on the CLASS
			// statement.
			m.State.Roles["RoleCLASS"].VariableProperties["Name"].GetPropertyOptionList("CodingStyle").Value =
				m.State.Roles["RoleCLASS"].VariableProperties["Name"].GetPropertyOptionList("CodingStyle").Options["REFERENCE"];
			// Turning the response's SortOrder off is the setting the expected DESCENDING option
			// goes with.
			m.State.Roles["RoleDEP"].VariableProperties["Sex"].GetPropertyGroup("ResponseVar").GetPropertyBool("SortOrder").Value = false;
			Bool(m, "Properties_CTABLE").Value = true;
			m.GetPropertyUserItemList("Properties_PPROB").Items.Add("0.3");
			Bool(m, "ResidualPlotsGroup", "Properties_ResidualPlots", "Properties_DevVsIndep").Value = true;
			Bool(m, "InfluencePlotsGroup", "Properties_InfluencePlots", "Properties_DFBetaVsCase").Value = true;
			Bool(m, "RocPlotsGroup", "PlotRocCurve").Value = true;
			// The user code lands between the CLASS and MODEL statements, as the first assertion
			// below shows.
			m.CustomCode["BeforeModelStmt"].UserCode = "* model follows;";

			// A null reason means the host would let the program run.
			Assert.Null(TaskHost.Reason(m));
			// Sex has two levels, so the response counts as binary and CTABLE, PPROB and the ROC
			// output are allowed.
			Assert.Equal(2, m.GetPropertyInt("DiscreteValuesCount").Value);
			string code = Code(m);
			Assert.Contains("PROC LOGISTIC DATA=SAMPLE.STUDENTS\nDESCENDING\n\t;\n\tCLASS Name (PARAM=REF);\n* model follows;\n\tMODEL Sex=Age Name\t\t/\n", code);
			Assert.Contains("\t\tCTABLE\n\t\tPPROB=(0.3)\n\t\tLINK=LOGIT\n\t\tOUTROC=WORK.EGOUTROC ROCEPS=0.0001\n\t;\n", code);
			// The plots read the output of the model (_index_ added), then the ROC curve its own data.
			Assert.Contains("\tOUTPUT OUT=WORK.TEMP PREDPROBS=INDIVIDUAL", code);
			// With two parameters (intercept and Age) the DFBETAS names run from _dfbetas0 to
			// _dfbetas1.
			Assert.Contains("DFBETAS=_dfbetas0-_dfbetas1", code);
			Assert.Contains("PROC GPLOT DATA=WORK.TEMP", code);
			Assert.Contains("\tPLOT _resdev1 * Age / VAXIS=AXIS1 HAXIS=AXIS2 VREF=0;", code);
			Assert.Contains("\tPLOT _dfbetas1 * _index_ /", code);
			Assert.Contains("PROC GPLOT DATA=WORK.EGOUTROC\n\t;\n", code);
			Assert.Contains("\tPLOT _SENSIT_ * _1MSPEC_ /", code);
			// The residual and influence plots on WORK.TEMP must come before the ROC plot on
			// WORK.EGOUTROC.
			Assert.True(code.IndexOf("PROC GPLOT DATA=WORK.TEMP") < code.IndexOf("PROC GPLOT DATA=WORK.EGOUTROC"));
		}

		[Fact]
		public void BinaryOnlyStatementsNeedTwoResponseLevels()
		{
			// With Age as the response the level count is not 2, so every binary-only statement is
			// left out even though it is switched on.
			LogisticRegressionModel m = Connected("Age");
			Bool(m, "Properties_CTABLE").Value = true;
			Bool(m, "Properties_Statistics", "Properties_Lackfit").Value = true;
			Bool(m, "RocPlotsGroup", "PlotRocCurve").Value = true;
			Assert.NotEqual(2, m.GetPropertyInt("DiscreteValuesCount").Value);
			string code = Code(m);
			Assert.DoesNotContain("CTABLE", code);
			Assert.DoesNotContain("LACKFIT", code);
			Assert.DoesNotContain("GPLOT", code);

			// The old response is removed first so the role holds only Sex; the settings are not
			// touched, so the new output comes only from the recomputed level count.
			m.State.Roles["RoleDEP"].Variables.RemoveAt(0);
			m.State.Roles["RoleDEP"].Variables.Add(m.ActiveData.Columns["Sex"]);
			code = Code(m);
			Assert.Contains("\t\tLACKFIT\n", code);
			Assert.Contains("PROC GPLOT DATA=WORK.EGOUTROC", code);
		}

		[Fact]
		public void ModelOptionsSwitchTheirStatements()
		{
			LogisticRegressionModel m = Connected("Sex");
			// Age*Age is listed after Age, yet the expected MODEL statement puts it first because
			// it is the forced effect.
			m.GetPropertyGLMEffects("GLMEffects").Effects.Add("Age*Age", "Age*Age", false);
			PropertyOptionList selection = m.GetPropertyOptionList("Properties_ModelSelectionMethod");
			selection.Value = selection.Options["STEPWISE"];
			// Selecting the second effect (Age*Age) forces it into every step; INCLUDE=1 counts
			// the one forced effect.
			m.GetPropertyOptionList("Properties_EffectsToInclude").Options[1].Selected = true;
			PropertyGroup clparm = m.GetPropertyGroup("Properties_ConfLimitsParams");
			// Profile likelihood alone gives CLPARM=PL; adding Wald below turns it into
			// CLPARM=BOTH.
			clparm.GetPropertyBool("Properties_CLPARM_PL").Value = true;
			string code = Code(m);
			// Forced effects come first in the MODEL statement and are counted by INCLUDE.
			Assert.Contains("\tMODEL Sex=Age*Age Age\t\t/\n\t\tSELECTION=STEPWISE\n\t\tSLE=0.05\n\t\tSLS=0.05\n\t\tINCLUDE=1\n", code);
			Assert.Contains("\t\tCLPARM=PL\n\t\tALPHA=0.05\n", code);
			Assert.DoesNotContain("CLPARM=BOTH", code);

			clparm.GetPropertyBool("Properties_CLPARM_WALD").Value = true;
			// FORWARD selection only enters effects, so SLE stays and SLS goes.
			selection.Value = selection.Options["FORWARD"];
			code = Code(m);
			Assert.Contains("\t\tCLPARM=BOTH\n", code);
			Assert.DoesNotContain("CLPARM=PL\n", code);
			Assert.Contains("SLE=", code);
			Assert.DoesNotContain("SLS=", code);

			// Without a class variable the SCORE method is offered; with one it is not.
			Assert.True(selection.Options["SCORE"].Condition.Value);
			m.State.Roles["RoleCLASS"].Variables.Add(m.ActiveData.Columns["Name"]);
			Assert.False(selection.Options["SCORE"].Condition.Value);
		}

		[Fact]
		public void InterceptAndPredictionsFollowTheirSettings()
		{
			LogisticRegressionModel m = Connected("Sex");
			// With Age removed, RoleINDEP is empty, which is allowed while the intercept is kept.
			m.State.Roles["RoleINDEP"].Variables.RemoveAt(0);
			Assert.Equal(0, m.State.Roles["RoleINDEP"].MinNumVars);
			// Without an intercept, RoleINDEP and RoleCLASS each require one variable until one of
			// them is filled; the class variable added below drops RoleINDEP's minimum back to 0.
			Bool(m, "PropIncludeIntercept").Value = false;
			Assert.Equal(1, m.State.Roles["RoleINDEP"].MinNumVars);
			Assert.Equal(1, m.State.Roles["RoleCLASS"].MinNumVars);
			Assert.Contains("\t\tNOINT\n", Code(m));
			m.State.Roles["RoleCLASS"].Variables.Add(m.ActiveData.Columns["Name"]);
			Assert.Equal(0, m.State.Roles["RoleINDEP"].MinNumVars);

			// The dataset options follow the two prediction settings. Additional data alone
			// filters out the original rows with WHERE. Adding the original sample drops the flag
			// column instead, in both prediction datasets. The original sample alone leaves the
			// options empty.
			Dataset predictions = m.State.OutputData["OutDatasets_PredOut"];
			Bool(m, "PredictionsGroup", "Properties_AdditionalData").Value = true;
			Assert.Equal("WHERE=(NOT _FromActiveData)", predictions.Options);
			Bool(m, "PredictionsGroup", "Properties_OriginalSample").Value = true;
			Assert.Equal("DROP=_FromActiveData", predictions.Options);
			Assert.Equal("DROP=_FromActiveData", m.State.OutputData["OutDatasets_TempPredOut"].Options);
			Bool(m, "PredictionsGroup", "Properties_AdditionalData").Value = false;
			Assert.Equal(string.Empty, predictions.Options);
		}

		[Fact]
		public void NewDataKeepsTheHelperColumnsApart()
		{
			LogisticRegressionModel m = Connected("Sex");
			// This dataset is built by hand so it can carry columns that clash with the helper
			// flag's default name.
			Dataset data = new Dataset("ActiveData", m);
			data.Server = "localhost";
			data.Libref = "SAMPLE";
			data.Member = "STUDENTS";
			data.ReadColumns();
			data.Columns.Add(new Variable("_FromActiveData", data, m));
			data.Columns.Add(new Variable("_FromActiveData1", data, m));
			// Assigning ActiveData is what the test expects to rename the flag: with
			// _FromActiveData and _FromActiveData1 both taken, the flag becomes _FromActiveData12,
			// while _InActiveData is unchanged.
			m.ActiveData = data;
			PropertyGroup predictions = m.GetPropertyGroup("PredictionsGroup");
			Assert.Equal("_FromActiveData12", predictions.GetPropertyString("Properties_AdditionalDataFlagName").Value);
			Assert.Equal("_InActiveData", predictions.GetPropertyString("Properties_AdditionalDataFlag").Value);
			Bool(m, "PredictionsGroup", "Properties_AdditionalData").Value = true;
			// The WHERE option uses the renamed flag, so it never filters on a data column.
			Assert.Equal("WHERE=(NOT _FromActiveData12)", m.State.OutputData["OutDatasets_PredOut"].Options);
		}

		[Fact]
		public void InvalidSettingsGiveTheirReason()
		{
			LogisticRegressionModel m = Connected("Sex");
			// Reasons are checked one at a time. No intercept and no independent or class variable
			// gives NeedAdditionalVariable. Restoring Age but clearing the effects gives
			// NeedAtLeastOneEffect. With the intercept back, an empty effects list is accepted.
			Bool(m, "PropIncludeIntercept").Value = false;
			m.State.Roles["RoleINDEP"].Variables.RemoveAt(0);
			Assert.Equal("GARRETRACodeInvalid_NeedAdditionalVariable", TaskHost.Reason(m));
			m.State.Roles["RoleINDEP"].Variables.Add(m.ActiveData.Columns["Age"]);
			m.GetPropertyGLMEffects("GLMEffects").Effects.Clear();
			Assert.Equal("GARRETRACodeInvalid_NeedAtLeastOneEffect", TaskHost.Reason(m));
			Bool(m, "PropIncludeIntercept").Value = true;
			Assert.Null(TaskHost.Reason(m));

			// Asking for additional data without supplying a dataset is refused.
			Bool(m, "PredictionsGroup", "Properties_AdditionalData").Value = true;
			Assert.Equal("GARRETRACodeInvalid_MustSupplyAdditionalData", TaskHost.Reason(m));
			Bool(m, "PredictionsGroup", "Properties_AdditionalData").Value = false;
			// With the displayed output off and nothing else produced there is no work to do; one
			// influence plot is enough to make it valid again.
			Bool(m, "PredictionsGroup", "Properties_DisplayOutput").Value = false;
			Assert.Equal("GARRETRACodeInvalid_DoSomething", TaskHost.Reason(m));
			Bool(m, "InfluencePlotsGroup", "Properties_InfluencePlots", "Properties_LevVsPredY").Value = true;
			Assert.Null(TaskHost.Reason(m));
		}

		[Fact]
		public void StateRoundTrip()
		{
			LogisticRegressionModel m = Connected("Sex");
			m.State.Roles["RoleCLASS"].Variables.Add(m.ActiveData.Columns["Name"]);
			m.State.Roles["RoleINDEP"].VariableProperties["Age"].GetPropertyGroup("UnitsSettings").GetPropertyUserItemList("Units").Items.Add("2");
			m.GetPropertyOptionList("Properties_LinkFunction").Value = m.GetPropertyOptionList("Properties_LinkFunction").Options["PROBIT"];
			Bool(m, "ResidualPlotsGroup", "Properties_ResidualPlots", "Properties_PearsonVsCase").Value = true;
			m.CustomCode["InProcLogisticBeforeSemicolon"].UserCode = "SIMPLE";
			string saved = m.XmlState;

			// The second model connects to the same data before loading, so the role columns
			// resolve and DiscreteValuesCount comes back as 2.
			LogisticRegressionModel loaded = new LogisticRegressionModel();
			loaded.Connect(@"GARRETRA:\Dataset\localhost\Sample\STUDENTS");
			loaded.XmlState = saved;
			Assert.Equal(2, loaded.GetPropertyInt("DiscreteValuesCount").Value);
			Assert.Equal(Code(m), Code(loaded));
			// Saving the loaded state reproduces the same XML, so a load followed by a save
			// changes nothing.
			Assert.Equal(saved, loaded.XmlState);
			Assert.Contains("\tUNITS Age =2;\n", Code(loaded));
		}

		[Fact]
		public void Pre3StateMigrates()
		{
			string pre3 =
				"<LogisticRegression>" +
				"<m_strResponseVar Value=\"Sex\"/>" +
				"<m_listQuantVars><Var Value=\"Age\"/></m_listQuantVars>" +
				"<m_listClassVars><Var Value=\"Name\"/></m_listClassVars>" +
				"<m_listEffects><Effect Value=\"Age\"/><Effect Value=\"Name\"/></m_listEffects>" +
				"<m_strSLE_1 Value=\"0.2\"/><m_strSLS_1 Value=\"0.1\"/><m_lSelectionMethod Value=\"3\"/>" +
				"<m_saInclude><Effect Value=\"Name\"/></m_saInclude>" +
				"<m_lLinkFunction Value=\"0\"/>" +
				"<m_mapClassCoding><Entry Key=\"Name\" Value=\"1\"/></m_mapClassCoding>" +
				"<m_mapUnitsOfChange><Entry Key=\"Age\" Value=\" 5 \"/></m_mapUnitsOfChange>" +
				"<m_fResidualPlots Value=\"4096\"/>" +
				"<m_fModelOptions Value=\"2112\"/>" +
				"<m_lCLODDS Value=\"2\"/>" +
				"<m_mapCodeStatements><Statement><m_lResID Value=\"8501\"/><m_aryCodePieces>" +
				"<m_aryCodePieces_0><m_lstrCode Value=\"* mine;\"/><m_strLabel Value=\"x\"/></m_aryCodePieces_0>" +
				"</m_aryCodePieces></Statement></m_mapCodeStatements>" +
				"</LogisticRegression>";
			LogisticRegressionModel old = new LogisticRegressionModel();
			string guid = "{OLD}";
			string xml3;
			// The old XML is loaded into the model itself, and the result is that model's current
			// XmlState; the project guid passes through unchanged.
			old.ProcessPre3TaskStateXML(pre3, ref guid, out xml3);
			Assert.Equal("{OLD}", guid);
			Assert.Equal(old.XmlState, xml3);

			LogisticRegressionModel m = new LogisticRegressionModel();
			m.Connect(@"GARRETRA:\Dataset\localhost\Sample\STUDENTS");
			// A fresh connected model reads the migrated state. The old integer fields come back
			// as the booleans and options asserted below.
			m.XmlState = xml3;
			Assert.True(Bool(m, "Properties_CTABLE").Value);
			Assert.True(Bool(m, "RocPlotsGroup", "PlotRocCurve").Value);
			Assert.True(Bool(m, "ResidualPlotsGroup", "Properties_ResidualPlots", "Properties_DevVsIndep").Value);
			Assert.False(Bool(m, "ResidualPlotsGroup", "Properties_ResidualPlots", "Properties_DevVsPredY").Value);
			string code = Code(m);
			// The old code piece becomes text placed before PROC LOGISTIC.
			Assert.Contains("* mine;\nPROC LOGISTIC DATA=SAMPLE.STUDENTS\n", code);
			Assert.Contains("\tCLASS Name (PARAM=REF);\n", code);
			// The old include list puts Name first with INCLUDE=1, and the old SLE and SLS values
			// 0.2 and 0.1 carry over.
			Assert.Contains("\tMODEL Sex=Name Age\t\t/\n\t\tSELECTION=STEPWISE\n\t\tSLE=0.2\n\t\tSLS=0.1\n\t\tINCLUDE=1\n", code);
			Assert.Contains("\t\tLINK=CLOGLOG\n\t\tCLODDS=WALD\n", code);
			// The old unit " 5 " is written trimmed as "=5".
			Assert.Contains("\tUNITS Age =5;\n", code);
		}

		private static Control Find(Form host, string name)
		{
			// The search covers all nested controls, and Single fails the test unless exactly one
			// control has that name.
			Control[] found = host.Controls.Find(name, true);
			Assert.Single(found);
			return found[0];
		}

		private static Property Bound(Form host, string name)
		{
			// Reads the public instance property named "Property" by reflection, so any control
			// type exposing one works; tests compare it with Assert.Same to check it is the same
			// property object, not a copy.
			return (Property)Find(host, name).GetType().GetProperty("Property").GetValue(Find(host, name), null);
		}

		/// <summary>
		/// Chooses the first variable of a role on the roles panel (its last list), as the user
		/// does to see the variable's settings.
		/// </summary>
		private static void Choose(TaskRolesPanel roles, Role role)
		{
			// Only the direct children of the roles panel are scanned, and the last ListBox wins;
			// selecting index 0 throws if the role is empty.
			roles.SelectedRole = role;
			ListBox variables = null;
			foreach (Control c in roles.Controls)
				if (c is ListBox)
					variables = (ListBox)c;
			variables.SelectedIndex = 0;
		}

		[Fact]
		public void PanelsOpenBoundToTheState()
		{
			LogisticRegressionModel m = new LogisticRegressionModel();
			m.Connect(@"GARRETRA:\Dataset\localhost\Sample\STUDENTS");
			m.State.Roles["RoleDEP"].Variables.Add(m.ActiveData.Columns["Sex"]);
			// Views exist only after DefineViews, and each panel is bound to the state before it
			// is placed on the form.
			m.DefineViews();
			TaskView view = m.Views[0];
			view.BindPanels();
			using (Form host = new Form())
			{
				List<string> types = new List<string>();
				TaskRolesPanel roles = null;
				foreach (TaskPanel panel in view.Panels)
				{
					types.Add(panel.GetType().Name);
					if (panel is TaskRolesPanel)
						roles = (TaskRolesPanel)panel;
					host.Controls.Add(panel);
				}
				host.Show();
				// Each of these panel types must be among the view's panels.
				foreach (string type in new string[] { "ModelEffectsPanel", "ModelSelectionPanel", "ModelOptionsPanel", "ResidualPlotsPanel2", "InfluencePlotsPanel2", "RocPlotsPanel", "PredictionsPanel" })
					Assert.Contains(type, types);
				PropertyCollection p = m.State.Properties;
				Assert.Same(p["Properties_ModelSelectionMethod"], Bound(host, "modelSelectionMethodCtl"));
				Assert.Same(p["Properties_SLE"], Bound(host, "SLECtl"));
				Assert.Same(p["PropIncludeIntercept"], Bound(host, "includeInterceptCtl"));
				Assert.Same(p["Properties_Statistics"], Bound(host, "statisticsCtl"));
				Assert.Same(p["Properties_PPROB"], Bound(host, "pprobsCtl"));
				Assert.Same(p["Properties_ConfidenceLevel"], Bound(host, "confidenceLevelCtl"));

				// The panels of the roles, as the roles panel shows them for a variable chosen (the
				// response was chosen before the dialog was built).
				m.State.Roles["RoleINDEP"].Variables.Add(m.ActiveData.Columns["Age"]);
				m.State.Roles["RoleWEIGHT"].Variables.Add(m.ActiveData.Columns["ID"]);
				Choose(roles, m.State.Roles["RoleDEP"]);
				// The response panel lists the two levels of Sex, and its label names the count
				// and the variable.
				Assert.Equal(2, ((ListBox)Find(host, "listBox1")).Items.Count);
				Assert.Equal("ResponseLevelsLabel 2 Sex", Find(host, "garretraLabel1").Text);
				Choose(roles, m.State.Roles["RoleINDEP"]);
				PropertyGroup units = m.State.Roles["RoleINDEP"].VariableProperties["Age"];
				// For an independent variable the property grid is bound to that variable's own
				// property group.
				Assert.Same(units, Bound(host, "garretraPropertyGrid1"));
				Assert.Equal("UnitsSettings.Description Age", units.GetPropertyGroup("UnitsSettings").Description);
				Choose(roles, m.State.Roles["RoleWEIGHT"]);
				Assert.Same(m.State.Roles["RoleWEIGHT"].VariableProperties["ID"].GetPropertyBool("Normalize"), Bound(host, "normalizeCtl"));
			}
		}

		[Fact]
		public void TaskOfAProjectRunsThroughItsPlugIn()
		{
			LogisticRegressionModel m = Connected("Sex");
			Bool(m, "Properties_CTABLE").Value = true;
			// The project holds a data element, a shortcut to it, and a task whose input is the
			// shortcut. The task carries the model's class id and its saved state, so the plug-in
			// rebuilds the same task.
			string file = Path.Combine(m_strFolder, "logistic.egp");
			File.WriteAllText(file, "<Project Label=\"Logistic\" DefaultServer=\"localhost\">"
				+ "<Element Id=\"D1\" Type=\"Data\" Label=\"STUDENTS\"><OpenName>GARRETRA:\\Dataset\\localhost\\Sample\\STUDENTS</OpenName></Element>"
				+ "<Element Id=\"S1\" Type=\"ShortCutToData\" Label=\"STUDENTS\"><Reference>D1</Reference></Element>"
				+ "<Element Id=\"L1\" Type=\"Task\" Label=\"Logistic Regression\"><Input>S1</Input><ClassID>" + m.CLSID + "</ClassID>"
				+ "<State>" + m.XmlState + "</State></Element></Project>");
			Application app = new Application();
			try
			{
				// Credential prompts are turned off so that opening the project does not stop for
				// input.
				app.PromptForCredentials = false;
				ISASEGProject prj = ((ISASEGApplication)app).Open(file);
				// The task is reached through the data element labelled STUDENTS, as the first
				// task attached to it.
				ISASEGTask task = (ISASEGTask)((ISASEGData)prj.DataCollection["STUDENTS"]).Tasks[0];
				task.Run();
				Assert.Equal(Code(m), task.TaskCode.Text.Replace("\r\n", "\n"));
				Assert.Contains("\t\tCTABLE\n", Code(m));
				// The run must have written a log, shown here by at least one NOTE line.
				Assert.Contains("NOTE:", task.Log.Text);
			}
			finally
			{
				// Quitting in finally ends the application even when an assertion fails.
				TaskHost.Quit(app);
			}
		}
	}
}
