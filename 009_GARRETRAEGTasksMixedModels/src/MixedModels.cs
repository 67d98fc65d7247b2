using System;
using System.Globalization; // for CultureInfo and DateTimeFormatInfo
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using GARRETRA.EG.Utilities;
using GARRETRA.EG.Controls;
using GARRETRA.EG.Tasks;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.CommonTaskClasses;


namespace GARRETRA.EG.Tasks.MixedModels
{
	public class MixedModels : GARRETRA.EG.Tasks.Framework.TaskModel
	{
	    // To allow localized string lookup
        protected TaskStringClass TaskStrings;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MixedModels()
		{
            TaskStrings = new TaskStringClass(Assembly.GetCallingAssembly());

            _AddInName = Assembly.GetExecutingAssembly().FullName;
			this.AddInDescriptionKey = "_AddInDescription";
			this.FriendlyNameKey = "_FriendlyName";
			this.TaskNameKey = "_TaskName";
			_TaskCategoryID = TaskModel.TaskCategories.StatisticalProcedures;
			this.TaskDescriptionKey = "_TaskDescription";
			_CLSID = TaskGlobals.TaskGUID(TaskGlobals.Tasks.MixedModels);
            _RequiresData = true;
            _GeneratesListOutput = true;

			this.ProcsUsedKey = "_ProcsUsed";
            _MajorVersion = 3;
            _MinorVersion = 0;
            _ProductsRequired = GARRETRAProducts.ProceduresAndSTAT;
            _ProductsOptional = GARRETRAProducts.GRAPH;
            _NumericColsRequired = 0;
		}

		public void ProcessPre3TaskStateXML(string XMLPre3, ref string GUID3, out string XML3)
		{
			XmlDocument xd;
			string sDSName = String.Empty;
			bool  fFlagMeans = false, fFlagPredmeans = false;

			// This hashtable will contain one element per GLM effect. Each
			// element's key is this effect's ID and the value the effect's
			// index in the <glm_effects> container.
			Hashtable htGlmEffectIDs = new Hashtable();


			this.EnablePre3TaskMigration();

			this.Connect(null);
			//
			// Load the pre-3.0 task state XML as an XmlDocument so
			// we can easily cycle through the elements...
			//
			xd = new XmlDocument();
			xd.XmlResolver = null;
			xd.LoadXml(XMLPre3);

			// Handle the three off-spec elements first...
			foreach (XmlNode xmln in xd.FirstChild.ChildNodes)
			{
				switch (xmln.Name)
				{
					case "m_strDMServer":
						// The data server name is kept so that the dataset names read in the
						// second pass can be tied to it.
						sDSName = xmln.Attributes.GetNamedItem("Value").Value;
						break;

					case "m_listQuantVars":
						XmlNodeToVarRole(xmln, "RoleINDEP");
						break;

					case "m_listEffects":
						PropertyGLMEffects pglm
							= this.State.Properties.GetPropertyGLMEffects("GLMEffects");

						foreach (XmlNode xmln10 in xmln.ChildNodes)
						{
							string sEffect = string.Empty,
								   sFriendlyEffect = string.Empty,
								   sEffectID = string.Empty;
							bool   fClassEffect = false;

							foreach (XmlNode xmln11 in xmln10.ChildNodes)
							{
                                switch (xmln11.Name)
                                {
									case "m_strEffect":
										sEffect =
											xmln11.Attributes.GetNamedItem("Value").Value;
										break;

									case "m_strFriendlyEffect":
										sFriendlyEffect =
											xmln11.Attributes.GetNamedItem("Value").Value;
										break;

									case "m_bIsClassEffect":
										fClassEffect =
											(xmln11.Attributes.GetNamedItem("Value").Value != "0");
										break;

									case "m_lEffectID":
										sEffectID = xmln11.Attributes.GetNamedItem("Value").Value;
										break;
								}
							}

							// Effects with an empty expression are dropped, and no ID is recorded
							// for them. A later reference to such an ID finds no entry.
							if (sEffect != string.Empty)
							{
								pglm.Effects.Add(
									sEffect,
									sFriendlyEffect,
									fClassEffect);
							    // The key is the old effect ID and the value is the effect's index
							    // in the new effect list. A duplicate ID makes Add throw, which
							    // ends this pass with no message, because it sits outside the try
							    // block.
							    htGlmEffectIDs.Add(sEffectID, pglm.Effects.Count - 1);
							}
						}
						break;
				}
			}

			//
			// Here, we set up variables to hold subsections
			// of the state tree for easier access.
			//
			PropertyGroup pg_Pred
				= this.State.Properties.GetPropertyGroup("PredictionsGroup");
			PropertyGroup pg_PP
				= this.State.Properties.GetPropertyGroup("PredictedPlotsGroup").
											GetPropertyGroup("Properties_PredictedPlots");
			PropertyGroup pg_Res
				= this.State.Properties.GetPropertyGroup("ResidualPlotsGroup");
			PropertyGroup pg_ResP
				= pg_Res.GetPropertyGroup("PropResidualPlots");
			PropertyGroup pg_RandRes
				= pg_Res.GetPropertyGroup("PropRandomResidualPlots");
			PropertyGroup pg_MeansPlots
				= this.State.Properties.GetPropertyGroup("MeansPlotsGroup");
			PropertyGroup pg_Means
				= pg_MeansPlots.GetPropertyGroup("PropMainEffectsGroup");
			PropertyGroup pg_InterMeans
				= pg_MeansPlots.GetPropertyGroup("PropTwoWayEffectsGroup");
			PropertyGroup pg_ModelOptions
				= this.State.Properties.GetPropertyGroup("PropModelOptionsGroup");
			PropertyGroup pg_Advanced
				= this.State.Properties.GetPropertyGroup("PropAdvancedOptions");

			//
			// Most of the properties of this task need to be mapped
			// over from the pre-3.0 element names.
			//
			foreach (XmlNode xmln in xd.FirstChild.ChildNodes)
			{
				// Each top-level element is migrated inside its own try block. A failure shows a
				// message box, and the loop moves on to the next element, so other settings are
				// still migrated.
				try {
                switch (xmln.Name)
                {
					case "#comment":  // not migrated
						break;

					case "strFriendlyName":  // not migrated
						break;

					case "m_listVARVars":  // not migrated
						break;

					case "m_listByVars":
						XmlNodeToByRole(xmln, "RoleBY");
						break;

					case "m_listClassVars":
						XmlNodeToClassRole(xmln, "RoleCLASS");
						break;

					case "m_strFreqVar": // not migrated

						break;

					case "m_strWeightVar":
					{
						// The weight, ID and dependent roles take at most one column. An empty
						// name leaves the role empty.
						Role role = this.State.Roles[
							"RoleWEIGHT"];
						string sName = xmln.Attributes.GetNamedItem("Value").Value;
						if (sName.Length > 0)
						{
							role.Variables.Add(this.ActiveData.Columns[sName]);
						}
					}
						break;

					case "m_strIDVar":
					{
						Role role = this.State.Roles[
							"RoleID"];
						string sName = xmln.Attributes.GetNamedItem("Value").Value;
						if (sName.Length > 0)
						{
							role.Variables.Add(this.ActiveData.Columns[sName]);
						}
					}
						break;

					// This value is a bit mask: 1 means original sample, 8 means additional data,
					// 16 means show and 32 means save. For example, a value of 41 (32+8+1) sets
					// save, additional data and original sample, but not show.
					case "m_lPredictionsOptions":
						XmlNodeValueFromFlagToPropertyBool(
							pg_Pred,
							"Properties_OriginalSample",
							xmln, 1
						);
						XmlNodeValueFromFlagToPropertyBool(
							pg_Pred,
							"Properties_AdditionalData",
							xmln, 8
						);
						XmlNodeValueFromFlagToPropertyBool(
							pg_Pred,
							"Properties_SavePredictions",
							xmln, 32
						);
						XmlNodeValueFromFlagToPropertyBool(
							pg_Pred,
							"Properties_ShowPredictions",
							xmln, 16
						);
						break;

					case "m_strDataToPredict":
						XmlNodeValueToInputDataSetName(
							"AdditionalDataToPredict",
							xmln,
							sDSName
						);
						break;

					// Each older title section resource ID is mapped to the name of the matching
					// new title section.
					case "m_arySections":
						XmlNodeToTitles(
							xmln,
							new string[,] {
								{ "10026", "TitleProcReg" },
								{ "10029", "TitlePlots" },
								{ "10033", "TitlePredictions" },
								{ "8153",  "Footnote" }
							}
						);
						break;

					case "m_strDMActiveDataSource": // not migrated
						break;

					case "m_strDMTableName": // not migrated
						break;

					case "m_strDMCommand": // not migrated
						break;

					case "m_strDMServer": // not migrated
						break;

					case "m_strDMProviderSource": // not migrated
						break;

					case "m_mapTaskVarLabels":
						XmlNodeToTaskVarLabel(xmln);
						break;

					case "m_mapTaskVarFormats":
						XmlNodeToTaskVarFormat(xmln);
						break;

					case "m_mapCodeStatements":
						foreach (XmlNode xmln2 in xmln.ChildNodes)
						{
							string sStatementResID = string.Empty;

							foreach (XmlNode xmln3 in xmln2.ChildNodes)
							{
								switch (xmln3.Name)
								{
									case "m_lResID":
										sStatementResID =
											xmln3.Attributes.GetNamedItem("Value").Value;
										break;

									case "m_lID":
									case "m_bEnabled": // not migrated
										break;

									case "m_aryCodePieces":
										foreach (XmlNode xmln4 in xmln3.ChildNodes)
										{
											string sCodePiece = string.Empty;

											foreach (XmlNode xmln5 in xmln4.ChildNodes)
											{
												switch (xmln5.Name)
												{
													case "m_lstrCode":
														sCodePiece = xmln5.Attributes.GetNamedItem("Value").Value;
														break;

													// The section is assigned only when the label
													// element is read. The code element must come before
													// the label in each piece, or the code from the
													// previous piece (or an empty string) is stored.
													case "m_strLabel":
														// The label itself is ignored in pre-3 migration;
														// the code piece is assigned to its section here.
														switch (sStatementResID)
														{
															case "11008":
																// Piece _0 holds code placed before the statement
																// and piece _1 holds code placed inside it, before
																// the semicolon. Any other piece name is ignored.
																if (xmln4.Name == "m_aryCodePieces_0")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"BeforeProcMIXED"];
																	ccp.UserCode = sCodePiece;
																}
																else if (xmln4.Name == "m_aryCodePieces_1")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"InProcMIXEDBeforeSemicolon"];
																	ccp.UserCode = sCodePiece;
																}
																break;

															case "11009": // BeforeClass, InClassBeforeSemicolon
																if (xmln4.Name == "m_aryCodePieces_0")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"BeforeCLASS"];
																	ccp.UserCode = sCodePiece;
																}
																else if (xmln4.Name == "m_aryCodePieces_1")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"InCLASSBeforeSemicolon"];
																	ccp.UserCode = sCodePiece;
																}
																break;

															case "11010": // BeforeMODEL, InMODELBeforeSemicolon
																if (xmln4.Name == "m_aryCodePieces_0")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"BeforeMODEL"];
																	ccp.UserCode = sCodePiece;
																}
																else if (xmln4.Name == "m_aryCodePieces_1")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"InMODELBeforeSemicolon"];
																	ccp.UserCode = sCodePiece;
																}
																break;

															case "11012": // BeforeRANDOM, InRANDOMBeforeSemicolon
																if (xmln4.Name == "m_aryCodePieces_0")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"BeforeRANDOM"];
																	ccp.UserCode = sCodePiece;
																}
																else if (xmln4.Name == "m_aryCodePieces_1")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"InRANDOMBeforeSemicolon"];
																	ccp.UserCode = sCodePiece;
																}
																break;


															case "11018": // BeforeLSMEANS, InLSMEANSBeforeSemicolon
																if (xmln4.Name == "m_aryCodePieces_0")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"BeforeLSMEANS"];
																	ccp.UserCode = sCodePiece;
																}
																else if (xmln4.Name == "m_aryCodePieces_1")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"InLSMEANSBeforeSemicolon"];
																	ccp.UserCode = sCodePiece;
																}
																break;

															case "11016":
																if (xmln4.Name == "m_aryCodePieces_0")
																{
																	// Migrate Means Plot code blocks
																	this.State.CustomCode[
																		"Plots_Before_MeansPLOT"].UserCode = sCodePiece;
																	// One older "before" block is copied to all three
																	// plot kinds; editing one afterwards does not change
																	// the others.
																	this.State.CustomCode[
																		"Plots_Before_PredictedPLOT"].UserCode = sCodePiece;
																	this.State.CustomCode[
																		"Plots_Before_ResidualPLOT"].UserCode = sCodePiece;
																}
																else if (xmln4.Name == "m_aryCodePieces_1")
																{
																	// Migrate Means Plot code blocks
																	this.State.CustomCode[
																		"Plots_MeansPLOT_BeforeSemicolon"].UserCode = sCodePiece;
																	// One older "in statement" block is copied to all
																	// three plot kinds in the same way.
																	this.State.CustomCode[
																		"Plots_PredictedPLOT_BeforeSemicolon"].UserCode = sCodePiece;
																	this.State.CustomCode[
																		"Plots_ResidualPLOT_BeforeSemicolon"].UserCode = sCodePiece;
																}
																break;

															case "11019":
																if (xmln4.Name == "m_aryCodePieces_0")
																{
																	// Migrate Proc G-Plot code blocks
																	this.State.CustomCode[
																		"Plots_Before_ProcMeansGPLOT"].UserCode = sCodePiece;
																	this.State.CustomCode[
																		"Plots_Before_ProcGPLOT"].UserCode = sCodePiece;
																}
																else if (xmln4.Name == "m_aryCodePieces_1")
																{
																	// Migrate Proc G-Plot code blocks
																	this.State.CustomCode[
																		"Plots_ProcMeansGPLOT_BeforeSemicolon"].UserCode = sCodePiece;
																	// Both ProcGPLOT blocks get the same user code,
																	// since older versions had one G-Plot block for
																	// every plot.
																	this.State.CustomCode[
																		"Plots_ProcGPLOT_BeforeSemicolon"].UserCode = sCodePiece;
																}

																break;

															case "28035":
																if (xmln4.Name == "m_aryCodePieces_0")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"Framework_BeforeTaskHousekeepingCode"];
																	ccp.UserCode = sCodePiece;

																}
																else if (xmln4.Name == "m_aryCodePieces_1")
																{
																	CustomCodePiece ccp = this.State.CustomCode[
																		"Framework_AfterTaskCode"];
																	ccp.UserCode = sCodePiece;
																}
																break;

															default:
																// Any other resource ID throws. The catch below
																// reports it, and the rest of the code statements
																// for this element are skipped.
																throw new Exception("Unhandled custom code piece (ResID="+sStatementResID+")");
														}
														break;
												}
											}
										}
										break;
								}
							}
						}
						break;

					case "m_strConfidenceLevel":
					{
						PropertyConfidenceLevel pc =
							pg_ModelOptions.GetPropertyConfidenceLevel("ConfidenceLevel");
						// The invariant culture is used so that a decimal point is parsed the same
						// way under any user locale.
						double d = Convert.ToDouble(
							xmln.Attributes.GetNamedItem("Value").Value,
							NumberFormatInfo.InvariantInfo);
						// The stored value is a percentage (for example 95), not an alpha.
						pc.SetPercentValue(d);
					}
						break;

					case "m_strSingularity":
						XmlNodeValueToPropertyDouble(
							pg_Advanced,
							"PropSingular",
							xmln
                        );
						break;

					case "m_strZeta":
						XmlNodeValueToPropertyDouble(
						    pg_Advanced,
							"PropZeta",
							xmln
						);
						break;

					case "m_bShowInterceptTests":
						XmlNodeValueToPropertyBool(
							"Intercept",
							xmln
						);
						break;

					case "m_bIntercept":
						XmlNodeValueToPropertyBool(
							"PropIncludeIntercept",
							xmln
						);
						break;

					case "m_bSolution":
						XmlNodeValueToPropertyBool(
							pg_ModelOptions,
							"ShowParameterEstimates",
							xmln
						);
						break;

					// Only bit 4 of the older confidence-limit flags is carried over.
					case "m_fConfLimitsOpts":
						XmlNodeValueFromFlagToPropertyBool(
							pg_ModelOptions,
							"CL",
							xmln, 4);
                		break;

					// The bits map as follows: 0x01 to E, 0x02 to E1, 0x04 to E2 and 0x08 to E3.
					// For example, a value of 9 turns on E and E3.
					case "m_fEstimableFunctions": // ("PropE")
						XmlNodeValueFromFlagToPropertyBool(
						    pg_Advanced,
							"PropE",
							xmln,
							0x01
						);
						XmlNodeValueFromFlagToPropertyBool(
                            pg_Advanced,
							"PropE1",
							xmln,
							0x02
						);
						XmlNodeValueFromFlagToPropertyBool(
                            pg_Advanced,
							"PropE2",
							xmln,
							0x04
						);
						XmlNodeValueFromFlagToPropertyBool(
                            pg_Advanced,
							"PropE3",
							xmln,
							0x08
						);
						break;

					case "m_fHypothesisType": // ("HType1", "HType2", "HType3")
					{
						PropertyGroup pg_HT =
							this.State.Properties.GetPropertyGroup("HypothesisGroup");
						// The bits map as follows: 0x01 to Type 1, 0x02 to Type 2 and 0x04 to Type
						// 3. For example, a value of 5 requests HTYPE=1 3.
						XmlNodeValueFromFlagToPropertyBool(
							pg_HT,
							"HType1",
							xmln,
							0x01
						);
						XmlNodeValueFromFlagToPropertyBool(
							pg_HT,
							"HType2",
							xmln,
							0x02
						);
						XmlNodeValueFromFlagToPropertyBool(
							pg_HT,
							"HType3",
							xmln,
							0x04
						);
					}
						break;

					case "m_lDF":
					{
						PropertyOptionList pde =
							this.State.Model.GetPropertyOptionList("PropDDFM");
						string sDegreesOfFreedom =
							xmln.Attributes.GetNamedItem("Value").Value;
						// The older numeric codes 0 to 4 follow the order of the options defined
						// for PropDDFM. Any other value leaves the default, CONTAIN.
						switch(sDegreesOfFreedom)
						{
							case "0":
								pde.Value = pde.Options["CONTAIN"];
								break;
							case "1":
								pde.Value = pde.Options["BETWITHIN"];
								break;
							case "2":
								pde.Value = pde.Options["RESIDUAL"];
								break;
							case "3":
								pde.Value = pde.Options["SATTERTH"];
								break;
							case "4":
								pde.Value = pde.Options["KENWARDROGER"];
								break;
							default:
								break;

						}
					}
						break;

					case "m_lEstMethod":
					{
						PropertyOptionList pem =
							this.State.Model.GetPropertyOptionList("PropMethod");
						string sEstMethod =
							xmln.Attributes.GetNamedItem("Value").Value;
						// The codes 0 to 5 follow the order of the PropMethod options. An unknown
						// code leaves REML in place.
						switch(sEstMethod)
						{
							case "0":
								pem.Value = pem.Options["REML"];
								break;
							case "1":
								pem.Value = pem.Options["ML"];
								break;
							case "2":
								pem.Value = pem.Options["MIVQUE0"];
								break;
							case "3":
								pem.Value = pem.Options["TYPE1"];
								break;
							case "4":
								pem.Value = pem.Options["TYPE2"];
								break;
							case "5":
								pem.Value = pem.Options["TYPE3"];
								break;
							default:
								break;

						}
					}
						break;

					case "m_strDSNameOUT":
						XmlNodeValueToOutputDataSetName(
							"OutDatasets_PredOut",
							xmln,
							sDSName
						);
						break;

					case "m_bPredictMeans":
					{
						PropertyBool PropBool =
							pg_Pred.GetPropertyBool("Properties_SavePredictedMeans");
						int iValue = Convert.ToInt32(
							xmln.Attributes.GetNamedItem("Value").Value,
							NumberFormatInfo.InvariantInfo);
						PropBool.Value = (iValue != 0);
						}
						break;

					case "m_strDependentVar":
					{
						Role role = this.State.Roles[
							"RoleDEP"];
						string sName = xmln.Attributes.GetNamedItem("Value").Value;
						if (sName.Length > 0)
						{
							role.Variables.Add(this.ActiveData.Columns[sName]);
						}
					}
						break;

					// This element only records which kinds of means plot were on. It must come
					// before m_fMeansPlots in the file, because that element reads these flags.
					case "m_fMeanPlotTypes":
						int iFlags = Convert.ToInt32(
							xmln.Attributes.GetNamedItem("Value").Value,
							NumberFormatInfo.InvariantInfo);
						fFlagMeans = (iFlags & 0x0001) == 0x0001;
						fFlagPredmeans = (iFlags & 0x0002) == 0x0002;
						break;

					case "m_arrayLSMeans":
					{
						int           i;
						PropertyGroup pgLsm;

						// First, get the PropertyGroup that holds all of the LSMeans settings,
						// and get the number of them.
						pgLsm = GetPropertyGroup("LeastSquaresEffectsSettings");
						// New groups are named obj0, obj1 and so on, starting after any groups
						// that already exist, so that names do not collide.
						i = pgLsm.Properties.Count;
						foreach (XmlNode xmln2 in xmln)
						{
							string sEffect;
							LeastSquaresEffectsPropertyGroup ppgLsm;

							if (xmln2.Name == "#comment") {
								continue;
							}

							// Create a new LeastSquaresEffectsPropertyGroup from the master
							// <glm_effects> list.
							ppgLsm = new LeastSquaresEffectsPropertyGroup("obj" + i.ToString(), this);

							// Next, get the state of this particular LsMeans requests.
							foreach (XmlNode xmln3 in xmln2.ChildNodes)
							{
                                switch (xmln3.Name)
								{
									case "m_arrayEffectIDs":
										foreach (XmlNode xmln4 in xmln3.ChildNodes)
										{
											//<m_lID Value="%d" />; List by Effect index;
											//  Convert to ID map value to get settings from list.
											sEffect = xmln4.Attributes.GetNamedItem("Value").Value;
											// The lookup table is empty when the file had no
											// effect list. In that case the effect references are
											// skipped, and the request ends up with no effect
											// selected.
											if (htGlmEffectIDs.Count > 0) // not always populated
											{
												// This cast throws if the ID was not seen in the
												// first pass, because a missing Hashtable key gives
												// null.
												int k = (int)htGlmEffectIDs[sEffect];
												//
												// Find corresponding effect in the class vars lists for
												// both the LSMeans effects and the Model tab effects
												//
												PropertyGroup pgLsmEffects = ppgLsm.GetPropertyGroup("ClassEffectsCategory");
												PropertyOptionList pol = pgLsmEffects.GetPropertyOptionList("Effects");
												PropertyGLMEffects pglm =
													this.State.Properties.GetPropertyGLMEffects("GLMEffects");
												string sOptionName = pglm.Effects[k].Name;
												foreach (PropertyOptionList.Option opt in pol.Options)
												{
													if (opt.Name == sOptionName)
													{
														opt.Selected = true;
													}
												}
											}
										}
										break;
									case "m_strLabel": // no post-pre3 equivalent
										break;
									case "m_lDiff":
										{
											PropertyGroup pgComparisons = ppgLsm.GetPropertyGroup("Comparisons");
											PropertyOptionList pol = pgComparisons.GetPropertyOptionList("PDIFF");
											string sDiff = xmln3.Attributes.GetNamedItem("Value").Value;
											// An unknown or zero code means no comparisons.
											switch (sDiff)
											{
												case "1":
													pol.Value = pol.Options["DEFAULT"];
													break;
												case "2":
													pol.Value = pol.Options["ALL"];
													break;
												case "3":
													pol.Value = pol.Options["CONTROL"];
													break;
												case "4":
													pol.Value = pol.Options["CONTROLL"];
													break;
												case "5":
													pol.Value = pol.Options["CONTROLU"];
													break;
												default:
													pol.Value = pol.Options["NONE"];
													break;
											}
										}
										break;
									case "m_lAdjust":
										{
											PropertyGroup pgComparisons = ppgLsm.GetPropertyGroup("Comparisons");
											PropertyOptionList pol = pgComparisons.GetPropertyOptionList("ADJUST");
											string sAdjust = xmln3.Attributes.GetNamedItem("Value").Value;
											switch (sAdjust)
											{
												case "1":
													pol.Value = pol.Options["BON"];
													break;
												case "2":
													pol.Value = pol.Options["DUNNETT"];
													break;
												case "3":
													pol.Value = pol.Options["SCHEFFE"];
													break;
												case "4":
													pol.Value = pol.Options["SIDAK"];
													break;
												case "5":
													pol.Value = pol.Options["SMM"];
													break;
												case "6":
													pol.Value = pol.Options["TUKEY"];
													break;
												case "7":
													pol.Value = pol.Options["T"];
													break;
												// Code 0, code 8 and any unknown code all fall back
												// to the default adjustment.
												case "0":
												case "8":   // not applicable
												default:
													pol.Value = pol.Options["DEFAULT"];
													break;
											}
										}
										break;
									case "m_bCL":
										{
											PropertyGroup pgConfLimits2 = ppgLsm.GetPropertyGroup("ConfidenceLimits");
											PropertyBool pb = pgConfLimits2.GetPropertyBool("CL");
											string sBool = xmln3.Attributes.GetNamedItem("Value").Value;
											pb.Value = (sBool != "0");
										}
										break;
									case "m_strConfLevel":
										{
											PropertyGroup pgConfLimits2 = ppgLsm.GetPropertyGroup("ConfidenceLimits");
											PropertyDouble pd = pgConfLimits2.GetPropertyDouble("ALPHA2");
											double v = Convert.ToDouble(
												xmln3.Attributes.GetNamedItem("Value").Value,
												NumberFormatInfo.InvariantInfo);
											pd.Value = v;
										}
										break;
									case "m_bE":
										{
											PropertyGroup pgCov = ppgLsm.GetPropertyGroup("PropCovariates");
											PropertyBool pb = pgCov.GetPropertyBool("PropLMatrix");
											string sBool = xmln3.Attributes.GetNamedItem("Value").Value;
											pb.Value = (sBool != "0");
										}
										break;
									case "m_strAt":
										{
											PropertyGroup pgCov = ppgLsm.GetPropertyGroup("PropCovariates");
											PropertyOptionList pol =
												pgCov.GetPropertyOptionList("PropCovariatesOptions");
											string sCovStr =
												xmln3.Attributes.GetNamedItem("Value").Value;
											// An empty string means no AT clause (index 0). The
											// string MEANS means AT MEANS (index 1). Anything else
											// is taken as a list of explicit covariate values
											// (index 2) and parsed.
											if (sCovStr == string.Empty) {
												pol.SelectedIndex = 0;
											} else if (sCovStr == "MEANS") {
											    pol.SelectedIndex = 1;
											} else {
												pol.SelectedIndex = 2;
												ParseCovariateString(sCovStr, ppgLsm);
											}
										}
										break;
								}
							}
							//
							// Finally, add this LSMeans request item to the stack...
							//
							pgLsm.Properties.Add(ppgLsm);
							i++;
						}
					}
						break;

					case "m_arrayRandom":
						PropertyGroup pgRand =
							GetPropertyGroup("RandomEffectsSettings");
						int nObj = pgRand.Properties.Count;
						foreach (XmlNode xmln8 in xmln)
						{
							if (xmln8.Name == "#comment") {
								continue;
							}
							RandomEffectsPropertyGroup ppgRand
								= new RandomEffectsPropertyGroup("obj" + nObj.ToString(), this);
							PropertyGroup ppgRand_MatOpts
								= ppgRand.GetPropertyGroup("PropGMatrixOptions");
							PropertyGroup ppgRand_CL
								= ppgRand.GetPropertyGroup("PropRandomConfidenceLimitsGroup");

							foreach (XmlNode xmln9 in xmln8.ChildNodes)
							{
                                switch (xmln9.Name)
								{
									case "m_arrayEffectIDs":
											// m_lID - not migrated
										foreach (XmlNode xmln10 in xmln9.ChildNodes)
										{
											string sEffectID =
												xmln10.Attributes.GetNamedItem("Value").Value;
											// Unlike the LSMeans branch, there is no check for an
											// empty table here. An unknown ID throws, and this
											// stops the whole random-effects element.
											int k = (int)htGlmEffectIDs[sEffectID];
											PropertyGroup pgRandomEffects = ppgRand.GetPropertyGroup("ClassEffectsCategory");
											PropertyOptionList pol = pgRandomEffects.GetPropertyOptionList("Effects");
											PropertyGLMEffects pglm =
												this.State.Properties.GetPropertyGLMEffects("GLMEffects");
											// Only main effects (one-way effects) can be selected
											// as random effects. References to interaction effects
											// are dropped.
											if (pglm.Effects[k].Ways == 1)
											{
												string sOptionName = pglm.Effects[k].Name;
												foreach (PropertyOptionList.Option opt in pol.Options)
												{
													if (opt.Name == sOptionName)
													{
														opt.Selected = true;
													}
												}
											}
										}
										break;
									case "m_bCL":
										XmlNodeValueToPropertyBool(
											ppgRand_CL,
											"PropRandomConfidenceLimit",
											xmln9
										);
										break;
									case "m_strConfLevel":
										XmlNodeValueToPropertyDouble(
											ppgRand_CL,
											"PropRandomConfidenceLimitValue",
											xmln9
										);
										break;
									case "m_bG":
										XmlNodeValueToPropertyBool(
						                    ppgRand_MatOpts,
											"PropG",
											xmln9
										);
										break;
									case "m_bGC":
										XmlNodeValueToPropertyBool(
						                    ppgRand_MatOpts,
											"PropGC",
											xmln9
										);
										break;
									case "m_bGCI":
										XmlNodeValueToPropertyBool(
						                    ppgRand_MatOpts,
											"PropGCI",
											xmln9
										);
										break;
									case "m_bGI":
										XmlNodeValueToPropertyBool(
						                    ppgRand_MatOpts,
											"PropGI",
											xmln9
										);
										break;
									case "m_bSolution":
										XmlNodeValueToPropertyBool(
						                    ppgRand_MatOpts,
											"PropSOLUTION",
											xmln9
										);
										break;
									case "m_bGCorr":
										XmlNodeValueToPropertyBool(
						                    ppgRand_MatOpts,
											"PropGCORR",
											xmln9
										);
										break;
									case "m_bNofullz":
										XmlNodeValueToPropertyBool(
						                    ppgRand_MatOpts,
											"PropNOFULLZ",
											xmln9
										);
										break;
								}
							}
							pgRand.Properties.Add(ppgRand);
							nObj++;
						}
						break;

					case "m_bPredictedRandom":
						XmlNodeValueToPropertyBool(
							pg_PP,
							"PropObsVsRandPred",
							xmln
						);
						break;

					// The same bits (0x01 for main effects, 0x02 for two-way effects) are routed
					// to observed-means plots and/or predicted-means plots, depending on the flags
					// read from m_fMeanPlotTypes.
					case "m_fMeansPlots":
						if (fFlagMeans) {
							XmlNodeValueFromFlagToPropertyBool(
								pg_Means,
								"PropMainObsMeans",
								xmln,
								0x01
							);
							XmlNodeValueFromFlagToPropertyBool(
								pg_InterMeans,
								"PropTwoWayObsMeans",
								xmln,
								0x02
							);
						}
						if (fFlagPredmeans) {
							XmlNodeValueFromFlagToPropertyBool(
								pg_Means,
								"PropMainPredMeans",
								xmln,
								0x01
							);
							XmlNodeValueFromFlagToPropertyBool(
								pg_InterMeans,
								"PropTwoWayPredMeans",
								xmln,
								0x02
							);
						}
						break;

					// The bit layout is: 0x01 for residual against predicted, 0x04 for residual
					// against independent, 0x08 for random residual against predicted and 0x20 for
					// random residual against independent.
					case "m_fResidualPlots":
						XmlNodeValueFromFlagToPropertyBool(
							pg_ResP,
							"PropResVsIndep",
							xmln,
							0x04
						);
						XmlNodeValueFromFlagToPropertyBool(
							pg_ResP,
							"PropResVsPred",
							xmln,
							0x01
						);
						XmlNodeValueFromFlagToPropertyBool(
							pg_RandRes,
							"PropRandResVsIndep",
							xmln,
							0x20
						);
						XmlNodeValueFromFlagToPropertyBool(
							pg_RandRes,
							"PropRandResVsPred",
							xmln,
							0x08
						);
						break;
					case "m_fPredictedPlots":
						XmlNodeValueFromFlagToPropertyBool(
							pg_PP,
							"Properties_ObsVsPred",
							xmln,
							0x01
						);
						XmlNodeValueFromFlagToPropertyBool(
							pg_PP,
							"Properties_ObsVsIndep",
							xmln,
							0x02
						);
						break;

					case "m_fInfluencePlots": // no equiv in post-3.0

						break;

					case "m_lMeansValuesToPlot": // no equiv in post-3.0
										break;

	                case "m_lMeansSEBars":
						{
							PropertyOptionList pol =
								pg_MeansPlots.GetPropertyOptionList("StandardErrorBarHeight");
							string sMeansSeBar = xmln.Attributes.GetNamedItem("Value").Value;
							// Only bar heights 1 to 3 are mapped. Any other value keeps the
							// current setting.
							switch (sMeansSeBar)
							{
								case "1":
									pol.Value = pol.Options["1"];
									break;
								case "2":
									pol.Value = pol.Options["2"];
									break;
								case "3":
									pol.Value = pol.Options["3"];
									break;
								default:
									break;
							}
						}
						break;
						case "m_lCurrentPlotTab": // no equiv in post-3.0

							break;

						case "m_lPredLimits": // no equiv in post-3.0

							break;

						case "m_bDirty": // not migrated

							break;

						default:
							break;
					}
				}

				catch (Exception ex)
				{
					string caption;
					string message;

					caption = "Task Migration";
					// The element name comes first so the user can see which setting was lost.
					message = String.Format("The task failed to migrate {0}\r\r{1}\r{2}", xmln.Name, ex.Message, ex.StackTrace);
					EGMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

            // The migrated state is returned as XML. The GUID is passed by reference and is left
            // unchanged.
            XML3 = this.XmlState;
        }


		/// <summary>
		/// This defines the six roles. The minimum counts for CLASS and INDEP are changed later by
		/// UpdateRequiredRoles.
		/// </summary>
		public override void DefineRoles()
		{
			// Define roles
			this.State.Roles.ColumnsTitle = TaskString("VarCol");
			this.State.Roles.RolesTitle = TaskString("RoleCol");

			Role role;
			//
			// The task roles:
			//
			// DEP - dependent variable (MODEL statement; DEP)
			//
			role = new Role("RoleDEP", this);
			role.Label = TaskString("RoleDEP.Label");
			role.GARRETRAOption = "MODEL";
			role.AppendSemicolon = false;
			role.MaxNumVars = 1;
			this.State.Roles.Add(role);

			// INDEP - independent variables (MODEL statement; INDEP)
			role = new Role("RoleINDEP", this);
			role.Label = TaskString("RoleINDEP.Label");
			// The INDEP role writes "=" followed by its variables and then a slash, which
			// continues the MODEL statement from the dependent variable.
			role.GARRETRAOption = "=";
			role.AppendSlash = true;
			role.AppendSemicolon = false;
			role.MinNumVars = 0;
			// A maximum of 0 is used here on roles that take several variables, so it appears to
			// mean no upper limit.
			role.MaxNumVars = 0;
			role.StateChanged += new GARRETRA.EG.Tasks.Framework.StateChangedEventHandler(this.RoleStateChanged);
			this.State.Roles.Add(role);

			// CLASS - class level variables (CLASS statement; CLASSVARS)
			role = new Role("RoleCLASS", this);
			// This starts at 1. UpdateRequiredRoles relaxes it to 0 when there is an intercept or
			// a continuous independent variable.
			role.MinNumVars = 1;
			role.MaxNumVars = 0;
			role.IncludePropertiesCode = false;
			role.OneStatementPerVariable = false;
			role.AllowCustomCode = false;
			role.AppendSemicolon = false;
			role.VariablePropertiesType = null;
			role.StateChanged += new GARRETRA.EG.Tasks.Framework.StateChangedEventHandler(this.RoleStateChanged);
			this.State.Roles.Add(role);

			// BY - By-groups (BY statement; BY)
			role = new Role("RoleBY", this);
			role.AppendSemicolon = true;
			this.State.Roles.Add(role);

			// WEIGHT - Weight variable (WEIGHT statement; WEIGHT)
			role = new Role("RoleWEIGHT", this);
			this.State.Roles.Add(role);

			// ID - Default ID variable (ID statement; ID)
			role = new Role("RoleID", this);
			role.MinNumVars = 0;
			role.MaxNumVars = 0;
			this.State.Roles.Add(role);
        }


		public override void DefineViews()
		{
			//
			// Add the roles and properties panels to the Task View dialog
			//
			TaskView tv = new TaskView(this);
			tv.AddPanel(TaskView.StandardPanels.RolesPanel, HelpIDs.MixedModels_Panels_TaskRoles);
			tv.SetPropertyControlForRole(State.Roles["RoleBY"], new ByPropertiesPanel(this));

			//
			// Model tab
			//
			tv.AddPanel(new ModelPanel());
			tv.AddPanel(new ModelOptionsPanel());

			//
			// Random tab
			//
			PostHocTestsPanel phtp_random =
				new PostHocTestsPanel(
					typeof(RandomEffectsPropertyGroup),
					"RandomEffectsSettings",
					TaskString("RANDOM.Title"));
			phtp_random.PropertyGridLabel = TaskString("RandomPropertyGrid.Label");
			phtp_random.HelpID = HelpIDs.MixedModels_Panels_Random;
			tv.AddPanel(phtp_random);

			//
			// Repeated tab
			//
			PostHocTestsPanel phtp_Repeated =
				new PostHocTestsPanel(
					typeof(RepeatedEffectsPropertyGroup),
					"RepeatedEffectsSettings",
					TaskString("REPEATED.Title"));
			phtp_Repeated.PropertyGridLabel = TaskString("RepeatedPropertyGrid.Label");
			phtp_Repeated.HelpID = HelpIDs.MixedModels_Panels_Repeated;
			tv.AddPanel(phtp_Repeated);

			//
			// Model least squares means tab
			//
			PostHocTestsPanel phtp =
				new PostHocTestsPanel(
					typeof(LeastSquaresEffectsPropertyGroup),
					"LeastSquaresEffectsSettings",
					TaskString("LSMEANS.Title"));
			phtp.PropertyGridLabel = TaskString("LeastSquaresPropertyGrid.Label");
			phtp.HelpID = HelpIDs.MixedModels_Panels_LSMeans;
			tv.AddPanel(phtp);

			//
			// Plots options control panel
			//
			PlotsParentPanel ppp_Panel = new PlotsParentPanel();

			//
			// New Means Plots panel on new Plots tab
			//
			MeansPlotsPanel mpp_MeansPlotsTab = new MeansPlotsPanel();
			mpp_MeansPlotsTab.Property = GetPropertyGroup("MeansPlotsGroup");
			mpp_MeansPlotsTab.HelpID = HelpIDs.MixedModels_Panels_MeansPlots;

			//
			// Backward-compatible GLM-style Predicted Plots panel on Plots tab
			//
			GARRETRA.EG.Tasks.CommonTaskClasses.PredictedPlotsPanel ppp_PredictedPlotsTab =
			 	new PredictedPlotsPanel();
			ppp_PredictedPlotsTab.Property = GetPropertyGroup("PredictedPlotsGroup");
			ppp_PredictedPlotsTab.HelpID = HelpIDs.MixedModels_Panels_PredictedValuesPlots;

			//
			// Backward-compatible GLM-style Residual Plots panel on Plots tab
			//
			ResidualPlotsPanel rpp_ResidualPlotsTab = new ResidualPlotsPanel();
			rpp_ResidualPlotsTab.Property = GetPropertyGroup("ResidualPlotsGroup");
			rpp_ResidualPlotsTab.HelpID = HelpIDs.MixedModels_Panels_ResidualPlots;

			tv.AddPanel(ppp_Panel);
			ppp_Panel.Panels.Add(mpp_MeansPlotsTab);
			ppp_Panel.Panels.Add(ppp_PredictedPlotsTab);
			ppp_Panel.Panels.Add(rpp_ResidualPlotsTab);
			// Each plot panel is added to the parent panel's list and also registered with the
			// view under that parent. Both steps are made here.
			tv.AddPanel(mpp_MeansPlotsTab, ppp_Panel);
			tv.AddPanel(ppp_PredictedPlotsTab, ppp_Panel);
			tv.AddPanel(rpp_ResidualPlotsTab, ppp_Panel);

			//
			// Predict tab
			//
			PredictionsPanel pp_Prediction = new PredictionsPanel();
			pp_Prediction.Property = GetPropertyGroup("PredictionsGroup");
			pp_Prediction.HelpID = HelpIDs.MixedModels_Panels_Predicted;
			tv.AddPanel(pp_Prediction);

			// Generate GARRETRA code tab
			tv.AddPanel(TaskView.StandardPanels.GARRETRACodePanel);

			// Add the views to the set of views...
			this.Views.Add(tv);

			// Final update for properties enablement.
			this.UpdateRequiredRoles();
		}


		/// <summary>
		/// The section names added here must match those written by the migration code and read
		/// when the code is generated.
		/// </summary>
		public override void DefineCustomCode()
		{
			// Call the parent, which will add all the default custom code sections
			base.DefineCustomCode();

			// This next call will add a CustomCode object for holding custom code
			// that can be used in the before each statement in the task code
			State.CustomCode.Add(new CustomCodePiece("BeforeProcMIXED", this));
			State.CustomCode.Add(new CustomCodePiece("InProcMIXEDBeforeSemicolon", this));
			State.CustomCode.Add(new CustomCodePiece("BeforeCLASS", this));
			State.CustomCode.Add(new CustomCodePiece("InCLASSBeforeSemicolon", this));
			State.CustomCode.Add(new CustomCodePiece("BeforeMODEL", this));
			State.CustomCode.Add(new CustomCodePiece("InMODELBeforeSemicolon", this));
			State.CustomCode.Add(new CustomCodePiece("BeforeRANDOM", this));
			State.CustomCode.Add(new CustomCodePiece("InRANDOMBeforeSemicolon", this));
			State.CustomCode.Add(new CustomCodePiece("BeforeLSMEANS", this));
			State.CustomCode.Add(new CustomCodePiece("InLSMEANSBeforeSemicolon", this));
			State.CustomCode.Add(new CustomCodePiece("BeforeREPEATED", this));
			State.CustomCode.Add(new CustomCodePiece("InREPEATEDBeforeSemicolon", this));
		}


		public override void DefineProperties()
		{
			// Call the parent, which will add all the default properties
			base.DefineProperties();

			//
			// Prediction group of properties:
			//   The task calls this group PredictionGroup. It contains properties
			//   to let the user select which of the predicted values to return and
			//   which options to use to generate the predictions
			//
			PredictionsPropertyGroup PropertyPredictions =
				new PredictionsPropertyGroup("PredictionsGroup", this);
			this.State.Properties.Add(PropertyPredictions);

			//
			// Model Effects property
			//
			PropertyGLMEffects PropertyModelEffects =
				new PropertyGLMEffects("GLMEffects", this);
			PropertyModelEffects.Description = TaskString("PropGLMEffects.Description");
			State.Properties.Add(PropertyModelEffects);

			//==================================================================
			//MODEL Statement and options
			//==================================================================

			//  Model GARRETRA statement
			//
			PropertyCodeFragment pcfModelStmt = new PropertyCodeFragment("ModelStmt", this);
			pcfModelStmt.Description = TaskString("PropModelStmt.Description");
			// Fragment 0 produces the MODEL line with the dependent variable and the effects,
			// followed by a slash for the options. Fragment 1 closes the statement.
			pcfModelStmt.Fragments[0].Code =
				"\tMODEL {0}={1}\t\t/\r\n";
			 pcfModelStmt.Fragments[0].ParameterCount = 2;
			 pcfModelStmt.Fragments[0].SetParameter(0,
				 State.Roles["RoleDEP"].Variables, "GetVars");
			 pcfModelStmt.Fragments[0].SetParameter(1,
				 State.Properties["GLMEffects"], "GARRETRACode");
			 pcfModelStmt.Fragments[1].Code =
				 "\t;\r\n";
			State.Properties.Add(pcfModelStmt);


			// Intercept property,
			PropertyBool PropertyIntercept = new PropertyBool("Intercept", this);
			PropertyIntercept.Description = TaskString("Intercept.Description");
			PropertyIntercept.TrueCode = "INTERCEPT";
			PropertyIntercept.Value = false;
			PropertyIntercept.TabCount = 2;
			// INTERCEPT is shown only when the model has an effect or keeps the intercept, so an
			// empty model gets no option.
			PropertyIntercept.Condition.SetExpression("pGLM:GLMEffects.maxWays >0  | pBool:PropIncludeIntercept", this);
			State.Properties.Add(PropertyIntercept);

			PropertyBool PropertyIncludeIntercept =
				new PropertyBool("PropIncludeIntercept", this);
			PropertyIncludeIntercept.Description = TaskString("PropIncludeIntercept.Description");
			PropertyIncludeIntercept.FalseCode = "NOINT";
			// The intercept is included by default. Turning it off writes NOINT and makes
			// UpdateRequiredRoles require a CLASS or INDEP variable.
			PropertyIncludeIntercept.Value = true;
			PropertyIncludeIntercept.TabCount = 2;
			PropertyIncludeIntercept.StateChanged += new StateChangedEventHandler(this.PropIncludeIntercept_StateChanged);
			State.Properties.Add(PropertyIncludeIntercept);

			// Now, because the three-panel Advanced Options dialog from 3.1
			// was brought back to the main panel, we need to recreate a single
			// group properties for the main panel:
			PropertyGroup pg_ModelOptions = new PropertyGroup("PropModelOptionsGroup", this);
			pg_ModelOptions.Description = TaskString("PropModelOptionsGroup.Description");
			pg_ModelOptions.Condition.SetExpression("pGLM:GLMEffects.maxWays >0 | pBool:PropIncludeIntercept", this);
			State.Properties.Add(pg_ModelOptions);

			PropertyNull PropertyEstimationMethodLabel =
				new PropertyNull("PropEstimationMethodLabel", this);
			pg_ModelOptions.Properties.Add(PropertyEstimationMethodLabel);

			PropertyNull PropertyDegreesOfFreedomLabel =
				new PropertyNull("PropDegreesOfFreedomLabel", this);
			pg_ModelOptions.Properties.Add(PropertyDegreesOfFreedomLabel);

			PropertyNull PropertyHypothesisLabel =
				new PropertyNull("PropHypothesisTestLabel", this);
			pg_ModelOptions.Properties.Add(PropertyHypothesisLabel);

			PropertyNull PropertyEstimableLabel =
				new PropertyNull("PropEstimableFunctionsLabel", this);
			pg_ModelOptions.Properties.Add(PropertyEstimableLabel);



			//////// Model Options ////////
			//
			// HTYPE: HTYPE=n <HTYPE=n <n...>>
			//
			// HTYPE assigns an ID number to each effect and specifies that a partitioning
			// of the regression sum of squares of a certain type be conducted.
			//
			// Multiple values of n separated by blanks can be used.  For example, if you specify
			//    HTYPE=1 3
			// all and Type I and Type III sums of squares are computed.
			//
			// Partitionings differ only when the design is not balanced. Therefore the HTYPE=
			// option is ignored when the '/SOLUTION', 'INTERCEPT' or 'CLEARANCE' options are
			// requested.
			//
			PropertyGroup pg_HypothesisTestType = new PropertyGroup("HypothesisGroup", this);
			pg_HypothesisTestType.Description = TaskString("HypothesisGroup.Description");
			pg_HypothesisTestType.TabCount = 2;
			pg_HypothesisTestType.GARRETRAOption = "HTYPE";
			pg_HypothesisTestType.ShowGARRETRAOption = true;
			pg_HypothesisTestType.ShowEquals = true;
			pg_HypothesisTestType.AppendCRLF = true;
			pg_HypothesisTestType.Condition.SetExpression("pGLM:GLMEffects.maxWays >0| pBool:PropIncludeIntercept", this);
			State.Properties.Add(pg_HypothesisTestType);

			PropertyCodeFragment pcfHypothesisTest =
				new PropertyCodeFragment("HypothesisGroupCodeFrag", this);
			pcfHypothesisTest.Description =
				TaskString("HypothesisGroupCodeFrag.Description");
			pcfHypothesisTest.Fragments[0].Code = "{0}";
			pcfHypothesisTest.Fragments[0].ParameterCount = 1;
			pcfHypothesisTest.Fragments[0].SetParameter(0,
				State.Properties["HypothesisGroup"], "GARRETRACode");
			// If no HTYPE box is checked, the fragment is suppressed, so "HTYPE=" is never written
			// with no values.
			pcfHypothesisTest.Fragments[0].Condition.SetExpression(
				"pGroup:HypothesisGroup.any(true)", this);
			pg_ModelOptions.Properties.Add(pcfHypothesisTest);



			PropertyBool PropertyHType1 = new PropertyBool("HType1", this);
			PropertyHType1.Description = TaskString("HType1.Description");
			PropertyHType1.TrueCode = "1";
			PropertyHType1.AppendCRLFWhenTrue = false;
			PropertyHType1.Value = false;
			pg_HypothesisTestType.Properties.Add(PropertyHType1);

			PropertyBool PropertyHType2 = new PropertyBool("HType2", this);
			PropertyHType2.Description = TaskString("HType2.Description");
			PropertyHType2.TrueCode = "2";
			PropertyHType2.AppendCRLFWhenTrue = false;
			PropertyHType2.Value = false;
			pg_HypothesisTestType.Properties.Add(PropertyHType2);

			PropertyBool PropertyHType3 = new PropertyBool("HType3", this);
			PropertyHType3.Description = TaskString("HType3.Description");
			PropertyHType3.TrueCode = "3";
			PropertyHType3.AppendCRLFWhenTrue = false;
			// Type 3 is the only hypothesis type checked by default.
			PropertyHType3.Value = true;
			pg_HypothesisTestType.Properties.Add(PropertyHType3);



			// End of HTYPE property, but there are two more properties here:
			//
			// SOLUTION Option
			//
			// Request augmented X'X matrix solution...
			//
			PropertyBool PropertyShowParameterEstimates =
				new PropertyBool("ShowParameterEstimates", this);
			PropertyShowParameterEstimates.Description =
				TaskString("ShowParameterEstimates.Description");
			PropertyShowParameterEstimates.TrueCode = "SOLUTION";
			PropertyShowParameterEstimates.Value = false;
			PropertyShowParameterEstimates.TabCount = 2;
			pg_ModelOptions.Properties.Add(PropertyShowParameterEstimates);

			//
			// CL Option
			//
			// Compute confidence limits on the parameter estimates...
			//
			PropertyBool PropertyCL = new PropertyBool("CL", this);
			PropertyCL.Description = TaskString("CL.Description");
			PropertyCL.TrueCode = "CL";
			PropertyCL.Value = false;
			PropertyCL.TabCount = 2;
			// CL applies only when SOLUTION is requested.
			PropertyCL.Condition.SetExpression("pGroup:PropModelOptionsGroup.pBool:ShowParameterEstimates", this);
			pg_ModelOptions.Properties.Add(PropertyCL);


			PropertyConfidenceLevel PropertyCLValues =
				new PropertyConfidenceLevel("ConfidenceLevel", this);
			PropertyCLValues.Description = TaskString("PropConfidenceLevel.Description");
			PropertyCLValues.Values.Add(90d);
			PropertyCLValues.Values.Add(95d);
			PropertyCLValues.Values.Add(99d);
			PropertyCLValues.Percent = "95";
			// Values not in the list are allowed, so a migrated percentage such as 97.5 is kept.
			PropertyCLValues.OnlyAllowValuesInList = false;
			PropertyCLValues.TabCount = 2;
			PropertyCLValues.Condition.SetExpression("pGroup:PropModelOptionsGroup.pBool:CL & pGroup:PropModelOptionsGroup.pBool:ShowParameterEstimates", this);
			pg_ModelOptions.Properties.Add(PropertyCLValues);


			PropertyOptionList PropertyMethod = new PropertyOptionList("PropMethod", this);
			PropertyMethod.Description = TaskString("PropMethod.Description");
			PropertyMethod.Options.Add("REML", "REML", TaskString("REML"));
			PropertyMethod.Options.Add("ML", "ML", TaskString("ML"));
			PropertyMethod.Options.Add("MIVQUE0", "MIVQUE0", TaskString("MIVQUE0"));
			PropertyMethod.Options.Add("TYPE1", "TYPE1", TaskString("TYPE1"));
			PropertyMethod.Options.Add("TYPE2", "TYPE2", TaskString("TYPE2"));
			PropertyMethod.Options.Add("TYPE3", "TYPE3", TaskString("TYPE3"));
			PropertyMethod.Value = PropertyMethod.Options["REML"];
			PropertyMethod.GARRETRAOption = "METHOD";
			PropertyMethod.ShowGARRETRAOption = true;
			PropertyMethod.ShowEquals = true;
			PropertyMethod.AppendSemicolon = false;
			PropertyMethod.Condition.SetExpression("pGLM:GLMEffects.maxWays >0 | pBool:PropIncludeIntercept", this);
			State.Properties.Add(PropertyMethod);


			PropertyOptionList PropertyDDFM = new PropertyOptionList("PropDDFM", this);
			PropertyDDFM.Description =
				TaskString("PropDDFM.Description");
			PropertyDDFM.Options.Add("CONTAIN", "CONTAIN", TaskString("CONTAIN"));
			PropertyDDFM.Options.Add("BETWITHIN", "BETWITHIN", TaskString("BETWITHIN"));
			PropertyDDFM.Options.Add("RESIDUAL", "RESIDUAL", TaskString("RESIDUAL"));
			PropertyDDFM.Options.Add("SATTERTH", "SATTERTH", TaskString("SATTERTH"));
			PropertyDDFM.Options.Add("KENWARDROGER", "KENWARDROGER", TaskString("KENWARDROGER"));
			PropertyDDFM.Value = PropertyDDFM.Options["CONTAIN"];
			PropertyDDFM.GARRETRAOption = "DDFM";
			PropertyDDFM.ShowGARRETRAOption = true;
			PropertyDDFM.ShowEquals = true;
			PropertyDDFM.Condition.SetExpression("pGLM:GLMEffects.maxWays >0 | pBool:PropIncludeIntercept", this);
			State.Properties.Add(PropertyDDFM);


			//
			// Here we instantiate the new Advanced Options group
			// pg_Advanced for the Advanced dialog...
			//
			PropertyGroup pg_Advanced = new PropertyGroup("PropAdvancedOptions", this);
			pg_Advanced.Description = TaskString("PropAdvancedOptions.Description");
			pg_Advanced.Condition.SetExpression("pGLM:GLMEffects.maxWays >0 | pBool:PropIncludeIntercept", this);
			State.Properties.Add(pg_Advanced);

			PropertyBool PropertyE = new PropertyBool("PropE", this);
			PropertyE.Description = TaskString("PropE.Description");
			PropertyE.TrueCode = "E";
			PropertyE.TabCount = 3;
			pg_Advanced.Properties.Add(PropertyE);

			PropertyBool PropertyE1 = new PropertyBool("PropE1", this);
			PropertyE1.Description = TaskString("PropE1.Description");
			PropertyE1.TrueCode = "E1";
			PropertyE1.TabCount = 3;
			pg_Advanced.Properties.Add(PropertyE1);

			PropertyBool PropertyE2 = new PropertyBool("PropE2", this);
			PropertyE2.Description = TaskString("PropE2.Description");
			PropertyE2.TrueCode = "E2";
			PropertyE2.TabCount = 3;
			pg_Advanced.Properties.Add(PropertyE2);

			PropertyBool PropertyE3 = new PropertyBool("PropE3", this);
			PropertyE3.Description = TaskString("PropE3.Description");
			PropertyE3.TrueCode = "E3";
			PropertyE3.TabCount = 3;
			pg_Advanced.Properties.Add(PropertyE3);


			PropertyBool PropertyTuningParameters = new PropertyBool("PropTuningParameters", this);
			PropertyTuningParameters.Description = TaskString("PropTuningParameters.Description");
			PropertyTuningParameters.Value = false;
			PropertyTuningParameters.Condition.SetExpression("pGLM:GLMEffects.maxWays >0 | pBool:PropIncludeIntercept", this);
			State.Properties.Add(PropertyTuningParameters);


			PropertyNull PropertyZetaLabel = new PropertyNull("PropZetaLabel", this);
			PropertyZetaLabel.Description = TaskString("PropZetaLabel.Description");
			// ZETA is tied to E3 (the Type III estimable functions) as well as the tuning switch.
			// SINGULAR needs only the tuning switch.
			PropertyZetaLabel.Condition.SetExpression("pGroup:PropAdvancedOptions.pBool:PropE3 & pBool:PropTuningParameters", this);
			pg_Advanced.Properties.Add(PropertyZetaLabel);

			PropertyDouble PropertyZeta = new PropertyDouble("PropZeta", this);
			PropertyZeta.Description = TaskString("PropZeta.Description");
			PropertyZeta.Value = 0.00000001;
			PropertyZeta.GARRETRAOption = "ZETA";
			PropertyZeta.ShowGARRETRAOption = true;
			PropertyZeta.ShowEquals = true;
			PropertyZeta.TabCount = 3;
			PropertyZeta.Min = 0;
			PropertyZeta.Max = 1;
			PropertyZeta.Validation =
				Property.ValidationType.MinMax;
			PropertyZeta.Condition.SetExpression("pGroup:PropAdvancedOptions.pBool:PropE3 & pBool:PropTuningParameters", this);
			pg_Advanced.Properties.Add(PropertyZeta);

			PropertyDouble PropertySingular = new PropertyDouble("PropSingular", this);
			PropertySingular.Description = TaskString("PropSingular.Description");
			PropertySingular.Value = 0.0000001;
			PropertySingular.GARRETRAOption = "SINGULAR";
			PropertySingular.ShowGARRETRAOption = true;
			PropertySingular.ShowEquals = true;
			PropertySingular.TabCount = 3;
			PropertySingular.Min = 0;
			PropertySingular.Max = 1;
			PropertySingular.Validation =
				Property.ValidationType.MinMax;
			PropertySingular.Condition.SetExpression("pBool:PropTuningParameters", this);
			pg_Advanced.Properties.Add(PropertySingular);





		///////////////////////////////////////////////////////////////////////////
		//																			 //
		//                      Four plots tab groups                            //
		//                                                                       //
		///////////////////////////////////////////////////////////////////////////
		//
 		//
		//  Proc G-Plot group of properties: These are common among the three new
		//  types of plots.  It is built so that parts of its proc GARRETRA code block
		//  can be migrated from pre-3.0; specifically, the Proc GARRETRA code strings.
		//
		PlotsPropertyGroups ppg = new PlotsPropertyGroups("ProcGPlot", this);
		ppg.Description = TaskString("PropProcGPlot.Description");
		ppg.ByRole = State.Roles["RoleBY"];
		// Index 1 here is the BY-role code slot passed to the plot group.
		ppg.ByRoleGARRETRACodeIndex = 1;
		State.Properties.Add(ppg);



		// Create a copy of this property code fragment for use in the Means plots
		// property group.
		//
		// This group object will hold the Proc G-Plot and Axis code fragments which
		// need parameterization for the differing panels in order to anticipate the
		// available variables and generate appropriate warnings.
		PropertyCodeFragment pcfLSMeansPlot = new PropertyCodeFragment("LSMeansPlot", this);
		pcfLSMeansPlot.Description = TaskString("LSMeansPlot.Description");

		// Copy the parameterized elements of pcfProcGplot for the LSMeans plots
		// property group...
		PropertyCodeFragment pcfGPlotSettings = ppg.GetPropertyCodeFragment("ProcGplotCode");
		pcfLSMeansPlot.Fragments[0].Code = "Test";
		// Fragments 1 to 7 are shared objects taken from the G-Plot code, not copies, so changing
		// their settings changes both places. Fragment 0 is replaced with its own text.
		pcfLSMeansPlot.Fragments[1] = pcfGPlotSettings.Fragments[1];
		pcfLSMeansPlot.Fragments[2] = pcfGPlotSettings.Fragments[2];
		pcfLSMeansPlot.Fragments[3] = pcfGPlotSettings.Fragments[3];
		pcfLSMeansPlot.Fragments[4] = pcfGPlotSettings.Fragments[4];
		pcfLSMeansPlot.Fragments[5] = pcfGPlotSettings.Fragments[5];
		pcfLSMeansPlot.Fragments[6] = pcfGPlotSettings.Fragments[6];
		pcfLSMeansPlot.Fragments[7] = pcfGPlotSettings.Fragments[7];
		State.Properties.Add(pcfLSMeansPlot);




		//
		// New Means plots task tab
		//  New feature beginning in 3.1
		//
		MeansPlotsPropertyGroup mppg = new MeansPlotsPropertyGroup("MeansPlotsGroup", this);
		mppg.Description = TaskString("PropMeansPlots.Description");
		mppg.Condition.SetExpression("pGLM:GLMEffects.maxWays >0", this);
		State.Properties.Add(mppg);
		// Every plot group is registered with ProcGPlot by name. This is what its "any plots"
		// condition is built from.
		ppg.AddPlotGroup("MeansPlotsGroup");



		//
		// Predicted Plots property group
		//
		MixedPredictedPlotsPropertyGroup pl =
			new MixedPredictedPlotsPropertyGroup("PredictedPlotsGroup", this);
		pl.Description = TaskString("PropPredictedPlots.Description");
		// The limit display is turned off, and its option is hidden while its condition is false.
		pl.GetPropertyBool("EnableShowLimits").Value = false;
		pl.GetPropertyOptionList("Properties_ShowLimits").HideWhenConditionFalse = true;
		pl.Condition.SetExpression("pGLM:GLMEffects.maxWays >0  | pBool:PropIncludeIntercept", this);
		State.Properties.Add(pl);
		ppg.AddPlotGroup("PredictedPlotsGroup");

		//
		// Residual Plots property group
		//
		ResidualPlotsPropertyGroup rpg = new ResidualPlotsPropertyGroup("ResidualPlotsGroup", this);
		rpg.Description = TaskString("PropResidualPlots.Description");
		rpg.Condition.SetExpression("pGLM:GLMEffects.maxWays >0  | pBool:PropIncludeIntercept", this);
		State.Properties.Add(rpg);
		ppg.AddPlotGroup("ResidualPlotsGroup");


		///////////////////////////////////////////////////////////////////////////
		//																			 //
		//                      Random tab group                                 //
		//                                                                       //
		///////////////////////////////////////////////////////////////////////////
		PropertyGroup pg_Random = new PropertyGroup("RandomEffectsSettings", this);
		pg_Random.Description = TaskString("RandomEffectsSettings.Description");
		pg_Random.TabCount = 1;
		State.Properties.Add(pg_Random);

		///////////////////////////////////////////////////////////////////////////
		//																			 //
		//                      Least Squares Means tab group                    //
		//                                                                       //
		///////////////////////////////////////////////////////////////////////////
		PropertyGroup pg_LSMeans = new PropertyGroup("LeastSquaresEffectsSettings", this);
		pg_LSMeans.Description = TaskString("LeastSquaresEffectsSettings.Description");
		pg_LSMeans.TabCount = 1;
		State.Properties.Add(pg_LSMeans);

		///////////////////////////////////////////////////////////////////////////
		//																			 //
		//                      Repeated tab groups                              //
		//                                                                       //
		///////////////////////////////////////////////////////////////////////////
		PropertyGroup pg_Repeated = new PropertyGroup("RepeatedEffectsSettings", this);
		pg_Repeated.Description = TaskString("RepeatedEffectsSettings.Description");
		pg_Repeated.TabCount = 1;
		State.Properties.Add(pg_Repeated);
	}



		public override void DefineOutputDatasets()
		{
			Dataset d;

			//
			// Sorted - always created
			//
			d = new Dataset("Sorted", this);
			d.DatasetType = Dataset.DatasetTypes.Temporary;
			d.RootName = "SORT";
			d.AutoName = true;
			State.OutputData.Add(d);

			//
			// We have to define condition strings because we enable various
			// output datasets only when both the Data to predict is set AND
			// another plot tab.
			//
			string dataToPredictExists =
				"(pGroup:PredictionsGroup.pBool:Properties_OriginalSample | pGroup:PredictionsGroup.pBool:Properties_AdditionalData)";
			// ProcGPlot must be defined before output datasets, because its plot condition is read
			// here.
			PlotsPropertyGroups ppg = (PlotsPropertyGroups)State.Properties["ProcGPlot"];
			string aPlotsExists = string.Format("({0})", ppg.AnyPlotsGeneratedConditionalSyntax);

			//
			// OutputPredictions Data Set - only when predictions is on
			//
			d = new Dataset("OutDatasets_PredOut", this);
			d.DatasetType = Dataset.DatasetTypes.Output;
			d.RootName = "PRED";
			d.GARRETRAOption = "OUTP";
			d.ShowLabel = true;
			d.DescriptionIncludesActiveData = true;
			d.Description = TaskString("dsOutP1.Description");
			d.ContainsUnusedVarsFromInput = true;
			// The saved predictions dataset exists only when saving is on and there is data to
			// predict.
			d.Condition.SetExpression(
				string.Format(
					"(pGroup:PredictionsGroup.pBool:Properties_SavePredictions) & {0}",
					dataToPredictExists),
					this);
			State.OutputData.Add(d);

			//
			// OUT=0 dataset, , covers four cases
			//   prediction on, no data to predict, no plots - none
			//   prediction on, no data to predict, has plot - none
			//   prediction on, has data to predict, no plots - OUT=0 dataset
			//   prediction on, has data to predict, has plots - OUT=0 data set
			//   prediction off, no data to predict, no plots - OUT=0 dataset
			//   prediction off, no data to predict, has plots - OUT=0 dataset
			//   prediction off, has data to predict, no plots - OUT=0 dataset
			//   prediction off, has data to predict, has plots - NONE
			//
			d = new Dataset("OutDatasets_TempPredOut", this);
			d.RootName = "_PRED";
			d.GARRETRAOption = "OUTP";
			d.ShowLabel = true;
			d.DescriptionIncludesActiveData = true;
			d.Description = TaskString("dsOutP1.Description");
			// The temporary predictions dataset covers the remaining cases. These are: saving is
			// off but there is data to predict, or there is no data to predict but plots need the
			// predictions. The last two terms together cover both save settings.
			d.Condition.SetExpression(
				string.Format(
					"((!pGroup:PredictionsGroup.pBool:Properties_SavePredictions) & {0}) | ((pGroup:PredictionsGroup.pBool:Properties_SavePredictions) & !{0} & {1})| ((!pGroup:PredictionsGroup.pBool:Properties_SavePredictions) & !{0} & {1})",
					dataToPredictExists, aPlotsExists),
					this);
			State.OutputData.Add(d);

			//
			// OutputPredictedMeans Dataset - only when requested
			//
			d = new Dataset("OutDatasets_PredMeansOut", this);
			d.DatasetType = Dataset.DatasetTypes.Output;
			d.RootName = "PREDM";
			d.GARRETRAOption = "OUTPM";
			d.ShowLabel = true;
			d.DescriptionIncludesActiveData = true;
			d.Description = TaskString("dsOutPM1.Description");
			d.ContainsUnusedVarsFromInput = true;
			d.Condition.SetExpression(
				string.Format("(pGroup:PredictionsGroup.pBool:Properties_SavePredictedMeans & {0})", dataToPredictExists), this);
			State.OutputData.Add(d);

			//
			// OUT=0 dataset, , covers four cases
			//   Save Predicted Means on, no data to predict, no plots - none
			//   Save Predicted Means on, no data to predict, has plot - none
			//   Save Predicted Means on, has data to predict, no plots - OUT=0 dataset
			//   Save Predicted Means on, has data to predict, has plots - OUT=0 data set
			//   Save Predicted Means off, no data to predict, no plots - OUT=0 dataset
			//   Save Predicted Means off, no data to predict, has plots - OUT=0 dataset
			//   Save Predicted Means off, has data to predict, no plots - OUT=0 dataset
			//   Save Predicted Means off, has data to predict, has plots - NONE
			//
			d = new Dataset("OutDatasets_TempPredMeansOut", this);
			d.RootName = "_PREDM";
			d.GARRETRAOption = "OUTPM";
			d.ShowLabel = true;
			d.DescriptionIncludesActiveData = true;
			d.Description = TaskString("dsOutPM1.Description");
			// The same rule applies for predicted means, written with a single term for the case
			// with no data to predict but with plots.
			d.Condition.SetExpression(
				string.Format(
					"((!pGroup:PredictionsGroup.pBool:Properties_SavePredictedMeans) & {0}) | (!{0} & {1})",
					dataToPredictExists, aPlotsExists),
					this);
			State.OutputData.Add(d);

			// Sorted data for additional data to predict
			d = new Dataset("PredictedSort", this);
			d.DatasetType = Dataset.DatasetTypes.Temporary;
			d.RootName = "_PS";
			d.GARRETRAOption = "";
			d.ShowLabel = false;
			d.Parameterizable = false;
			d.DescriptionIncludesActiveData = true;
			d.Description = TaskString("dsOutPM1.Description");
			d.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_AdditionalData", this);
			State.OutputData.Add(d);

		    //
		    // ...and we're done with output data sets
		    //
		}


		/// <summary>
		/// The slot numbers are the states chosen in GARRETRACode: 0 is the active data, 1 is the
		/// sorted prediction data, and 2 is the sorted input. The remaining slots hold the output
		/// datasets.
		/// </summary>
		public override void DefineCurrentInputData()
		{
			base.DefineCurrentInputData();

			// Input
			CurrentInputData.Set(0, this.ActiveData);
			CurrentInputData.Set(1, State.OutputData["PredictedSort"]);
			// Temporary Output
			CurrentInputData.Set(2, State.OutputData["Sorted"]);
			// Real Output
			CurrentInputData.Set(3, State.OutputData["OutDatasets_PredOut"]);
			CurrentInputData.Set(4, State.OutputData["OutDatasets_TempPredOut"]);
			CurrentInputData.Set(5, State.OutputData["OutDatasets_PredMeansOut"]);
			CurrentInputData.Set(6, State.OutputData["OutDatasets_TempPredMeansOut"]);
		}

		//---------------------------------------------------------------------------
		//
		// Sets selected string or a default one from the list
		//
		//---------------------------------------------------------------------------
		public string TaskString(string str)
		{
		    string returnStr = String.Empty;
			try {
				returnStr = TaskStrings.TaskString(str);
			} catch (Exception) {
				// If the task's own string table throws, the base lookup is used. A missing key
				// that does not throw returns its own result, even if that is empty.
				if (returnStr == string.Empty) {
					returnStr = base.TaskString(str);
                }
			}
			return returnStr;
		}


		public override string GARRETRACode()
		{
			GARRETRA.EG.Tasks.Framework.PropertyCollection properties = State.Properties;
			RoleCollection roles = State.Roles;
			CustomCodeCollection cc = State.CustomCode;
			StringBuilder code = new StringBuilder();

			//
			// Since we know our data is already sorted properly, we sort it but mark it
			// such that the DMP Controller won't display it.
			//
			CurrentInputData.State = 0;
			// The housekeeping code is written while the source is the original active data (state
			// 0).
			code.Append(TaskCodeStart());

			//
			// Call the PredictionsGroup code fragment generator
			//
			code.Append(properties["PredictionsGroup"].GARRETRACode(1));

			CurrentInputData.State = 1;
			// The sort reads the state-1 dataset and writes Sorted. From here on, state 2 points
			// the procedure at the sorted copy.
			code.Append(SortByVariables(CurrentInputData.Dataset, State.OutputData["Sorted"]));

			//
			// Make data source refer to the sorted dataset.
			//
			CurrentInputData.State = 2;
			code.Append(State.Titles["TitleProcReg"].GARRETRACode());
			code.Append(State.Titles["Footnote"].GARRETRACode());

			// Generate simple LS-Means (for Plots) statement, even if it isn't requested
			// for computations
			code.Append(properties["MeansPlotsGroup"].GARRETRACode(1));


			// PROC MIXED <CL> <COVTEST> <IC>
			code.Append(cc["BeforeProcMIXED"].Code);
			code.Append("PROC MIXED DATA = " +
				CurrentInputData.Dataset.ShortName + "\r\n");
			code.Append(cc["InProcMIXEDBeforeSemicolon"].Code);
			code.Append(properties["PropMethod"].GARRETRACode());
			code.Append(";\r\n");

			// CLASS <(PARAM=EFREF REF=variable)>
			string classCode = roles["RoleCLASS"].GARRETRACode(this);
			if (classCode.Length > 0)
			{
				code.Append(cc["BeforeCLASS"].Code);
				code.Append(classCode);
				code.Append(cc["InCLASSBeforeSemicolon"].Code);
				code.Append("\t;\r\n");
			}
			// The task's labels and formats are statements of their own, after the CLASS statement.
			code.Append(this.State.Roles.FormatLabelCode());

			// BY <DESCENDING> variable-1 <... <DESCENDING> variable-n>
			code.Append(roles["RoleBY"].GARRETRACode(this));

			// WEIGHT = variable
			code.Append(roles["RoleWEIGHT"].GARRETRACode(this));

			// ID variable1 variable2
			code.Append(roles["RoleID"].GARRETRACode(this));

			// MODEL...
			code.Append(cc["BeforeMODEL"].Code);
			code.Append(properties["ModelStmt"].GARRETRACode(0));
			code.Append(cc["InMODELBeforeSemicolon"].Code);
 			// Everything from here up to the semicolon lands after the slash written by the MODEL
 			// fragment, so it must all be MODEL options.
 			code.Append(properties["PropIncludeIntercept"].GARRETRACode());

			code.Append(properties["PropModelOptionsGroup"].GARRETRACode());
			code.Append(properties["PropDDFM"].GARRETRACode());
			code.Append(properties["Intercept"].GARRETRACode());
			code.Append(properties["PropAdvancedOptions"].GARRETRACode());

			// Of each pair (saved and temporary), the dataset conditions are mutually exclusive,
			// so at most one OUTP= and one OUTPM= is written.
			code.Append(
				State.OutputData["OutDatasets_PredMeansOut"].GARRETRACode() +
				State.OutputData["OutDatasets_TempPredMeansOut"].GARRETRACode() +
				State.OutputData["OutDatasets_PredOut"].GARRETRACode() +
				State.OutputData["OutDatasets_TempPredOut"].GARRETRACode());
			code.Append(";\r\n");

			// RANDOM statements
			PropertyGroup pg_rand = GetPropertyGroup("RandomEffectsSettings");
			// The as-cast assumes every child is a RandomEffectsPropertyGroup. Any other child
			// type gives null and throws here.
			for (int i = 0; i < pg_rand.Properties.Count; i++)
			{
				RandomEffectsPropertyGroup pg_obj =
					pg_rand.Properties[i] as RandomEffectsPropertyGroup;
				code.Append(cc["BeforeRANDOM"].Code);
				code.Append(pg_obj.GARRETRACode());
				code.Append(cc["InRANDOMBeforeSemicolon"].Code);
				code.Append(";\r\n");
			}

			// REPEATED statements
			PropertyGroup pg_rpt = GetPropertyGroup("RepeatedEffectsSettings");
			for (int i = 0; i < pg_rpt.Properties.Count; i++)
			{
				RepeatedEffectsPropertyGroup pg_obj =
					pg_rpt.Properties[i] as RepeatedEffectsPropertyGroup;
				code.Append(cc["BeforeREPEATED"].Code);
				code.Append(pg_obj.GARRETRACode());
				code.Append(cc["InREPEATEDBeforeSemicolon"].Code);
				code.Append(";\r\n");
			}

			// LSMEANS, LSMESTIMATE statements
			PropertyGroup pg_lsm = GetPropertyGroup("LeastSquaresEffectsSettings");
			for (int i = 0; i < pg_lsm.Properties.Count; i++)
			{
				LeastSquaresEffectsPropertyGroup pg_obj =
					pg_lsm.Properties[i] as LeastSquaresEffectsPropertyGroup;
				code.Append(cc["BeforeLSMEANS"].Code);
				code.Append(pg_obj.GARRETRACode());
				code.Append(cc["InLSMEANSBeforeSemicolon"].Code);
				code.Append(";\r\n");
			}

			//Produce the LS Mean simple Means Task Tab Means Plot
			code.Append(properties["MeansPlotsGroup"].GARRETRACode(2));

			//Produce the Proc G-Plots for the four graph types
			code.Append("RUN;\r\nQUIT;\r\n");
			code.Append(properties["MeansPlotsGroup"].GARRETRACode(3));
			code.Append(properties["MeansPlotsGroup"].GARRETRACode(4));
			code.Append(properties["ProcGPlot"].GARRETRACode());

			code.Append(properties["PredictionsGroup"].GARRETRACode(3));
			// Stage 0 of the predictions group generates the SQL variables and is written last,
			// after stage 3.
			code.Append(properties["PredictionsGroup"].GARRETRACode(0));	// Predictions: Generate SQL Variables
			code.Append(TaskCodeEnd());

			return code.ToString();
		}









		/// <summary>
		/// This renames helper variables so they do not clash with columns in the active or
		/// additional data.
		/// </summary>
		public override void ActiveDataHasChanged()
		{
			base.ActiveDataHasChanged();

			// Avoid NullPointerExceptions...
			PropertyGroup pg = State.Properties.GetPropertyGroup("PredictionsGroup");

			PropertyString nameProp = pg.GetPropertyString("Properties_AdditionalDataFlagName");

			// Any missing property is treated as state that has not been migrated, and the method
			// returns without doing anything.
			if (nameProp == null) return;

			PropertyString flagProp = pg.GetPropertyString("Properties_AdditionalDataFlag");
			if (flagProp == null) return;

			PropertyString tempDepVarProp = pg.GetPropertyString("Properties_TempDependentVarName");
			if (tempDepVarProp == null) return;

			// If we don't have additional data there's not much for use to worry about
			if (!State.InputData.Contains("AdditionalDataToPredict")) return;

			// The following code should only run is we actually have additional data...
			bool foundCol;

			// Check to see if the name of the IN-Flag already exists in the active or input data sets...
			foundCol = ActiveData.Columns.Contains(nameProp.Value) ||
					   State.InputData["AdditionalDataToPredict"].Columns.Contains(nameProp.Value);
			int i = 1;
			while (foundCol) {
				// Suffixes are added on top of each other, not replaced. For example, a name "F"
				// that keeps colliding becomes F1, then F12, then F123.
				nameProp.Value += i.ToString(NumberFormatInfo.InvariantInfo);
				foundCol = ActiveData.Columns.Contains(nameProp.Value) ||
						   State.InputData["AdditionalDataToPredict"].Columns.Contains(nameProp.Value);
				i++;
			}

			// Check to see if the name of the flag variable already exists in the active or input data sets...
            foundCol = ActiveData.Columns.Contains(flagProp.Value) ||
					   State.InputData["AdditionalDataToPredict"].Columns.Contains(flagProp.Value);
            i = 1;
            while (foundCol) {
            	flagProp.Value += i.ToString(NumberFormatInfo.InvariantInfo);
            	foundCol = ActiveData.Columns.Contains(flagProp.Value) ||
						   State.InputData["AdditionalDataToPredict"].Columns.Contains(flagProp.Value);
            	i++;
            }

            // Check to see if the name of the temporary dependent variable already exists in the active or input data sets...
            foundCol = ActiveData.Columns.Contains(tempDepVarProp.Value) ||
					   State.InputData["AdditionalDataToPredict"].Columns.Contains(tempDepVarProp.Value);
            i = 1;
            while (foundCol) {
			 	tempDepVarProp.Value += i.ToString(NumberFormatInfo.InvariantInfo);
				foundCol = ActiveData.Columns.Contains(tempDepVarProp.Value) ||
						   State.InputData["AdditionalDataToPredict"].Columns.Contains(tempDepVarProp.Value);
				i++;
			}

		}


		public override void GARRETRACodeValidity(out bool isValid, out string reason)
		{
			base.GARRETRACodeValidity(out isValid, out reason);
			// Without an intercept, the model needs something to fit. A dependent variable alone,
			// or an empty effect list, is rejected.
			if(!State.Properties.GetPropertyBool("PropIncludeIntercept").Value)
			{
				if (
					State.Roles["RoleDEP"].Variables.Count == 1 &&
					State.Roles["RoleINDEP"].Variables.Count < 1 &&
					State.Roles["RoleCLASS"].Variables.Count < 1
					)
				{
					isValid = false;
					reason = TaskString("GARRETRACodeInvalid_NeedAdditionalVariable");
				}

				if (isValid &&
					State.Properties.GetPropertyGLMEffects("GLMEffects").Effects.Count < 1)
				{
					isValid = false;
					reason = TaskString("GARRETRACodeInvalid_NeedAtLeastOneEffect");
				}
			}


			if (isValid)
			{
				PropertyGroup outdata = (PropertyGroup)(State.Properties["PredictionsGroup"]);
				PropertyBool propBool = (PropertyBool)(outdata.Properties["Properties_AdditionalData"]);
				Dataset dt = State.InputData["AdditionalDataToPredict"];
				// If the corresponding checkbox is checked, we need to have something...
				if (propBool.Value)
				{
					// Any empty part of the dataset location (server, member or libref) means no
					// additional data was chosen.
					if (dt.Server == string.Empty ||
						dt.Member == string.Empty ||
						dt.Libref == String.Empty)
					{
						isValid = false;
						reason = TaskString("GARRETRACodeInvalid_MustSupplyAdditionalData");
					}
				}
			}

			/////////////////////////////////
			// Validity checking for LS Estimate -> "Edit Contrast"
			if (isValid)
			{
				PropertyGroup pg_LsMeans = GetPropertyGroup("LeastSquaresEffectsSettings");
				for (int i = 0; i < pg_LsMeans.Properties.Count; i++)
				{
					// Get to the actual effects...
					LeastSquaresEffectsPropertyGroup pg_obj = pg_LsMeans.Properties[i] as LeastSquaresEffectsPropertyGroup;
					PropertyGroup pg_ClassEffects = pg_obj.GetPropertyGroup("ClassEffectsCategory");
					PropertyOptionList pol = pg_ClassEffects.GetPropertyOptionList("Effects");

					// An effect list with no options means there are no model effects to choose
					// from. An effect list with no selection means the user has not picked one.
					// Each case has its own message.
					if (pol.Options.Count == 0)
					{
						isValid = false;
						reason = TaskString("NOTVALID_LSMEANS_EFFECT_NOTASSIGNED");
						break;
					}
					//  There's nothing selected in the Edit Contrast panel for LSMeans
					if (!pol.Options.AnySelected) {
						isValid = false;
						reason = TaskString("NOTVALID_LSMEANS_EFFECT_NOTDEFINED");
						break;
					}
				}
			}

			/////////////////////////////////
			// Validity checking for Random Effects -> "Edit Contrast"
			if (isValid)
			{
				PropertyGroup pg_RandomEffects = GetPropertyGroup("RandomEffectsSettings");
				for (int i = 0; i < pg_RandomEffects.Properties.Count; i++)
				{
					// Get to the actual effects...
					RandomEffectsPropertyGroup pg_obj = pg_RandomEffects.Properties[i] as RandomEffectsPropertyGroup;
					PropertyGroup pg_ClassEffects = pg_obj.GetPropertyGroup("ClassEffectsCategory");
					PropertyOptionList pol = pg_ClassEffects.GetPropertyOptionList("Effects");

					if (pol.Options.Count == 0)
					{
						isValid = false;
						reason = TaskString("NOTVALID_RANDOM_EFFECT_NOTASSIGNED");
						break;
					}
					//  There's nothing selected in the Edit Contrast panel for Random effects
					if (!pol.Options.AnySelected) {
						isValid = false;
						reason = TaskString("NOTVALID_RANDOM_EFFECT_NOTDEFINED");
						break;
					}
				}
			}

			/////////////////////////////////
			// Validity checking for Repeated Effects -> "Edit Contrast"
			if (isValid)
			{
				PropertyGroup pg_obj = GetPropertyGroup("RepeatedEffectsSettings");
				for (int i = 0; i < pg_obj.Properties.Count; i++)
				{
					// Get to the actual effects...
					RepeatedEffectsPropertyGroup pg_rpt = pg_obj.Properties[i] as RepeatedEffectsPropertyGroup;
					PropertyGroup pg_ClassEffects = pg_rpt.GetPropertyGroup("ClassEffectsCategory");
					PropertyOptionList pol = pg_ClassEffects.GetPropertyOptionList("Effects");

					if (pol.Options.Count == 0)
					{
						isValid = false;
						reason = TaskString("NOTVALID_REPEATED_EFFECT_NOTASSIGNED");
						// This returns instead of breaking. It has the same effect here, because
						// this is the last check.
						return;
					}
					//  There's nothing selected in the Edit Contrast panel for Repeated effects
					if (!pol.Options.AnySelected) {
						isValid = false;
						reason = TaskString("NOTVALID_REPEATED_EFFECT_NOTDEFINED");
						return;
					}
				}
			}
		}

		/// <summary>
		/// For every LSMeans request, an AT value slot is added or removed for each continuous
		/// independent variable as it enters or leaves the INDEP role.
		/// </summary>
		protected void RoleStateChanged(object sender, StateChangedEventArgs e)
		{
			RoleChangedEventArgs e2 = (RoleChangedEventArgs)e;
			if (e.EventType == EventTypes.VariableInRole ||
				e.EventType == EventTypes.VariableRemovedFromRole)
			{
				string roleName = e2.Role.Name;
				//
				// If the user added or removed a variable from the independent variable
				// we handle the LSMeans parameterized sections...
				//
				if (roleName == "RoleINDEP")
				{
					PropertyGroup pg = State.Properties["LeastSquaresEffectsSettings"] as PropertyGroup;
					if (e.EventType ==
						EventTypes.VariableInRole)
					{
						for (int i = 0; i < pg.Properties.Count; i++)
						{
							LeastSquaresEffectsPropertyGroup  pg_obj = pg.Properties[i] as LeastSquaresEffectsPropertyGroup;
							pg_obj.AddDoubleProperty(e2.Variable.Name);
						}
					}
					else if (e.EventType ==
						EventTypes.VariableRemovedFromRole)
					{
						for (int i = 0; i < pg.Properties.Count; i++)
						{
							LeastSquaresEffectsPropertyGroup  pg_obj = pg.Properties[i] as LeastSquaresEffectsPropertyGroup;
							pg_obj.RemovePropertyDouble(e2.Variable.Name);
						}
					}
				}

				//
				// If the user changes the role of a variable, we need to update the
				// state of which roles are required/not...
				//
				if (roleName == "RoleCLASS" ||
					roleName == "RoleINDEP") {
					UpdateRequiredRoles();
				}
			}
		}


		protected void PropIncludeIntercept_StateChanged(object sender, StateChangedEventArgs e)
		{
			if (e.EventType ==
				EventTypes.PropertyValueChanged)
			{
				UpdateRequiredRoles();
			}
		}

		private void UpdateRequiredRoles()
		{
			bool PropIntercept = State.Properties.GetPropertyBool("PropIncludeIntercept").Value;

			// When there is no intercept, at least one CLASS or INDEP variable is needed. Each
			// role becomes required only while the other is empty. For example, with no intercept
			// and no variables, both require 1. Adding one INDEP variable sets CLASS to 0, and
			// INDEP stays at 1.
			State.Roles["RoleCLASS"].MinNumVars = (PropIntercept || State.Roles["RoleINDEP"].Variables.Count > 0) ? 0 : 1;
			State.Roles["RoleINDEP"].MinNumVars = (PropIntercept || State.Roles["RoleCLASS"].Variables.Count > 0) ? 0 : 1;
		}

		protected void OnRoleStateChanged(object sender, StateChangedEventArgs e)
		{
			SetTitleDefault();
		}

		protected virtual void SetTitleDefault()
		{
			if (!State.Titles.Contains("TitleProcReg")) return;
			TitleSection ts = State.Titles["TitleProcReg"];

			// Update the default text
			if (State.Roles.Contains("RoleDEP") &&
				State.Roles["RoleDEP"].ValueAsString.Length > 0) {
				// When a dependent variable is set, the default title names it.
				ts.Default = string.Format(
					TaskString("TitleProcReg_Default2"), State.Roles["RoleDEP"].ValueAsString);
			} else {
				ts.Default = TaskString("TitleProcReg_Default");
			}
		}


		public override void DefineTitles()
		{
			base.DefineTitles();

			TitleSection titlesection;

			titlesection = new TitleSection("TitleProcReg", this);
			titlesection.Description = TaskString("TitleProcReg_Description");
			titlesection.Default = TaskString("TitleProcReg_Default");
			titlesection.GARRETRAOption = "TITLE";
			State.Titles.Add(titlesection);

			State.Roles["RoleDEP"].StateChanged
				+= new StateChangedEventHandler(OnRoleStateChanged);

			//
			// These two lines define the actual sections for the
			// three new plots.
			//
			titlesection = ((PlotsPropertyGroups)State.Properties["ProcGPlot"]).GPlotTitle;
			titlesection.Default = TaskString("TitlePlots_Default");
			State.Titles.Add(titlesection);

			// Title: Predictions
			titlesection = new TitleSection("TitlePredictions", this);
			titlesection.Description = TaskString("TitlePredictions_Description");
			titlesection.Default = TaskString("TitlePredictions_Default");
			titlesection.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_OriginalSample | pGroup:PredictionsGroup.pBool:Properties_AdditionalData", this);
			titlesection.GARRETRAOption = "TITLE";
			State.Titles.Add(titlesection);


		 	//
			//  The "add-to" footnote sections are added on GTS for sharing
			//
			titlesection = new TitleSection("Footnote", this);
			// The footnote uses the shared default footnote text and a description from the shared
			// scope.
			titlesection.Default = DefaultFootnote;
			titlesection.Description = base.TaskString(
				"DefaultFootnote_Description",
				TaskStringClass.Scope.Framework);
			titlesection.GARRETRAOption = "FOOTNOTE";
			State.Titles.Add(titlesection);
		}


		public override void DefineStateObjectDependencies()
		{
			PropertyGroup pg_Pred = (PropertyGroup)State.Properties["PredictionsGroup"];
			PropertyCodeFragment pcf;
			string dataToPredictExists =
				"(pGroup:PredictionsGroup.pBool:Properties_OriginalSample | pGroup:PredictionsGroup.pBool:Properties_AdditionalData)";

			//
			// Since the data set names are assigned at run-time, we need to parameterize
			// these proc print statements so that the have the correct data set names
			// for both scored data file options.
			//
			pcf = pg_Pred.GetPropertyCodeFragment("ProcPrint");
			pcf.Fragments[0].SetParameter(
				0, 	State.OutputData["OutDatasets_PredOut"], "ShortName");
			pcf.Fragments[1].SetParameter(
				0, 	State.OutputData["OutDatasets_TempPredOut"], "ShortName");

			// GET SCORED VALUES DATA SET...
			pcf = pg_Pred.GetPropertyCodeFragment("DataPredictFilter");
			pcf.Fragments[0].SetParameter(
				0, 	State.OutputData["OutDatasets_PredOut"], "ShortName");
			pcf.Fragments[1].SetParameter(
				0, 	State.OutputData["OutDatasets_TempPredOut"], "ShortName");

			//
			// FOR THE TEMPORARY SCORED VALUES DATA SET, A MORE COMPLEX CONDITIONAL
			// OUTPUT HANDLING NEEDS TO BE DONE...
			//
			string aPlotsExists;
			PlotsPropertyGroups ppg = (PlotsPropertyGroups)State.Properties["ProcGPlot"];
			aPlotsExists = ppg.AnyPlotsGeneratedConditionalSyntax;

			// Create a second PCF to parameterize the conditional...
			PropertyCodeFragment pcf2 = ppg.GetPropertyCodeFragment("ProcGplotCode");
			// Fragment 8 reads the saved predictions dataset under the same condition as the
			// dataset itself.
			pcf2.Fragments[8].SetParameter(
				0, State.OutputData["OutDatasets_PredOut"], "ShortName");
			pcf2.Fragments[8].Condition.SetExpression(
					string.Format(
						"(pGroup:PredictionsGroup.pBool:Properties_SavePredictions) & ({0})",
						dataToPredictExists),
						this);

			pcf2.Fragments[11].Code = "PROC GPLOT DATA={0}\r\n";
			pcf2.Fragments[11].ParameterCount = 1;
			pcf2.Fragments[11].SetParameter(
				0, State.OutputData["OutDatasets_TempPredOut"], "ShortName");
			// Fragment 11 is rewritten as a PROC GPLOT on the temporary predictions dataset. Its
			// condition must match the temporary dataset's condition in DefineOutputDatasets, or
			// the plot reads a dataset that was not created.
			pcf2.Fragments[11].Condition.SetExpression(
					string.Format(
						"((!pGroup:PredictionsGroup.pBool:Properties_SavePredictions) & ({0})) | ((pGroup:PredictionsGroup.pBool:Properties_SavePredictions) & !({0}) & ({1})) | ((!pGroup:PredictionsGroup.pBool:Properties_SavePredictions) & !({0}) & ({1}))",
						dataToPredictExists,
						aPlotsExists),
						this);

			//
			// Handle parameterization of data to predict code
			// to support in-data set and external data options.
			//
			PropertyGroup pg = State.Properties.GetPropertyGroup("PredictionsGroup");

			PropertyBool pb_orig = pg.GetPropertyBool("Properties_OriginalSample");
			if (pb_orig != null) {
				pb_orig.StateChanged
					+= new StateChangedEventHandler(DataToPredictChanged);
			}
			PropertyBool pb_add = pg.GetPropertyBool("Properties_AdditionalData");
			if (pb_add != null) {
				pb_add.StateChanged
					+= new StateChangedEventHandler(DataToPredictChanged);
			}


			base.DefineStateObjectDependencies();
		}


		/// <summary>
		/// This parses a string of the form "(a b) ... (1 2)". Names and values are paired in
		/// order, separated by spaces. Example: "(x z) = (1.5 3)" sets x to 1.5 and z to 3.
		/// </summary>
		private void ParseCovariateString(string str_cov, LeastSquaresEffectsPropertyGroup lsmpg)
		{
			//
			// Here we use a couple of get substring functions to (1) extract the covariate names
			// and (2) extract the averaged variable names.  Then we process a "name(space)value"
			// pattern until no name is left.
			//
			string str_cov_names =
				str_cov.Substring(1, str_cov.IndexOf(")")-1);
			string str_cov_values =
				str_cov.Substring(str_cov.IndexOf(")")+1);
			str_cov_values =
				str_cov_values.Substring(str_cov_values.IndexOf("(")+1);
			str_cov_values =
				str_cov_values.Substring(0, str_cov_values.IndexOf(")"));

			string cov_name = str_cov_names;
			string cov_value = str_cov_values;
			bool lastName = false;
			while (cov_name != string.Empty && lastName == false)
			{
				int j = str_cov_names.IndexOf(" ");
				if (j != -1) {
					cov_name = str_cov_names.Substring(0, j);
					str_cov_names = str_cov_names.Substring(j);
					str_cov_names = str_cov_names.TrimStart();
				} else {
					cov_name = str_cov_names;
					lastName = true;
				}

				int k = str_cov_values.IndexOf(" ");
				if (k != -1) {
					cov_value = str_cov_values.Substring(0, k);
					str_cov_values = str_cov_values.Substring(k);
					str_cov_values = str_cov_values.TrimStart();
				} else {
					// When values run out, the last value is used again for the remaining names.
					cov_value = str_cov_values;
				}

				PropertyGroup pgCov = lsmpg.GetPropertyGroup("PropPerVarGroup");
				// The name must already have a slot in the per-variable group. An unknown name
				// returns no property.
				PropertyDouble pdCov = pgCov.GetPropertyDouble(cov_name);
				pdCov.ValueIsUndefined = false;
				// The invariant culture is used for parsing here, as elsewhere in migration.
				pdCov.Value = Convert.ToDouble(cov_value, NumberFormatInfo.InvariantInfo);
			}
		}


		protected override void OnXmlStateChanged(EventArgs e)
		{
			// This runs after any state load. Existing AT slots get their descriptions rebuilt,
			// and LSMeans groups with no slots get one per INDEP variable, which restores groups
			// read from older files.
			base.OnXmlStateChanged(e);

			// Since the pre3 file doesn't save <m_arrayLSMeans> properly,
			// when the pre3 is migrated we have to create the required property group.

			// First, get the first and only instance of the Independant Variables
			// role and check to see how many variables we have...
			Role rl = State.Roles["RoleINDEP"];
			if (rl.Variables.Count > 0)
			{
				// If we have variables, check check to see if a "PropPerVarGroup" object has
				// already been created; if so, we don't need to do anything...

				// Get the LS Means Effects property group...
				PropertyGroup pg_obj = State.Properties["LeastSquaresEffectsSettings"] as PropertyGroup;
				for (int i = 0; i < pg_obj.Properties.Count; i++)
				{
					LeastSquaresEffectsPropertyGroup pg_ei = pg_obj.Properties[i] as LeastSquaresEffectsPropertyGroup;

					// List the contents of the PropPerVarGroup propert group, reseting the description
					PropertyGroup pg1 = pg_ei.GetPropertyGroup("PropPerVarGroup");
					foreach (PropertyDouble p in pg1.Properties) {
						string sName = p.Name;
						p.Description = TaskString("CovariateEffect.Description") + sName;
					}

					if (pg_ei.GetPropertyGroup("PropPerVarGroup").Properties.Count == 0)
					{
						foreach (Variable var in rl.Variables)
						{
							pg_ei.AddDoubleProperty(var.Name);
						}
					}
				}
			}
		}


		/// <summary>
		/// This sets dataset options for the output datasets from the prediction source. With only
		/// additional data, additional rows are kept through WHERE. With both sources, the flag
		/// column is dropped. With no additional data, no options are set.
		/// </summary>
		public virtual void DataToPredictChanged(object sender, StateChangedEventArgs e)
		{
			// We DO NOT want this to run if we are reading a pre-3.0 program file
			// which DOES NOT HAVE THESE state objects migrated... (this method
			// exceptions out as those elements don't exist...

			PropertyGroup pg_pred = State.Properties.GetPropertyGroup("PredictionsGroup");

			PropertyBool pb_Orig = pg_pred.GetPropertyBool("Properties_OriginalSample");
			if (pb_Orig == null) return;

			bool dataToPredict_Orig = pb_Orig.Value;

			PropertyBool pb_Add = pg_pred.GetPropertyBool("Properties_AdditionalData");
			if (pb_Add == null) return;

			bool dataToPredict_Add = pb_Add.Value;

			Dataset ds1 = State.OutputData["OutDatasets_PredOut"];
			if (ds1 == null) return;

			Dataset ds2 = State.OutputData["OutDatasets_TempPredOut"];
			if (ds2 == null) return;

			Dataset ds3 = State.OutputData["OutDatasets_PredMeansOut"];
			if (ds3 == null) return;

			Dataset ds4 = State.OutputData["OutDatasets_TempPredMeansOut"];
			if (ds4 == null) return;

			// With no additional data, there is no flag column, so all options are cleared.
			if (!dataToPredict_Add)
			{
				ds1.Options = "";
				ds2.Options = "";
				ds3.Options = "";
				ds4.Options = "";
			}
			else
			{
				if (dataToPredict_Orig)
				{
					if (dataToPredict_Add)
					{
						PropertyString psFlagName = pg_pred.GetPropertyString("Properties_AdditionalDataFlagName");
						string dropCode = "DROP=" + psFlagName.Value;
						ds1.Options = dropCode;
						ds2.Options = dropCode;
						ds3.Options = dropCode;
						ds4.Options = dropCode;
					}
				}
				if (!dataToPredict_Orig)
				{
					if (dataToPredict_Add)
					{
						PropertyString psFlagName = pg_pred.GetPropertyString("Properties_AdditionalDataFlagName");
						string whereCode = "WHERE=(NOT " + psFlagName.Value + ")";
						ds1.Options = whereCode;
						ds2.Options = whereCode;
						ds3.Options = whereCode;
						ds4.Options = whereCode;
					}
				}
			}
		}
	}


}
