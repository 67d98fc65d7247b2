/*
 * Defines a logistic regression task. The model declares its roles, properties, titles, custom
 * code slots, output datasets and panels, then builds a PROC LOGISTIC program from them in a fixed
 * order. Shared state lives in State (roles, properties, datasets) and in CurrentInputData. The
 * State index of CurrentInputData picks which dataset a fragment's CurrentInputDataName parameter
 * resolves to while code is being built. Event handlers keep derived values current: the
 * response's distinct-value count gates binary-only options, required roles follow the intercept
 * setting, and the prediction datasets' options follow the prediction switches. A separate
 * migration routine reads m_-prefixed state XML into the same State and returns it as XML.
 */
namespace GARRETRA.EG.Tasks.LogisticRegression
{
	using System;
	using System.Text;
	using System.Xml;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Globalization;
	using System.Collections.Specialized;
	using System.Reflection;
	using System.Diagnostics;
	using GARRETRA.EG.Controls;
	using GARRETRA.EG.AddIns;
	using GARRETRA.EG.Utilities; 
	using GARRETRA.EG.Tasks.Framework; 
	using GARRETRA.EG.Tasks.CommonTaskClasses; 

	/// <summary>
	/// Task model for PROC LOGISTIC. It overrides the TaskModel Define* hooks and adds code
	/// generation, a validity check and the event handlers they wire up.
	/// </summary>
	public class LogisticRegressionModel : TaskModel
	{
		/// <summary>
		/// Response-role panel, kept so that discrete-value results, which can arrive on another
		/// thread, can reach it. It stays null until DefineViews runs, and every use checks for
		/// null first.
		/// </summary>
		private DependentRolePropertiesPanel  _dependentRolePropertiesPanel = null;

		/// <summary>
		/// Only fills in task metadata: resource keys for names and descriptions, the regression
		/// category, the task GUID, required and optional products and version 3.0. No roles or
		/// properties are created here.
		/// </summary>
		public LogisticRegressionModel()
		{
			_AddInName				= Assembly.GetExecutingAssembly().FullName;
			AddInDescriptionKey		= "_AddInDescription";
			FriendlyNameKey			= "_FriendlyName";
			TaskNameKey				= "_TaskName";
			_TaskCategoryID			= TaskCategories.Regression;
			TaskDescriptionKey		= "_TaskDescription";
			_CLSID					= TaskGlobals.TaskGUID(TaskGlobals.Tasks.LogisticRegression);
			_RequiresData			= true;
			_GeneratesListOutput	= true;
			ProcsUsedKey			= "_ProcsUsed";
			_ProductsRequired		= GARRETRAProducts.GARRETRA |
				                      GARRETRAProducts.SASSTAT;
			_ProductsOptional		= GARRETRAProducts.SASGRAPH;
			_MajorVersion			= 3;
			_MinorVersion			= 0;
			_NumericColsRequired	= 0;
		}

		/// <summary>
		/// Migrates pre-3 task state XML into the current state and returns it as XmlState. The XML
		/// is walked twice. The first pass captures the server name and the effects list, because
		/// later nodes need them: the dataset-name helpers take serverName, and the include
		/// list matches against GLMEffects. GUID3 is passed through unchanged.
		/// </summary>
		public void ProcessPre3TaskStateXML(string XMLPre3, ref string GUID3, out string XML3)
		{
			// Filled in by the first pass and read by the dataset-name helpers in the second pass.
			// It stays empty when the XML has no m_strDMServer node.
			string serverName = string.Empty;

			EnablePre3TaskMigration();
			Connect(null);

			XmlDocument		xmldoc	 = new XmlDocument();
			
			// LoadXml runs outside any try block, so malformed XML aborts the whole migration
			// instead of failing a single node.
			xmldoc.LoadXml(XMLPre3);
			
			// Only the direct children of the document's first child are examined; nested
			// structure is read by the individual cases below.
			foreach (XmlNode node in xmldoc.FirstChild.ChildNodes)
			{
				switch (node.Name)
				{
					case "m_strDMServer":
						serverName = node.Attributes.GetNamedItem("Value").Value;
						break;
					case "m_listEffects":
						PropertyGLMEffects interactions = State.Properties.GetPropertyGLMEffects("GLMEffects");
						foreach(XmlNode interaction in node.ChildNodes)
						{
							string name = interaction.Attributes.GetNamedItem("Value").Value;
							// Empty effect names are skipped, so no blank effect is added to
							// GLMEffects.
							if (name != string.Empty)
							{
								interactions.Effects.Add(name, name, false);
							}				
						}
						break;
					default:
						break;
				}
			}

			// Groups are fetched once before the loop because several flag cases write into them.
			// The residual and influence plot booleans sit one group deeper than the statistics
			// ones.
			PropertyGroup prGrpStatistics = State.Properties.GetPropertyGroup("Properties_Statistics");
			PropertyGroup prGroPlotRoc = State.Properties.GetPropertyGroup("RocPlotsGroup");

			PropertyGroup prResidualPlots = State.Properties.GetPropertyGroup("ResidualPlotsGroup");
			PropertyGroup prPlotResid = prResidualPlots.GetPropertyGroup("Properties_ResidualPlots");

			PropertyGroup prInfluencePlots = State.Properties.GetPropertyGroup("InfluencePlotsGroup");
			PropertyGroup prPlotInfluence = prInfluencePlots.GetPropertyGroup("Properties_InfluencePlots");
			
			string stepwiseSLE = string.Empty, stepwiseSLS = string.Empty;

			// Set all the property values and relevant GARRETRA Code fragments
			foreach (XmlNode node in xmldoc.FirstChild.ChildNodes)
			{
				// Each top-level node is migrated inside its own try. A failure shows a message,
				// settings already made stay in place, and the loop goes on with the next node.
				try
				{
		
					switch (node.Name)
					{
						// Selected Variables
						case "#comment":
							break;
						case "strFriendlyName":
							break;
						case "m_listVARVars":
							break;
						case "m_listEffects":
							break;
						case "m_bDirty":
							break;
						case "m_listByVars":
							// BY and class variable lists go to shared helpers, keyed by the role
							// name they fill.
							XmlNodeToByRole(node, "RoleBY");
							break;
						case "m_listClassVars":
							XmlNodeToClassRole(node, "RoleCLASS");
							break;
						// An empty value means no frequency variable. A non-empty name is looked
						// up in ActiveData's columns and added to the role.
						case "m_strFreqVar":
							Role prRoleFrequencyVar = State.Roles["RoleFREQ"];
							string freqVar = node.Attributes.GetNamedItem("Value").Value;
							if (freqVar.Length > 0)
							{
								prRoleFrequencyVar.Variables.Add(ActiveData.Columns[freqVar]);
							}
							break;
						case "m_strWeightVar":
							Role prRoleWeightVar = State.Roles["RoleWEIGHT"];
							string weightVar = node.Attributes.GetNamedItem("Value").Value;
							if (weightVar.Length > 0)
							{
								prRoleWeightVar.Variables.Add(ActiveData.Columns[weightVar]);
							}
							break;
						case "m_strPredOutTablePerm":
							// Relies on serverName captured in the first pass.
							XmlNodeValueToOutputDataSetName("OutDatasets_PredOut", node, serverName);
							break;
						case "m_lPredictionsOptions":

							PropertyGroup prPredictionsGroup = State.Properties.GetPropertyGroup("PredictionsGroup");
							PropertyBool prOriginalSample = prPredictionsGroup.GetPropertyBool("Properties_OriginalSample");
							
							// The value is a bit set parsed with invariant culture. For example
							// 0x31 (49) turns on Original Sample (0x01), Show Predictions (0x10)
							// and Save Predictions (0x20), and because 0x80 is clear, Display
							// Output is also on.
							int nPredictionsOptions = Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value, NumberFormatInfo.InvariantInfo);
							
							prOriginalSample.Value = (nPredictionsOptions & 0x01) == 0x01; // Label: Original Sample
							PropertyGroup prAdditionalStats = prPredictionsGroup.GetPropertyGroup("Properties_AdditionalStats");
							prAdditionalStats.GetPropertyBool("AdditionalStatsResidual").Value = (nPredictionsOptions & 0x02) == 0x02;
							prAdditionalStats.GetPropertyBool("AdditionalStatsPredLimits").Value = (nPredictionsOptions & 0x04) == 0x04;
							prPredictionsGroup.GetPropertyBool("Properties_AdditionalData").Value = (nPredictionsOptions & 0x08) == 0x08;
							prPredictionsGroup.GetPropertyBool("Properties_ShowPredictions").Value = (nPredictionsOptions & 0x10) == 0x10;
							prPredictionsGroup.GetPropertyBool("Properties_SavePredictions").Value = (nPredictionsOptions & 0x20) == 0x20;
							prPredictionsGroup.GetPropertyBool("Properties_SaveDiagnosticStats").Value = (nPredictionsOptions & 0x40) == 0x40;
							// Bit 0x80 is inverted: when it is set, Display Output becomes false.
							prPredictionsGroup.GetPropertyBool("Properties_DisplayOutput").Value = !((nPredictionsOptions & 0x80) == 0x80);
							break;
						case "m_strDataToPredict":
							XmlNodeValueToInputDataSetName("AdditionalDataToPredict", node, serverName);
							break;
						case "m_arySections":
							// Each pair maps a section resource id found in the XML to the title
							// section name that DefineTitles registers.
							XmlNodeToTitles(node, new String[,] {{"16012", "TitleProcLog"}, {"16015", "TitlePlots"},
								{"16018", "TitlePredictions"}, {"28020", "Footnote"}});
							break;
						case "m_mapTaskVarLabels":
							XmlNodeToTaskVarLabel(node);
							break;
						case "m_mapTaskVarFormats":
							XmlNodeToTaskVarFormat(node);
							break;
						case "m_mapCodeStatements":
							// Each child is one code statement, and its m_lResID decides which
							// custom-code slots receive its pieces. resId0 resets for every
							// statement, so m_lResID must precede m_aryCodePieces; if it does not,
							// the empty id reaches the default case and throws.
							foreach (XmlNode node1 in node.ChildNodes)
							{
								string resId0 = string.Empty;

								foreach(XmlNode node2 in node1.ChildNodes)
								{
									switch (node2.Name)
									{
										case "m_lResID":
											resId0 = node2.Attributes.GetNamedItem("Value").Value;
											break;
										case "m_lID":
										case "m_bEnabled":
											break;
										case "m_aryCodePieces":
											foreach(XmlNode node3 in node2.ChildNodes)
											{
												// result0 resets for each piece. Within a statement,
												// piece _0 goes to the slot placed before the
												// generated statement and piece _1 to its partner
												// slot, such as the one inside the statement before
												// its semicolon.
												string result0 = string.Empty;
												foreach(XmlNode node4 in node3.ChildNodes)
												{
													// Only m_strLabel leads on to the assignment below.
													// m_lstrCode stores the code and continue moves to
													// the next child, as does any other name. A piece is
													// therefore written when its label node is reached,
													// using the code seen before it in the same piece;
													// if the label comes first, an empty string is
													// written.
													switch(node4.Name)
													{
														case "m_lstrCode":
															result0 = node4.Attributes.GetNamedItem("Value").Value;
															continue;
														case "m_strLabel":
															break;
														default:
															continue;
													}
													// Dispatches on the statement's resource id. Pieces
													// named other than m_aryCodePieces_0 or _1 are
													// ignored in every case.
													switch(resId0)
													{
														case "8501": // proc: BeforeProcLogistic
															switch(node3.Name)
														{
															case "m_aryCodePieces_0":
																CustomCode["BeforeProcLogistic"].UserCode = result0;
																break;
															case "m_aryCodePieces_1":
																CustomCode["InProcLogisticBeforeSemicolon"].UserCode = result0;
																break;
														}
															break;
														case "8502": // model stmt: BeforeModelStmt
															switch(node3.Name)
														{
															case "m_aryCodePieces_0":
																CustomCode["BeforeModelStmt"].UserCode = result0;
																break;
															case "m_aryCodePieces_1":
																CustomCode["InModelStmtBeforeSemicolon"].UserCode = result0;
																break;
														}
															break;
														case "8503": // GPLOT: ROC curve
															switch(node3.Name)
														{
															case "m_aryCodePieces_0":
																CustomCode["Plots_Before_ProcGPLOT_RocCurve"].UserCode = result0;
																break;
															case "m_aryCodePieces_1":
																CustomCode["Plots_ProcGPLOT_RocCurve_BeforeSemicolon"].UserCode = result0;
																break;
														}
															break;
														case "8504": // ROC Curve
															switch(node3.Name)
														{
															case "m_aryCodePieces_0":
																CustomCode["Plots_Before_RocCurve"].UserCode = result0;
																break;
															case "m_aryCodePieces_1":
																CustomCode["Plots_RocCurve_BeforeSemicolon"].UserCode = result0;
																break;
														}
															break;
														case "8505": // GPLOT
															switch(node3.Name)
														{
															case "m_aryCodePieces_0":
																CustomCode["Plots_Before_ProcGPLOT"].UserCode = result0;
																break;
															case "m_aryCodePieces_1":
																CustomCode["Plots_ProcGPLOT_BeforeSemicolon"].UserCode = result0;
																break;
														}
															break;
														case "8506": // Residual and Influence Diagnostics
															switch(node3.Name)
														{
															// One residual and influence statement fans out to
															// all 21 plot slots (12 residual, 9 influence), so
															// every plot receives the same before-code.
															case "m_aryCodePieces_0":
																CustomCode["Plots_Before_ResidualDevVsPredY"].UserCode = 
																	CustomCode["Plots_Before_ResidualDevVsIndep"].UserCode = 
																	CustomCode["Plots_Before_ResidualDevVsCase"].UserCode =
																	CustomCode["Plots_Before_ResidualPearsonVsPredY"].UserCode =
																	CustomCode["Plots_Before_ResidualPearsonVsIndep"].UserCode =
																	CustomCode["Plots_Before_ResidualPearsonVsCase"].UserCode =
																	CustomCode["Plots_Before_ResidualDiffDevVsPredY"].UserCode =
																	CustomCode["Plots_Before_ResidualDiffDevVsIndep"].UserCode =
																	CustomCode["Plots_Before_ResidualDiffDevVsCase"].UserCode =
																	CustomCode["Plots_Before_ResidualDiffChiVsPredY"].UserCode =
																	CustomCode["Plots_Before_ResidualDiffChiVsIndep"].UserCode =
																	CustomCode["Plots_Before_ResidualDiffChiVsCase"].UserCode =
																	CustomCode["Plots_Before_InfluenceDFBetaVsPredY"].UserCode =
																	CustomCode["Plots_Before_InfluenceDFBetaVsIndep"].UserCode =
																	CustomCode["Plots_Before_InfluenceDFBetaVsCase"].UserCode =
																	CustomCode["Plots_Before_InfluenceLevVsPredY"].UserCode =
																	CustomCode["Plots_Before_InfluenceLevVsIndep"].UserCode =
																	CustomCode["Plots_Before_InfluenceLevVsCase"].UserCode =
																	CustomCode["Plots_Before_InfluenceCiVsPredY"].UserCode =
																	CustomCode["Plots_Before_InfluenceCiVsIndep"].UserCode =
																	CustomCode["Plots_Before_InfluenceCiVsCase"].UserCode = result0;
																break;
															case "m_aryCodePieces_1":
																// Likewise, the same in-statement code is copied
																// into all 21 per-plot semicolon slots.
																CustomCode["Plots_ResidualDevVsPredY_BeforeSemicolon"].UserCode = 
																	CustomCode["Plots_ResidualDevVsIndep_BeforeSemicolon"].UserCode = 
																	CustomCode["Plots_ResidualDevVsCase_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_ResidualPearsonVsPredY_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_ResidualPearsonVsIndep_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_ResidualPearsonVsCase_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_ResidualDiffDevVsPredY_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_ResidualDiffDevVsIndep_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_ResidualDiffDevVsCase_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_ResidualDiffChiVsPredY_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_ResidualDiffChiVsIndep_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_ResidualDiffChiVsCase_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_InfluenceDFBetaVsPredY_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_InfluenceDFBetaVsIndep_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_InfluenceDFBetaVsCase_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_InfluenceLevVsPredY_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_InfluenceLevVsIndep_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_InfluenceLevVsCase_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_InfluenceCiVsPredY_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_InfluenceCiVsIndep_BeforeSemicolon"].UserCode =
																	CustomCode["Plots_InfluenceCiVsCase_BeforeSemicolon"].UserCode = result0;
																break;
														}
															break;
														case "8507":
															switch(node3.Name)
														{
															case "m_aryCodePieces_0":
																CustomCode["PredictionsPropertyGroup_BeforeProcPrint"].UserCode = result0;
																break;
															case "m_aryCodePieces_1":
																CustomCode["PredictionsPropertyGroup_InProcPrint"].UserCode = result0;
																break;
														}
															break;
														case "28035":
															switch(node3.Name)
														{
															case "m_aryCodePieces_0":
																CustomCode["Framework_BeforeTaskHousekeepingCode"].UserCode = result0;
																break;
															case "m_aryCodePieces_1":
																CustomCode["Framework_AfterTaskCode"].UserCode = result0;
																break;
														}
															break;
														default:
															// An unknown id ends the rest of this
															// m_mapCodeStatements node. The catch below reports
															// it and migration continues with the next top-level
															// node.
															throw new System.Exception("Unhandled custom code piece (ResID=" + resId0 + ")");
													}

												}
											}
											break;
										default:
											break;
									}
								}
							}
							break;

						// Codes 0 to 4 map to NONE, FORWARD, BACKWARD, STEPWISE and SCORE; any
						// other code leaves the option unchanged.
						case "m_lSelectionMethod":
							PropertyOptionList prModelSelectionMethod = State.Model.GetPropertyOptionList("Properties_ModelSelectionMethod");
							string modelSelMethod = node.Attributes.GetNamedItem("Value").Value;
							
							switch (modelSelMethod)
							{	
								case "0":
								{
									prModelSelectionMethod.Value = prModelSelectionMethod.Options["NONE"];
									break;
								}
								case "1":
								{
									prModelSelectionMethod.Value = prModelSelectionMethod.Options["FORWARD"];
									break;
								}
								case "2":
								{
									prModelSelectionMethod.Value = prModelSelectionMethod.Options["BACKWARD"];
									break;
								}
								case "3":
								{
									// Only stepwise reads the buffered _1 thresholds, while the _0
									// nodes below write the same two properties directly.
									// Whichever write happens last in document order wins.
									PropertyDouble prSLE_0 = State.Properties.GetPropertyDouble("Properties_SLE");
									prSLE_0.Value = Convert.ToDouble(stepwiseSLE, NumberFormatInfo.InvariantInfo);

									PropertyDouble prSLS_0 = State.Properties.GetPropertyDouble("Properties_SLS");
									prSLS_0.Value = Convert.ToDouble(stepwiseSLS, NumberFormatInfo.InvariantInfo);

									prModelSelectionMethod.Value = prModelSelectionMethod.Options["STEPWISE"];
									break;
								}
								case "4":
								{
									prModelSelectionMethod.Value = prModelSelectionMethod.Options["SCORE"];
									break;
								}
							}
							break;
						case "m_bIntercept":
							XmlNodeValueToPropertyBool("PropIncludeIntercept", node);
							break;
						case "m_saInclude":
							// For each non-empty name, the first option whose GARRETRAOption
							// equals it is selected. Unmatched names are ignored, and selections
							// only add and never clear.
							PropertyOptionList prEffects = State.Model.GetPropertyOptionList("Properties_EffectsToInclude");
							foreach(XmlNode node1 in node.ChildNodes)
							{
								string effectName = node1.Attributes.GetNamedItem("Value").Value;
								
								if (effectName != string.Empty)
								{
									for(int i = 0; i < prEffects.Options.Count; i++)
									{
										if (prEffects.Options[i].GARRETRAOption == effectName)
										{
											prEffects.Options[i].Selected = true;
											break;
										}
									}
								}
							}
							break;
						case "m_strResponseVar":
							Role prRoleResponseVar = State.Roles["RoleDEP"];
							string result = node.Attributes.GetNamedItem("Value").Value;
							if (result.Length > 0)
							{
								prRoleResponseVar.Variables.Add(ActiveData.Columns[result]);
							}
							break;
						case "m_bNormalizeWeight":
							// Applied only when the weight role already holds at least one
							// VariableProperties entry; otherwise the node has no effect. The
							// value is read as an integer, and any nonzero value means normalize.
							Role roleWeight = State.Roles["RoleWEIGHT"];
							if (roleWeight.VariableProperties.Count > 0)
							{
								VariableProperties vp = roleWeight.VariableProperties[0];
								if (vp != null)
								{
									PropertyBool normalize = vp.GetPropertyBool("Normalize");
									normalize.Value = Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) != 0;
								}
							}
							break;
						// The whole attribute value is added as one list item, without splitting.
						case "m_strPProb":
							PropertyUserItemList prPPROB = State.Model.GetPropertyUserItemList("Properties_PPROB");
							string pprob = node.Attributes.GetNamedItem("Value").Value;
							prPPROB.Items.Add(pprob);
							break;
						case "m_lCLPARM":
							// 1 and 2 each touch one kind of parameter limit and 3 touches both;
							// any other value leaves both booleans unchanged.
							PropertyGroup prCLPARM = State.Properties.GetPropertyGroup("Properties_ConfLimitsParams");
							string CLPARMvalue = node.Attributes.GetNamedItem("Value").Value;
							switch (CLPARMvalue)
							{
								case "1":
									XmlNodeValueToPropertyBool(prCLPARM, "Properties_CLPARM_PL", node);
									break;
								case "2":
									XmlNodeValueToPropertyBool(prCLPARM, "Properties_CLPARM_WALD", node);
									break;
								case "3":
									XmlNodeValueToPropertyBool(prCLPARM, "Properties_CLPARM_PL", node);
									XmlNodeValueToPropertyBool(prCLPARM, "Properties_CLPARM_WALD", node);
									break;
							}
							break;
						case "m_lCLODDS":
							// Same 1/2/3 scheme as m_lCLPARM, applied to the odds-ratio limit
							// group.
							PropertyGroup prCLODDS = State.Properties.GetPropertyGroup("Properties_CondOddsRatios");
							string CLODDSvalue = node.Attributes.GetNamedItem("Value").Value;
							switch (CLODDSvalue)
							{
								case "1":
									XmlNodeValueToPropertyBool(prCLODDS, "Properties_CLODDS_PL", node);
									break;
								case "2":
									XmlNodeValueToPropertyBool(prCLODDS, "Properties_CLODDS_WALD", node);
									break;
								case "3":
									XmlNodeValueToPropertyBool(prCLODDS, "Properties_CLODDS_PL", node);
									XmlNodeValueToPropertyBool(prCLODDS, "Properties_CLODDS_WALD", node);
									break;
							}
							break;
						case "m_lLinkFunction":
							// 0, 1 and 2 map to CLOGLOG, LOGIT and PROBIT; any other value keeps
							// the current link.
							PropertyOptionList prLinkFunction = State.Model.GetPropertyOptionList("Properties_LinkFunction");
							string linkFunction = node.Attributes.GetNamedItem("Value").Value;
							
							switch (linkFunction)
							{	
								case "0":
								{
									prLinkFunction.Value = prLinkFunction.Options["CLOGLOG"];
									break;
								}
								case "1":
								{
									prLinkFunction.Value = prLinkFunction.Options["LOGIT"];
									break;
								}
								case "2":
								{
									prLinkFunction.Value = prLinkFunction.Options["PROBIT"];
									break;
								}
							}
							break;
						case "m_fResidualPlots":

							// Each residual plot has its own bit. The PredY, Indep and Case
							// variants use the 0x100, 0x1000 and 0x10000 digit positions, and
							// within a digit the values 1, 2, 4 and 8 stand for Dev, Pearson,
							// DiffDev and DiffChi. For example, 0x00011100 sets Dev against PredY,
							// Indep and Case.
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_DevVsCase", node, 0x00010000);
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_DevVsIndep", node, 0x00001000);
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_DevVsPredY", node, 0x00000100);
								
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_DiffChiVsCase", node, 0x00080000);
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_DiffChiVsIndep", node, 0x00008000);
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_DiffChiVsPredY", node, 0x00000800);

							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_DiffDevVsCase", node, 0x00040000);
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_DiffDevVsIndep", node, 0x00004000);
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_DiffDevVsPredY", node, 0x00000400);
							
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_PearsonVsCase", node, 0x00020000);
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_PearsonVsIndep", node, 0x00002000);
							XmlNodeValueFromFlagToPropertyBool(prPlotResid, "Properties_PearsonVsPredY", node, 0x00000200);
							break;

						case "m_fInfluencePlots":
						
							// Each of the nine influence plots has its own single bit. These masks
							// do not follow the residual layout, so check each one on its own when
							// editing.
							XmlNodeValueFromFlagToPropertyBool(prPlotInfluence, "Properties_CiVsCase", node, 0x00000800);
							XmlNodeValueFromFlagToPropertyBool(prPlotInfluence, "Properties_CiVsIndep", node, 0x00000200);
							XmlNodeValueFromFlagToPropertyBool(prPlotInfluence, "Properties_CiVsPredY", node, 0x00000080);

							XmlNodeValueFromFlagToPropertyBool(prPlotInfluence, "Properties_DFBetaVsCase", node, 0x00000400);
							XmlNodeValueFromFlagToPropertyBool(prPlotInfluence, "Properties_DFBetaVsIndep", node, 0x00000100);
							XmlNodeValueFromFlagToPropertyBool(prPlotInfluence, "Properties_DFBetaVsPredY", node, 0x00000040);

							XmlNodeValueFromFlagToPropertyBool(prPlotInfluence, "Properties_LevVsCase", node, 0x00001000);
							XmlNodeValueFromFlagToPropertyBool(prPlotInfluence, "Properties_LevVsIndep", node, 0x00000010);
							XmlNodeValueFromFlagToPropertyBool(prPlotInfluence, "Properties_LevVsPredY", node, 0x00000002);

							break;

						// Statistics
						
						case "m_fModelOptions":
							
						// CTABLE uses the overload without a group because Properties_CTABLE is a
						// top-level property. The rest live in Properties_Statistics, except the
						// ROC switch, which lives in RocPlotsGroup.
						XmlNodeValueFromFlagToPropertyBool("Properties_CTABLE", node, 0x00000040);
						XmlNodeValueFromFlagToPropertyBool(prGrpStatistics, "Properties_Influence", node, 0x00000080);
						XmlNodeValueFromFlagToPropertyBool(prGrpStatistics, "Properties_Lackfit", node, 0x00000200);
						XmlNodeValueFromFlagToPropertyBool(prGrpStatistics, "Properties_Rsquare", node, 0x00000400);
						XmlNodeValueFromFlagToPropertyBool(prGroPlotRoc, "PlotRocCurve", node, 0x00000800);
						XmlNodeValueFromFlagToPropertyBool(prGrpStatistics, "Properties_Aggregate", node, 0x00001000);
						
							break;
						case "m_fModelEstOptions":
							XmlNodeValueFromFlagToPropertyBool(prGrpStatistics, "Properties_Corrb", node, 0x00000008); // Label: Estimated correlation matrix
							XmlNodeValueFromFlagToPropertyBool(prGrpStatistics, "Properties_Covb", node, 0x00000010); // Label: Estimated covariance matrix
							break;
						case "m_fModelDiagOptions":
							break;
						case "m_bWLS":
							break;
						case "m_fModelFitStats":
							break;
						case "m_strConfidenceLevel":
							PropertyConfidenceLevel prConfidenceLevel  = State.Properties.GetPropertyConfidenceLevel("Properties_ConfidenceLevel");
							// Parsed with invariant culture, so a value such as "95" reads the
							// same in any locale, and then passed to the property as a percent.
							double PercentValue = Convert.ToDouble(node.Attributes.GetNamedItem("Value").Value, NumberFormatInfo.InvariantInfo);

							prConfidenceLevel.SetPercentValue(PercentValue);
							break;
						case "m_strSLE_0":
							XmlNodeValueToPropertyDouble("Properties_SLE", node);
							break;
						case "m_strSLE_1":
							stepwiseSLE = node.Attributes.GetNamedItem("Value").Value;
							break;
						case "m_strSLS_0":
							XmlNodeValueToPropertyDouble("Properties_SLS", node);
							break;
						case "m_strSLS_1":
							stepwiseSLS = node.Attributes.GetNamedItem("Value").Value;
							break;
						case "m_fOutputDatasetIsFile":
							break;
						case "m_fOutputDatasetCreate":
							break;

						case "m_bUseInclude":
							break;
						case "m_strOutputConfidenceLevel":
							break;
						case "m_listQuantVars":
							// Independent variables must be in RoleINDEP before m_mapUnitsOfChange
							// and m_mapUnitsOfChangeSD are read, because those cases look up
							// per-variable properties there by name.
							XmlNodeToVarRole(node, "RoleINDEP");
							break;
						case "m_bOutUpperIsSelected":
							break;
						case "m_bOutLowerIsSelected":
							break;
						case "m_mapUnitsOfChange":
							// Each child pairs a variable name (Key) with a units string (Value).
							// Entries whose variable has no properties in RoleINDEP are skipped
							// silently.
							foreach (XmlNode node1 in node.ChildNodes)
							{
								string aVarName = node1.Attributes.GetNamedItem("Key").Value;
								string uoc = node1.Attributes.GetNamedItem("Value").Value;
								Role roleIndependent = State.Roles["RoleINDEP"];
                                VariableProperties aRoleQuantVarProperties = roleIndependent.VariableProperties[aVarName];
								if (aRoleQuantVarProperties != null)
								{
                                    PropertyGroup unitsPropsGroup = aRoleQuantVarProperties.GetPropertyGroup("UnitsSettings");
									PropertyUserItemList prUnits = unitsPropsGroup.GetPropertyUserItemList("Units");
									// The trimmed string is parsed into the Units item list by
									// FromString; the standard-deviation map below does the same
									// into StdDev.
									prUnits.Items.FromString(uoc.Trim());
								}
							}
							break;
						case "m_mapUnitsOfChangeSD":
							foreach (XmlNode node1 in node.ChildNodes)
							{
								string aVarName = node1.Attributes.GetNamedItem("Key").Value;
								string usd = node1.Attributes.GetNamedItem("Value").Value;
								
								Role roleIndependent = State.Roles["RoleINDEP"];
								VariableProperties aRoleQuantVarProperties = roleIndependent.VariableProperties[aVarName];
								if (aRoleQuantVarProperties != null)
								{
                                    PropertyGroup unitsPropsGroup = aRoleQuantVarProperties.GetPropertyGroup("UnitsSettings");
                                    PropertyUserItemList prStdDev = unitsPropsGroup.GetPropertyUserItemList("StdDev");
									prStdDev.Items.FromString(usd.Trim());
								}
							}
							break;
						case "m_mapClassCoding":
							// 0 selects EFFECT coding and any other integer selects REFERENCE.
							// Names with no properties in RoleCLASS are skipped, so class
							// variables need to be migrated first.
							foreach (XmlNode node1 in node.ChildNodes)
							{
								string classVarName = node1.Attributes.GetNamedItem("Key").Value;
								int codingRefEffect = Convert.ToInt32(node1.Attributes.GetNamedItem("Value").Value);
								
								Role roleClass = State.Roles["RoleCLASS"];
								VariableProperties aRoleClassProperties = roleClass.VariableProperties[classVarName];
								if (aRoleClassProperties != null)
								{
									PropertyOptionList codingPropertiesOptionList = aRoleClassProperties.GetPropertyOptionList("CodingStyle");
									if (codingRefEffect == 0)
									{
										codingPropertiesOptionList.Value = codingPropertiesOptionList.Options["EFFECT"];
									}
									else
									{
										codingPropertiesOptionList.Value = codingPropertiesOptionList.Options["REFERENCE"];
									}
								}
							}
							break;
					} // switch (node.Name)

				} // try
				catch(System.Exception thrown)
				{
					string strMessageTitle = "Task Migration";
					// The message names the failing node and includes the exception text and stack
					// trace.
					string strMessageText = string.Format("The task failed to migrate {0}\r\r{1}\r{2}", node.Name, thrown.Message, thrown.StackTrace);
					EGMessageBox.Show(strMessageText, strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				} // catch
			} //foreach

			// The caller receives the entire current state as XML, not only the migrated parts.
			XML3 = XmlState;
		} //public void ProcessPre3TaskStateXML(string XMLPre3, ref string GUID3, out string XML3)

		//===========================================================================


		public override void DefineRoles()
		{
			// Registers six roles: response, independent, class, BY, frequency and weight. The
			// response, independent and class roles hook events that keep the discrete-value count
			// and the required-role minimums in step.
			State.Roles.ColumnsTitle = TaskString("State.Roles.ColumnsTitle");
			State.Roles.RolesTitle = TaskString("State.Roles.RolesTitle");
			Role roleDependent = new Role("RoleDEP", this);
			// At most one response variable. Adding or removing it triggers UpdateDiscreteValues
			// through roleDEP_StateChanged.
			roleDependent.MaxNumVars = 1;
			roleDependent.Label = TaskString("RoleDEP_Label");
			roleDependent.Type = Role.RoleTypes.Character | Role.RoleTypes.Numeric |
				Role.RoleTypes.NominalOrInterval | Role.RoleTypes.AllMeasurements;
			roleDependent.IncludePropertiesCode = true;
			roleDependent.VariablePropertiesType = typeof(DependentRoleVariableProperties);
			roleDependent.StateChanged += new StateChangedEventHandler(roleDEP_StateChanged);
			State.Roles.Add(roleDependent);
			Role roleIndependent = new Role("RoleINDEP", this);
			roleIndependent.Label = TaskString("RoleINDEP_Label");
			// The minimum starts at 0 and is changed later by UpdateRequiredRoles when the
			// intercept is off.
			roleIndependent.MinNumVars = 0;
			roleIndependent.MaxNumVars = 0;
			// This role's code is written after the MODEL statement under the UNITS keyword, and
			// variables with no properties code are left out of it.
			roleIndependent.GARRETRAOption = "UNITS";
			roleIndependent.SuppressVariablesWithNoPropertiesCode = true;
			roleIndependent.IncludePropertiesCode = true;
			roleIndependent.VariablePropertiesType = typeof(IndependentRoleVariableProperties);
			roleIndependent.StateChanged +=	new StateChangedEventHandler(RoleStateChanged);
			State.Roles.Add(roleIndependent);
			Role roleClass = new Role("RoleCLASS", this);
			roleClass.IncludePropertiesCode = true;
			// All class variables share one statement rather than getting one statement each.
			roleClass.OneStatementPerVariable = false;
			roleClass.VariablePropertiesType = typeof(LogisticClassVariableProperties);
			roleClass.StateChanged += new StateChangedEventHandler(RoleStateChanged);
			State.Roles.Add(roleClass);
			// BY and FREQ use default role settings with no variable properties or handlers.
			State.Roles.Add(new Role("RoleBY", this));
			State.Roles.Add(new Role("RoleFREQ", this));
			Role roleWeight = new Role("RoleWEIGHT", this);
			roleWeight.IncludePropertiesCode = true;
			roleWeight.VariablePropertiesType = typeof(WeightRoleVariableProperties);
			State.Roles.Add(roleWeight);
		} //public override void DefineRoles()
		
		
		//===========================================================================
		
		
		public override void DefineProperties()
		{
			base.DefineProperties();
			
			// Create the Proc Logistic GARRETRA Code execution order

			PropertyCodeFragment codeProcLogistic = new PropertyCodeFragment("ProcLogistic", this);
			// Fragment 0 opens the PROC statement, fragment 1 closes it, and fragment 2 ends the
			// step. GARRETRACode emits them separately so that other code can be inserted between
			// them.
			codeProcLogistic.Fragments[0].Code = "PROC LOGISTIC DATA={0}"+Environment.NewLine;
			// The DATA= name is read from CurrentInputDataName when the fragment is generated. It
			// therefore follows CurrentInputData.State at that moment, which GARRETRACode sets to
			// 2 (the Sorted dataset) first.
			codeProcLogistic.Fragments[0].ParameterCount = 1;
			codeProcLogistic.Fragments[0].SetParameter(0, this, "CurrentInputDataName"); 
			codeProcLogistic.Fragments[1].Code = "	;"+Environment.NewLine;
			codeProcLogistic.Fragments[2].Code = "RUN;"+Environment.NewLine+"QUIT;"+Environment.NewLine+Environment.NewLine;
			State.Properties.Add(codeProcLogistic);

			// Create the ROC Curve GARRETRA Code
			
			PropertyCodeFragment codeOutputStmt2 = new PropertyCodeFragment("OutputStmtForPlot", this);
			// Writes the plot statistics to whichever dataset CurrentInputData slot 3 holds when
			// generated; GARRETRACode sets State 3 before emitting this.
			codeOutputStmt2.Fragments[0].Code =
				Environment.NewLine+
				"	OUTPUT OUT={0} PREDPROBS=INDIVIDUAL"+Environment.NewLine+
				"		PREDICTED=_predicted1 RESCHI=_reschi1 RESDEV=_resdev1 DIFCHISQ=_difchisq1 DIFDEV=_difdev1"+Environment.NewLine+
				"		DFBETAS=_dfbetas0";
			codeOutputStmt2.Fragments[0].ParameterCount = 1;
			codeOutputStmt2.Fragments[0].SetParameter(0, this, "CurrentInputDataNameWithOptions");
			// Completes the DFBETAS range. With three independent variables it yields
			// _dfbetas0-_dfbetas3; with none, the condition drops it and only _dfbetas0 remains.
			codeOutputStmt2.Fragments[1].Code = "-_dfbetas{0}";
			codeOutputStmt2.Fragments[1].ParameterCount = 1;
			codeOutputStmt2.Fragments[1].SetParameter(0, State.Roles["RoleINDEP"].Variables, "Count");
			codeOutputStmt2.Fragments[1].Condition.SetExpression("role:RoleINDEP.count > 0", this);
			codeOutputStmt2.Fragments[2].Code = Environment.NewLine+"		H=_h1 C=_c1;"+Environment.NewLine;
			// After the procedure's RUN, a DATA step rewrites the same dataset and adds _index_
			// from _n_, the observation number.
			codeOutputStmt2.Fragments[3].Code = "	RUN;"+Environment.NewLine+"DATA {0}; SET {0}; _index_ = _n_; RUN;"+Environment.NewLine;
			codeOutputStmt2.Fragments[3].ParameterCount = 1;
			codeOutputStmt2.Fragments[3].SetParameter(0, this, "CurrentInputDataName");
			State.Properties.Add(codeOutputStmt2);
			
			// Create the Score Code
			PropertyCodeFragment codeOutputStmt = new PropertyCodeFragment("OutputStmtForPredict", this);
			// Score output. Fragment 0 opens OUTPUT OUT=, fragments 1 to 4 each add a group of
			// keywords under their own condition, and fragment 5 closes the statement.
			codeOutputStmt.Fragments[0].Code = Environment.NewLine+
				"	OUTPUT OUT={0}";
			codeOutputStmt.Fragments[0].ParameterCount = 9;
			codeOutputStmt.Fragments[0].SetParameter(0, this, "CurrentInputDataNameWithOptions");
			codeOutputStmt.Fragments[1].Code = Environment.NewLine+"		PREDPROBS=INDIVIDUAL";
			codeOutputStmt.Fragments[2].Code = Environment.NewLine+
				"		RESCHI={0}"+
				Environment.NewLine+"		RESDEV={1}"+
				Environment.NewLine+"		DIFCHISQ={2}"+
				Environment.NewLine+"		DIFDEV={3}";
			codeOutputStmt.Fragments[2].ParameterCount = 4;
			// Each output variable name is built from the response variable's name plus the
			// keyword passed in the argument array.
			codeOutputStmt.Fragments[2].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"RESCHI"});
			codeOutputStmt.Fragments[2].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"RESDEV"});
			codeOutputStmt.Fragments[2].SetParameter(2, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"DIFCHISQ"});
			codeOutputStmt.Fragments[2].SetParameter(3, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"DIFDEV"});
			codeOutputStmt.Fragments[2].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsResidual", this);
			codeOutputStmt.Fragments[3].Code = Environment.NewLine+
				"		C={0}"+
				Environment.NewLine+"		CBAR={1}"+
				Environment.NewLine+"		H={2}"+
				Environment.NewLine+"		DFBETAS=_ALL_"+
				Environment.NewLine+"		STDXBETA={3}"+
				Environment.NewLine+"		XBETA={4}";
			codeOutputStmt.Fragments[3].ParameterCount = 5;
			codeOutputStmt.Fragments[3].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"C"});
			codeOutputStmt.Fragments[3].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"CBAR"});
			codeOutputStmt.Fragments[3].SetParameter(2, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"H"});
			codeOutputStmt.Fragments[3].SetParameter(3, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"STDXBETA"});
			codeOutputStmt.Fragments[3].SetParameter(4, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"XBETA"});
			// Diagnostics are written only when both Save Predictions and Save Diagnostic Stats
			// are on.
			codeOutputStmt.Fragments[3].Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_SavePredictions & pGroup:PredictionsGroup.pBool:Properties_SaveDiagnosticStats", this);
			codeOutputStmt.Fragments[4].Code = Environment.NewLine+
				"		UPPER={0}"+
				Environment.NewLine+"		LOWER={1}";
			codeOutputStmt.Fragments[4].ParameterCount = 2;
			codeOutputStmt.Fragments[4].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"UPPER"});
			codeOutputStmt.Fragments[4].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[]{"LOWER"});
			codeOutputStmt.Fragments[4].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsPredLimits", this);
			codeOutputStmt.Fragments[5].Code = ";"+Environment.NewLine;
			// The whole statement is emitted only when predictions are requested for the original
			// sample or for additional data.
			codeOutputStmt.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_OriginalSample | pGroup:PredictionsGroup.pBool:Properties_AdditionalData", this);
			State.Properties.Add(codeOutputStmt);
			
			// Number of distinct response values. UpdateDiscreteValues and the variable handlers
			// keep it current, and several conditions below compare it with 2 to offer
			// binary-response options. It is not parameterizable.
			PropertyInt prDiscretePropertyValuesInCurrentData = new PropertyInt("DiscreteValuesCount", this);
			prDiscretePropertyValuesInCurrentData.Value = 0;
			prDiscretePropertyValuesInCurrentData.Parameterizable = false;
			State.Properties.Add(prDiscretePropertyValuesInCurrentData);
			
			// Effect list that both the MODEL statement and the include options draw from.
			PropertyGLMEffects prPlotEffects = new PropertyGLMEffects("GLMEffects", this);
			State.Properties.Add(prPlotEffects);

			// Create the Model Statement

			PropertyCodeFragment codeModelStmt = new PropertyCodeFragment("ModelStmt", this);
			// Fragment 0 is MODEL response=effects /, fragment 1 adds the ROC output options, and
			// fragment 2 ends the statement. GARRETRACode places the model options between
			// fragments 0 and 1.
			codeModelStmt.Fragments[0].Code =
				"	MODEL {0}={1}		/"+Environment.NewLine;
			codeModelStmt.Fragments[0].ParameterCount = 2;
			codeModelStmt.Fragments[0].SetParameter(0, State.Roles["RoleDEP"].Variables, "GetVars");
			// BuildEffectsList supplies the right-hand side with the included effects first.
			codeModelStmt.Fragments[0].SetParameter(1, this, "BuildEffectsList");
			codeModelStmt.Fragments[1].Code = 
				"		OUTROC=WORK.EGOUTROC ROCEPS={0}"+Environment.NewLine;
			// The ROCEPS parameter is bound at the end of this method because RocPlotsGroup does
			// not exist yet.
			codeModelStmt.Fragments[1].ParameterCount = 1;
			codeModelStmt.Fragments[1].Condition.SetExpression("pGroup:RocPlotsGroup.pBool:PlotRocCurve", this);
			codeModelStmt.Fragments[2].Code = "	;"+Environment.NewLine;
			State.Properties.Add(codeModelStmt);

			PropertyOptionList prPropertiesModelSelectionMethod = new PropertyOptionList("Properties_ModelSelectionMethod", this);
			prPropertiesModelSelectionMethod.Description = TaskString("PropModelSelectionMethod.Description");
			prPropertiesModelSelectionMethod.GARRETRAOption = "SELECTION";
			prPropertiesModelSelectionMethod.ShowGARRETRAOption = true;
			prPropertiesModelSelectionMethod.ShowEquals = true;
			prPropertiesModelSelectionMethod.TabCount = 2;
			prPropertiesModelSelectionMethod.Options.Add("NONE", "NONE", TaskString("ModelSelectionMethod_NONE"));
			prPropertiesModelSelectionMethod.Options.Add("FORWARD", "FORWARD", TaskString("ModelSelectionMethod_FORWARD"));
			prPropertiesModelSelectionMethod.Options.Add("BACKWARD", "BACKWARD", TaskString("ModelSelectionMethod_BACKWARD"));
			prPropertiesModelSelectionMethod.Options.Add("STEPWISE", "STEPWISE", TaskString("ModelSelectionMethod_STEPWISE"));
			prPropertiesModelSelectionMethod.Options.Add("SCORE", "SCORE", TaskString("ModelSelectionMethod_SCORE"));
			// SCORE is offered only while no class variable is assigned.
			prPropertiesModelSelectionMethod.Options["SCORE"].Condition.SetExpression("role:RoleCLASS.count = 0", this);
			prPropertiesModelSelectionMethod.Value =
			prPropertiesModelSelectionMethod.Options["NONE"];		
			State.Properties.Add(prPropertiesModelSelectionMethod);

			PropertyDouble prSLE = new PropertyDouble("Properties_SLE", this);
			prSLE.Description = TaskString("PropSLE.Description");
			prSLE.GARRETRAOption = "SLE";
			prSLE.Value = 0.05;
			prSLE.TabCount = 2;
			prSLE.Min = 0;
			prSLE.Max = 1;
			prSLE.Validation = Property.ValidationType.Range;
			// SLE applies for FORWARD and STEPWISE and SLS for BACKWARD and STEPWISE. Both are
			// limited to the range 0 to 1 and default to 0.05.
			prSLE.Condition.SetExpression("pOpList:Properties_ModelSelectionMethod.FORWARD | pOpList:Properties_ModelSelectionMethod.STEPWISE", this);
			State.Properties.Add(prSLE);

			PropertyDouble prSLS = new PropertyDouble("Properties_SLS", this);
			prSLS.Description = TaskString("PropSLS.Description");
			prSLS.GARRETRAOption = "SLS";
			prSLS.Value = 0.05;
			prSLS.TabCount = 2;
			prSLS.Min = 0;
			prSLS.Max = 1;
			prSLS.Validation = Property.ValidationType.Range;
			prSLS.Condition.SetExpression("pOpList:Properties_ModelSelectionMethod.BACKWARD | pOpList:Properties_ModelSelectionMethod.STEPWISE", this);
			State.Properties.Add(prSLS);

			PropertyOptionList prEffectsToInclude = new PropertyOptionList("Properties_EffectsToInclude", this);
			prEffectsToInclude.Description = TaskString("PropEffectsToInclude.Description");
			prEffectsToInclude.AllowReordering = true;
			prEffectsToInclude.MutuallyExclusive = false;	
			// Options are filled from GLMEffects. Their order can be rearranged, and that order
			// decides which effects BuildEffectsList puts first.
			prEffectsToInclude.Options.StateObjectsToPopulateFrom.Add(State.Properties["GLMEffects"]);
			prEffectsToInclude.Condition.SetExpression("!pOpList:Properties_ModelSelectionMethod.NONE", this);
			State.Properties.Add(prEffectsToInclude);

			PropertyCodeFragment codeInclude = new PropertyCodeFragment("PropInclude", this);
			codeInclude.Fragments[0].Code = 
				"		INCLUDE={0}"+Environment.NewLine;
			codeInclude.Fragments[0].ParameterCount = 1;
			// INCLUDE=n keeps the first n effects of the MODEL list, and n is the number of
			// selected options, which BuildEffectsList puts at the front. With effects A B C and
			// only C selected, the list is C A B and INCLUDE=1.
			codeInclude.Fragments[0].SetParameter(0, this, "NumberOfEffectsToForceIntoModel");
			codeInclude.Condition.SetExpression("!pOpList:Properties_ModelSelectionMethod.NONE", this);
			State.Properties.Add(codeInclude);

			PropertyBool prIncludeIntercept = new PropertyBool("PropIncludeIntercept", this);
			prIncludeIntercept.Description = TaskString("PropIncludeIntercept.Description");
			prIncludeIntercept.FalseCode = "NOINT";
			prIncludeIntercept.Value = true;
			prIncludeIntercept.TabCount = 2;
			// Turning the intercept off emits NOINT and changes which of the class and independent
			// roles must have a variable.
			prIncludeIntercept.StateChanged += new StateChangedEventHandler(PropIncludeIntercept_StateChanged);
			State.Properties.Add(prIncludeIntercept);

			PropertyGroup prPropertiesStatistics = new PropertyGroup("Properties_Statistics", this);
			prPropertiesStatistics.Description = TaskString("PropStatistics.Description");
			prPropertiesStatistics.TabCount = 2;
			State.Properties.Add(prPropertiesStatistics);
			PropertyBool prCorrb = new PropertyBool("Properties_Corrb", this);
			prCorrb.Description = TaskString("PropCorrb.Description");
			prCorrb.TrueCode = "CORRB";
			prCorrb.Value = false;
			prPropertiesStatistics.Properties.Add(prCorrb);
			PropertyBool prCovb = new PropertyBool("Properties_Covb", this);
			prCovb.Description = TaskString("PropCovb.Description");
			prCovb.TrueCode = "COVB";
			prCovb.Value = false;
			prPropertiesStatistics.Properties.Add(prCovb);
			PropertyBool prPropertiesInfluence = new PropertyBool("Properties_Influence", this);
			prPropertiesInfluence.Description = TaskString("PropInfluence.Description");
			prPropertiesInfluence.TrueCode = "INFLUENCE";
			prPropertiesInfluence.Value = false;
			// INFLUENCE, LACKFIT, CTABLE, PPROB and the plot groups below are available only when
			// the response has exactly two distinct values.
			prPropertiesInfluence.Condition.SetExpression("pInt:DiscreteValuesCount = 2", this);
			prPropertiesStatistics.Properties.Add(prPropertiesInfluence);
			PropertyBool prPropertiesLackfit = new PropertyBool("Properties_Lackfit", this);
			prPropertiesLackfit.Description = TaskString("PropLackfit.Description");
			prPropertiesLackfit.TrueCode = "LACKFIT";
			prPropertiesLackfit.Value = false;
			prPropertiesLackfit.Condition.SetExpression("pInt:DiscreteValuesCount = 2", this);
			prPropertiesStatistics.Properties.Add(prPropertiesLackfit);
			PropertyBool prPropertiesAggregate = new PropertyBool("Properties_Aggregate", this);
			prPropertiesAggregate.Description = TaskString("PropAggregate.Description");
			prPropertiesAggregate.TrueCode = "AGGREGATE SCALE=NONE";
			prPropertiesAggregate.Value = false;
			// AGGREGATE needs at least one class variable.
			prPropertiesAggregate.Condition.SetExpression("role:RoleCLASS.count > 0", this);
			prPropertiesStatistics.Properties.Add(prPropertiesAggregate);
			PropertyBool prPropertiesRsquare = new PropertyBool("Properties_Rsquare", this);
			prPropertiesRsquare.Description = TaskString("PropRsquare.Description");
			prPropertiesRsquare.TrueCode = "RSQUARE";
			prPropertiesRsquare.Value = false;
			prPropertiesStatistics.Properties.Add(prPropertiesRsquare);
			PropertyBool prPropertiesCTABLE = new PropertyBool("Properties_CTABLE", this);
			prPropertiesCTABLE.Description = TaskString("PropCTABLE.Description");
			prPropertiesCTABLE.TrueCode = "CTABLE";
			prPropertiesCTABLE.Value = false;
			prPropertiesCTABLE.TabCount = 2;
			prPropertiesCTABLE.Condition.SetExpression("pInt:DiscreteValuesCount = 2", this);
			// Added at the top level rather than inside Properties_Statistics, so GARRETRACode
			// emits it on its own, right after the statistics group.
			State.Properties.Add(prPropertiesCTABLE);
			PropertyUserItemList prPPROB = new PropertyUserItemList("Properties_PPROB", this);
			prPPROB.Description = TaskString("PropPPROB.Description");
			prPPROB.GARRETRAOption = "PPROB";
			prPPROB.ShowGARRETRAOption = true;
			prPPROB.ShowEquals = true;
			prPPROB.ShowParenthesis = true;
			// Values are separated by spaces, shown as PPROB=(...), and must be numbers between 0
			// and 1. The list appears only with a binary response and CTABLE on.
			prPPROB.Delimiter = ' ';
			prPPROB.TabCount = 2;
			prPPROB.MinimumValue = 0d;
			prPPROB.MaximumValue = 1d;
			prPPROB.ListType = PropertyUserItemList.ListTypes.Number;
			prPPROB.Condition.SetExpression("pInt:DiscreteValuesCount = 2 & pBool:Properties_CTABLE", this);
			State.Properties.Add(prPPROB);
			PropertyOptionList prLinkFunction = new PropertyOptionList("Properties_LinkFunction", this);
			prLinkFunction.Description = TaskString("PropLinkFunction.Description");
			prLinkFunction.GARRETRAOption = "LINK";
			prLinkFunction.ShowGARRETRAOption = true;
			prLinkFunction.ShowEquals = true;
			prLinkFunction.Options.Add("LOGIT","LOGIT", TaskString("LinkFunction_LOGIT"));
			prLinkFunction.Options.Add("PROBIT","PROBIT", TaskString("LinkFunction_PROBIT"));
			prLinkFunction.Options.Add("CLOGLOG","CLOGLOG", TaskString("LinkFunction_CLOGLOG"));
			prLinkFunction.Value = prLinkFunction.Options["LOGIT"];
			prLinkFunction.TabCount = 2;
			State.Properties.Add(prLinkFunction);
			// The PL and WALD booleans below hold the user's choice. The CLPARM_Code fragments,
			// not this group, produce the emitted text.
			PropertyGroup prConfidenceLimitsParams = new PropertyGroup("Properties_ConfLimitsParams", this);
			prConfidenceLimitsParams.Description = TaskString("PropConfLimitsParams.Description");
			prConfidenceLimitsParams.MemberStoredProcessDescriptionsIncludeParent = true;
			State.Properties.Add(prConfidenceLimitsParams);
			PropertyBool prCLPARM_PL = new PropertyBool("Properties_CLPARM_PL", this);
			prCLPARM_PL.Description = TaskString("ProfileLikelihood.Description");
			prCLPARM_PL.TrueCode = "CLPARM=PL";
			prCLPARM_PL.Value = false;
			prConfidenceLimitsParams.Properties.Add(prCLPARM_PL);
			PropertyBool prCLPARM_WALD = new PropertyBool("Properties_CLPARM_WALD", this);
			prCLPARM_WALD.Description = TaskString("IndividualWaldTests.Description");
			prCLPARM_WALD.TrueCode = "CLPARM=WALD";
			prCLPARM_WALD.Value = false;
			prConfidenceLimitsParams.Properties.Add(prCLPARM_WALD);
			PropertyCodeFragment codeCLPARM = new PropertyCodeFragment("CLPARM_Code", this);
			codeCLPARM.Fragments[0].Code = 
				"		CLPARM=PL"+Environment.NewLine;
			// At most one of the three conditions is true. PL alone gives CLPARM=PL, WALD alone
			// gives CLPARM=WALD, both give CLPARM=BOTH, and with neither nothing is emitted.
			codeCLPARM.Fragments[0].Condition.SetExpression("pGroup:Properties_ConfLimitsParams.pBool:Properties_CLPARM_PL & !pGroup:Properties_ConfLimitsParams.pBool:Properties_CLPARM_WALD", this);
			codeCLPARM.Fragments[1].Code = 
				"		CLPARM=WALD"+Environment.NewLine;
			codeCLPARM.Fragments[1].Condition.SetExpression("!pGroup:Properties_ConfLimitsParams.pBool:Properties_CLPARM_PL & pGroup:Properties_ConfLimitsParams.pBool:Properties_CLPARM_WALD", this);
			codeCLPARM.Fragments[2].Code = 
				"		CLPARM=BOTH"+Environment.NewLine;
			codeCLPARM.Fragments[2].Condition.SetExpression("pGroup:Properties_ConfLimitsParams.pBool:Properties_CLPARM_PL & pGroup:Properties_ConfLimitsParams.pBool:Properties_CLPARM_WALD", this);
			State.Properties.Add(codeCLPARM);
			PropertyGroup prPropertiesCondOddsRatios = new PropertyGroup("Properties_CondOddsRatios", this);
			prPropertiesCondOddsRatios.Description = TaskString("PropCondOddsRatios.Description");
			prPropertiesCondOddsRatios.MemberStoredProcessDescriptionsIncludeParent = true;
			State.Properties.Add(prPropertiesCondOddsRatios);
			PropertyBool prCLODDS_PL = new PropertyBool("Properties_CLODDS_PL", this);
			prCLODDS_PL.Description = TaskString("ProfileLikelihood2.Description");
			prCLODDS_PL.TrueCode = "CLODDS=PL";
			prCLODDS_PL.Value = false;
			prPropertiesCondOddsRatios.Properties.Add(prCLODDS_PL);
			PropertyBool prCLODDS_WALD = new PropertyBool("Properties_CLODDS_WALD", this);
			prCLODDS_WALD.Description = TaskString("IndividualWaldTests2.Description");
			prCLODDS_WALD.TrueCode = "CLODDS=WALD";
			prCLODDS_WALD.Value = false;
			prPropertiesCondOddsRatios.Properties.Add(prCLODDS_WALD);
			// Same three-way choice as CLPARM_Code, applied to CLODDS.
			PropertyCodeFragment codeCLODDS = new PropertyCodeFragment("CLODDS_Code", this);
			codeCLODDS.Fragments[0].Code = 
				"		CLODDS=PL"+Environment.NewLine;
			codeCLODDS.Fragments[0].Condition.SetExpression("pGroup:Properties_CondOddsRatios.pBool:Properties_CLODDS_PL & !pGroup:Properties_CondOddsRatios.pBool:Properties_CLODDS_WALD", this);
			codeCLODDS.Fragments[1].Code = 
				"		CLODDS=WALD"+Environment.NewLine;
			codeCLODDS.Fragments[1].Condition.SetExpression("!pGroup:Properties_CondOddsRatios.pBool:Properties_CLODDS_PL & pGroup:Properties_CondOddsRatios.pBool:Properties_CLODDS_WALD", this);
			codeCLODDS.Fragments[2].Code = 
				"		CLODDS=BOTH"+Environment.NewLine;
			codeCLODDS.Fragments[2].Condition.SetExpression("pGroup:Properties_CondOddsRatios.pBool:Properties_CLODDS_PL & pGroup:Properties_CondOddsRatios.pBool:Properties_CLODDS_WALD", this);
			State.Properties.Add(codeCLODDS);
			PropertyConfidenceLevel prConfidenceLevel = new PropertyConfidenceLevel("Properties_ConfidenceLevel", this);
			prConfidenceLevel.Description = TaskString("PropConfidenceLevel.Description");
			prConfidenceLevel.Values.Add(90d);
			prConfidenceLevel.Values.Add(95d);
			prConfidenceLevel.Values.Add(99d);
			prConfidenceLevel.Percent = "95";
			// Shown only when some confidence-limit option is on. Values other than 90, 95 and 99
			// are accepted.
			prConfidenceLevel.OnlyAllowValuesInList = false;
			prConfidenceLevel.Condition.SetExpression("pGroup:Properties_ConfLimitsParams.pBool:Properties_CLPARM_PL | pGroup:Properties_ConfLimitsParams.pBool:Properties_CLPARM_WALD | pGroup:Properties_CondOddsRatios.pBool:Properties_CLODDS_PL | pGroup:Properties_CondOddsRatios.pBool:Properties_CLODDS_WALD", this);
			prConfidenceLevel.TabCount = 2;
			State.Properties.Add(prConfidenceLevel); 

			// Create the Plots GARRETRA Code execution order

			PlotsPropertyGroups plotsPropertyGroups = new PlotsPropertyGroups("ProcGPlot", this);
			// The plot collection gets the BY role. Each plot group below is registered with it by
			// name after it has been added to State.
			plotsPropertyGroups.ByRole = State.Roles["RoleBY"];
			plotsPropertyGroups.ByRoleGARRETRACodeIndex = 1;
			State.Properties.Add(plotsPropertyGroups);

			ResidualPlotsPropertyGroup2 prPropertiesDiagnostics = new ResidualPlotsPropertyGroup2("ResidualPlotsGroup", this);
			State.Properties.Add(prPropertiesDiagnostics);
			((PlotsPropertyGroups)State.Properties["ProcGPlot"]).AddPlotGroup("ResidualPlotsGroup");
			prPropertiesDiagnostics.Condition.SetExpression("pInt:DiscreteValuesCount = 2", this);

			InfluencePlotsPropertyGroup2 prPropertiesInfluenceDiagnostics = new InfluencePlotsPropertyGroup2("InfluencePlotsGroup", this);
			State.Properties.Add(prPropertiesInfluenceDiagnostics);
			((PlotsPropertyGroups)State.Properties["ProcGPlot"]).AddPlotGroup("InfluencePlotsGroup");
			prPropertiesInfluenceDiagnostics.Condition.SetExpression("pInt:DiscreteValuesCount = 2", this);

			RocPlotsPropertyGroup prRocPlotsGroup = new RocPlotsPropertyGroup("RocPlotsGroup", this);
			State.Properties.Add(prRocPlotsGroup);
			((PlotsPropertyGroups)State.Properties["ProcGPlot"]).AddPlotGroup("RocPlotsGroup");
			prRocPlotsGroup.Condition.SetExpression("pInt:DiscreteValuesCount = 2", this);
	
			// Create the Prediction GARRETRA Code execution order

			PredictionsPropertyGroup prPredictionsGroup = new PredictionsPropertyGroup("PredictionsGroup", this);
			State.Properties.Add(prPredictionsGroup);

			// These properties are used in Model Definition to pass information to ROC code fragment
			codeModelStmt.Fragments[1].SetParameter(0, GetPropertyDouble(GetPropertyGroup("RocPlotsGroup"), "ROCEPS"), "ValueAsString");
			// Placed after the three AddPlotGroup calls, so the condition for the plot output
			// statement is built once all plot groups are registered.
			codeOutputStmt2.Condition.SetExpression(plotsPropertyGroups.PlotsGenerated(PlotsPropertyGroup.GeneratedCodeType.CodeFragment1), this);
		} //public override void DefineProperties()
		
		
		//===========================================================================
		
		
		public override void DefineTitles()
		{
			base.DefineTitles();
			TitleSection titleProcLogistic = new TitleSection("TitleProcLog", this);
			titleProcLogistic.Description = TaskString("TitleProcLog_Description");
			titleProcLogistic.Default = TaskString("TitleProcLog_Default");
			titleProcLogistic.GARRETRAOption = "TITLE";
			State.Titles.Add(titleProcLogistic);
			// Takes the plot title from the ProcGPlot property, so DefineProperties must already
			// have run.
			State.Titles.Add(((PlotsPropertyGroups)State.Properties["ProcGPlot"]).GPlotTitle);
			TitleSection titlePredictions = new TitleSection("TitlePredictions", this);
			titlePredictions.Description = TaskString("TitlePredictions_Description");
			titlePredictions.Default = TaskString("TitlePredictions_Default");
			// The predictions title appears only when output is displayed and predictions are
			// shown.
			titlePredictions.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_DisplayOutput & pGroup:PredictionsGroup.pBool:Properties_ShowPredictions", this);
			titlePredictions.GARRETRAOption = "TITLE";
			State.Titles.Add(titlePredictions);
			TitleSection titleFootnote = new TitleSection("Footnote", this);
			titleFootnote.Default = DefaultFootnote;
			titleFootnote.Description = TaskString("DefaultFootnote_Description", TaskStringClass.Scope.AddIn);
			titleFootnote.GARRETRAOption = "FOOTNOTE";
			State.Titles.Add(titleFootnote);
		} //public override void DefineTitles()
		
		
		//===========================================================================
		
		
		public override void DefineCustomCode()
		{
			base.DefineCustomCode();
			// Four insertion points around the PROC and MODEL statements; GARRETRACode appends
			// each one at its place.
			State.CustomCode.Add(new CustomCodePiece("BeforeProcLogistic", this));
			State.CustomCode.Add(new CustomCodePiece("InProcLogisticBeforeSemicolon", this));
			State.CustomCode.Add(new CustomCodePiece("BeforeModelStmt", this));
			State.CustomCode.Add(new CustomCodePiece("InModelStmtBeforeSemicolon", this));
		} //public override void DefineCustomCode()
		
		
		//===========================================================================

		
		public override void DefineOutputDatasets()
		{
			// Combined data to predict. It keeps unused input columns and exists only when
			// additional data is requested.
			Dataset prdatasetWithAdditionalData = new Dataset("WithAdditionalDataToPredict", this);
			prdatasetWithAdditionalData.RootName = "_PRD";
			prdatasetWithAdditionalData.ContainsUnusedVarsFromInput = true;
			prdatasetWithAdditionalData.UnusedVarsNeeded = true;
			prdatasetWithAdditionalData.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_AdditionalData", this);
			State.OutputData.Add(prdatasetWithAdditionalData);

			// Sorted copy of the input, which PROC LOGISTIC reads.
			Dataset datasetSorted = new Dataset("Sorted", this);
			datasetSorted.RootName = "SORT";
			datasetSorted.AutoName = true;
			State.OutputData.Add(datasetSorted);

			Dataset prdatasetWithBothResiduals = new Dataset("OutDatasets_TempPlotOut", this);
			prdatasetWithBothResiduals.RootName = "TEMP";
			State.OutputData.Add(prdatasetWithBothResiduals);

			// Looked up rather than created, so it must already be in State.OutputData when this
			// runs. The migration writes the same name from m_strPredOutTablePerm.
			Dataset prdataset = State.OutputData["OutDatasets_PredOut"];
			prdataset.ShowLabel = true;
			prdataset.Description = TaskString("IDS_LOGISTIC_DATASET_LABEL_PREDICTIONS");
			prdataset.DescriptionIncludesActiveData = true;
			prdataset.ContainsUnusedVarsFromInput = true;

			Dataset prdatasetWithPredictionsTemp = new Dataset("OutDatasets_TempPredOut", this);
			prdatasetWithPredictionsTemp.RootName = "_PRED";
			// The temporary prediction dataset is used only when predictions are not saved.
			prdatasetWithPredictionsTemp.Condition.SetExpression("!pGroup:PredictionsGroup.pBool:Properties_SavePredictions", this);
			State.OutputData.Add(prdatasetWithPredictionsTemp);
		} //public override void DefineOutputDatasets()
		
		
		//===========================================================================
		
		
		public override void DefineCurrentInputData()
		{
			base.DefineCurrentInputData();
			// These slot numbers are the values GARRETRACode assigns to CurrentInputData.State: 0
			// active data, 1 combined prediction data, 2 sorted data, 3 plot output, 4 saved
			// predictions, 5 temporary predictions.
			CurrentInputData.Set(0, ActiveData);
			CurrentInputData.Set(1, State.OutputData["WithAdditionalDataToPredict"]);
			CurrentInputData.Set(2, State.OutputData["Sorted"]);
			CurrentInputData.Set(3, State.OutputData["OutDatasets_TempPlotOut"]);
			CurrentInputData.Set(4, State.OutputData["OutDatasets_PredOut"]);
			CurrentInputData.Set(5, State.OutputData["OutDatasets_TempPredOut"]);
		} //public override void DefineCurrentInputData()
		
		
		//===========================================================================
		
		
		public override void DefineStateObjectDependencies()
		{
			// Either switch may be absent; then that switch simply gets no handler, and the base
			// call still runs.
			PropertyGroup prgroup = State.Properties.GetPropertyGroup("PredictionsGroup");
			
			PropertyBool prOriginalSample = prgroup.GetPropertyBool("Properties_OriginalSample");
			
			if (prOriginalSample != null)
			{
				// Changing either prediction switch recomputes the options on both prediction
				// output datasets.
				prOriginalSample.StateChanged += new StateChangedEventHandler(DataToPredictChanged);
			}
			
			PropertyBool prAdditionalData = prgroup.GetPropertyBool("Properties_AdditionalData");
			
			if (prAdditionalData != null)
			{
				prAdditionalData.StateChanged += new StateChangedEventHandler(DataToPredictChanged);
			}
			
			base.DefineStateObjectDependencies();
		}
		
		
		//===========================================================================
		
		
		protected override void OnXmlStateChanged(EventArgs e)
		{
			base.OnXmlStateChanged(e);
			// A loaded state may carry a different response, so the distinct-value count is
			// refreshed.
			UpdateDiscreteValues();
		}
		
		
		//===========================================================================
		
		
		public override void ActiveDataHasChanged()
		{
			// After the base handler, three helper names in PredictionsGroup are renamed until
			// none matches a column of the active data or of AdditionalDataToPredict.
			base.ActiveDataHasChanged();
			// Update UniqueTempDependentVarName prop, scored data set names and drop and where statements which use UniqueTempDependentVarName, to be unique
			PropertyGroup prgroup = State.Properties.GetPropertyGroup("PredictionsGroup");
			
			// A missing helper property or a missing AdditionalDataToPredict input ends the method
			// with no renaming.
			PropertyString prstrFlagName = prgroup.GetPropertyString("Properties_AdditionalDataFlagName");
			
			if (prstrFlagName == null)
			{
				return;
			}
			
			PropertyString prstrFlag = prgroup.GetPropertyString("Properties_AdditionalDataFlag");
			
			if (prstrFlag == null)
			{	
				return;
			}
			
			PropertyString prstrTempDependentVarName = prgroup.GetPropertyString("Properties_TempDependentVarName");
			
			if (prstrTempDependentVarName == null)
			{	
				return;
			}

			if (!State.InputData.Contains("AdditionalDataToPredict"))
			{
				return;
			}
			
			bool bContainsName = 
				ActiveData.Columns.Contains(prstrFlagName.Value) ||
				State.InputData["AdditionalDataToPredict"].Columns.Contains(prstrFlagName.Value);
			
			int nCount = 1;
			
			// The counter is appended to the already extended name, not to the base. If F and F1
			// both exist, F becomes F1 and then F12, and stops there if F12 is free.
			while (bContainsName)
			{
				prstrFlagName.Value = prstrFlagName.Value + nCount;
				bContainsName = 
					ActiveData.Columns.Contains(prstrFlagName.Value) ||
					State.InputData["AdditionalDataToPredict"].Columns.Contains(prstrFlagName.Value);
				nCount++;
			}
			
			// The same renaming is repeated for the flag and for the temporary response name, each
			// checked against both datasets.
			bContainsName =
				ActiveData.Columns.Contains(prstrFlag.Value) ||
				State.InputData["AdditionalDataToPredict"].Columns.Contains(prstrFlag.Value);
			
			nCount = 1;
			
			while (bContainsName)
			{
				prstrFlag.Value = prstrFlag.Value + nCount;
				bContainsName =
					ActiveData.Columns.Contains(prstrFlag.Value) ||
					State.InputData["AdditionalDataToPredict"].Columns.Contains(prstrFlag.Value);
				nCount++;
			}
			
			bContainsName = 
				ActiveData.Columns.Contains(prstrTempDependentVarName.Value) ||
				State.InputData["AdditionalDataToPredict"].Columns.Contains(prstrTempDependentVarName.Value);

			nCount = 1;
			
			while (bContainsName)
			{
				prstrTempDependentVarName.Value = prstrTempDependentVarName.Value + nCount;
				bContainsName =
					ActiveData.Columns.Contains(prstrTempDependentVarName.Value) ||
					State.InputData["AdditionalDataToPredict"].Columns.Contains(prstrTempDependentVarName.Value);
				nCount++;
			}
		}
		
		
		//===========================================================================
		
		
		protected void roleDEP_StateChanged(object sender, StateChangedEventArgs e)
		{
			// Other event types, such as property edits, don't trigger a recount.
			if (e.EventType == EventTypes.VariableAdded || e.EventType == EventTypes.VariableRemoved)
			{
				UpdateDiscreteValues();
			}
		}


		//===========================================================================
		
		
		private void UpdateDiscreteValues()
		{
			Variable aVar = null;
			// Only the first response variable is considered; the role allows one.
			if (State.Roles["RoleDEP"].Variables.Count > 0)
			{
				aVar = State.Roles["RoleDEP"].Variables[0];
			}

			if (aVar != null)
			{
				// Subscribing before GenerateDiscreteValues lets the result come back through
				// VariableStateChanged, which removes this subscription once the values arrive.
				aVar.StateChanged += new StateChangedEventHandler(VariableStateChanged);
				aVar.GenerateDiscreteValues(false);
			}
			else
			{
				// With no response the count drops to 0, which turns off every option gated on two
				// values, and the panel is given null to clear its list.
				GetPropertyInt("DiscreteValuesCount").Value = 0;
				if (_dependentRolePropertiesPanel != null)
				{
					_dependentRolePropertiesPanel.PopulateDiscreteValues(aVar);
				}
			}
		}


		//===========================================================================
		
		
		protected delegate void SetDiscreteCountDelegate(int newCount);
		/// <summary>
		/// Handles a variable's discrete-values result by updating DiscreteValuesCount and
		/// refreshing the response panel. When called off the panel's thread, both are marshalled
		/// onto it with BeginInvoke. A null DiscreteValues list counts as 0.
		/// </summary>
		protected void VariableStateChanged(object sender, StateChangedEventArgs e)
		{
			if (e.EventType == EventTypes.DiscreteValuesChanged)
			{
				VariableChangedEventArgs vce = (VariableChangedEventArgs)e;
				// Unhooked first, so later discrete-value changes on this variable don't arrive
				// here unless UpdateDiscreteValues subscribes again.
				vce.Variable.StateChanged -= new StateChangedEventHandler(VariableStateChanged);
				
				if (_dependentRolePropertiesPanel != null && _dependentRolePropertiesPanel.InvokeRequired)
				{
					_dependentRolePropertiesPanel.BeginInvoke(new SetDiscreteCountDelegate(SetDiscreteCount),
						vce.Variable.DiscreteValues != null ? vce.Variable.DiscreteValues.Count : 0);
				}
				else
				{
					// Set directly when there is no panel or when the call is already on its
					// thread.
					GetPropertyInt("DiscreteValuesCount").Value = vce.Variable.DiscreteValues != null ? vce.Variable.DiscreteValues.Count : 0;
				}

				if (_dependentRolePropertiesPanel != null)
				{
					if (_dependentRolePropertiesPanel.InvokeRequired)
					{
						_dependentRolePropertiesPanel.BeginInvoke(
							new DependentRolePropertiesPanel.DiscreteValuesPopulator(_dependentRolePropertiesPanel.PopulateDiscreteValues), vce.Variable);
					}
					else
					{
						_dependentRolePropertiesPanel.PopulateDiscreteValues(vce.Variable);
					}
				}
			}
		}

		/// <summary>
		/// Target of BeginInvoke, so the count is set on the panel's thread.
		/// </summary>
		protected void SetDiscreteCount(int newCount)
		{
			GetPropertyInt("DiscreteValuesCount").Value = newCount;
		}

		
		//===========================================================================
		
		
		private int NumberOfEffectsToForceIntoModel
		{
			get
			{
				// Counts the selected include options; with none selected the result is 0 and
				// INCLUDE=0 is generated.
				int nCount = 0;
				
				PropertyOptionList prEffects = GetPropertyOptionList("Properties_EffectsToInclude"); 				

				foreach (PropertyOptionList.Option opEffectOption in prEffects.Options)
				{
					if (opEffectOption.Selected)
					{
						nCount = nCount + 1;
					}
				}
				
				return nCount;
			}
		}


		//===========================================================================
		
		
		private string BuildEffectsList()
		{
			// Builds the MODEL right-hand side: selected include options first, in option order,
			// then every remaining GLMEffects effect in its own order, skipping duplicates. Names
			// are joined by single spaces. For effects A B C with C and A selected in that option
			// order, the result is C A B.
			StringCollection inputEffectsOrder = new StringCollection();
			
			PropertyOptionList selectedEffectsOrder = GetPropertyOptionList("Properties_EffectsToInclude");

			PropertyGLMEffects.Effect aEffect;

			foreach (PropertyOptionList.Option apEffects in selectedEffectsOrder.Options)
			{
				if (apEffects.Selected)
				{
					// Options without a related effect object are skipped.
					aEffect = apEffects.RelatedObject as PropertyGLMEffects.Effect;
					if (aEffect != null)
					{
						inputEffectsOrder.Add(aEffect.Name);
					}
				}
			}

			foreach(PropertyGLMEffects.Effect aEffect2 in ((PropertyGLMEffects)State.Properties["GLMEffects"]).Effects)
			{
				if (!inputEffectsOrder.Contains(aEffect2.Name))
				{
					inputEffectsOrder.Add(aEffect2.Name);
				}				
			}

			StringBuilder associatedEffectsString = new StringBuilder();

			// Prevents a leading space; an empty effect list returns an empty string.
			bool bSeparator = false;

			foreach(string associatedEffect in inputEffectsOrder)
			{
				if (bSeparator)
				{
					associatedEffectsString.Append(" ");
				}
				associatedEffectsString.Append(associatedEffect);
				bSeparator = true;
			}

			return associatedEffectsString.ToString();  
		}

		
		//===========================================================================


		public override void GARRETRACodeValidity(out bool isValid, out string reason)
		{
			// Starts from the base result and only ever turns it false. The first failing check
			// sets the reason, and the later checks are skipped.
			base.GARRETRACodeValidity(out isValid, out reason);

			if (!State.Properties.GetPropertyBool("PropIncludeIntercept").Value)
			{
				// Without an intercept, a response with no independent or class variable leaves
				// nothing to fit.
				if (State.Roles["RoleDEP"].Variables.Count == 1 && State.Roles["RoleINDEP"].Variables.Count < 1 && State.Roles["RoleCLASS"].Variables.Count < 1)
				{
					isValid = false;
					reason = TaskString("GARRETRACodeInvalid_NeedAdditionalVariable");
				}

				if (isValid && State.Properties.GetPropertyGLMEffects("GLMEffects").Effects.Count < 1)
				{
					isValid = false;
					reason = TaskString("GARRETRACodeInvalid_NeedAtLeastOneEffect");
				}
			}

			if (isValid)
			{
				PropertyGroup prPredictionsGroup = State.Properties["PredictionsGroup"] as PropertyGroup;
				PropertyBool prpredictAdditional = prPredictionsGroup.Properties["Properties_AdditionalData"] as PropertyBool;
				Dataset dsInputdata = State.InputData["AdditionalDataToPredict"];
				
				if (prpredictAdditional.Value)
				{
					// Additional data counts as supplied only when server, member and libref are
					// all non-empty.
					if (dsInputdata.Server == string.Empty || dsInputdata.Member == string.Empty || dsInputdata.Libref == string.Empty)
					{
						isValid = false;
						reason = TaskString("GARRETRACodeInvalid_MustSupplyAdditionalData");
					}
				}
			}
			
			if (!isValid)
			{
				return;
			}

			bool somethingToDo = false;
			
			// The `&&` terms bind tighter than `||`, so this reads as: display on, OR (additional
			// data AND the input exists), OR (original sample AND save).
			if (GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_DisplayOutput").Value ||
				GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_AdditionalData").Value &&
				State.InputData["AdditionalDataToPredict"].Exists ||
				GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_OriginalSample").Value &&
				GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_SavePredictions").Value)
			{
				somethingToDo = true;
			}

			// When no prediction output is due, any enabled residual, influence or ROC plot still
			// counts as work.
			if (!somethingToDo)
			{
				if (GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DevVsPredY").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_PearsonVsPredY").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DiffDevVsPredY").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DiffChiVsPredY").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DevVsIndep").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_PearsonVsIndep").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DiffDevVsIndep").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DiffChiVsIndep").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DevVsCase").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_PearsonVsCase").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DiffDevVsCase").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPlots").GetPropertyBool("Properties_DiffChiVsCase").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_DFBetaVsPredY").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_LevVsPredY").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_CiVsPredY").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_DFBetaVsIndep").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_LevVsIndep").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_CiVsIndep").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_DFBetaVsCase").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_LevVsCase").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePlots").GetPropertyBool("Properties_CiVsCase").Value ||
					GetPropertyGroup("RocPlotsGroup").GetPropertyBool("PlotRocCurve").Value)
				{
					somethingToDo = true;
				}   
			}
			
			// A task that would neither predict nor plot is rejected.
			if (!somethingToDo)
			{
				isValid = false;
				reason = TaskString("GARRETRACodeInvalid_DoSomething");
			}			
		}


		//===========================================================================
		
		
		protected void RoleStateChanged(object sender, StateChangedEventArgs e)
		{
			// Only variable additions and removals in the class and independent roles recompute
			// the required roles.
			RoleChangedEventArgs rce = (RoleChangedEventArgs)e;
			
			if (rce.EventType == EventTypes.VariableAdded || rce.EventType == EventTypes.VariableRemoved)
			{
				string roleName = rce.Role.Name;
				
				if (roleName == "RoleCLASS" || roleName == "RoleINDEP")
				{
					UpdateRequiredRoles();
				}
			}
		}


		//==========================================================================

		
		protected void PropIncludeIntercept_StateChanged(object sender, StateChangedEventArgs e)
		{
			if (e.EventType == EventTypes.PropertyChanged)
			{
				UpdateRequiredRoles();
			}
		}


		//===========================================================================
		
		
		private void UpdateRequiredRoles()
		{
			// With the intercept on, neither role is required. With it off, each role needs a
			// variable only while the other is empty. If both are empty, both require one; adding
			// one independent variable drops the class minimum to 0 while the independent minimum
			// stays 1, which that variable satisfies.
			bool b = State.Properties.GetPropertyBool("PropIncludeIntercept").Value;
			State.Roles["RoleCLASS"].MinNumVars = b || State.Roles["RoleINDEP"].Variables.Count > 0? 0 : 1;
			State.Roles["RoleINDEP"].MinNumVars = b || State.Roles["RoleCLASS"].Variables.Count > 0? 0 : 1;
		}
		
		
		//===========================================================================
		
		
		public override void DefineViews()
		{
			TaskView view = new TaskView(this);
			view.AddPanel(TaskView.StandardPanels.OutputData, HelpIDs.CommonODSOutputPanel);
			// Kept in the field so that discrete-value callbacks can update it.
			_dependentRolePropertiesPanel = new DependentRolePropertiesPanel(this);
			// A response chosen before the dialog is built has its levels listed too.
			UpdateDiscreteValues();
			view.SetPropertyControlForRole(State.Roles["RoleDEP"], _dependentRolePropertiesPanel);
			view.SetPropertyControlForRole(State.Roles["RoleINDEP"], new IndependentRolePropertiesPanel(this));
			view.SetPropertyControlForRole(State.Roles["RoleCLASS"], new LogisticClassPropertiesPanel(this));
			view.SetPropertyControlForRole(State.Roles["RoleBY"], new ByPropertiesPanel(this));
			view.SetPropertyControlForRole(State.Roles["RoleWEIGHT"], new WeightRolePropertiesPanel(this));
			
			TaskPanel modelPanelGroup = new TaskPanel(TaskString("Title.Model"));
			view.AddPanel(modelPanelGroup);
			view.AddPanel(new ModelEffectsPanel(), modelPanelGroup);
			view.AddPanel(new ModelSelectionPanel(), modelPanelGroup);
			view.AddPanel(new ModelOptionsPanel(), modelPanelGroup);
			
			PlotsParentPanel plotParentPanel = new PlotsParentPanel();
			ResidualPlotsPanel2 prResidPlots = new ResidualPlotsPanel2();
			prResidPlots.Property = GetPropertyGroup("ResidualPlotsGroup");
			prResidPlots.HelpID = HelpIDs.CommonWorkPanelGraphics;
			InfluencePlotsPanel2 prInfluencePlots = new InfluencePlotsPanel2();
			prInfluencePlots.Property = GetPropertyGroup("InfluencePlotsGroup");
			prInfluencePlots.HelpID = HelpIDs.CommonWorkPanelGraphics2;
			RocPlotsPanel prPlotsRoc = new RocPlotsPanel();
			prPlotsRoc.HelpID = HelpIDs.CommonWorkPanelGraphics3;
			prPlotsRoc.Property = GetPropertyGroup("RocPlotsGroup");
		
			// Each plot panel is both added to the parent's Panels and registered in the view
			// under that parent.
			plotParentPanel.Panels.Add(prResidPlots);
			plotParentPanel.Panels.Add(prInfluencePlots);
			plotParentPanel.Panels.Add(prPlotsRoc);
			view.AddPanel(plotParentPanel);
			view.AddPanel(prResidPlots, plotParentPanel);
			view.AddPanel(prInfluencePlots, plotParentPanel);
			view.AddPanel(prPlotsRoc, plotParentPanel);
			
			PredictionsPanel plPredOptions = new PredictionsPanel();
			plPredOptions.Property = GetPropertyGroup("PredictionsGroup");
			plPredOptions.HelpID = HelpIDs.CommonWorkPanelPredictions;

			view.AddPanel(plPredOptions);
			view.AddPanel(TaskView.StandardPanels.Titles);

			Views.Add(view);
		} //public override void DefineViews()
		
		
		//===========================================================================

		
		public override string GARRETRACode()
		{
			// Shorthand Notation
			PropertyCollection prColProperty = State.Properties;
			RoleCollection prColRole = State.Roles;
			CustomCodeCollection codeColCustom = State.CustomCode;
			
			//Get the GARRETRA Code to run
			StringBuilder sbSAStoRun = new StringBuilder(8192);
			
			// CurrentInputData.State is switched before each block so that fragments using
			// CurrentInputDataName resolve to the slots set in DefineCurrentInputData. Moving a
			// line across a State assignment changes which dataset it names.
			CurrentInputData.State = 0;
			
			sbSAStoRun.Append(TaskCodeStart());
			// At State 0 the prediction group builds the data to predict from the active data.
			sbSAStoRun.Append(prColProperty["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.CreateToPredict));
			CurrentInputData.State = 1;
			// At State 1 the slot-1 dataset is sorted by the BY variables into Sorted.
			sbSAStoRun.Append(SortByVariables(CurrentInputData.Dataset, State.OutputData["Sorted"])); 
			// At State 2 PROC LOGISTIC and its statements read the Sorted dataset.
			CurrentInputData.State = 2;
			sbSAStoRun.Append(State.Titles["TitleProcLog"].GARRETRACode());
			sbSAStoRun.Append(State.Titles["Footnote"].GARRETRACode());
			sbSAStoRun.Append(codeColCustom["BeforeProcLogistic"].Code);
			sbSAStoRun.Append(prColProperty["ProcLogistic"].GARRETRACode(0));
			sbSAStoRun.Append(prColProperty["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.ModelStatementEvents));
			
			if (State.Roles["RoleDEP"].Variables.Count > 0)
			{
				// Sort-order option from the response variable's properties, placed inside the
				// PROC statement before its semicolon. It is skipped when there is no response.
				sbSAStoRun.Append(((PropertyGroup)prColRole["RoleDEP"].VariableProperties[prColRole["RoleDEP"].Variables[0].Name]).Properties.GetPropertyGroup("ResponseVar").GetPropertyBool("SortOrder").GARRETRACode());
			}

			sbSAStoRun.Append(codeColCustom["InProcLogisticBeforeSemicolon"].Code);
			sbSAStoRun.Append(prColProperty["ProcLogistic"].GARRETRACode(1));//whatever follows the semi colon
			sbSAStoRun.Append(prColRole["RoleCLASS"].GARRETRACode(this));
			sbSAStoRun.Append(prColRole["RoleBY"].GARRETRACode(this));
			sbSAStoRun.Append(prColRole["RoleFREQ"].GARRETRACode(this));
			sbSAStoRun.Append(prColRole["RoleWEIGHT"].GARRETRACode(this));
			sbSAStoRun.Append(codeColCustom["BeforeModelStmt"].Code);
			// Model options are emitted between MODEL fragments 0 and 1, after the slash and
			// before the ROC options and the closing semicolon.
			sbSAStoRun.Append(prColProperty["ModelStmt"].GARRETRACode(0));
			sbSAStoRun.Append(prColProperty["Properties_ModelSelectionMethod"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["Properties_SLE"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["Properties_SLS"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["PropInclude"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["PropIncludeIntercept"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["Properties_Statistics"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["Properties_CTABLE"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["Properties_PPROB"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["Properties_LinkFunction"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["CLPARM_Code"].GARRETRACode(0));
			sbSAStoRun.Append(prColProperty["CLPARM_Code"].GARRETRACode(1));
			sbSAStoRun.Append(prColProperty["CLPARM_Code"].GARRETRACode(2));
			sbSAStoRun.Append(prColProperty["CLODDS_Code"].GARRETRACode(0));
			sbSAStoRun.Append(prColProperty["CLODDS_Code"].GARRETRACode(1));
			sbSAStoRun.Append(prColProperty["CLODDS_Code"].GARRETRACode(2));
			sbSAStoRun.Append(prColProperty["Properties_ConfidenceLevel"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["ModelStmt"].GARRETRACode(1));
			sbSAStoRun.Append(codeColCustom["InModelStmtBeforeSemicolon"].Code);
			sbSAStoRun.Append(prColProperty["ModelStmt"].GARRETRACode(2));
			// Label and format statements come next, then the independent role's UNITS statement,
			// all after MODEL.
			sbSAStoRun.Append(State.Roles.FormatLabelCode());
			sbSAStoRun.Append(prColRole["RoleINDEP"].GARRETRACode(this));
			
			// At State 5 the score statement names the temporary prediction dataset, whose options
			// DataToPredictChanged sets. All six fragments are requested, and each applies its own
			// condition.
			CurrentInputData.State = 5;
			sbSAStoRun.Append(prColProperty["OutputStmtForPredict"].GARRETRACode(0));
			sbSAStoRun.Append(prColProperty["OutputStmtForPredict"].GARRETRACode(1));
			sbSAStoRun.Append(prColProperty["OutputStmtForPredict"].GARRETRACode(2));
			sbSAStoRun.Append(prColProperty["OutputStmtForPredict"].GARRETRACode(3));
			sbSAStoRun.Append(prColProperty["OutputStmtForPredict"].GARRETRACode(4));
			sbSAStoRun.Append(prColProperty["OutputStmtForPredict"].GARRETRACode(5));
			
			// At State 3 the plot output statement names OutDatasets_TempPlotOut. PROC LOGISTIC's
			// closing fragment and the plot code follow.
			CurrentInputData.State = 3;
			sbSAStoRun.Append(prColProperty["OutputStmtForPlot"].GARRETRACode(0));
			sbSAStoRun.Append(prColProperty["OutputStmtForPlot"].GARRETRACode(1));
			sbSAStoRun.Append(prColProperty["OutputStmtForPlot"].GARRETRACode(2));
			sbSAStoRun.Append(prColProperty["OutputStmtForPlot"].GARRETRACode(3));
			sbSAStoRun.Append(prColProperty["ProcLogistic"].GARRETRACode(2));
			sbSAStoRun.Append(prColProperty["ProcGPlot"].GARRETRACode());
			
			// Back at State 5, printing and clean-up of predictions refer to the temporary
			// prediction dataset.
			CurrentInputData.State = 5;
			sbSAStoRun.Append(prColProperty["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.PrintPredictions));
			sbSAStoRun.Append(State.Titles["TitlePredictions"].GARRETRACode());
			sbSAStoRun.Append(prColProperty["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.CleanUpPredictions));
			sbSAStoRun.Append(TaskCodeEnd());
			
			return sbSAStoRun.ToString();
		} //public override string GARRETRACode()
		
		
		//===========================================================================


		public virtual void DataToPredictChanged(object sender, StateChangedEventArgs e)
		{
			// Sets Options on both prediction outputs from the two prediction switches. A missing
			// property or dataset returns without changing anything.
			PropertyGroup prgroup = State.Properties.GetPropertyGroup("PredictionsGroup");
			PropertyBool prOriginalSample = prgroup.GetPropertyBool("Properties_OriginalSample");
			
			if (prOriginalSample == null)
			{
				return;
			}

			bool bPredictOriginalSample = prOriginalSample.Value;

			PropertyBool prAdditionalData = prgroup.GetPropertyBool("Properties_AdditionalData");
			
			if (prAdditionalData == null)
			{
				return;
			}

			bool bPredictAdditionalData = prAdditionalData.Value;

			Dataset prdataset = State.OutputData["OutDatasets_PredOut"];
			
			if (prdataset == null)
			{
				return;
			}
			
			Dataset prdatasetPredOutTemp = State.OutputData["OutDatasets_TempPredOut"];
			
			if (prdatasetPredOutTemp == null)
			{
				return;
			}
			
			// Without additional data no filtering is needed, so the options are cleared whatever
			// the original-sample switch says.
			if (!bPredictAdditionalData)
			{
				prdataset.Options = "";
				prdatasetPredOutTemp.Options = "";
				return;
			}
			
			if (bPredictOriginalSample && bPredictAdditionalData)
			{
				PropertyString prAdditionalDataDropMask = prgroup.GetPropertyString("Properties_AdditionalDataFlagName");
				// For flag name F the option is DROP=F: rows from both samples are kept and only
				// the flag column is removed.
				string strAdditionalDataDropMask = "DROP=" + prAdditionalDataDropMask.Value;
				//This where mask is used to prevent AdditionalData from being scored with a bogus value for "dependent"
				prdataset.Options = strAdditionalDataDropMask;
				prdatasetPredOutTemp.Options = strAdditionalDataDropMask;
				return;
			}
			
			if (!bPredictOriginalSample && bPredictAdditionalData)
			{
				PropertyString prAdditionalDataDropMask = prgroup.GetPropertyString("Properties_AdditionalDataFlagName");
				// For flag name F the option is WHERE=(NOT F), which keeps only rows where F is 0
				// or missing.
				string strAdditionalDataDropMask = "WHERE=(NOT " + prAdditionalDataDropMask.Value + ")";
				//This where mask is used so that only predictions are in AdditionalData
				prdataset.Options = strAdditionalDataDropMask;
				prdatasetPredOutTemp.Options = strAdditionalDataDropMask;
			}
		}
	}
}
