/*
 * Describes a generalized linear model task to the task framework and turns its settings into
 * procedure code. The construction sequence comes first: the constructor fills in the task
 * identity, and the Define* overrides register roles, properties, titles, views, custom code
 * pieces and output datasets in State. The property and dataset conditions set up there then
 * decide which code fragments GARRETRACode emits. CurrentInputData holds six dataset slots, and
 * its State index picks which dataset the "{0}" name parameters resolve to, so GARRETRACode
 * changes it between statements. ProcessPre3TaskStateXML replays older saved state into these same
 * State objects and returns the result as XmlState. Event handlers keep required role counts,
 * helper column names and prediction dataset options consistent as the user edits.
 */
#region Imports

using System;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Collections;

using GARRETRA.EG.Controls;
using GARRETRA.EG.Utilities;
using GARRETRA.EG.AddIns;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.CommonTaskClasses;

using System.Reflection;
using System.Runtime.CompilerServices;
using System.Globalization;

#endregion

namespace GARRETRA.EG.Tasks.GeneralizedLinearModels
{
	/// <summary>
	/// Model class for task
	/// </summary>
	public class GeneralizedLinearModelsModel : TaskModel
	{
		#region Fields

		/// <summary>
		/// Resolves this task's localized strings from the assembly that constructed the model;
		/// TaskString falls back to the framework strings when this lookup throws.
		/// </summary>
		protected TaskStringClass TaskStringProvider;

		#endregion

		#region Construction

		/// <summary>
		/// NoInlining keeps the constructor as its own stack frame, so Assembly.GetCallingAssembly
		/// below reports the assembly that invoked the constructor rather than one further up the
		/// call stack.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GeneralizedLinearModelsModel()
		{
			// The string provider is built first, because later setup that calls TaskString
			// depends on it.
			TaskStringProvider = new TaskStringClass(Assembly.GetCallingAssembly());

			// The add-in name is the full display name of the assembly running this code, which
			// can differ from the calling assembly used for strings.
			_AddInName = Assembly.GetExecutingAssembly().FullName;
			AddInDescriptionKey = "_AddInDescription";
			FriendlyNameKey = "_FriendlyName";
			TaskNameKey = "_TaskName";
			_TaskCategoryID = TaskCategories.Regression;
			TaskDescriptionKey = "_TaskDescription";
			// this is a unique identifier for the task
			_CLSID = TaskGlobals.TaskGUID(TaskGlobals.Tasks.GeneralizedLinearModels);
			// indicates, if this task requires data
			_RequiresData = true;
			// indicates, if this task generate listing output
			_GeneratesListOutput = true;
			// procedures used
			ProcsUsedKey = "_ProcsUsed";
			// which products are required for this task
			_ProductsRequired = GARRETRAProducts.GARRETRA|GARRETRAProducts.GRAPH;
			// which products are optional for this task
			_ProductsOptional = GARRETRAProducts.STAT;

			// define version of task
			_MajorVersion = 3;
            // Major version 3 is the state format that ProcessPre3TaskStateXML migrates older
            // saved state into.
            _MinorVersion = 0;
			
			// specify the minimum required number of attached columns
            _NumericColsRequired = 1;
		}

		#endregion

		#region Task Strings

		/// <summary>
		/// Looks up a string of this task, falling back to the framework strings.
		/// </summary>
		public string TaskString(string str)
		{
			// The result starts empty, so when the provider throws, the catch sees the empty
			// string and asks the base class instead. When the provider returns a value without
			// throwing, that value is returned as is, even if it is empty.
			string result = string.Empty;
			try {
				result = TaskStringProvider.TaskString(str);
			}
			catch {
				if (result == string.Empty) {
					result = base.TaskString(str);
				}
			}
			return result;
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Translates the XML to a specific version.
		/// </summary>
		/// <param name="XMLPre3">The XML of the state of the version 2 tasks.</param>
		/// <param name="GUID3">The task GUID from the version 2 task.</param>
		/// <param name="XML3">The XML migrated to a version 3 state.</param>
		public void ProcessPre3TaskStateXML(string XMLPre3, ref string GUID3, out string XML3)
		{
			// Declarations
			XmlDocument xmlDoc;
			// The server name from the first pass is passed to every dataset-name conversion in
			// the second pass. It stays empty when the old XML has no m_strDMServer node.
			string strDMServer = string.Empty;

			// Hashtablet to store the relationship between the old ID and the new guid based ID
			Hashtable effectsHash = new Hashtable();

			// Enable migration
			EnablePre3TaskMigration();

			// Giving the Connect an invalid argument. I know it is not neat but we dont even use it.
			// This is just to put the GUID in there.
			this.Connect(null);

			// Load active state
			xmlDoc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
			// old XML.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(XMLPre3);
			
			#region Must Have Code For Backward Compat - Loop through the whole of the Xml doc

			// This is important and must reside on top of the loop. LOOK !!!
			foreach(XmlNode nodeOut in (xmlDoc.FirstChild).ChildNodes)
			{
				// This first pass reads only the server and the effects list, because the LS-means
				// entries in the second pass look up effects by their old ID through effectsHash.
				// The second pass therefore has to run after this one, and here it hits its
				// default branch for these two tags. Old effect IDs must be unique: Hashtable.Add
				// throws on a repeated key, and this pass has no catch.
				switch(nodeOut.Name)
				{
					// Server
					case "m_strDMServer":
						// The server value lands in strDMServer only if this child is a direct
						// child of the root; nested occurrences are not visited.
						strDMServer = nodeOut.Attributes.GetNamedItem("Value").Value;
						break;
					case "m_listEffects":
						// Migrated effects are appended to the GLMEffects property that the MODEL
						// statement later renders through the ModelStmt fragment.
						PropertyGLMEffects geffects = State.Properties.GetPropertyGLMEffects("GLMEffects");

						foreach(XmlNode effectNode in nodeOut.ChildNodes)
						{
							// Now loop through the effect nodes
							string strEffect = string.Empty;
							string strFriendlyEffect = string.Empty;
							bool fIsCategoryEffect = false;
							string strOld = string.Empty;

							// The four fields of an effect may appear in any order, since each one
							// only fills its local and nothing is added until all children are
							// read.
							foreach(XmlNode node in effectNode.ChildNodes)
							{
								switch(node.Name) {
									case "m_strEffect":
										strEffect = node.Attributes.GetNamedItem("Value").Value;
										break;
									case "m_strFriendlyEffect":
										strFriendlyEffect = node.Attributes.GetNamedItem("Value").Value;
										break;
									case "m_bIsClassEffect":
										fIsCategoryEffect = (node.Attributes.GetNamedItem("Value").Value != "0");
										break;
									case "m_lEffectID":
										strOld = node.Attributes.GetNamedItem("Value").Value;
										break;
								}
							}
							// An effect with no m_strEffect text is dropped, and its old ID gets
							// no hash entry, so LS-means rows that refer to it select nothing.
							if (strEffect != string.Empty) {
								geffects.Effects.Add(strEffect, strFriendlyEffect, fIsCategoryEffect);
								// Each old effect ID maps to the effect's text. LS-means
								// selections are later set by that name, since their list holds
								// only the single-word effects.
								effectsHash.Add(strOld, strEffect);
							}
						}
						// Leaving this case ends the handling of the effects list; other top-level
						// tags are skipped in this pass.
						break;
				}
			}
			#endregion

			// Model Definition Options
			PropertyGroup pModelOptions = State.Properties.GetPropertyGroup("PropModelOptionsGroup");

			// Loop through the whole of the Xml doc
			foreach(XmlNode nodeOut in (xmlDoc.FirstChild).ChildNodes)
			{
				// Each top-level node is converted in its own try block, so a failure shows one
				// message box for that node and migration continues with the next one.
				try
				{
					switch(nodeOut.Name)
					{
						// Ignore the following tags
						case "#comment":
						case "strFriendlyName":
						case "m_listVARVars":
						case "m_bLSMeansPlotData":
						case "m_bDirty":
							break;

						// BY variables
						case "m_listByVars":
							// The helper methods named XmlNodeTo... come from the base class and
							// fill the named role or property from the node's contents.
							XmlNodeToByRole(nodeOut, "RoleBY");
							break;

						// Class variables
						case "m_listClassVars":
							XmlNodeToClassRole(nodeOut, "RoleCLASS");
							break;

						// Freq variables
						case "m_strFreqVar":
							Role pVarFREQ =  State.Roles["RoleFREQ"];

							// An empty Value leaves the FREQ role empty; a non-empty one is looked
							// up as a column of the active data by name.
							string strT = nodeOut.Attributes.GetNamedItem("Value").Value;
							if (strT.Length > 0) {
								// The same pattern is used for WEIGHT, DEP and OFFSET: each takes
								// at most this one column from the old single-value field.
								pVarFREQ.Variables.Add(ActiveData.Columns[strT]);
							}
							break;
							
						// Weight variables
						case "m_strWeightVar":
							Role pVarWEIGHT =  State.Roles["RoleWEIGHT"];

							string strTW = nodeOut.Attributes.GetNamedItem("Value").Value;
							if (strTW.Length > 0) {
								pVarWEIGHT.Variables.Add(ActiveData.Columns[strTW]);
							}
							break;

						// Output dataset: Predicted Values tab
						case "m_strPredOutTablePerm":
							XmlNodeValueToOutputDataSetName("OutDatasets_PredOut", nodeOut, strDMServer);
							break;
						case "m_lPredictionsOptions":
							// The old predictions options are one integer holding eight flags, one
							// per bit. For example, a value of 35 (32+2+1) sets OriginalSample,
							// AdditionalStatsResidual and SavePredictions, leaves the other flags
							// false, and keeps DisplayOutput true because bit 7 is clear.
							int tval = Convert.ToInt32(nodeOut.Attributes.GetNamedItem("Value").Value, NumberFormatInfo.InvariantInfo);
							// Ignore original sample

							PropertyGroup pPredictions = State.Properties.GetPropertyGroup("PredictionsGroup");
							PropertyBool pPBool = pPredictions.GetPropertyBool("Properties_OriginalSample");
							// Each test masks a single bit and compares it with that bit's own
							// value, so the result is true exactly when that bit is set.
							pPBool.Value = ((tval & (1<<0)) == 1);

							PropertyGroup pAdditionalStatistics = pPredictions.GetPropertyGroup("Properties_AdditionalStats");

							pPBool = pAdditionalStatistics.GetPropertyBool("AdditionalStatsResidual");
							pPBool.Value = ((tval & (1<<1)) == 2);

							pPBool = pAdditionalStatistics.GetPropertyBool("AdditionalStatsPredLimits");
							pPBool.Value = ((tval & (1<<2)) == 4);

							pPBool = pPredictions.GetPropertyBool("Properties_AdditionalData");
							pPBool.Value = ((tval & (1<<3)) == 8);

							pPBool = pPredictions.GetPropertyBool("Properties_ShowPredictions");
							pPBool.Value = ((tval & (1<<4)) == 16);

							pPBool = pPredictions.GetPropertyBool("Properties_SavePredictions");
							pPBool.Value = ((tval & (1<<5)) == 32);

							pPBool = pPredictions.GetPropertyBool("Properties_SaveDiagnosticStats");
							pPBool.Value = ((tval & (1<<6)) == 64);

							pPBool = pPredictions.GetPropertyBool("Properties_DisplayOutput");
							// DisplayOutput is inverted: the property is true when bit 7 (value
							// 128) is clear.
							pPBool.Value = !((tval & (1<<7)) == 128);
							break;

						// Additional Datatables: Data to predict
						case "m_strDataToPredict":
							XmlNodeValueToInputDataSetName("AdditionalDataToPredict", nodeOut, strDMServer);
							break;

						// Title: Predictions tab
						case "m_arySections":
							// Each row pairs an old section identifier with the name of a title
							// section defined in DefineTitles.
							XmlNodeToTitles(nodeOut, new string[,]{
										{"8155", "TitleProcGENMOD"},
										{"8158", "TitlePlots"},
										{"8260", "TitlePredictions"},
										{"8153", "Footnote"}});
							break;

						// Variable Labels: Additional Form Tab -> Labels and Formats Page
						case "m_mapTaskVarLabels":
							XmlNodeToTaskVarLabel(nodeOut);
							break;
						case "m_mapTaskVarFormats":
							XmlNodeToTaskVarFormat(nodeOut);
							break;
						
						// Custom Code
						case "m_mapCodeStatements":
							// Each child of the code statements map carries a resource ID and an
							// array of code pieces. Piece 0 and piece 1 of each ID go to a matched
							// pair of custom code pieces: code before a statement, and code inside
							// it before its semicolon.
							foreach(XmlNode codePiecesNode in nodeOut.ChildNodes) {
								// The key ResIDs, we need.
								string strResID = string.Empty;
									
								foreach (XmlNode node in codePiecesNode.ChildNodes) 
								{
									#region Switch
									// The continue statements move on to the next child node.
									// m_lResID has to come before m_aryCodePieces in the XML;
									// otherwise strResID is still empty when the pieces are
									// applied and the default branch throws.
									switch(node.Name)
									{
										case "m_lResID":
											strResID = node.Attributes.GetNamedItem("Value").Value;
											continue;
										case "m_lID":
										case "m_bEnabled":
											// ignore these
											continue;
										case "m_aryCodePieces":
											XmlNode codeNode = node;
											foreach(XmlNode aryNode in codeNode.ChildNodes) {
												string strPieceVal = string.Empty;
												foreach(XmlNode pieceCode in aryNode.ChildNodes) {
												
													// m_lstrCode only stores the text, and m_strLabel is
													// the one case that falls through to the assignment
													// below. The code must therefore precede its label:
													// with children m_lstrCode then m_strLabel the
													// stored text is applied once, but with the label
													// first the piece is set to an empty string.
													switch(pieceCode.Name)
													{
														case "m_lstrCode":
															strPieceVal = pieceCode.Attributes.GetNamedItem("Value").Value;
															continue;
														case "m_strLabel":
															break;
														default:
															continue;
													}
												
													// Piece names other than m_aryCodePieces_0 and
													// m_aryCodePieces_1 are ignored inside each known
													// resource ID.
													switch(strResID) {
														case "11004":
															switch(aryNode.Name) {
																case "m_aryCodePieces_0":
																	CustomCodePiece cp = State.CustomCode["BeforeProcGENMOD"];
																	cp.UserCode = strPieceVal;
																	break;
																case "m_aryCodePieces_1":
																	CustomCodePiece cp2 = State.CustomCode["InProcGENMODBeforeSemicolon"];
																	cp2.UserCode = strPieceVal;
																	break;
															}
															break;
														case "11005":
															switch(aryNode.Name) {
																case "m_aryCodePieces_0":
																	CustomCodePiece cp = State.CustomCode["BeforeCLASS"];
																	cp.UserCode = strPieceVal;
																	break;
																case "m_aryCodePieces_1":
																	CustomCodePiece cp2 = State.CustomCode["InCLASSBeforeSemicolon"];
																	cp2.UserCode = strPieceVal;
																	break;
															}
															break;
														case "11006":
															switch(aryNode.Name) {
																case "m_aryCodePieces_0":
																	CustomCodePiece cp = State.CustomCode["BeforeMODEL"];
																	cp.UserCode = strPieceVal;
																	break;
																case "m_aryCodePieces_1":
																	CustomCodePiece cp2 = State.CustomCode["InMODELBeforeSemicolon"];
																	cp2.UserCode = strPieceVal;
																	break;
															}
															break;
														case "11017":
															switch(aryNode.Name) {
																case "m_aryCodePieces_0":
																	CustomCodePiece cp = State.CustomCode["BeforeLSMEANS"];
																	cp.UserCode = strPieceVal;
																	break;
																case "m_aryCodePieces_1":
																	CustomCodePiece cp2 = State.CustomCode["InLSMEANSBeforeSemicolon"];
																	cp2.UserCode = strPieceVal;
																	break;
															}
															break;
														case "11007":
															switch(aryNode.Name) {
																case "m_aryCodePieces_0":
																	// For before code, we need to expand the code to all in this migration
																	State.CustomCode["Plots_Before_PredictedObsVsPred"].UserCode = strPieceVal;
																	State.CustomCode["Plots_Before_PredictedObsVsIndep"].UserCode = strPieceVal;
																	State.CustomCode["Plots_Before_ResidualDevVsPred"].UserCode = strPieceVal;
																	State.CustomCode["Plots_Before_ResidualDevVsIndep"].UserCode = strPieceVal;
																	State.CustomCode["Plots_Before_ResidualPearsonVsPred"].UserCode = strPieceVal;
																	State.CustomCode["Plots_Before_ResidualPearsonVsIndep"].UserCode = strPieceVal;
																	break;
																// As with the before-code above, the single old
																// in-statement code is copied into each of the six
																// plot pieces, one for every observed and residual
																// plot variant.
																case "m_aryCodePieces_1":
																	State.CustomCode["Plots_PredictedObsVsPred_BeforeSemicolon"].UserCode = strPieceVal;
																	State.CustomCode["Plots_PredictedObsVsIndep_BeforeSemicolon"].UserCode = strPieceVal;
																	State.CustomCode["Plots_ResidualDevVsPred_BeforeSemicolon"].UserCode = strPieceVal;
																	State.CustomCode["Plots_ResidualDevVsIndep_BeforeSemicolon"].UserCode = strPieceVal;
																	State.CustomCode["Plots_ResidualPearsonVsPred_BeforeSemicolon"].UserCode = strPieceVal;
																	State.CustomCode["Plots_ResidualPearsonVsIndep_BeforeSemicolon"].UserCode = strPieceVal;
																	break;
															}
															break;
														case "28035":
															switch(aryNode.Name) {
																case "m_aryCodePieces_0":
																	CustomCodePiece cp = State.CustomCode["Framework_BeforeTaskHousekeepingCode"];
																	cp.UserCode = strPieceVal;
																	break;
																case "m_aryCodePieces_1":
																	CustomCodePiece cp2 = State.CustomCode["Framework_AfterTaskCode"];
																	cp2.UserCode = strPieceVal;
																	break;
															}
															break;

														default:
															// An unknown resource ID throws. The catch around
															// this top-level node reports it and abandons the
															// remaining custom code pieces of the whole map.
															throw new Exception("Unhandled custom code piece (ResID=" + strResID + ")");
													}
												}
											}
											break;
									}
									#endregion
								}
							}
							break;

						// Distribution: Model tab
						case "m_lDistribution":
							PropertyOptionList pDistributionList = State.Model.GetPropertyOptionList("PropDist");
							// Values outside 0 to 7 match no case and leave the distribution at
							// its current value, which DefineProperties sets to NONE.
							switch(nodeOut.Attributes.GetNamedItem("Value").Value) {
								case "0":
									// None
									pDistributionList.Value = pDistributionList.Options["NONE"];
									break;
								case "1":
									// Normal
									pDistributionList.Value = pDistributionList.Options["NORMAL"];
									break;
								case "2":
									// Binomial
									pDistributionList.Value = pDistributionList.Options["BINOMIAL"];
									break;
								case "3":
									// Multinomial
									pDistributionList.Value = pDistributionList.Options["MULTINOMIAL"];
									break;
								case "4":
									// Poisson
									pDistributionList.Value = pDistributionList.Options["POISSON"];
									break;
								case "5":
									// Gamma
									pDistributionList.Value = pDistributionList.Options["GAMMA"];
									break;
								case "6":
									// Negative Binomial
									pDistributionList.Value = pDistributionList.Options["NEGBIN"];
									break;
								case "7":
									// Inverse Gaussian
									pDistributionList.Value = pDistributionList.Options["IGAUSSIAN"];
									break;
							}
							break;
						case "m_lLinkFunction":
							PropertyOptionList pLinkList = State.Model.GetPropertyOptionList("PropLink");
							string flink = nodeOut.Attributes.GetNamedItem("Value").Value;
							#region Switch
							// The numeric codes map in order onto the option keys registered in
							// DefineProperties; any other value leaves the link function
							// unchanged.
							switch( flink ) {
								case "0":
									// None
									pLinkList.Value = pLinkList.Options["NONE"];
									break;
								case "1":
									pLinkList.Value = pLinkList.Options["IDENTITY"];
									break;
								case "2":
									pLinkList.Value = pLinkList.Options["LOGIT"];
									break;
								case "3":
									pLinkList.Value = pLinkList.Options["PROBIT"];
									break;
								case "4":
									pLinkList.Value = pLinkList.Options["CUMLOGIT"];
									break;
								case "5":
									pLinkList.Value = pLinkList.Options["CUMCLL"];
									break;
								case "6":
									pLinkList.Value = pLinkList.Options["CUMPROBIT"];
									break;
								case "7":
									pLinkList.Value = pLinkList.Options["LOG"];
									break;
								case "8":
									pLinkList.Value = pLinkList.Options["CLOGLOG"];
									break;
								case "9":
									pLinkList.Value = pLinkList.Options["POWER10"];
									break;
								default:
									break;
							}
							#endregion
							break;

						// Model options: Model tab
						case "m_fModelEstOptions":
							// These two options are single bits of one old flag word, 0x0008 for
							// correlation and 0x0010 for covariance; the other bits are not
							// migrated.
							XmlNodeValueFromFlagToPropertyBool(pModelOptions, "ShowEstimateCorrelation", nodeOut, 0x0008);
							XmlNodeValueFromFlagToPropertyBool(pModelOptions, "ShowEstimateCovariance", nodeOut, 0x0010);
							break;
						case "m_bType1":
							XmlNodeValueToPropertyBool(pModelOptions, "ShowEffectsSequetial", nodeOut);
							break;
						case "m_bType3":
							XmlNodeValueToPropertyBool(pModelOptions, "ShowEffectsContrast", nodeOut);
							break;
						case "m_bWald":
							XmlNodeValueToPropertyBool(pModelOptions, "ShowEffectsWaldStat", nodeOut);
							break;

						case "m_strDependentVar":
							// Dependent variables
							Role pVarDEP =  State.Roles["RoleDEP"];

							// The dependent variable is added only when the old value is
							// non-empty. DEP accepts at most one variable (MaxNumVars is 1 in
							// DefineRoles).
							string sDepv = nodeOut.Attributes.GetNamedItem("Value").Value;
							if (sDepv.Length > 0) {
								pVarDEP.Variables.Add(ActiveData.Columns[sDepv]);
							}
							break;

						case "m_bTwoSided":
							// Show Two Sided Confidence Intervals
							XmlNodeValueToPropertyBool(pModelOptions, "ShowConfidenceTwoSided", nodeOut);
							break;

						case "m_bTwoSidedWald":
							// Show Two sided Confidence Intervlas for Wald
							XmlNodeValueToPropertyBool(pModelOptions, "ShowConfidenceTwoSidedWald", nodeOut);
							break;

						case "m_lCL":
							XmlNodeValueToPropertyBool(pModelOptions, "ShowConfidencePredicted", nodeOut);
							break;
						case "m_strConfidenceLevel":
							// Confidence level:   0.9, 0.95, 0.99 convert to double
							PropertyConfidenceLevel clevel = pModelOptions.GetPropertyConfidenceLevel("ConfidenceLevel");
							// The text is parsed with invariant formatting, so a period is the
							// decimal separator whatever the machine's culture is; unparsable text
							// throws and is reported by the catch below.
							double d = Convert.ToDouble(nodeOut.Attributes.GetNamedItem("Value").Value, NumberFormatInfo.InvariantInfo);
							clevel.SetPercentValue(d);
							break;
						case "m_strOffsetVar":
							Role pVarOffset =  State.Roles["RoleOFFSET"];

							string tex = nodeOut.Attributes.GetNamedItem("Value").Value;
							if (tex.Length > 0) {
								pVarOffset.Variables.Add(ActiveData.Columns[tex]);
							}
							break;
						case "m_arrayLSMeans":
							// Each non-comment child becomes a new LS-means settings group
							// appended to LSMEffectsSettings.
							PropertyGroup lsmeansEffects = GetPropertyGroup("LSMEffectsSettings");

							int nPropCountInGroup = lsmeansEffects.Properties.Count;

							foreach(XmlNode childNode in nodeOut) {
								if(childNode.Name != "#comment") {
									// Names continue from the number of groups already present.
									// For example, with two existing groups the migrated ones
									// become "obj2", "obj3", and so on.
									LSMeansEffectsPropertyGroup group = new LSMeansEffectsPropertyGroup("obj" + nPropCountInGroup.ToString(), this);
									foreach(XmlNode node in childNode.ChildNodes) {
										switch(node.Name) {
											case "m_arrayEffectIDs":
												foreach(XmlNode IDs in node.ChildNodes) {
													// The effect selected
													string strEffID = IDs.Attributes.GetNamedItem("Value").Value;
						
													// Safety check
													if(effectsHash.Count > 0) {
														// Now find out if we can find the corresponding value in the effects hash
														string strEffName = (string) effectsHash[strEffID];
						
														// Set the selected effect to the correct index
														PropertyGroup effectsCategoryGroup = group.GetPropertyGroup("ClassEffectsCategory");
														// Every old ID is translated to effect text through
														// effectsHash, because the options of this list are
														// keyed by effect text rather than by the old
														// numeric ID.
														PropertyOptionList list = effectsCategoryGroup.GetPropertyOptionList("Effects");

														// Now select the effect, next to those already selected
														PropertyOptionList.Option option = list.Options[strEffName];
														// An effect name that is not among the options
														// leaves the selection unchanged; any option already
														// selected stays selected.
														if (option != null)
															option.Selected = true;
													}
												}
												break;
											case "m_strLabel":
												break;
											case "m_lDiff":
												PropertyGroup comparisons = group.GetPropertyGroup("Comparisons");
												PropertyBool boolval = comparisons.GetPropertyBool("DIFF");
												// For these LS-means flags, any Value other than "0"
												// counts as true.
												boolval.Value = (node.Attributes.GetNamedItem("Value").Value != "0");
												break;
											case "m_bCL":
												PropertyGroup cLimits = group.GetPropertyGroup("ConfidenceLimits");
												PropertyBool conf = cLimits.GetPropertyBool("CL");
												conf.Value = (node.Attributes.GetNamedItem("Value").Value != "0");
												break;
											case "m_strConfLevel":
												PropertyGroup cLimits2 = group.GetPropertyGroup("ConfidenceLimits");
												// The old confidence level text is copied as a
												// double into ALPHA2 without scaling.
												PropertyDouble confAlpha = cLimits2.GetPropertyDouble("ALPHA2");
												double valConf = Convert.ToDouble(node.Attributes.GetNamedItem("Value").Value, NumberFormatInfo.InvariantInfo);
												confAlpha.Value = valConf;
												break;
											case "m_bCov":
												PropertyGroup cCompars1 = group.GetPropertyGroup("Covariates");
												PropertyBool cov = cCompars1.GetPropertyBool("COV");
												cov.Value = (node.Attributes.GetNamedItem("Value").Value != "0");
												break;
											case "m_bCorr":
												PropertyGroup cLimits3 = group.GetPropertyGroup("ConfidenceLimits");
												PropertyBool corr = cLimits3.GetPropertyBool("CORR");
												corr.Value = (node.Attributes.GetNamedItem("Value").Value != "0");
												break;
											case "m_bE":
												PropertyGroup cCompars2 = group.GetPropertyGroup("Covariates");
												PropertyBool e = cCompars2.GetPropertyBool("E");
												e.Value = (node.Attributes.GetNamedItem("Value").Value != "0");
												break;
										}
									}
			
									// Add and update
									lsmeansEffects.Properties.Add(group);
									// The counter advances only for added groups, so comment nodes
									// do not leave gaps in the "obj" numbering.
									nPropCountInGroup++;
								}
							}
							break;
		
						// Drag and drop
						case "m_listQuantVars":
							// The old quantitative variable list fills the INDEP role.
							XmlNodeToVarRole(nodeOut, "RoleINDEP");
							break;

						// Plots
						case "m_fPredictedPlots":
							// Predicted Values vs. Observed
							PropertyGroup pLik = State.Properties.GetPropertyGroup("PredictedPlotsGroup");
							PropertyGroup pLikHistograms = pLik.GetPropertyGroup("Properties_PredictedPlots");

							// The old predicted-plot flag word uses bit 0x01 for observed versus
							// predicted and 0x02 for observed versus independent.
							XmlNodeValueFromFlagToPropertyBool(pLikHistograms, "Properties_ObsVsPred", nodeOut, 0x01);
							XmlNodeValueFromFlagToPropertyBool(pLikHistograms, "Properties_ObsVsIndep", nodeOut, 0x02);

							break;
						case "m_fResidualPlots":
							PropertyGroup pRes = State.Properties.GetPropertyGroup("ResidualPlotsGroup");

							PropertyGroup pResHistograms = pRes.GetPropertyGroup("Properties_PredictedResidualPlots");

							// The residual flag word packs four plots into separate bits: 0x01 and
							// 0x08 for deviance residuals, 0x0200 and 0x2000 for Pearson
							// residuals; other bits are ignored.
							XmlNodeValueFromFlagToPropertyBool(pResHistograms, "Properties_DevVsPred", nodeOut, 0x01);
							XmlNodeValueFromFlagToPropertyBool(pResHistograms, "Properties_DevVsIndep", nodeOut, 0x08);

							PropertyGroup pResHistograms2 = pRes.GetPropertyGroup("Properties_PearsonResidualPlots");

							XmlNodeValueFromFlagToPropertyBool(pResHistograms2, "Properties_PearsonVsPred", nodeOut, 0x0200);
							XmlNodeValueFromFlagToPropertyBool(pResHistograms2, "Properties_PearsonVsIndep", nodeOut, 0x2000);
							break;
						// Unlike the model options above, the intercept flag is a top-level
						// property, so the overload without a group is used.
						case "m_bIntercept":
							// Include intercept when the case switches to "(Include Intercept)" a BOOL property
							XmlNodeValueToPropertyBool("PropIncludeIntercept", nodeOut);
							break;

						default:
							break;
					}
				}
				catch(Exception exa)
				{
					// The message names the failing node and includes the exception text and stack
					// trace; nothing is rethrown, so the caller still receives a state XML.
					string sT = "Task Migration";
					string sBody = string.Format("The task failed to migrate {0}\r\r{1}\r{2}", nodeOut.Name, exa.Message, exa.StackTrace);
					EGMessageBox.Show(sBody,
						sT,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}
			// The migrated result is the task's current XmlState after all State objects were
			// filled, not a transformation of the input text.
			XML3 = XmlState;
		}

		#endregion

		#region Overridable Methods (TaskModel)

		/// <summary>
		/// Generates the GARRETRA code from this task.
		/// </summary>
		/// <returns></returns>
		public override string GARRETRACode()
		{
			// Code is appended in the order the procedure needs: data preparation, sort, titles,
			// the PROC GENMOD statement and its sub-statements, LS-means, OUTPUT, RUN, plots, and
			// finally the printed predictions.
			PropertyCollection properties = State.Properties;
			RoleCollection roles = State.Roles;
			CustomCodeCollection customCode = State.CustomCode;
			DatasetCollection outData = State.OutputData;

			StringBuilder code = new StringBuilder(8192);
	
			// State 0 points the current input data at ActiveData (see DefineCurrentInputData)
			// while the start code and the CreateToPredict fragment are appended.
			CurrentInputData.State = 0;
			code.Append(TaskCodeStart());

			code.Append(properties["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.CreateToPredict));

			// SortByVariables reads CurrentInputData.Dataset, so switching to state 1 makes it
			// sort the WithAdditionalDataToPredict dataset into "Sorted".
			CurrentInputData.State = 1;
			code.Append(SortByVariables(CurrentInputData.Dataset, outData["Sorted"]));
	
			// State 2 makes "CurrentInputDataName" resolve to the sorted dataset, which is what
			// the DATA= parameter in ProcGENMOD fragment 0 reads.
			CurrentInputData.State = 2;
			code.Append(State.Titles["TitleProcGENMOD"].GARRETRACode());
			code.Append(State.Titles["Footnote"].GARRETRACode());
			
			code.Append(customCode["BeforeProcGENMOD"].Code);

			// Fragment 0 opens the statement without a semicolon, so custom code can add options
			// before fragment 2 closes it.
			code.Append(properties["ProcGENMOD"].GARRETRACode( 0 ));
			code.Append(customCode["InProcGENMODBeforeSemicolon"].Code);
			code.Append(properties["ProcGENMOD"].GARRETRACode( 2 ));

			// The CLASS statement, its custom code and its closing fragment 3 are emitted only
			// when the CLASS role produces text.
			string varsClass = roles["RoleCLASS"].GARRETRACode( this );
			if ( varsClass.Length > 0 ) {
				code.Append(customCode["BeforeCLASS"].Code);
				code.Append(varsClass);
				code.Append(customCode["InCLASSBeforeSemicolon"].Code);
				// Fragment 3 is the tab-indented semicolon that ends a sub-statement inside the
				// procedure.
				code.Append(properties["ProcGENMOD"].GARRETRACode( 3 ));
			}
	
			// The BY, WEIGHT and FREQ roles each render their own statement or an empty string
			// when they have no variables.
			code.Append(roles["RoleBY"].GARRETRACode(this));
			code.Append(roles["RoleWEIGHT"].GARRETRACode(this));
			code.Append(roles["RoleFREQ"].GARRETRACode(this));
	
			code.Append(customCode["BeforeMODEL"].Code);
	
			// ModelStmt ends with a slash, so the intercept, link, distribution and model options
			// after it become MODEL statement options.
			code.Append(properties["ModelStmt"].GARRETRACode(0));
			code.Append(properties["PropIncludeIntercept"].GARRETRACode());
			code.Append(properties["PropLink"].GARRETRACode());
			code.Append(properties["PropDist"].GARRETRACode());
			code.Append(properties["PropModelOptionsGroup"].GARRETRACode());
				
			// OFFSET= is emitted as a MODEL option because the role sets AppendSemicolon to false
			// and the statement is closed only by fragment 3 below.
			code.Append(roles["RoleOFFSET"].GARRETRACode(this));
			code.Append(customCode["InMODELBeforeSemicolon"].Code);
	
			// This semicolon ends the MODEL statement after the offset and any user code.
			code.Append(properties["ProcGENMOD"].GARRETRACode(3));
	
			PropertyGroup lsmeansEffects = GetPropertyGroup("LSMEffectsSettings");
	
			// One LSMEANS statement is written per settings group, each wrapped in the same before
			// and in-statement custom code and closed by its own semicolon.
			for(int i = 0 ; i < lsmeansEffects.Properties.Count; i++) {
				LSMeansEffectsPropertyGroup effectGroup = lsmeansEffects.Properties[i] as LSMeansEffectsPropertyGroup;
				code.Append(customCode["BeforeLSMEANS"].Code);
				code.Append(effectGroup.GARRETRACode());
				code.Append(customCode["InLSMEANSBeforeSemicolon"].Code);
				code.Append(";\r\n");
			}
	
	
			// The plot OUTPUT statement writes to the state 5 dataset, as the prediction OUTPUT
			// statement below does, because the plots and the predictions listing read state 5.
			CurrentInputData.State = 5;
			// All eight fragments are appended. Fragment 0 writes OUT= with the state 5 dataset
			// name and fragment 7 closes the statement. Fragments 4 to 6 appear only when their
			// conditions hold, and the whole statement only when any plot is checked.
			code.Append(properties["OutputStmtForPlot"].GARRETRACode( 0 ));
			code.Append(properties["OutputStmtForPlot"].GARRETRACode( 1 ));
			code.Append(properties["OutputStmtForPlot"].GARRETRACode( 2 ));
			code.Append(properties["OutputStmtForPlot"].GARRETRACode( 3 ));
			code.Append(properties["OutputStmtForPlot"].GARRETRACode( 4 ));
			code.Append(properties["OutputStmtForPlot"].GARRETRACode( 5 ));
			code.Append(properties["OutputStmtForPlot"].GARRETRACode( 6 ));
			code.Append(properties["OutputStmtForPlot"].GARRETRACode( 7 ));
	
			CurrentInputData.State = 5;
			// This statement's condition (see DefineProperties) requires that no plot is checked,
			// while the plot statement above requires at least one. At most one of the two OUTPUT
			// statements is emitted.
			code.Append(properties["OutputStmtForPred"].GARRETRACode( 0 ));
			code.Append(properties["OutputStmtForPred"].GARRETRACode( 1 ));
			code.Append(properties["OutputStmtForPred"].GARRETRACode( 2 ));
			code.Append(properties["OutputStmtForPred"].GARRETRACode( 3 ));
			code.Append(properties["OutputStmtForPred"].GARRETRACode( 4 ));
			code.Append(properties["OutputStmtForPred"].GARRETRACode( 5 ));
			code.Append(properties["OutputStmtForPred"].GARRETRACode( 6 ));
			code.Append(properties["OutputStmtForPred"].GARRETRACode( 7 ));
			code.Append(properties["OutputStmtForPred"].GARRETRACode( 8 ));
	
			// Format and label statements for role variables go inside the procedure, before the
			// RUN fragment.
			code.Append(State.Roles.FormatLabelCode());
	
			// Fragment 1 ends the procedure with RUN and QUIT.
			code.Append(properties["ProcGENMOD"].GARRETRACode(1));

			code.Append(properties["ProcGPlot"].GARRETRACode());

			// The printed predictions come after the plots, using the PrintPredictions fragment,
			// then the predictions title, then fragment 5 of the predictions group.
			code.Append(properties["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.PrintPredictions));
			code.Append(State.Titles["TitlePredictions"].GARRETRACode());
			code.Append(properties["PredictionsGroup"].GARRETRACode(5));

			code.Append(TaskCodeEnd());
	
	return code.ToString();
}

#endregion

#region Overridable Methods (TaskModel)

		/// <summary>
		/// Returns whether or not the state of this task indicates that it is valid
		/// and the reason why not.
		/// </summary>
		/// <param name="isValid">Whether or not the GARRETRA code will generate.</param>
		/// <param name="reason">The reason why there is a problem, or an empty string.</param>
		public override void GARRETRACodeValidity(out bool isValid, out string reason)
		{
			// Base checks run first; every check below runs only while the result is still valid,
			// so the first failure's reason is kept.
			base.GARRETRACodeValidity(out isValid, out reason);

	// Some extra validity can go here
	
			if ( !State.Properties.GetPropertyBool("PropIncludeIntercept").Value ) { // Intercept is not included
			// Without an intercept, a model with one dependent variable and no independent or
			// classification variable is rejected.
			if ( 1 == State.Roles["RoleDEP"].Variables.Count && 1 > State.Roles["RoleINDEP"].Variables.Count && 1 > State.Roles["RoleCLASS"].Variables.Count){
				isValid = false;
					reason = TaskString("GARRETRACodeInvalid_NeedAdditionalVariable");
				}

			// check for 1 effect if no intercept
			if(isValid) { // Implies no intercept
				// Delve in and check for the presence of variables
				PropertyGLMEffects glmEffects = State.Properties.GetPropertyGLMEffects("GLMEffects");
				// This check sits inside the no-intercept branch, so a model that includes the
				// intercept may have an empty effects list.
				if(glmEffects.Effects.Count < 1) {
					isValid = false;
					reason = TaskString("GARRETRACodeInvalid_NeedAtLeastOneEffect");
				}
			}
		}

		// Additional datatable column validations
		if ( isValid ) {
			// When additional data for prediction is requested, the chosen input dataset must have
			// a server, member and libref; any empty part makes the task invalid.
			PropertyGroup pRequest =  State.Properties["PredictionsGroup"] as PropertyGroup;
			PropertyBool pb1 = pRequest.Properties["Properties_AdditionalData"] as PropertyBool;
			Dataset dot = State.InputData["AdditionalDataToPredict"];
			
			if ( pb1.Value ) {
				if ( dot.Server == string.Empty || dot.Member == string.Empty || dot.Libref == string.Empty) {
				isValid = false;
				reason = TaskString("GARRETRACodeInvalid_MustSupplyAdditionalData");
				}
			}
		}

		// Enable some more checks
		if(isValid) {
			PropertyGroup lsmeansEffects = GetPropertyGroup("LSMEffectsSettings");
	
			// Each LS-means group must both offer effects and have at least one selected; the
			// first group that fails returns immediately with its reason.
			for(int i = 0 ; i < lsmeansEffects.Properties.Count; i++) {
				LSMeansEffectsPropertyGroup effectGroup = lsmeansEffects.Properties[i] as LSMeansEffectsPropertyGroup;
				
				PropertyGroup effectsCategories = effectGroup.GetPropertyGroup("ClassEffectsCategory");
				PropertyOptionList effects = effectsCategories.GetPropertyOptionList("Effects");
				
				// Check for some effects
				if(effects.Options.Count == 0) {
					isValid = false;
					reason = TaskString("NOTVALID_LSMEANS_EFFECT_NOTASSIGNED");
					return;
				}

				if(!effects.Options.AnySelected) {
					isValid = false;
					reason = TaskString("NOTVALID_LSMEANS_EFFECT_NOTDEFINED");
					return;
				}
			}
		}
	}

	/// <summary>
	/// Called when the data has changed.  This updates some output data set names if
	/// additional data is requested for prediction.
	/// </summary>
	public override void ActiveDataHasChanged()
	{
		// Three helper column names in the predictions group must not collide with columns of the
		// active data or the additional data. Each name is extended until it is free in both. The
		// method returns early if any of the three properties or the additional input dataset is
		// missing.
		base.ActiveDataHasChanged();

		PropertyGroup predictGroup = State.Properties.GetPropertyGroup("PredictionsGroup");
		
		PropertyString flagName = predictGroup.GetPropertyString("Properties_AdditionalDataFlagName");
		if (flagName == null)
			return;
		PropertyString flagNameTemp = predictGroup.GetPropertyString("Properties_AdditionalDataFlag");
		if(flagNameTemp == null)
			return;
		PropertyString flagNameTemp3 = predictGroup.GetPropertyString("Properties_TempDependentVarName");
		if(flagNameTemp3 == null)
			return;
		
		if (!State.InputData.Contains("AdditionalDataToPredict"))
			return;
		
		// The index is appended to the already extended name, not to the original. For example, if
		// "FLAG" and "FLAG1" both exist, the name goes "FLAG" to "FLAG1" to "FLAG12" and stops at
		// the first free one.
		bool contains = ActiveData.Columns.Contains(flagName.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(flagName.Value);
		int index = 1;
		while (contains) {
			flagName.Value = flagName.Value + index.ToString(NumberFormatInfo.InvariantInfo);
			contains = ActiveData.Columns.Contains(flagName.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(flagName.Value);
			index++;
		}
			
		// The second and third names repeat the same search independently, each with its index
		// restarted at 1.
		contains = ActiveData.Columns.Contains(flagNameTemp.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(flagNameTemp.Value);
		index = 1;
		while (contains) {
			flagNameTemp.Value = flagNameTemp.Value + index.ToString(NumberFormatInfo.InvariantInfo);
			contains = ActiveData.Columns.Contains(flagNameTemp.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(flagNameTemp.Value);
			index++;
		}
		
		contains = ActiveData.Columns.Contains(flagNameTemp3.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(flagNameTemp3.Value);
		index = 1;
		while (contains) {
			flagNameTemp3.Value = flagNameTemp3.Value + index.ToString(NumberFormatInfo.InvariantInfo);
			contains = ActiveData.Columns.Contains(flagNameTemp3.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(flagNameTemp3.Value);
			index++;
		}
	}

	/// <summary>
	/// Defines the roles used in this task.
	/// </summary>
	public override void DefineRoles()
	{
		// Name the 1 and 2 column headers for roles/variables selection
		State.Roles.ColumnsTitle = TaskString("VarCol");
		State.Roles.RolesTitle = TaskString("RoleCol");

		// DEP accepts only one variable of numeric, binary or count type, and leaves the MODEL
		// statement open because it is rendered inside ModelStmt.
		Role DEPRole = new Role("RoleDEP", this);
		DEPRole.Label = TaskString("RoleDEP.Description");
		DEPRole.Type = Role.RoleTypes.Numeric|Role.RoleTypes.Binary|Role.RoleTypes.ContinuousCount|Role.RoleTypes.DiscreteCount;
		DEPRole.AppendSemicolon = false;
		DEPRole.MaxNumVars = 1;
		// Changes in DEP, INDEP and CLASS all reach RoleStateChanged, which acts only on INDEP and
		// CLASS.
		DEPRole.StateChanged += new StateChangedEventHandler(RoleStateChanged);
		State.Roles.Add(DEPRole);

		// INDEP text is followed by a slash and no semicolon, since it forms part of the MODEL
		// statement's effect list.
		Role INDEPRole = new Role("RoleINDEP", this);
		INDEPRole.Label = TaskString("RoleINDEP.Description");
		INDEPRole.AppendSlash = true;
		INDEPRole.AppendSemicolon = false;
		INDEPRole.MinNumVars = 0;
		INDEPRole.MaxNumVars = 0;
		INDEPRole.StateChanged += new StateChangedEventHandler(RoleStateChanged);
		State.Roles.Add(INDEPRole);

		Role CLASSRole = new Role("RoleCLASS", this);
		CLASSRole.IncludePropertiesCode = false;
		CLASSRole.OneStatementPerVariable = false;
		CLASSRole.AllowCustomCode = false;
		CLASSRole.AppendSemicolon = false;
		// CLASS renders as one statement holding all its variables, with no per-variable
		// properties or custom code; GARRETRACode adds the custom code and the closing semicolon
		// around it.
		CLASSRole.VariablePropertiesType = null;

		// Get our notification 
		CLASSRole.StateChanged += new StateChangedEventHandler(RoleStateChanged);
		State.Roles.Add(CLASSRole);
						
		Role BYRole = new Role("RoleBY", this);
		BYRole.AppendSemicolon = true;
		// The BY role's first condition is set to an expression that holds whenever it is
		// evaluated.
		BYRole.Conditions[0].SetExpression("1 = 1", this);

		State.Roles.Add(BYRole);

		Role FREQRole = new Role("RoleFREQ", this);
		State.Roles.Add(FREQRole);

		Role WEIGHTRole = new Role("RoleWEIGHT", this);
		State.Roles.Add(WEIGHTRole);

		// OFFSET renders as an "OFFSET=" option on its own line without a semicolon, so it can sit
		// inside the MODEL statement; it takes at most one numeric variable.
		Role ROLEOFFSET = new Role("RoleOFFSET", this);
		ROLEOFFSET.Label = TaskString("RoleOFFSET.Description");
		ROLEOFFSET.Type = Role.RoleTypes.Numeric;
		ROLEOFFSET.MinNumVars = 0;
		ROLEOFFSET.MaxNumVars = 1;
		ROLEOFFSET.AppendCRLF = true;
		ROLEOFFSET.AppendSemicolon = false;
		ROLEOFFSET.ShowEquals = true;
		ROLEOFFSET.GARRETRAOption = "OFFSET";
		State.Roles.Add(ROLEOFFSET);
	
	}

	/// <summary>
	/// Defines the properties used in this task.
	/// </summary>
	public override void DefineProperties()
	{		
		// Define default properties
		base.DefineProperties();

		// GLM Effects Property: 
		PropertyGLMEffects EffectsGroup = new PropertyGLMEffects("GLMEffects", this);
		// GLMEffects has to be added before ModelStmt, because ModelStmt looks it up in
		// State.Properties to bind its second parameter.
		State.Properties.Add(EffectsGroup);

		// Big block of code within PROC GENMOD
		PropertyCodeFragment ProcStmt = new PropertyCodeFragment("ProcGENMOD", this);
		// Fragment indices matter: GARRETRACode uses 0 to open the procedure, 1 to end it, 2 to
		// close the PROC statement, and 3 to close each sub-statement.
		ProcStmt.Fragments[0].Code = "PROC GENMOD DATA={0}\r\n";
		ProcStmt.Fragments[0].ParameterCount = 1;
		ProcStmt.Fragments[0].SetParameter(0, this, "CurrentInputDataName" );
		ProcStmt.Fragments[1].Code = "RUN; QUIT;\r\n\r\n";
		ProcStmt.Fragments[2].Code = ";\r\n";
		ProcStmt.Fragments[3].Code = "\t;\r\n";

		State.Properties.Add(ProcStmt);

		// The MODEL template takes the dependent variable names from the DEP role and the effect
		// list from GLMEffects; it relies on RoleDEP already being in State.Roles.
		PropertyCodeFragment pModel = new PropertyCodeFragment("ModelStmt", this);
		pModel.Fragments[0].Code = "\tMODEL {0}={1}\t\t/\r\n";
		pModel.Fragments[0].ParameterCount = 2;
		pModel.Fragments[0].SetParameter(0, State.Roles["RoleDEP"].Variables, "GetVars");
		pModel.Fragments[0].SetParameter(1, State.Properties["GLMEffects"], "GARRETRACode");
		State.Properties.Add(pModel);
		

		// Include Intercept
		PropertyBool includeIntercept = new PropertyBool("PropIncludeIntercept", this);
		includeIntercept.Description = TaskString("PropIncludeIntercept.Description");
		// Only a false value emits code, NOINT. The default true value adds nothing to the MODEL
		// options.
		includeIntercept.FalseCode = "NOINT";
		includeIntercept.Value = true;
		includeIntercept.TabCount = 2;
		State.Properties.Add(includeIntercept);

		// Predictions tab code

		PropertyCodeFragment pOutput1 = new PropertyCodeFragment("OutputStmtForPlot", this);
		// Both OUTPUT statements use the same fragment layout, so GARRETRACode can append indices
		// 0 to 7 for either. This one names output variables by count, while the prediction
		// statement below names them from the dependent variable names.
		pOutput1.Fragments[0].Code = "\r\n\tOUTPUT OUT={0}";
		pOutput1.Fragments[0].ParameterCount = 1;
		pOutput1.Fragments[0].SetParameter(0, this, "CurrentInputDataNameWithOptions");
		pOutput1.Fragments[1].Code = "\r\n\t\tPREDICTED={0}";
		pOutput1.Fragments[1].ParameterCount = 1;
		// Fragments 1 to 3 have no condition, so predicted values and both residual types are
		// always requested when the plot OUTPUT statement is emitted.
		pOutput1.Fragments[1].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"PREDICTED"});

		pOutput1.Fragments[2].Code = "\r\n\t\tRESDEV={0}";
		pOutput1.Fragments[2].ParameterCount = 1;
		pOutput1.Fragments[2].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"RESDEV"});
		pOutput1.Fragments[3].Code = "\r\n\t\tRESCHI={0}";
		pOutput1.Fragments[3].ParameterCount = 1;
		pOutput1.Fragments[3].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"RESCHI"});
		pOutput1.Fragments[4].Code = "\r\n\t\tRESLIK={0}\r\n\t\tSTDRESCHI={1}\r\n\t\tSTDRESDEV={2}";
		pOutput1.Fragments[4].ParameterCount = 3;
		pOutput1.Fragments[4].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"RESLIK"});
		pOutput1.Fragments[4].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"STDRESCHI"});
		pOutput1.Fragments[4].SetParameter(2, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"STDRESDEV"});
		// Condition paths name nested groups and booleans by key, for example the
		// AdditionalStatsResidual flag inside Properties_AdditionalStats inside PredictionsGroup.
		pOutput1.Fragments[4].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsResidual", this);
		pOutput1.Fragments[5].Code = "\r\n\t\tUPPER={0}\r\n\t\tLOWER={1}";
		pOutput1.Fragments[5].ParameterCount = 2;
		pOutput1.Fragments[5].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"UPPER"});
		pOutput1.Fragments[5].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"LOWER"});
		pOutput1.Fragments[5].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsPredLimits", this);
		pOutput1.Fragments[6].Code = "\r\n\t\tHESSWGT={0}\r\n\t\tXBETA={1}";
		pOutput1.Fragments[6].ParameterCount = 2;
		pOutput1.Fragments[6].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"HESSWGT"});
		pOutput1.Fragments[6].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new string[] {"XBETA"});
		// Weights and linear predictor values require both SavePredictions and SaveDiagnosticStats
		// to be checked.
		pOutput1.Fragments[6].Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_SavePredictions & pGroup:PredictionsGroup.pBool:Properties_SaveDiagnosticStats", this);
		pOutput1.Fragments[7].Code = ";\r\n";
		State.Properties.Add(pOutput1);

		// In this prediction statement, even the PREDICTED= item depends on SavePredictions, and
		// residuals depend on the additional statistics flags.
		PropertyCodeFragment pOutput2 = new PropertyCodeFragment("OutputStmtForPred", this);
		pOutput2.Fragments[0].Code = "\r\n\tOUTPUT OUT={0}";
		pOutput2.Fragments[0].ParameterCount = 1;
		pOutput2.Fragments[0].SetParameter(0, this, "CurrentInputDataNameWithOptions");
		pOutput2.Fragments[1].Code = "\r\n\t\tPREDICTED={0}";
		pOutput2.Fragments[1].ParameterCount = 1;
		pOutput2.Fragments[1].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"PREDICTED"});
		pOutput2.Fragments[1].Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_SavePredictions", this);
		pOutput2.Fragments[2].Code = "\r\n\t\tRESDEV={0}";
		pOutput2.Fragments[2].ParameterCount = 1;
		pOutput2.Fragments[2].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"RESDEV"});
		pOutput2.Fragments[2].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsResidual", this);
		pOutput2.Fragments[3].Code = "\r\n\t\tRESCHI={0}";
		pOutput2.Fragments[3].ParameterCount = 1;
		pOutput2.Fragments[3].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"RESCHI"});
		pOutput2.Fragments[3].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsResidual", this);
		pOutput2.Fragments[4].Code = "\r\n\t\tRESLIK={0}\r\n\t\tSTDRESCHI={1}\r\n\t\tSTDRESDEV={2}";
		pOutput2.Fragments[4].ParameterCount = 3;
		pOutput2.Fragments[4].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"RESLIK"});
		pOutput2.Fragments[4].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"STDRESCHI"});
		pOutput2.Fragments[4].SetParameter(2, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"STDRESDEV"});
		pOutput2.Fragments[4].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsResidual", this);
		pOutput2.Fragments[5].Code = "\r\n\t\tUPPER={0}\r\n\t\tLOWER={1}";
		pOutput2.Fragments[5].ParameterCount = 2;
		pOutput2.Fragments[5].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"UPPER"});
		pOutput2.Fragments[5].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"LOWER"});
		pOutput2.Fragments[5].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsPredLimits", this);
		pOutput2.Fragments[6].Code = "\r\n\t\tHESSWGT={0}\r\n\t\tXBETA={1}";
		pOutput2.Fragments[6].ParameterCount = 2;
		pOutput2.Fragments[6].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"HESSWGT"});
		pOutput2.Fragments[6].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new string[] {"XBETA"});
		pOutput2.Fragments[6].Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_SavePredictions & pGroup:PredictionsGroup.pBool:Properties_SaveDiagnosticStats", this);
		pOutput2.Fragments[7].Code = ";\r\n";
		State.Properties.Add(pOutput2);

		// Group Definition
		PropertyGroup PGroupModel = new PropertyGroup("PropModelOptionsGroup", this);
		State.Properties.Add(PGroupModel);

		// Each model option emits its TrueCode only when checked, all default to unchecked, and
		// all sit in PropModelOptionsGroup, which GARRETRACode renders after the distribution.
		PropertyBool effT1 = new PropertyBool("ShowEffectsSequetial", this);
		effT1.Description = TaskString("ShowEffectsSequetial.Description");
		effT1.TrueCode = "TYPE1";
		effT1.Value = false;
		effT1.TabCount = 2;
		PGroupModel.Properties.Add(effT1);

		PropertyBool effT3 = new PropertyBool("ShowEffectsContrast", this);
		effT3.Description = TaskString("ShowEffectsContrast.Description");
		effT3.TrueCode = "TYPE3";
		effT3.Value = false;
		effT3.TabCount = 2;
		PGroupModel.Properties.Add(effT3);

		PropertyBool effWald = new PropertyBool("ShowEffectsWaldStat", this);
		effWald.Description = TaskString("ShowEffectsWaldStat.Description");
		effWald.TrueCode = "WALD";
		effWald.Value = false;
		effWald.TabCount = 2;
		// The Wald option applies only while the TYPE3 option is checked.
		effWald.Condition.SetExpression("pGroup:PropModelOptionsGroup.pBool:ShowEffectsContrast",this);
		PGroupModel.Properties.Add(effWald);

		// Estimate options
		PropertyBool est = new PropertyBool("ShowEstimateCorrelation", this);
		est.Description = TaskString("ShowEstimateCorrelation.Description");
		est.TrueCode = "CORRB";
		est.Value = false;
		est.TabCount = 2;
		PGroupModel.Properties.Add(est);

		PropertyBool est2 = new PropertyBool("ShowEstimateCovariance", this);
		est2.Description = TaskString("ShowEstimateCovariance.Description");
		est2.TrueCode = "COVB";
		est2.Value = false;
		est2.TabCount = 2;
		PGroupModel.Properties.Add(est2);

		// Additional tweaks
		PropertyBool confInterval = new PropertyBool("ShowConfidenceTwoSided", this);
		confInterval.Description = TaskString("ShowConfidenceTwoSided.Description");
		confInterval.TrueCode = "LRCI";
		confInterval.Value = false;
		confInterval.TabCount = 2;
		PGroupModel.Properties.Add(confInterval);

		PropertyBool confIntervalWald = new PropertyBool("ShowConfidenceTwoSidedWald", this);
		confIntervalWald.Description = TaskString("ShowConfidenceTwoSidedWald.Description");
		confIntervalWald.TrueCode = "WALDCI";
		confIntervalWald.Value = false;
		confIntervalWald.TabCount = 2;
		PGroupModel.Properties.Add(confIntervalWald);
		
		PropertyBool confIntervalP = new PropertyBool("ShowConfidencePredicted", this);
		confIntervalP.Description = TaskString("ShowConfidencePredicted.Description");
		confIntervalP.TrueCode = "CL";
		confIntervalP.Value = false;
		confIntervalP.TabCount = 2;
		PGroupModel.Properties.Add(confIntervalP);
		
		PropertyConfidenceLevel cl = new PropertyConfidenceLevel("ConfidenceLevel", this);
		cl.Description = TaskString("PropConfidenceLevel.Description");
		cl.Values.Add(90);
		cl.Values.Add(95);
		cl.Values.Add(99);
		// The default is 95 percent. Because OnlyAllowValuesInList is false, values other than 90,
		// 95 and 99 are accepted as well.
		cl.Percent = "95"; /* Default value */
		cl.OnlyAllowValuesInList = false;
		cl.TabCount = 2;
		// The confidence level appears only while the CL option is checked.
		cl.Condition.SetExpression("pGroup:PropModelOptionsGroup.pBool:ShowConfidencePredicted", this);
		PGroupModel.Properties.Add(cl);
		
		PropertyOptionList linkFunction = new PropertyOptionList("PropLink", this);
		linkFunction.Description =	TaskString("PropLink.Description");
		// The option keys added here are the ones the migration switch selects by name. NONE has
		// empty code, so the default adds nothing to the MODEL options.
		linkFunction.Options.Add("NONE",		"",					TaskString("NONE.Description"));
		linkFunction.Options.Add("IDENTITY",	"LINK=IDENTITY",		TaskString("IDENTITY.Description"));
		linkFunction.Options.Add("LOGIT",		"LINK=LOGIT",		TaskString("LOGIT.Description"));
		linkFunction.Options.Add("PROBIT",	"LINK=PROBIT",		TaskString("PROBIT.Description"));

		linkFunction.Options.Add("CUMLOGIT",	"LINK=CUMLOGIT",		TaskString("CUMLOGIT.Description"));
		linkFunction.Options.Add("CUMCLL",	"LINK=CUMCLL",		TaskString("CUMCLL.Description"));
		linkFunction.Options.Add("CUMPROBIT", "LINK=CUMPROBIT",	TaskString("CUMPROBIT.Description"));
		
		linkFunction.Options.Add("LOG",		"LINK=LOG",			TaskString("LOG.Description"));
		linkFunction.Options.Add("CLOGLOG",	"LINK=CLOGLOG",		TaskString("CLOGLOG.Description"));
		linkFunction.Options.Add("POWER10",	"LINK=POWER(10)",		TaskString("POWER10.Description"));

		// With ShowGARRETRAOption and ShowEquals off, only each option's code text, such as
		// "LINK=LOGIT", is written.
		linkFunction.Value = linkFunction.Options["NONE"];
		linkFunction.ShowGARRETRAOption = false;
		linkFunction.ShowEquals = false;
		linkFunction.TabCount = 2;
		State.Properties.Add(linkFunction);

		PropertyOptionList distribution = new PropertyOptionList("PropDist", this);
		distribution.Description =	TaskString("PropDist.Description");
		distribution.Options.Add("NONE",		"",					TaskString("NONE.Description"));
		distribution.Options.Add("NORMAL",	"DIST=NORMAL",		TaskString("NORMAL.Description"));
		distribution.Options.Add("BINOMIAL",	"DIST=BINOMIAL",		TaskString("BINOMIAL.Description"));
		distribution.Options.Add("MULTINOMIAL",	"DIST=MULTINOMIAL",	TaskString("MULTINOMIAL.Description"));
		distribution.Options.Add("POISSON",	"DIST=POISSON",		TaskString("POISSON.Description"));
		distribution.Options.Add("GAMMA",	"DIST=GAMMA",		TaskString("GAMMA.Description"));
		distribution.Options.Add("NEGBIN",	"DIST=NEGBIN",		TaskString("NEGBIN.Description"));
		distribution.Options.Add("IGAUSSIAN", "DIST=IGAUSSIAN",	TaskString("IGAUSSIAN.Description"));
		distribution.Value = distribution.Options["NONE"];
		distribution.ShowGARRETRAOption = false;
		distribution.ShowEquals = false;
		distribution.TabCount = 2;
		State.Properties.Add(distribution);

		// This group starts empty and is filled with LS-means settings groups by the migration or
		// by the LS-means panel; it adds no semicolon or line break of its own.
		PropertyGroup lsmeansEffects = new PropertyGroup("LSMEffectsSettings", this);
		lsmeansEffects.TabCount = 1;
		lsmeansEffects.AppendSemicolon = false;
		lsmeansEffects.AppendCRLF = false;
		State.Properties.Add(lsmeansEffects);

		////////////// STANDARD PLOT DEFINITIONS ///////////////
		// Added Plots

		PlotsPropertyGroups plots = new PlotsPropertyGroups("ProcGPlot", this);
		// The plots property repeats the BY grouping of the procedure, using BY role code index 1.
		plots.ByRole = State.Roles["RoleBY"];
		plots.ByRoleGARRETRACodeIndex = 1;

		State.Properties.Add(plots);

		PredictedPlotsPropertyGroup predictedPlotGroup = new PredictedPlotsPropertyGroup("PredictedPlotsGroup", this);
		// Confidence limits are turned off for predicted plots and neither switch can be
		// parameterized.
		predictedPlotGroup.GetPropertyBool("EnableShowLimits").Value = false;
		predictedPlotGroup.GetPropertyBool("EnableShowLimits").Parameterizable = false;
		predictedPlotGroup.GetPropertyBool("EnableShowLimits").Parameterized = false;
		predictedPlotGroup.GetPropertyBool("ShowVaxisStatement").Parameterizable = false;
		predictedPlotGroup.GetPropertyBool("ShowVaxisStatement").Parameterized = false;
		predictedPlotGroup.GetPropertyOptionList("Properties_ShowLimits").HideWhenConditionFalse = true;
		predictedPlotGroup.GetPropertyOptionList("Properties_ShowLimits").Parameterizable = false;
		predictedPlotGroup.GetPropertyOptionList("Properties_ShowLimits").Parameterized = false;

		State.Properties.Add(predictedPlotGroup);
		// Each plot group is registered with the plots property after being added to
		// State.Properties.
		plots.AddPlotGroup("PredictedPlotsGroup");

		ResidualPlotsPropertyGroup residualsGroup = new ResidualPlotsPropertyGroup("ResidualPlotsGroup", this);
		State.Properties.Add(residualsGroup);
		residualsGroup.GetPropertyBool("ShowVaxisStatement").Parameterizable = false;

		PropertyGroup residualsGroup1 = residualsGroup.GetPropertyGroup("Properties_PearsonResidualPlots");
		PropertyGroup residualsGroup2 = residualsGroup.GetPropertyGroup("Properties_PredictedResidualPlots");

		residualsGroup2.GetPropertyBool("Properties_DevVsPred" ).StoredProcessDescription =
			TaskString("Prediction_ResVsPred.StoredProcessDescription");
		residualsGroup2.GetPropertyBool("Properties_DevVsIndep").StoredProcessDescription =
			TaskString("Prediction_ResVsInd.StoredProcessDescription");
		residualsGroup1.GetPropertyBool("Properties_PearsonVsPred" ).StoredProcessDescription =
			TaskString("Pearson_ResVsPred.StoredProcessDescription");
		residualsGroup1.GetPropertyBool("Properties_PearsonVsIndep").StoredProcessDescription =
			TaskString("Pearson_ResVsInd.StoredProcessDescription");

		plots.AddPlotGroup("ResidualPlotsGroup");

		// The predictions group must exist before the conditions below that refer to its flags are
		// set.
		PredictionsPropertyGroup predictionsGroup = new PredictionsPropertyGroup("PredictionsGroup", this);
		State.Properties.Add(predictionsGroup);

		PropertyCodeFragment procPrintNode = new PropertyCodeFragment("ProcPrint", this);
		procPrintNode.Fragments[0].Code = "PROC PRINT NOOBS DATA={0};\r\nRUN;\r\n";
		procPrintNode.Fragments[0].ParameterCount = 1;
		procPrintNode.Fragments[0].SetParameter(0, this /* GLMModel */, "CurrentInputDataName" );
		// The PRINT step appears only when Properties_ShowPredictions is checked.
		procPrintNode.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_ShowPredictions", this);
		State.Properties.Add(procPrintNode);
		
		// Update conditional sections
		
		
		PropertyGroup plotsGroup1 = GetPropertyGroup("PredictedPlotsGroup");
		// Plots need a dependent variable plus either an independent or a classification variable.
		// The CLASS alternative is included only when that role exists.
		if(State.Roles.Contains("RoleCLASS"))  {
			plotsGroup1.Condition.SetExpression("roleCount:RoleDEP > 0 & (roleCount:RoleINDEP > 0 | roleCount:RoleCLASS > 0)", this);
		}
		else {
			plotsGroup1.Condition.SetExpression("roleCount:RoleDEP > 0 & roleCount:RoleINDEP > 0", this);
		}


		PropertyGroup plotsGroup2 = GetPropertyGroup("ResidualPlotsGroup");
		if(State.Roles.Contains("RoleCLASS"))  {
			plotsGroup2.Condition.SetExpression("roleCount:RoleDEP > 0 & (roleCount:RoleINDEP > 0 | roleCount:RoleCLASS > 0)", this);
		}
		else {
			plotsGroup2.Condition.SetExpression("roleCount:RoleDEP > 0 & roleCount:RoleINDEP > 0", this);
		}

		// The plots property, like the plot OUTPUT statement after it, is emitted only when at
		// least one of the six plot checkboxes is set.
		plots.Condition.SetExpression(GetPlotsExpressionAnyChecked() , this);

		pOutput1.Condition.SetExpression(GetPlotsExpressionAnyChecked() , this);

		// The prediction OUTPUT statement needs a prediction source (original or additional data)
		// and no plot checked, which is the negation of the plot statement's condition.
		pOutput2.Condition.SetExpression(string.Format("({0} | {1}) & {2}", 
			"pGroup:PredictionsGroup.pBool:Properties_OriginalSample",
			"pGroup:PredictionsGroup.pBool:Properties_AdditionalData",
			GetPlotsExpressionNoneChecked()), this);
	}

	/// <summary>
	/// Defines the titles used in this task.
	/// </summary>
	public override void DefineTitles()
	{
		// Base definition
		base.DefineTitles();

		// Predictions group
		TitleSection tst = new TitleSection("TitleProcGENMOD", this);
		// The title text and its default are task strings; the section renders as a TITLE
		// statement.
		tst.Description = TaskString("TitleProc_Description");
		tst.Default = TaskString("TitleProc_Default");
		tst.GARRETRAOption = "TITLE";
		State.Titles.Add(tst);
		
		// Plots
		State.Titles.Add(((PlotsPropertyGroups) State.Properties["ProcGPlot"]).GPlotTitle);
		
		TitleSection predTitle = new TitleSection("TitlePredictions", this);
		predTitle.Description = TaskString("TitlePredictions_Description");
		predTitle.Default = TaskString("TitlePredictions_Default");
		// The predictions title shows only when predictions are printed; OnXmlStateChanged sets
		// this expression again after state loads.
		predTitle.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_ShowPredictions", this);
		predTitle.GARRETRAOption = "TITLE";
		State.Titles.Add(predTitle);

		// Footnote
		TitleSection footnote = new TitleSection("Footnote", this);
		// The footnote takes the framework's default text and a description from framework-scope
		// strings rather than this task's.
		footnote.Default = base.DefaultFootnote;
		footnote.Description = base.TaskString("DefaultFootnote_Description", TaskStringClass.Scope.Framework);
		footnote.GARRETRAOption = "FOOTNOTE";
		State.Titles.Add(footnote);
	}

	/// <summary>
	/// Defines the task's user interface.
	/// </summary>
	public override void DefineViews()
	{
		// Panels are added in the order they should appear. The BY role gets its own properties
		// panel inside the roles panel.
		TaskView view = new TaskView(this);
		view.AddPanel(TaskView.StandardPanels.Roles, HelpIDs.rbiviewDataRoles);
		view.SetPropertyControlForRole(State.Roles["RoleBY"], new ByPropertiesPanel(this) );
		
		// Add panels
		view.AddPanel(new ModelPanel());
		view.AddPanel(new ModelOptionsPanel());
		// The LS-means panel creates LSMeansEffectsPropertyGroup items inside the
		// LSMEffectsSettings group.
		view.AddPanel(new PostHocTestsPanel(typeof(LSMeansEffectsPropertyGroup), "LSMEffectsSettings", TaskString("LSMEANS.Title")));

		// GR properties	
		PlotsParentPanel plotsParent = new PlotsParentPanel();

		PredictedPlotsPanel predictedPlotPanel = new PredictedPlotsPanel();
		predictedPlotPanel.Property = GetPropertyGroup("PredictedPlotsGroup");
		predictedPlotPanel.HelpID = HelpIDs.lrgrdPredictedGraphs;

		ResidualPlotsPanel residualPlotPanel = new ResidualPlotsPanel();
		residualPlotPanel.Property = GetPropertyGroup("ResidualPlotsGroup");
		residualPlotPanel.HelpID = HelpIDs.lrgrdResidualGraphs;

		// The two plot panels are both listed under the parent panel and added to the view with it
		// as their parent.
		plotsParent.Panels.Add(predictedPlotPanel);
		plotsParent.Panels.Add(residualPlotPanel);


		view.AddPanel(plotsParent);

		// Passing plotsParent as the second argument nests these panels under the plots parent in
		// the view.
		view.AddPanel(predictedPlotPanel, plotsParent);
		view.AddPanel(residualPlotPanel, plotsParent);
		
		// Add Predictions plotsParent
		PredictionsPanel predParent = new PredictionsPanel();
		predParent.Property = GetPropertyGroup("PredictionsGroup");
		predParent.HelpID = HelpIDs.lrgrdPredictions;
		view.AddPanel(predParent);

		view.AddPanel(TaskView.StandardPanels.TitleFooter);
		
		Views.Add(view);
	}

	/// <summary>
	/// Defines the custom code used in this task.
	/// </summary>
	public override void DefineCustomCode()
	{
		// Each pair of pieces is wrapped around one statement in GARRETRACode. The names must
		// match the keys used there and in the migration.
		base.DefineCustomCode();

		// The plot piece names written by the migration are not added here, so those lookups
		// depend on pieces defined elsewhere.
		State.CustomCode.Add(new CustomCodePiece("BeforeProcGENMOD", this));
		State.CustomCode.Add(new CustomCodePiece("InProcGENMODBeforeSemicolon", this));
		State.CustomCode.Add(new CustomCodePiece("BeforeCLASS", this));
		State.CustomCode.Add(new CustomCodePiece("InCLASSBeforeSemicolon", this));

		State.CustomCode.Add(new CustomCodePiece("BeforeMODEL", this));
		State.CustomCode.Add(new CustomCodePiece("InMODELBeforeSemicolon", this));
		
		State.CustomCode.Add(new CustomCodePiece("BeforeLSMEANS", this));
		State.CustomCode.Add(new CustomCodePiece("InLSMEANSBeforeSemicolon", this));
	}

	/// <summary>
	/// Defines the data sets produced by this task.
	/// </summary>
	public override void DefineOutputDatasets()
	{
		// This dataset exists only while additional data for prediction is requested, and it keeps
		// input columns unused by the roles.
		Dataset TempInOdsDataset = new Dataset("WithAdditionalDataToPredict", this);
			TempInOdsDataset.RootName = "WADP";
			TempInOdsDataset.ContainsUnusedVarsFromInput = true;
			TempInOdsDataset.UnusedVarsNeeded = true;
			TempInOdsDataset.Condition.SetExpression( "pGroup:PredictionsGroup.pBool:Properties_AdditionalData", this);
			State.OutputData.Add(TempInOdsDataset);

		// AutoName lets the framework pick the sorted dataset's name from the SORT root.
		Dataset tempSortedDataset = new Dataset("Sorted", this);
		tempSortedDataset.RootName = "SORT";
		tempSortedDataset.AutoName = true;
		State.OutputData.Add(tempSortedDataset);

		Dataset tempPlot = new Dataset("OutDatasets_TempPlotOut", this);
		tempPlot.RootName = "TEMP";
		tempPlot.ShowLabel = false;
		// The temporary plot output is needed unless both the original sample and the additional
		// data are selected.
		tempPlot.Condition.SetExpression( string.Format("(!{0} | !{1})", 
			"pGroup:PredictionsGroup.pBool:Properties_AdditionalData",
			"pGroup:PredictionsGroup.pBool:Properties_OriginalSample"),  this);
		State.OutputData.Add(tempPlot);

		// This dataset is fetched rather than created, so it must already be in State.OutputData
		// when this runs.
		Dataset outDatasetsOut_1 = State.OutputData["OutDatasets_PredOut"];
			outDatasetsOut_1.ShowLabel = true;
			outDatasetsOut_1.RootName = "PRED";
			outDatasetsOut_1.Description = TaskString("IDS_GENMOD_DATASET_LABEL_PREDICTIONS");
			outDatasetsOut_1.DescriptionIncludesActiveData = true;
			outDatasetsOut_1.Condition.SetExpression( string.Format("({0} | {1}) & {2}", 
				"pGroup:PredictionsGroup.pBool:Properties_AdditionalData",
				"pGroup:PredictionsGroup.pBool:Properties_OriginalSample",
				"pGroup:PredictionsGroup.pBool:Properties_SavePredictions"), this);
			outDatasetsOut_1.ContainsUnusedVarsFromInput = true;
		// The temporary prediction dataset is used when predictions are not saved. Given any
		// prediction source, exactly one of it and the saved prediction dataset has a true
		// condition.
		Dataset tempPredOut = new Dataset("OutDatasets_TempPredOut", this);
			tempPredOut.RootName = "_PRED";
			tempPredOut.Condition.SetExpression( "!pGroup:PredictionsGroup.pBool:Properties_SavePredictions", this);
			State.OutputData.Add(tempPredOut);
	}

	/// <summary>
	/// Define the current input data which can change, depending upon what's checked in
	/// the user interface.
	/// </summary>
	public override void DefineCurrentInputData()
	{
		// The slot numbers set here are the CurrentInputData.State values that GARRETRACode
		// switches between.
		base.DefineCurrentInputData();

		// Slot order: 0 active data, 1 input with added prediction rows, 2 sorted data, 3
		// temporary plot output, 4 saved predictions, 5 temporary predictions.
		CurrentInputData.Set(0, ActiveData);
		CurrentInputData.Set(1, State.OutputData["WithAdditionalDataToPredict"]);
		CurrentInputData.Set(2, State.OutputData["Sorted"]);
		CurrentInputData.Set(3, State.OutputData["OutDatasets_TempPlotOut"]);
		CurrentInputData.Set(4, State.OutputData["OutDatasets_PredOut"]);
		CurrentInputData.Set(5, State.OutputData["OutDatasets_TempPredOut"]);
	}

	/// <summary>
	/// Define the dependencies that track dependencies between two state objects.
	/// </summary>
	public override void DefineStateObjectDependencies()
	{
		// Both prediction source flags are hooked to DataToPredictChanged, so dataset options
		// follow either checkbox; a missing flag is skipped.
		PropertyGroup predictGroup = State.Properties.GetPropertyGroup("PredictionsGroup");

		PropertyBool originalSampleOut = predictGroup.GetPropertyBool("Properties_OriginalSample");
		if (originalSampleOut != null)
		originalSampleOut.StateChanged += new StateChangedEventHandler(DataToPredictChanged);

		PropertyBool addSamplePredict = predictGroup.GetPropertyBool("Properties_AdditionalData");
		if (addSamplePredict != null)
			addSamplePredict.StateChanged += new StateChangedEventHandler(DataToPredictChanged);

		// The base dependencies are set up after this task's handlers are attached.
		base.DefineStateObjectDependencies();
	}

	#endregion

	#region Callbacks

	protected void RoleStateChanged(object sender, StateChangedEventArgs e)
	{
		// The event args are cast to RoleChangedEventArgs, so only role events should be routed
		// here.
		RoleChangedEventArgs re = (RoleChangedEventArgs)e;
		if (re.EventType == EventTypes.DataChanged || re.EventType == EventTypes.VariableTypesChanged) {
			string n = re.Role.Name;
			// Only independent and classification roles affect the no-intercept requirement, so
			// other role changes are ignored.
			if (n == "RoleCLASS" || n == "RoleINDEP") {
				// Update roles
				UpdateRequiredRoles();
			}
		}
	}

	protected void PropIncludeIntercept_StateChanged(object sender, StateChangedEventArgs e)
	{
		// Only value changes of the intercept flag trigger the update; other state events are
		// ignored.
		if (e.EventType == EventTypes.ValueChanged) { 
			UpdateRequiredRoles();
		}
	}
		
	private void UpdateRequiredRoles()
	{
		// If first parity then requirement, else optional
		// Intercept
		bool mustExist = this.State.Properties.GetPropertyBool("PropIncludeIntercept").Value;
		// With the intercept included, neither role is required. Without it, a role requires one
		// variable only when the other is empty. For example, INDEP with 2 variables and CLASS
		// with 0 gives CLASS minimum 0 and INDEP minimum 1; with both empty, both minimums are 1.
		this.State.Roles["RoleCLASS"].MinNumVars = mustExist ? 0 : ( this.State.Roles["RoleINDEP"].Variables.Count > 0 ? 0 : 1 );
		this.State.Roles["RoleINDEP"].MinNumVars = mustExist ? 0 : ( this.State.Roles["RoleCLASS"].Variables.Count > 0 ? 0 : 1);
	}

	private string GetPlotsExpressionNoneChecked()
	{
		// The six negated plot flags are joined with AND, making this the exact negation of
		// GetPlotsExpressionAnyChecked.
		return string.Format("!{0} & !{1} & !{2} & !{3} & !{4} & !{5}", 
			"pGroup:PredictedPlotsGroup.pGroup:Properties_PredictedPlots.pBool:Properties_ObsVsPred",
			"pGroup:PredictedPlotsGroup.pGroup:Properties_PredictedPlots.pBool:Properties_ObsVsIndep",
			"pGroup:ResidualPlotsGroup.pGroup:Properties_PearsonResidualPlots.pBool:Properties_PearsonVsPred",
			"pGroup:ResidualPlotsGroup.pGroup:Properties_PearsonResidualPlots.pBool:Properties_PearsonVsIndep",
			"pGroup:ResidualPlotsGroup.pGroup:Properties_PredictedResidualPlots.pBool:Properties_DevVsPred",
			"pGroup:ResidualPlotsGroup.pGroup:Properties_PredictedResidualPlots.pBool:Properties_DevVsIndep");
	}

	private string GetPlotsExpressionAnyChecked()
	{
		// The same six flag paths joined with OR; the condition is true as soon as any plot
		// checkbox is set.
		return string.Format("{0} | {1} | {2} | {3} | {4} | {5}", 
			"pGroup:PredictedPlotsGroup.pGroup:Properties_PredictedPlots.pBool:Properties_ObsVsPred",
			"pGroup:PredictedPlotsGroup.pGroup:Properties_PredictedPlots.pBool:Properties_ObsVsIndep",
			"pGroup:ResidualPlotsGroup.pGroup:Properties_PearsonResidualPlots.pBool:Properties_PearsonVsPred",
			"pGroup:ResidualPlotsGroup.pGroup:Properties_PearsonResidualPlots.pBool:Properties_PearsonVsIndep",
			"pGroup:ResidualPlotsGroup.pGroup:Properties_PredictedResidualPlots.pBool:Properties_DevVsPred",
			"pGroup:ResidualPlotsGroup.pGroup:Properties_PredictedResidualPlots.pBool:Properties_DevVsIndep");
	}
	#endregion
	
	#region Other Event Handling

	public virtual void DataToPredictChanged(object sender, StateChangedEventArgs e)
	{
		// Find the predictions group
		PropertyGroup pGroup = State.Properties.GetPropertyGroup("PredictionsGroup");
		// The handler gives up quietly if either flag or either prediction dataset is missing.
		PropertyBool pBool1 = pGroup.GetPropertyBool("Properties_OriginalSample");
		if( pBool1 == null ) {
			return;
		}
		bool computePredsOnOriginal = pBool1.Value;
		PropertyBool pBool2 = pGroup.GetPropertyBool("Properties_AdditionalData");
		if( pBool2 == null ) {
			return;
		}
		bool computePredsOnNewData = pBool2.Value;
					
		// Both the saved and the temporary prediction datasets receive the same options, so either
		// one gets the filtering.
		Dataset outData = State.OutputData["OutDatasets_PredOut"];
		if( outData == null ) {
			return;
		}
		Dataset tempOutData = State.OutputData["OutDatasets_TempPredOut"];
		if( tempOutData == null ) {
			return;
		}
							
		/*
		 * If we're not computing predictions on the original sample
		 * and the dataset containing variable values to be predicted
		 * includes the original sample, we need to remove it from
		 * the output data of the Predictions Results tab.
		 */
		
		if( !computePredsOnNewData ) {
			// Without additional data there are no flagged rows, so any earlier DROP or WHERE
			// option is cleared.
			outData.Options = "";
			tempOutData.Options = "";
		} else {
			// When both sources are used, every row is kept and only the flag column is dropped
			// from the output.
			if( computePredsOnOriginal && computePredsOnNewData ) {
				PropertyString pString = pGroup.GetPropertyString("Properties_AdditionalDataFlagName");
				string options = "DROP=" + pString.Value;
				outData.Options = options;
				tempOutData.Options = options;
			} else if( (!computePredsOnOriginal) && computePredsOnNewData ) {
				// When only additional data is used, the WHERE option keeps the rows whose flag
				// column is false, which excludes rows from the original sample.
				PropertyString pString = pGroup.GetPropertyString("Properties_AdditionalDataFlagName");
				string options = "WHERE=(NOT " + pString.Value + ")";
				outData.Options = options;
				tempOutData.Options = options;
			} else {
				// do nothing...
			}
		}
	}

	/// <summary>
	/// Perform operations when an XmlState changed has occurred.
	/// </summary>
	/// <param name="e">The event data.</param>
	/// <remarks>If when loading the <code>XmlState</code> we have not loaded the nodes,
	/// during the state generation we still need to refresh the 'conditionable' parameters.</remarks>
	protected override void OnXmlStateChanged(EventArgs e)
	{
		// The base class reloads state first; the title condition is then set again so it refers
		// to the current predictions flag.
		base.OnXmlStateChanged (e);
		
		/*
		* Reset the expression used in the title condition depending upon
		* whether task is loading from storedprocess 
		*/
		TitleSection predTitle = State.Titles["TitlePredictions"];
		predTitle.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_ShowPredictions", this);
	}

	#endregion
}
}
