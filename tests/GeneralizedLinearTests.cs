/*
 * Drives the generalized linear models task through its model object the way a host would. Each
 * test connects a new model to the FITNESS member, fills roles, effects and property groups by
 * name, and then checks one of these: the program text, the reason TaskHost.Reason gives, an
 * XmlState round trip, the migration of an old state, a run from a project file, or the panels'
 * bindings. Connected, Group and AddLSMeans build the setup, and Group walks a slash-separated
 * path of nested groups. No model is shared between tests. Only the migration test answers a
 * dialog, through Dialogs.Answer.
 */
using System;
using System.IO;
using System.Security;
using System.Windows.Forms;
using Application = GARRETRA.EG.Scripting.Application;
using GARRETRA.EG.Scripting;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;
using GARRETRA.EG.Tasks.GeneralizedLinearModels;
using Xunit;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// Part 005: the generalized linear models task, driven as the host drives it: connected to
	/// a member of the stand-in catalogue, given roles and settings, asked for its program, its
	/// validity and its state, and its panels shown.
	/// </summary>
	public class GeneralizedLinearTests : TemporaryFolderTests
	{
		/// <summary>
		/// Open name of FITNESS on the server localhost, the form that both Connect and a project's
		/// OpenName take. Each doubled backslash is a C# escape, so the string holds single
		/// backslashes.
		/// </summary>
		private const string FITNESS = "GARRETRA:\\Dataset\\localhost\\Sample\\FITNESS";

		/// <summary>
		/// Connects first, because the columns are looked up in ActiveData. It puts dep in RoleDEP,
		/// unless dep is null, and puts each indep column both in RoleINDEP and in GLMEffects.
		/// </summary>
		private static GeneralizedLinearModelsModel Connected(string dep, params string[] indep)
		{
			GeneralizedLinearModelsModel model = new GeneralizedLinearModelsModel();
			model.Connect(FITNESS);
			if (dep != null)
				model.State.Roles["RoleDEP"].Variables.Add(model.ActiveData.Columns[dep]);
			foreach (string v in indep)
			{
				model.State.Roles["RoleINDEP"].Variables.Add(model.ActiveData.Columns[v]);
				// The third argument is false here. These tests pass true only for a column that
				// also holds the CLASS role.
				model.GetPropertyGLMEffects("GLMEffects").Effects.Add(v, v, false);
			}
			return model;
		}

		/// <summary>
		/// Takes the first name from the model and each later name from inside the group found
		/// before it. For example, "ResidualPlotsGroup/Properties_PearsonResidualPlots" takes two
		/// steps.
		/// </summary>
		private static PropertyGroup Group(TaskModel model, string path)
		{
			PropertyGroup g = null;
			foreach (string name in path.Split('/'))
				g = g == null ? model.GetPropertyGroup(name) : g.GetPropertyGroup(name);
			return g;
		}

		/// <summary>
		/// Adds the group to LSMEffectsSettings before selecting the named effects in its Effects
		/// list. With no names, nothing is selected, and ValidityFailsWithItsReason relies on that
		/// to get an error. Every group made here has the id obj0.
		/// </summary>
		private static LSMeansEffectsPropertyGroup AddLSMeans(TaskModel model, params string[] effects)
		{
			LSMeansEffectsPropertyGroup g = new LSMeansEffectsPropertyGroup("obj0", model);
			model.GetPropertyGroup("LSMEffectsSettings").Properties.Add(g);
			foreach (string e in effects)
				g.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects").Options[e].Selected = true;
			return g;
		}

		/// <summary>
		/// A full setup, checked piece by piece in the program: a CLASS column, an offset, Poisson
		/// with a log link, two model options and one LS-means statement with DIFF.
		/// </summary>
		[Fact]
		public void RolesAndOptionsMakeTheProgram()
		{
			GeneralizedLinearModelsModel model = Connected("Oxygen", "Age");
			model.State.Roles["RoleCLASS"].Variables.Add(model.ActiveData.Columns["Name"]);
			model.GetPropertyGLMEffects("GLMEffects").Effects.Add("Name", "Name", true);
			model.State.Roles["RoleOFFSET"].Variables.Add(model.ActiveData.Columns["Weight"]);
			model.GetPropertyOptionList("PropDist").Value = model.GetPropertyOptionList("PropDist").Options["POISSON"];
			model.GetPropertyOptionList("PropLink").Value = model.GetPropertyOptionList("PropLink").Options["LOG"];
			PropertyGroup options = model.GetPropertyGroup("PropModelOptionsGroup");
			options.GetPropertyBool("ShowEffectsContrast").Value = true;
			options.GetPropertyBool("ShowEffectsWaldStat").Value = true;
			LSMeansEffectsPropertyGroup lsmeans = AddLSMeans(model, "Name");
			lsmeans.GetPropertyGroup("Comparisons").GetPropertyBool("DIFF").Value = true;
			// The level is a percent: 90 gives ALPHA=0.1 (1 - 90/100), as the LSMEANS regex below
			// expects.
			lsmeans.GetPropertyGroup("ConfidenceLimits").GetPropertyDouble("ALPHA2").Value = 90;

			// The model must be valid first, so a failure here names the reason instead of a
			// missing line.
			Assert.Null(TaskHost.Reason(model));
			string code = model.GARRETRACode();
			Assert.Contains("PROC GENMOD DATA=SAMPLE.FITNESS", code);
			Assert.Contains("CLASS Name", code);
			Assert.Contains("MODEL Oxygen=Age Name", code);
			// The regex allows any white space between the MODEL options, so only their order and
			// values are checked.
			Assert.Matches(@"LINK=LOG\s+DIST=POISSON\s+TYPE3\s+WALD\s+OFFSET=Weight", code);
			Assert.Matches(@"LSMEANS Name / DIFF\s+ALPHA=0.1", code);
			// The group's description lists its selected effects, each followed by a space.
			Assert.Equal("Name ", lsmeans.Description);
			Assert.Contains("RUN; QUIT;", code);
		}

		/// <summary>
		/// Starts with no CLASS column and no prediction or plot request, then turns options on in
		/// three steps and checks what each step adds.
		/// </summary>
		[Fact]
		public void ConditionsSwitchStatementsAndOptions()
		{
			GeneralizedLinearModelsModel model = Connected("Oxygen", "Age", "RunTime");
			PropertyGroup options = model.GetPropertyGroup("PropModelOptionsGroup");
			options.GetPropertyBool("ShowEffectsWaldStat").Value = true;
			options.GetPropertyBool("ShowConfidencePredicted").Value = false;
			string code = model.GARRETRACode();
			// WALD is expected to be absent here although ShowEffectsWaldStat is set. The first
			// test, which has a CLASS column, does get it.
			Assert.DoesNotContain("CLASS", code);
			Assert.DoesNotContain("WALD", code);
			Assert.DoesNotContain("NOINT", code);
			Assert.DoesNotContain("OUTPUT", code);
			Assert.DoesNotContain("GPLOT", code);

			// Predictions without plots: the prediction OUTPUT statement, no plot step.
			Group(model, "PredictionsGroup").GetPropertyBool("Properties_OriginalSample").Value = true;
			Group(model, "PredictionsGroup").GetPropertyBool("Properties_ShowPredictions").Value = true;
			model.GetPropertyBool("PropIncludeIntercept").Value = false;
			code = model.GARRETRACode();
			Assert.Contains("NOINT", code);
			// Predictions go to the temporary WORK._PRED, which PROC PRINT then lists.
			Assert.Contains("OUTPUT OUT=WORK._PRED;", code);
			Assert.DoesNotContain("GPLOT", code);
			Assert.Contains("PROC PRINT DATA=WORK._PRED", code);

			// A plot: the plot OUTPUT statement writes the data the plot and the listing read.
			Group(model, "ResidualPlotsGroup/Properties_PearsonResidualPlots").GetPropertyBool("Properties_PearsonVsIndep").Value = true;
			Group(model, "ResidualPlotsGroup/Properties_PredictedResidualPlots").GetPropertyBool("Properties_DevVsPred").Value = true;
			code = model.GARRETRACode();
			// One OUTPUT statement names the predicted, deviance and Pearson residual columns that
			// both plot requests need, each with the suffix 1.
			Assert.Matches(@"OUTPUT OUT=WORK\._PRED\s+PREDICTED=_predicted1\s+RESDEV=_resdev1\s+RESCHI=_reschi1;", code);
			Assert.Contains("PROC GPLOT DATA=WORK._PRED", code);
			// One PLOT line is expected for each independent column, Age and RunTime.
			Assert.Contains("PLOT _reschi1 * Age", code);
			Assert.Contains("PLOT _reschi1 * RunTime", code);
			Assert.Contains("\tPLOT _resdev1 * _predicted1 / VAXIS=AXIS1 HAXIS=AXIS2 VREF=0;", code);
			Assert.Contains("PROC PRINT DATA=WORK._PRED", code);
			// Exactly one OUTPUT statement: the listing and the plots share it rather than each
			// writing their own.
			Assert.Equal(1, Count(code, "OUTPUT OUT="));

			// Saved predictions with their diagnostics go to the permanent dataset.
			Group(model, "PredictionsGroup").GetPropertyBool("Properties_SavePredictions").Value = true;
			Group(model, "PredictionsGroup").GetPropertyBool("Properties_SaveDiagnosticStats").Value = true;
			code = model.GARRETRACode();
			// Saving moves the same OUTPUT to a WORK.PRED dataset, whose name may go on with more
			// word characters, and the diagnostics add HESSWGT. The plot step then reads that
			// dataset instead of _PRED.
			Assert.Matches(@"OUTPUT OUT=WORK\.PRED\w*\s+PREDICTED=_predicted1[^;]*HESSWGT=_hesswgt1", code);
			Assert.Matches(@"PROC GPLOT DATA=WORK\.PRED\w", code);
		}

		/// <summary>
		/// Counts occurrences, overlapping ones included, because each search starts one character
		/// past the last find. For example, Count("aaa", "aa") finds 0, then 1, and returns 2.
		/// </summary>
		private static int Count(string text, string part)
		{
			int n = 0;
			for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1))
				n++;
			return n;
		}

		/// <summary>
		/// Each step sets or fixes one thing and checks the reason that follows. Reasons are
		/// compared here as bare keys.
		/// </summary>
		[Fact]
		public void ValidityFailsWithItsReason()
		{
			GeneralizedLinearModelsModel model = Connected("Oxygen");
			Assert.Null(TaskHost.Reason(model));
			model.GetPropertyBool("PropIncludeIntercept").Value = false;
			// Without an intercept, the model needs a column besides the dependent one.
			Assert.Equal("GARRETRACodeInvalid_NeedAdditionalVariable", TaskHost.Reason(model));

			model.State.Roles["RoleINDEP"].Variables.Add(model.ActiveData.Columns["Age"]);
			// A column in RoleINDEP is not enough on its own: it must also be an effect.
			Assert.Equal("GARRETRACodeInvalid_NeedAtLeastOneEffect", TaskHost.Reason(model));
			model.GetPropertyGLMEffects("GLMEffects").Effects.Add("Age", "Age", false);
			Assert.Null(TaskHost.Reason(model));

			Group(model, "PredictionsGroup").GetPropertyBool("Properties_AdditionalData").Value = true;
			Assert.Equal("GARRETRACodeInvalid_MustSupplyAdditionalData", TaskHost.Reason(model));
			// Turned off again so that this reason doesn't hide the LS-means checks below.
			Group(model, "PredictionsGroup").GetPropertyBool("Properties_AdditionalData").Value = false;

			LSMeansEffectsPropertyGroup lsmeans = AddLSMeans(model);
			// The LS-means group has no effect selected yet.
			Assert.Equal("NOTVALID_LSMEANS_EFFECT_NOTDEFINED", TaskHost.Reason(model));
			lsmeans.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects").Options["Age"].Selected = true;
			Assert.Null(TaskHost.Reason(model));

			// A second model whose only effect, Age*RunTime, names columns that no role holds. Its
			// empty LS-means group is expected to give NOTASSIGNED, not NOTDEFINED.
			GeneralizedLinearModelsModel interactions = Connected("Oxygen");
			interactions.GetPropertyGLMEffects("GLMEffects").Effects.Add("Age*RunTime", "Age*RunTime", false);
			AddLSMeans(interactions);
			Assert.Equal("NOTVALID_LSMEANS_EFFECT_NOTASSIGNED", TaskHost.Reason(interactions));
		}

		/// <summary>
		/// Checks that the role limits follow the INDEP role, that the prediction dataset options
		/// follow the prediction source, and that the flag name follows the data's columns.
		/// </summary>
		[Fact]
		public void RoleAndDataChangesKeepTheStateInStep()
		{
			// Without an intercept, CLASS is needed while INDEP is empty, and the reverse.
			GeneralizedLinearModelsModel model = Connected("Oxygen");
			model.GetPropertyBool("PropIncludeIntercept").Value = false;
			VariableCollection indep = model.State.Roles["RoleINDEP"].Variables;
			indep.Add(model.ActiveData.Columns["Age"]);
			// With Age as an independent column, no CLASS column is required.
			Assert.Equal(0, model.State.Roles["RoleCLASS"].MinNumVars);
			indep.RemoveAt(0);
			Assert.Equal(1, model.State.Roles["RoleCLASS"].MinNumVars);
			Assert.Equal(1, model.State.Roles["RoleINDEP"].MinNumVars);

			// The prediction outputs leave out the rows or the flag of the additional data.
			PropertyGroup predictions = Group(model, "PredictionsGroup");
			// The flag name is read from the state, so the expected options follow whatever
			// default the task gives it.
			string flag = predictions.GetPropertyString("Properties_AdditionalDataFlagName").Value;
			predictions.GetPropertyBool("Properties_AdditionalData").Value = true;
			// PredOut keeps only the rows whose flag is false. Once the original sample is
			// predicted too, TempPredOut drops the flag column instead.
			Assert.Equal("WHERE=(NOT " + flag + ")", model.State.OutputData["OutDatasets_PredOut"].Options);
			predictions.GetPropertyBool("Properties_OriginalSample").Value = true;
			Assert.Equal("DROP=" + flag, model.State.OutputData["OutDatasets_TempPredOut"].Options);
			predictions.GetPropertyBool("Properties_AdditionalData").Value = false;
			Assert.Equal(string.Empty, model.State.OutputData["OutDatasets_PredOut"].Options);

			// New data: a flag name that a column takes gets a number.
			predictions.GetPropertyString("Properties_AdditionalDataFlagName").Value = "Age";
			// Setting ActiveData to itself is enough to make the flag name be checked again. Age
			// names a column, so the flag is expected to become Age1.
			model.ActiveData = model.ActiveData;
			Assert.Equal("Age1", predictions.GetPropertyString("Properties_AdditionalDataFlagName").Value);
		}

		/// <summary>
		/// Saves XmlState, loads it into a newly connected model and expects the very same program,
		/// so every setting made here must come back.
		/// </summary>
		[Fact]
		public void StateRoundTrips()
		{
			GeneralizedLinearModelsModel model = Connected("Oxygen", "Age", "RunTime");
			model.GetPropertyOptionList("PropDist").Value = model.GetPropertyOptionList("PropDist").Options["GAMMA"];
			model.GetPropertyGroup("PropModelOptionsGroup").GetPropertyBool("ShowEstimateCovariance").Value = true;
			AddLSMeans(model, "RunTime").GetPropertyGroup("Covariates").GetPropertyBool("E").Value = true;
			Group(model, "PredictionsGroup").GetPropertyBool("Properties_ShowPredictions").Value = true;
			Group(model, "PredictionsGroup").GetPropertyBool("Properties_OriginalSample").Value = true;
			string code = model.GARRETRACode();

			GeneralizedLinearModelsModel restored = new GeneralizedLinearModelsModel();
			// The restored model is connected before XmlState is set, as Connected does for new
			// models.
			restored.Connect(FITNESS);
			restored.XmlState = model.XmlState;
			Assert.Equal(code, restored.GARRETRACode());
			// ALPHA=0.05 is written although no level was set, and E comes from the Covariates
			// group.
			Assert.Contains("LSMEANS RunTime / ALPHA=0.05 E;", code);
			Assert.Contains("TITLE1 \"TitlePredictions_Default\"", code);
		}

		[Fact]
		public void Pre3StateMigrates()
		{
			// The effects carry ids 7, 8 and 9, and the LS-means group refers to ids 8 and 9, so
			// it must come out as Age and RunTime. The numeric option fields are checked only
			// through the program and the properties below.
			const string pre3 =
				"<GenMod>" +
				"<m_strDMServer Value=\"localhost\"/>" +
				"<m_listEffects>" +
				"<e><m_strEffect Value=\"Age*RunTime\"/><m_bIsClassEffect Value=\"0\"/><m_lEffectID Value=\"7\"/></e>" +
				"<e><m_strEffect Value=\"Age\"/><m_bIsClassEffect Value=\"0\"/><m_lEffectID Value=\"8\"/></e>" +
				"<e><m_strEffect Value=\"RunTime\"/><m_bIsClassEffect Value=\"0\"/><m_lEffectID Value=\"9\"/></e>" +
				"</m_listEffects>" +
				"<m_mapCodeStatements><c><m_lResID Value=\"99999\"/><m_aryCodePieces><m_aryCodePieces_0><m_lstrCode Value=\"x\"/><m_strLabel Value=\"\"/></m_aryCodePieces_0></m_aryCodePieces></c></m_mapCodeStatements>" +
				"<m_strDependentVar Value=\"Oxygen\"/>" +
				"<m_listQuantVars><v Value=\"Age\"/><v Value=\"RunTime\"/></m_listQuantVars>" +
				"<m_lDistribution Value=\"4\"/>" +
				"<m_lLinkFunction Value=\"7\"/>" +
				"<m_bType1 Value=\"1\"/>" +
				"<m_fModelEstOptions Value=\"16\"/>" +
				"<m_bIntercept Value=\"0\"/>" +
				"<m_lPredictionsOptions Value=\"34\"/>" +
				"<m_arrayLSMeans><g><m_arrayEffectIDs><i Value=\"8\"/><i Value=\"9\"/></m_arrayEffectIDs><m_bCL Value=\"1\"/><m_strConfLevel Value=\"99\"/></g></m_arrayLSMeans>" +
				"<m_mapCodeStatements><c><m_lResID Value=\"11006\"/><m_aryCodePieces><m_aryCodePieces_0><m_lstrCode Value=\"* before model;\"/><m_strLabel Value=\"\"/></m_aryCodePieces_0></m_aryCodePieces></c></m_mapCodeStatements>" +
				"</GenMod>";
			// These need values here: the compiler can't see that the delegate runs, so xml3 and
			// message must be assigned before they are read after it.
			string guid = string.Empty;
			string xml3 = null;
			string message = null;
			// An entry that can't be migrated is reported, and the others still are.
			Dialogs.Answer(delegate { new GeneralizedLinearModelsModel().ProcessPre3TaskStateXML(pre3, ref guid, out xml3); },
				delegate(Form box) { message = box.Text; Dialogs.Press(box, "OK"); });

			// The migration reports through one modal box titled Task Migration. Dialogs.Answer
			// has already failed if no box opened.
			Assert.Equal("Task Migration", message);

			GeneralizedLinearModelsModel model = new GeneralizedLinearModelsModel();
			model.Connect(FITNESS);
			// The migrated XML is loaded into a connected model; ProcessPre3TaskStateXML ran on an
			// unconnected one.
			model.XmlState = xml3;
			string code = model.GARRETRACode();
			// The custom code piece stored under 11006 reaches the program.
			Assert.Contains("* before model;", code);
			// The effects keep their old order, interaction first, and the old flags must come out
			// as exactly these MODEL options, in this order.
			Assert.Matches(@"MODEL Oxygen=Age\*RunTime Age RunTime\s+/\s+NOINT\s+LINK=LOG\s+DIST=POISSON\s+TYPE1\s+COVB", code);
			// m_bCL and the 99 percent level give CL and ALPHA=0.01 (1 - 99/100).
			Assert.Matches(@"LSMEANS Age RunTime / CL\s+ALPHA=0.01", code);
			// The prediction flags all come from one old options field; only these three results
			// are checked.
			Assert.True(Group(model, "PredictionsGroup/Properties_AdditionalStats").GetPropertyBool("AdditionalStatsResidual").Value);
			Assert.True(Group(model, "PredictionsGroup").GetPropertyBool("Properties_SavePredictions").Value);
			Assert.False(Group(model, "PredictionsGroup").GetPropertyBool("Properties_OriginalSample").Value);
		}

		/// <summary>
		/// Writes a project with a data element, a shortcut to it, and a task element that carries
		/// the model's class id and XmlState. It then opens the project with the scripting
		/// Application, runs the task and compares the task's code with the model's own.
		/// </summary>
		[Fact]
		public void TaskOfAProjectRunsThroughItsPlugIn()
		{
			GeneralizedLinearModelsModel model = Connected("Oxygen", "Age", "RunTime");
			model.GetPropertyOptionList("PropDist").Value = model.GetPropertyOptionList("PropDist").Options["GAMMA"];
			string file = Path.Combine(m_strFolder, "glm.egp");
			// SecurityElement.Escape replaces <, >, &, " and ', and the FITNESS path holds none of
			// them, so OpenName gets it unchanged. The task state goes inside State as raw XML.
			File.WriteAllText(file, "<Project Label=\"GLM\" DefaultServer=\"localhost\">" +
				"<Element Id=\"F1\" Type=\"Data\" Label=\"FITNESS\"><OpenName>" + SecurityElement.Escape(FITNESS) + "</OpenName><Server>localhost</Server></Element>" +
				"<Element Id=\"S1\" Type=\"ShortCutToData\" Label=\"FITNESS\"><Reference>F1</Reference></Element>" +
				"<Element Id=\"T1\" Type=\"Task\" Label=\"GLM\"><Server>localhost</Server><Input>S1</Input><ClassID>" + model.CLSID + "</ClassID>" +
				"<State>" + model.XmlState + "</State></Element></Project>");
			Application app = new Application();
			try
			{
				// Set before Open, so the project is opened with the prompt turned off.
				app.PromptForCredentials = false;
				// The task is reached through the data item labeled FITNESS, which the task names
				// as its input through the shortcut.
				ISASEGTask task = (ISASEGTask)((ISASEGData)((ISASEGApplication)app).Open(file).DataCollection["FITNESS"]).Tasks[0];
				task.Run();
				// The project must give the same program as the model, so the state in the file is
				// read back whole.
				Assert.Equal(model.GARRETRACode(), task.TaskCode.Text);
				Assert.Contains("DIST=GAMMA", task.TaskCode.Text);
				// The run must return a log that holds a NOTE line.
				Assert.Contains("NOTE:", task.Log.Text);
			}
			finally
			{
				// In finally, so the application is quit even when an assertion throws.
				TaskHost.Quit(app);
			}
		}

		/// <summary>
		/// Shows all the first view's panels on one form and checks that the named controls are
		/// bound to the model's own property objects. It then presses Add on the post-hoc panel.
		/// </summary>
		[Fact]
		public void PanelsOpenBoundToTheState()
		{
			GeneralizedLinearModelsModel model = Connected("Oxygen", "Age");
			model.DefineViews();
			TaskView view = model.Views[0];
			view.BindPanels();
			using (Form form = new Form())
			{
				foreach (TaskPanel panel in view.Panels)
					form.Controls.Add(panel);
				form.Show();
				// DoEvents lets the shown form handle its pending messages before the controls are
				// inspected.
				System.Windows.Forms.Application.DoEvents();
				ModelOptionsPanel options = Panel<ModelOptionsPanel>(view);
				PredictionsPanel predictions = Panel<PredictionsPanel>(view);
				ResidualPlotsPanel residuals = Panel<ResidualPlotsPanel>(view);
				Assert.Equal("ModelOptionsPanel.Title", options.Title);
				Assert.Equal("ResidualPlotsGroup", residuals.Title);
				// Assert.Same demands the same instance, so a control bound to an equal but
				// separate property fails.
				Assert.Same(model.GetPropertyOptionList("PropLink"), Find<GARRETRAComboBox>(options, "linkFunctionsComboCtl").Property);
				Assert.Same(model.GetPropertyGroup("PropModelOptionsGroup").Properties["ConfidenceLevel"], Find<GARRETRAConfidenceLevel>(options, "confidenceLevelComboCtl").Property);
				Assert.Same(model.State.OutputData["OutDatasets_PredOut"], Find<GARRETRADatasetSel>(predictions, "predictionsOutputDataCtl").Dataset);
				Assert.Same(Group(model, "PredictionsGroup").Properties["Properties_SaveDiagnosticStats"], Find<GARRETRACheckBox>(predictions, "saveDiagnosticStatsCtl").Property);
				Assert.Same(Group(model, "ResidualPlotsGroup/Properties_PearsonResidualPlots"), Find<GARRETRACheckBoxGroup>(residuals, "_RandomResidualPlots").Property);

				// The LS-means panel adds the task's own LS-means groups.
				foreach (Control c in Panel<GARRETRA.EG.Tasks.CommonTaskClasses.PostHocTestsPanel>(view).Controls)
					if (c is Button && c.Text == "Add")
						((Button)c).PerformClick();
				// Add must put an LSMeansEffectsPropertyGroup, not a plain group, first under
				// LSMEffectsSettings. The button was looked for only among the panel's direct
				// controls.
				Assert.IsType<LSMeansEffectsPropertyGroup>(model.GetPropertyGroup("LSMEffectsSettings").Properties[0]);
			}
		}

		/// <summary>
		/// Returns the first panel of type T, or null. Callers use the result unchecked, so a
		/// missing panel shows up as a NullReferenceException.
		/// </summary>
		private static T Panel<T>(TaskView view) where T : TaskPanel
		{
			foreach (TaskPanel panel in view.Panels)
				if (panel is T)
					return (T)panel;
			return null;
		}

		/// <summary>
		/// Searches the whole control tree under parent and requires exactly one match, so a
		/// renamed or duplicated control fails here.
		/// </summary>
		private static T Find<T>(Control parent, string name) where T : Control
		{
			Control[] found = parent.Controls.Find(name, true);
			Assert.Single(found);
			return (T)found[0];
		}
	}
}
