/*
 * Builds a linear-regression task for a task framework: it declares roles, properties, titles,
 * custom-code slots, output datasets, input-data slots and a view, then assembles PROC REG code
 * from them. DefineProperties binds to RoleDEP, RoleINDEP and RoleBY, which DefineRoles creates,
 * and DefineTitles casts the ProcGPlot property that DefineProperties adds, so these methods
 * depend on that order. GARRETRACode emits code in a fixed sequence: prediction setup, sort,
 * titles, PROC REG, MODEL, OUTPUT, labels, RUN/QUIT, plots, then printed predictions. Along the
 * way it moves CurrentInputData.State between the dataset slots registered in
 * DefineCurrentInputData. ProcessPre3TaskStateXML rebuilds this state from older saved XML. Event
 * handlers keep output dataset options, helper column names and the dependent role consistent when
 * prediction options, the active data or the loaded state change.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.EG.AddIns;
using GARRETRA.EG.Controls;
using GARRETRA.EG.Tasks.CommonTaskClasses;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.Tasks.LinearRegression
{
    /// <summary>
    /// Summary description for LinearRegressionModel.
    /// </summary>
    public class LinearRegressionModel : GARRETRA.EG.Tasks.Framework.TaskModel
    {
        #region Construction

        /// <summary>
        /// Sets the task's identity and requirements before any Define method runs: resource keys
        /// for its texts, category, class id, the need for input data with at least one numeric
        /// column, list output, required and optional products, and version 3.0.
        /// </summary>
        public LinearRegressionModel()
        {
            // The add-in name is the full name of whichever assembly this class is compiled into,
            // so it follows that assembly rather than a fixed string.
            this._AddInName = Assembly.GetExecutingAssembly().FullName;

            // These are keys passed to TaskString rather than display text; the same
            // "_AddInDescription" key is used as the warning caption in OnXmlStateChanged.
            base.AddInDescriptionKey = "_AddInDescription";
            base.FriendlyNameKey = "_FriendlyName";
            base.TaskNameKey = "_TaskName";
            this._TaskCategoryID = GARRETRA.EG.Tasks.Framework.TaskModel.TaskCategories.LinearModels;
            base.TaskDescriptionKey = "_TaskDescription";
            // The class id comes from the shared TaskGlobals table, so every instance of this task
            // reports the same GUID.
            this._CLSID = TaskGlobals.TaskGUID(TaskGlobals.Tasks.LinearRegressionTaskGUID);
            this._RequiresData = true;
            this._GeneratesListOutput = true;
            base.ProcsUsedKey = "_ProcsUsed";
            
            // BaseAndSTAT must be present for the task to run, while GRAPH is only optional.
            this._ProductsRequired = GARRETRA.EG.Tasks.Framework.TaskModel.GARRETRAProducts.BaseAndSTAT;
            this._ProductsOptional = GARRETRA.EG.Tasks.Framework.TaskModel.GARRETRAProducts.GRAPH;
            
            // Major version 3 is the format this class reads and writes directly; state saved
            // before version 3 is converted by ProcessPre3TaskStateXML.
            this._MajorVersion = 3;
            this._MinorVersion = 0;
            // At least one numeric column is required, which matches RoleDEP needing exactly one
            // variable.
            this._NumericColsRequired = 1;
            
            base.PreserveDatasetType = true;
        }
        
        #endregion

        #region Task version migration

        /// <summary>
        /// Convert XML from older versions of this task to the current version.
        /// </summary>
        /// <param name="XMLPre3">The 2.x state XML.</param>
        /// <param name="GUID3">The 3.0 task GUID returned by the migration.</param>
        /// <param name="XML3">The converted 3.0 state XML.</param>
        public void ProcessPre3TaskStateXML(string XMLPre3, ref string GUID3, out string XML3)
        {
            // Converts the XML in two passes over the children of the document's first node. The
            // first pass collects values that later nodes depend on. The second pass maps every
            // other known node onto roles, properties, titles and custom code. Each node of the
            // second pass is wrapped in its own try block.
            XmlDocument docPre3 = new XmlDocument();
            string dataPackageName = string.Empty;

            // load the old state
            this.EnablePre3TaskMigration();
            // Migration mode is switched on and the model connected before anything else, because
            // every later step reads or writes State, Roles or ActiveData.
            base.Connect(null);

            // LoadXml is outside any try block, so malformed XML throws straight to the caller and
            // no state is converted.
            docPre3.LoadXml(XMLPre3);

            // First pass: data package name and regressors
            foreach (XmlNode node in docPre3.FirstChild.ChildNodes)
            {
                // The first pass handles only two node names. The data package name is captured so
                // the second pass can use it for dataset names wherever m_strDMServer sits in the
                // file. Regressors go into RoleINDEP first, and the effects list is populated from
                // that role, so m_saInclude later has options to match.
                switch (node.Name)
                {
                    case "m_strDMServer":
                        // A node without a Value attribute makes GetNamedItem return null here;
                        // this pass has no try block, so that exception leaves the method.
                        dataPackageName = node.Attributes.GetNamedItem("Value").Value;
                        break;
                    case "m_listRegressorVars":
                        base.XmlNodeToByRole(node, "RoleINDEP");
                        break;
                }
            }
            //Convert the old state to the new state
            string fSLE = string.Empty;
            // fSLE and fSLS hold the raw second significance-level strings until the
            // selection-method node needs them for STEPWISE; they stay empty if those nodes have
            // not been seen.
            string fSLS = string.Empty;
            // In the second pass, a failure on one node is reported by the catch block below and
            // the loop moves on to the next node, so a partly converted state is still returned.
            foreach (XmlNode node in docPre3.FirstChild.ChildNodes)
            {
                try
                {
                switch (node.Name)
                {
                    // These names carry nothing that maps to the new state and are skipped.
                    case "#comment":
                    case "strFriendlyName":
                    case "m_listVARVars":
                    case "m_bDirty":
                        break;

                    case "m_listByVars":
                        base.XmlNodeToByRole(node, "RoleBY");
                        break;

                    case "m_strFreqVar":
                        // An empty Value means no frequency variable. Otherwise the name is looked
                        // up in the active data's columns, so the variable must exist there.
                        Role freqRole = base.State.Roles["RoleFREQ"];
                        string freqVar = node.Attributes.GetNamedItem("Value").Value;
                        if (freqVar.Length > 0)
                        {
                            freqRole.Variables.Add(base.ActiveData.Columns[freqVar]);
                        }
                        break;

                    case "m_strWeightVar":
                        // Handled the same way as the frequency variable, but for the weight role.
                        Role weightRole = base.State.Roles["RoleWEIGHT"];
                        string weightVar = node.Attributes.GetNamedItem("Value").Value;
                        if (weightVar.Length > 0)
                        {
                            weightRole.Variables.Add(base.ActiveData.Columns[weightVar]);
                        }
                        break;

                    case "m_strPredOutTablePerm":
                        // The old permanent prediction table name becomes the name of the
                        // OutDatasets_PredOut output, with the package name found in the first
                        // pass.
                        base.XmlNodeValueToOutputDataSetName("OutDatasets_PredOut", node, dataPackageName);
                        break;

                    case "m_lPredictionsOptions":
                        // The value is a bit mask; each bit sets one prediction checkbox and every
                        // listed checkbox is overwritten, not just the set ones. For example 37
                        // (32+4+1) turns on OriginalSample, AdditionalStatsPredLimits and
                        // SavePredictions, and turns the others off.
                        int opts = Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        PropertyGroup g = base.State.Properties.GetPropertyGroup("PredictionsGroup");
                        PropertyBool pb = g.GetPropertyBool("Properties_OriginalSample");
                        pb.Value = ((opts & 1) == 1);

                        // Residual and prediction-limit flags live in a nested group inside
                        // PredictionsGroup, not in PredictionsGroup itself.
                        PropertyGroup s = g.GetPropertyGroup("Properties_AdditionalStats");
                        pb = s.GetPropertyBool("AdditionalStatsResidual");
                        pb.Value = ((opts & 2) == 2);
                        pb = s.GetPropertyBool("AdditionalStatsPredLimits");
                        pb.Value = ((opts & 4) == 4);

                        pb = g.GetPropertyBool("Properties_AdditionalData");
                        pb.Value = ((opts & 8) == 8);
                        pb = g.GetPropertyBool("Properties_ShowPredictions");
                        pb.Value = ((opts & 16) == 16);
                        pb = g.GetPropertyBool("Properties_SavePredictions");
                        pb.Value = ((opts & 32) == 32);
                        pb = g.GetPropertyBool("Properties_SaveDiagnosticStats");
                        pb.Value = ((opts & 64) == 64);
                        pb = g.GetPropertyBool("Properties_DisplayOutput");
                        // Bit 128 is inverted: DisplayOutput is true when the bit is clear. In the
                        // example 37, bit 128 is clear, so output is displayed.
                        pb.Value = !((opts & 128) == 128);
                        break;

                    case "m_strDataToPredict":
                        // The old name of the dataset to score becomes the AdditionalDataToPredict
                        // input, qualified with the package name from the first pass.
                        base.XmlNodeValueToInputDataSetName("AdditionalDataToPredict", node, dataPackageName);
                        break;

                    case "m_arySections":
                        // Each pair maps an old section identifier string to a title section name
                        // created in DefineTitles. A section name missing there would leave that
                        // title unconverted.
                        base.XmlNodeToTitles(node, new string[,] { {"16009", "TitleProcReg"},
                        {"16015", "TitlePlots"},
                        {"16018", "TitlePredictions"},
                        {"28020", "Footnote"}});
                        break;

                    case "m_mapTaskVarLabels":
                        base.XmlNodeToTaskVarLabel(node);
                        break;

                    case "m_mapTaskVarFormats":
                        base.XmlNodeToTaskVarFormat(node);
                        break;

                    case "m_mapCodeStatements":
                        // Each child is one saved statement. Its resource id decides which
                        // custom-code slots receive the code, and its code pieces supply the text.
                        foreach (XmlNode stmt in node.ChildNodes)
                        {
                            // ResID is reset for each statement and filled from m_lResID. That
                            // child must come before m_aryCodePieces, or the switch below sees an
                            // empty id and throws.
                            string ResID = string.Empty;
                            foreach (XmlNode stmtChild in stmt.ChildNodes)
                            {
                                switch (stmtChild.Name)
                                {
                                    case "#comment":
                                    case "m_lID":
                                    case "m_bEnabled":
                                        break;

                                    case "m_lResID":
                                        ResID = stmtChild.Attributes.GetNamedItem("Value").Value;
                                        break;

                                    case "m_aryCodePieces":
                                        foreach (XmlNode cpiece in stmtChild.ChildNodes)
                                        {
                                            // code is reset for each piece and filled from
                                            // m_lstrCode. The actual assignment waits until
                                            // m_strLabel is reached, so m_lstrCode must come
                                            // before it within the piece or empty text is stored.
                                            string code = string.Empty;
                                            foreach (XmlNode cpieceChild in cpiece.ChildNodes)
                                            {
                                                switch (cpieceChild.Name)
                                                {
                                                    case "#comment":
                                                    case "m_lActualSkipAmount":
                                                    case "m_strIf":
                                                    case "m_strThen":
                                                    case "m_strElse":
                                                    case "m_dataSource":
                                                    case "m_lGARRETRACode":
                                                    case "m_bInRange":
                                                    case "m_aryParams":
                                                        break;

                                                    case "m_lstrCode":
                                                        code = cpieceChild.Attributes.GetNamedItem("Value").Value;
                                                        break;

                                                    case "m_strLabel":
                                                            // Choosing the slot at m_strLabel ties each stored
                                                            // text to the ResID of its own statement.
                                                            switch (ResID)
                                                            {
                                                                case "8500":    // INSERT BEFORE PROC statement
                                                                    // Within every id, the piece named m_aryCodePieces_0
                                                                    // goes to the slot before a statement and
                                                                    // m_aryCodePieces_1 to the slot inside it before the
                                                                    // semicolon. Pieces with any other name are ignored.
                                                                    if (cpiece.Name == "m_aryCodePieces_0")
                                                                        this.State.CustomCode["BeforeProcReg"].UserCode = code;
                                                                    else if (cpiece.Name == "m_aryCodePieces_1")
                                                                        this.State.CustomCode["InProcRegBeforeSemicolon"].UserCode = code;
                                                                    break;
                                                                case "8502":    // INSERT AFTER Model statement but BEFORE the semicolon and RUN
                                                                    if (cpiece.Name == "m_aryCodePieces_0")
                                                                        this.State.CustomCode["BeforeModelStmt"].UserCode = code;
                                                                    else if (cpiece.Name == "m_aryCodePieces_1")
                                                                        this.State.CustomCode["InModelStmtBeforeSemicolon"].UserCode = code;
                                                                    break;
                                                                case "8505":    // INSERT BEFORE PROC GPLOT statement
                                                                    if (cpiece.Name == "m_aryCodePieces_0")
                                                                        this.State.CustomCode["Plots_Before_ProcGPLOT"].UserCode = code;
                                                                    else if (cpiece.Name == "m_aryCodePieces_1")
                                                                        this.State.CustomCode["Plots_ProcGPLOT_BeforeSemicolon"].UserCode = code;
                                                                    break;
                                                                case "8506":    // INSERT BEFORE ANY GPLOT statements (creating plots), after PROC GPLOT statement
                                                                    // One old slot covered all plot statements, so the
                                                                    // same text is copied into the before-slot of each
                                                                    // of the fourteen plot kinds.
                                                                    if (cpiece.Name == "m_aryCodePieces_0")
                                                                    {
                                                                        this.State.CustomCode["Plots_Before_PredictedObsVsPred"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_PredictedObsVsIndep"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_ResidualOrdVsPredY"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_ResidualOrdVsIndep"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_ResidualStandVsPredY"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_ResidualStandVsIndep"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_ResidualStudVsPredY"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_ResidualStudVsIndep"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_InfluenceDffVsPredY"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_InfluenceDffVsIndep"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_InfluenceLevVsPredY"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_InfluenceLevVsIndep"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_InfluenceCovVsPredY"].UserCode = code;
                                                                        this.State.CustomCode["Plots_Before_InfluenceCovVsIndep"].UserCode = code;
                                                                    }
                                                                    else if (cpiece.Name == "m_aryCodePieces_1")
                                                                    {
                                                                        this.State.CustomCode["Plots_PredictedObsVsPred_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_PredictedObsVsIndep_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_ResidualOrdVsPredY_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_ResidualOrdVsIndep_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_ResidualStandVsPredY_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_ResidualStandVsIndep_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_ResidualStudVsPredY_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_ResidualStudVsIndep_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_InfluenceDffVsPredY_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_InfluenceDffVsIndep_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_InfluenceLevVsPredY_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_InfluenceLevVsIndep_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_InfluenceCovVsPredY_BeforeSemicolon"].UserCode = code;
                                                                        this.State.CustomCode["Plots_InfluenceCovVsIndep_BeforeSemicolon"].UserCode = code;
                                                                    }
                                                                    break;
                                                                case "8507":    // INSERT BEFORE PROC PRINT statement
                                                                    if (cpiece.Name == "m_aryCodePieces_0")
                                                                        this.State.CustomCode["PredictionsPropertyGroup_BeforeProcPrint"].UserCode = code;
                                                                    else if (cpiece.Name == "m_aryCodePieces_1")
                                                                        this.State.CustomCode["PredictionsPropertyGroup_InProcPrint"].UserCode = code;
                                                                    break;
                                                                case "28035":
                                                                    // This id feeds the framework-level slots that wrap
                                                                    // the whole task rather than a single statement.
                                                                    if (cpiece.Name == "m_aryCodePieces_0")
                                                                        this.State.CustomCode["Framework_BeforeTaskHousekeepingCode"].UserCode = code;
                                                                    else if (cpiece.Name == "m_aryCodePieces_1")
                                                                        this.State.CustomCode["Framework_AfterTaskCode"].UserCode = code;
                                                                    break;

                                                                default:
                                                                    // An unknown id throws. The catch at the end of the
                                                                    // loop reports it, and the remaining statements of
                                                                    // this m_mapCodeStatements node are not processed.
                                                                    throw new Exception("Unhandled custom code piece (ResID=" + ResID + ")");
                                                            }

                                                            break;
                                                    default:
                                                        break;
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

                    case "m_iCurrentTabIndex":
                        break;

                    case "m_listDepVars":
                        base.XmlNodeToByRole(node, "RoleDEP");
                        break;

                    case "m_lPredLimits":
                        PropertyGroup predPlotsGroup = base.State.Properties.GetPropertyGroup("PredictedPlotsGroup");
                        PropertyOptionList poPredLim = predPlotsGroup.Properties["Properties_ShowLimits"] as PropertyOptionList;
                        // The saved number is used directly as the index into the ShowLimits
                        // option list. It is converted without an explicit culture, unlike the
                        // mask fields.
                        poPredLim.SelectedIndex = Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value);
                        break;

                    case "m_fResidualPlots":
                        PropertyGroup resPlotsGroup = base.State.Properties.GetPropertyGroup("ResidualPlotsGroup");
                        PropertyGroup predsyPlot = resPlotsGroup.GetPropertyGroup("Properties_ResidualPredYPlots");
                        PropertyBool oPred = predsyPlot.GetPropertyBool("Properties_OrdVsPredY");
                        // Bits 1, 2 and 4 select the residual-versus-predicted plots, and 8, 16
                        // and 32 the residual-versus-independent plots. For example 9 (8+1) turns
                        // on OrdVsPredY and OrdVsIndep only.
                        oPred.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 1) == 1;
                        PropertyBool sPred = predsyPlot.GetPropertyBool("Properties_StandVsPredY");
                        sPred.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 2) == 2;
                        PropertyBool stPred = predsyPlot.GetPropertyBool("Properties_StudVsPredY");
                        stPred.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 4) == 4;
                        PropertyGroup isyPlot = resPlotsGroup.GetPropertyGroup("Properties_ResidualIndepPlots");
                        PropertyBool oInd = isyPlot.GetPropertyBool("Properties_OrdVsIndep");
                        oInd.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 8) == 8;
                        PropertyBool sInd = isyPlot.GetPropertyBool("Properties_StandVsIndep");
                        sInd.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 16) == 16;
                        PropertyBool stInd = isyPlot.GetPropertyBool("Properties_StudVsIndep");
                        stInd.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 32) == 32;
                        break;
                    case "m_fPredictedPlots":
                        PropertyGroup predPlots = base.State.Properties.GetPropertyGroup("PredictedPlotsGroup");
                        PropertyGroup predPlot = predPlots.GetPropertyGroup("Properties_PredictedPlots");
                        PropertyBool oHat = predPlot.GetPropertyBool("Properties_ObsVsPred");
                        // Bit 1 is observed versus predicted and bit 2 observed versus
                        // independent, so a saved 3 turns both on.
                        oHat.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 1) == 1;
                        PropertyBool iHat = predPlot.GetPropertyBool("Properties_ObsVsIndep");
                        iHat.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 2) == 2;
                        break;
                    case "m_fInfluencePlots":
                        PropertyGroup infPlotsGroup = base.State.Properties.GetPropertyGroup("InfluencePlotsGroup");
                        PropertyGroup predHouInf = infPlotsGroup.GetPropertyGroup("Properties_InfluencePredYPlots");
                        PropertyBool dfHat = predHouInf.GetPropertyBool("Properties_DffVsPredY");
                        // Same layout as the residual mask. For example 6 (4+2) turns on
                        // LevVsPredY and CovVsPredY and clears the other four.
                        dfHat.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 1) == 1;
                        PropertyBool hHat = predHouInf.GetPropertyBool("Properties_LevVsPredY");
                        hHat.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 2) == 2;
                        PropertyBool cHat = predHouInf.GetPropertyBool("Properties_CovVsPredY");
                        cHat.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 4) == 4;
                        PropertyGroup infIndPlots = infPlotsGroup.GetPropertyGroup("Properties_InfluenceIndepPlots");
                        PropertyBool dfInd = infIndPlots.GetPropertyBool("Properties_DffVsIndep");
                        dfInd.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 8) == 8;
                        PropertyBool hInd = infIndPlots.GetPropertyBool("Properties_LevVsIndep");
                        hInd.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 16) == 16;
                        PropertyBool cInd = infIndPlots.GetPropertyBool("Properties_CovVsIndep");
                        cInd.Value = (Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value) & 32) == 32;
                        break;
                    case "m_bUseInclude":
                        break;
                    case "m_strConfidenceLevel":
                        PropertyConfidenceLevel cl = base.State.Properties.GetPropertyConfidenceLevel("Properties_ConfidenceLevel");
                        // The saved text is read with invariant culture as a percentage, so "95"
                        // becomes 95.0 and "99.5" becomes 99.5 before SetPercentValue.
                        double confLevel = Convert.ToDouble(node.Attributes.GetNamedItem("Value").Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        cl.SetPercentValue(confLevel);
                        break;

                    case "m_strSLE_0":
                        // The _0 variants set the SLE and SLS properties at once. The _1 variants
                        // are only kept as strings for the STEPWISE case below.
                        base.XmlNodeValueToPropertyDouble("Properties_SLE", node);
                        break;
                    case "m_strSLE_1":
                        fSLE = node.Attributes.GetNamedItem("Value").Value;
                        break;
                    case "m_strSLS_0":
                        base.XmlNodeValueToPropertyDouble("Properties_SLS", node);
                        break;
                    case "m_strSLS_1":
                        fSLS = node.Attributes.GetNamedItem("Value").Value;
                        break;

                    case "m_fModelEstOptions":
                        // Six bits go to the estimate options and two to the correlation options,
                        // and every listed option is overwritten. For example 129 (128+1) selects
                        // CLB and STB and clears SS1, SS2, CORRB, COVB, PCORR and SCORR.
                        int eo = Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        PropertyOptionList opEstimate = base.State.Properties.GetPropertyOptionList("Properties_EstimateOptions");
                        PropertyOptionList.Option opSel = opEstimate.Options["CLB"];
                        opSel.Selected = ((eo & 1) == 1);
                        opSel = opEstimate.Options["SS1"];
                        opSel.Selected = ((eo & 2) == 2);
                        opSel = opEstimate.Options["SS2"];
                        opSel.Selected = ((eo & 4) == 4);
                        opSel = opEstimate.Options["CORRB"];
                        opSel.Selected = ((eo & 8) == 8);
                        opSel = opEstimate.Options["COVB"];
                        opSel.Selected = ((eo & 16) == 16);
                        opSel = opEstimate.Options["STB"];
                        // Bit 128 belongs to STB, while bits 32 and 64 belong to the separate
                        // correlations list below.
                        opSel.Selected = ((eo & 128) == 128);
                        PropertyOptionList opCorr = base.State.Properties.GetPropertyOptionList("Properties_CorrelationsOptions");
                        opSel = opCorr.Options["PCORR"];
                        opSel.Selected = ((eo & 32) == 32);
                        opSel = opCorr.Options["SCORR"];
                        opSel.Selected = ((eo & 64) == 64);
                        break;
                    case "m_fModelDiagOptions":
                        // Seven diagnostic bits from 1 to 64. For example 12 (8+4) selects TOL and
                        // VIF only.
                        int dopts = Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        PropertyOptionList opDiags = base.State.Properties.GetPropertyOptionList("Properties_Diagnostics");
                        PropertyOptionList.Option opSel2 = opDiags.Options["COLLIN"];
                        opSel2.Selected = ((dopts & 1) == 1);
                        opSel2 = opDiags.Options["COLLINOINT"];
                        opSel2.Selected = ((dopts & 2) == 2);
                        opSel2 = opDiags.Options["TOL"];
                        opSel2.Selected = ((dopts & 4) == 4);
                        opSel2 = opDiags.Options["VIF"];
                        opSel2.Selected = ((dopts & 8) == 8);
                        opSel2 = opDiags.Options["SPEC"];
                        opSel2.Selected = ((dopts & 16) == 16);
                        opSel2 = opDiags.Options["ACOV"];
                        opSel2.Selected = ((dopts & 32) == 32);
                        opSel2 = opDiags.Options["DW"];
                        opSel2.Selected = ((dopts & 64) == 64);
                        break;
                    case "m_fModelFitStats":
                        // Nine fit-statistic bits from 1 to 256. For example 288 (256+32) selects
                        // ADJRSQ and RMSE only.
                        int mfs = Convert.ToInt32(node.Attributes.GetNamedItem("Value").Value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        PropertyOptionList opFit = base.State.Properties.GetPropertyOptionList("Properties_ModelFitStatistics");
                        PropertyOptionList.Option opSel3 = opFit.Options["CP"];
                        opSel3.Selected = ((mfs & 1) == 1);
                        opSel3 = opFit.Options["AIC"];
                        opSel3.Selected = ((mfs & 2) == 2);
                        opSel3 = opFit.Options["BIC"];
                        opSel3.Selected = ((mfs & 4) == 4);
                        opSel3 = opFit.Options["SBC"];
                        opSel3.Selected = ((mfs & 8) == 8);
                        opSel3 = opFit.Options["PC"];
                        opSel3.Selected = ((mfs & 16) == 16);
                        opSel3 = opFit.Options["ADJRSQ"];
                        opSel3.Selected = ((mfs & 32) == 32);
                        opSel3 = opFit.Options["SSE"];
                        opSel3.Selected = ((mfs & 64) == 64);
                        opSel3 = opFit.Options["MSE"];
                        opSel3.Selected = ((mfs & 128) == 128);
                        opSel3 = opFit.Options["RMSE"];
                        opSel3.Selected = ((mfs & 256) == 256);
                        break;

                    case "m_lSelectionMethod":
                        // Codes "1" to "8" pick FORWARD through CP. Any other value, including
                        // empty, leaves the method at NONE.
                        string type = node.Attributes.GetNamedItem("Value").Value;
                        PropertyOptionList box = base.State.Properties.GetPropertyOptionList("Properties_ModelSelectionMethod");
                        switch (type)
                        {
                            case "1":
                                box.Value = box.Options["FORWARD"];
                                break;
                            case "2":
                                box.Value = box.Options["BACKWARD"];
                                break;
                            case "3":
                                PropertyDouble sle = base.State.Properties.GetPropertyDouble("Properties_SLE");
                                // For STEPWISE, SLE and SLS are overwritten from the stashed _1
                                // strings. This relies on m_strSLE_1 and m_strSLS_1 appearing
                                // earlier in the file; otherwise the empty strings fail to convert
                                // and the catch below reports this node.
                                sle.Value = Convert.ToDouble(fSLE, System.Globalization.NumberFormatInfo.InvariantInfo);
                                PropertyDouble sls = base.State.Properties.GetPropertyDouble("Properties_SLS");
                                sls.Value = Convert.ToDouble(fSLS, System.Globalization.NumberFormatInfo.InvariantInfo);
                                box.Value = box.Options["STEPWISE"];
                                break;
                            case "4":
                                box.Value = box.Options["MAXR"];
                                break;
                            case "5":
                                box.Value = box.Options["MINR"];
                                break;
                            case "6":
                                box.Value = box.Options["RSQUARE"];
                                break;
                            case "7":
                                box.Value = box.Options["ADJRSQ"];
                                break;
                            case "8":
                                box.Value = box.Options["CP"];
                                break;
                            default:
                                box.Value = box.Options["NONE"];
                                break;
                        }
                        break;

                    case "m_bWLS":
                        break;

                    case "m_bIntercept":
                        // The saved boolean becomes the intercept property, whose false value
                        // emits NOINT.
                        base.XmlNodeValueToPropertyBool("Properties_IncludeIntercept", node);
                        break;

                    case "m_saInclude":
                        // Each saved value is matched against the GARRETRAOption of the effects
                        // options, which come from RoleINDEP as loaded in the first pass.
                        PropertyOptionList inclList = this.State.Model.GetPropertyOptionList("Properties_EffectsToInclude");
                        foreach (System.Xml.XmlNode xn in node.ChildNodes)
                        {
                            string val = xn.Attributes.GetNamedItem("Value").Value;

                            // Empty values are skipped. The first matching option is selected and
                            // the search stops, so a duplicate option code is never selected
                            // twice.
                            if (val != System.String.Empty)
                                for (int i = 0; i < inclList.Options.Count; i++)
                                    if (inclList.Options[i].GARRETRAOption == val)
                                    {
                                        inclList.Options[i].Selected = true;
                                        break;
                                    }
                        }
                        break;

                    // These older fields are listed only to make clear they are dropped; they fall
                    // through to the default with everything else unknown.
                    case "m_listOutputVars":
                    case "m_fOutputDatasetIsFile":
                    case "m_fOutputDatasetCreate":
                    case "m_listOutputDatasets":
                    case "m_listGARRETRATitles":
                    case "m_listRTFTitles":
                    case "m_bCreateModelFitOutputTable":
                    case "m_strModelFitOutputTableName":
                    case "m_strDMActiveDataSource":
                    case "m_strDMTableName":
                    case "m_strDMCommand":
                    case "m_strDMProviderSource":
                    case "m_mapOutputDataSets":
                    case "m_lActiveStatementID":
                    case "m_aryStatementIDs":
                    case "m_bTestParameterizedCode":
                    case "m_bSaveParameterizedCode":
                    case "m_bUseReplaceableValues":
                    case "m_lShowLabels":
                    case "m_lSortByNameAscending":
                    case "m_lMeansValuesToPlot":
                    case "m_lMeansSEBars":
                    case "m_lCurrentPlotTab":
                    default:
                        break;
                }
                }
                catch (Exception exception)
                {
                    String title = "Task Migration for Linear Regression";
                    // The message names the failing node and includes the exception text and stack
                    // trace. After the box is closed the loop continues with the next node.
                    String message = String.Format("The task failed to migrate {0}\r\r{1}\r{2}",  node.Name, exception.Message, exception.StackTrace);
                    EGMessageBox.Show(message, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            // Return the converted XML.
            XML3 = this.XmlState;

        }

        #endregion
        #region Layout

        /// <summary>
        /// Creates the five roles the rest of the task refers to by name: dependent, independent,
        /// BY, frequency and weight.
        /// </summary>
        public override void DefineRoles()
        {
            // Customize the captions of the columns listing role names and labels.
            this.State.Roles.ColumnsTitle = TaskString("State.Roles.ColumnsTitle");
            // The two captions go to the role list columns; they come from task resources so they
            // can be translated.
            this.State.Roles.RolesTitle = TaskString("State.Roles.RolesTitle");
            this.State.Roles.Add(new GARRETRA.EG.Tasks.Framework.Role("RoleDEP", this));
            GARRETRA.EG.Tasks.Framework.Role RoleDEP = this.State.Roles["RoleDEP"];
            RoleDEP.Label = TaskString("RoleDEP.Description");
            // Min and max of 1 make the dependent role take exactly one variable.
            // OnXmlStateChanged enforces the same limit on loaded state.
            RoleDEP.MinNumVars = 1;
            RoleDEP.MaxNumVars = 1;
            GARRETRA.EG.Tasks.Framework.Role INDEPENDENT_ROLE = new GARRETRA.EG.Tasks.Framework.Role("RoleINDEP", this);
            INDEPENDENT_ROLE.Label = TaskString("RoleINDEP.Description");
            // RoleINDEP may be empty. Many properties defined later test role:RoleINDEP.count > 0
            // and stay hidden until it has variables.
            INDEPENDENT_ROLE.MinNumVars = 0;
            INDEPENDENT_ROLE.MaxNumVars = 0;
            this.State.Roles.Add(INDEPENDENT_ROLE);
            Role byRole = new Role("RoleBY", this);
            // Condition 0 of the BY role is a constant-true expression. Condition 1 is set at the
            // end of DefineProperties to depend on whether plots are generated.
            byRole.Conditions[0].SetExpression("1 = 1", this);
            this.State.Roles.Add(byRole);
            // Frequency and weight are plain roles with the framework's default limits.
            this.State.Roles.Add(new GARRETRA.EG.Tasks.Framework.Role("RoleFREQ", this));
            this.State.Roles.Add(new GARRETRA.EG.Tasks.Framework.Role("RoleWEIGHT", this));
        }

        /// <summary>
        /// Adds the code fragments, model options, plot groups and prediction group that
        /// GARRETRACode and the views look up by name. Renaming any of these string keys means
        /// changing every lookup, including the migration code. The conditions that need the
        /// finished plot groups are set last, after all three AddPlotGroup calls.
        /// </summary>
        public override void DefineProperties()
        {
            base.DefineProperties();

            GARRETRA.EG.Tasks.Framework.PropertyCodeFragment ProcRegGroup = new GARRETRA.EG.Tasks.Framework.PropertyCodeFragment("ProcReg", this);
            // Fragment 0 opens PROC REG, fragment 1 is a bare semicolon, and fragment 2 is
            // RUN/QUIT. GARRETRACode also reuses fragment 1 to end the MODEL statement.
            ProcRegGroup.Fragments[0].Code = "PROC REG DATA={0}\r\n";
            // The DATA= value is bound to CurrentInputDataName, so it resolves against whatever
            // CurrentInputData.State is when GARRETRACode emits fragment 0. That is slot 2, the
            // sorted data.
            ProcRegGroup.Fragments[0].ParameterCount = 1;
            ProcRegGroup.Fragments[0].SetParameter(0, this, "CurrentInputDataName");
            ProcRegGroup.Fragments[1].Code = "\t;\r\n";
            ProcRegGroup.Fragments[2].Code = "RUN;\r\nQUIT;\r\n\r\n";

            this.State.Properties.Add(ProcRegGroup);

            GARRETRA.EG.Tasks.Framework.PropertyCodeFragment propOutputStmtForPlot = new GARRETRA.EG.Tasks.Framework.PropertyCodeFragment("OutputStmtForPlot", this);
            // A single OUTPUT statement feeding the plots: placeholder 0 is the output dataset,
            // and 1 to 15 are the statistic variable names built from the dependent role.
            propOutputStmtForPlot.Fragments[0].Code = "\r\n\tOUTPUT OUT={0}\r\n\t\tPREDICTED={1} RESIDUAL={2} STUDENT={3}\r\n\t\tRSTUDENT={4} LCL={5} LCLM={6}\r\n\t\tUCL={7} UCLM={8}\r\n\t\tCOOKD={9} DFFITS={10} H={11}\r\n\t\tSTDI={12} STDP={13} STDR={14}\r\n\t\tCOVRATIO={15};\r\n";
            propOutputStmtForPlot.Fragments[0].ParameterCount = 16;
            // With CurrentInputData.State at 3 during generation, this resolves to the
            // OutDatasets_TempPlotOut dataset with its options.
            propOutputStmtForPlot.Fragments[0].SetParameter(0, this, "CurrentInputDataNameWithOptions");
            propOutputStmtForPlot.Fragments[0].SetParameter(1, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "PREDICTED");
            propOutputStmtForPlot.Fragments[0].SetParameter(2, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "RESIDUAL");
            propOutputStmtForPlot.Fragments[0].SetParameter(3, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "STUDENT");
            propOutputStmtForPlot.Fragments[0].SetParameter(4, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "RSTUDENT");
            propOutputStmtForPlot.Fragments[0].SetParameter(5, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "LCL");
            propOutputStmtForPlot.Fragments[0].SetParameter(6, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "LCLM");
            propOutputStmtForPlot.Fragments[0].SetParameter(7, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "UCL");
            propOutputStmtForPlot.Fragments[0].SetParameter(8, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "UCLM");
            propOutputStmtForPlot.Fragments[0].SetParameter(9, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "COOKD");
            propOutputStmtForPlot.Fragments[0].SetParameter(10, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "DFFITS");
            propOutputStmtForPlot.Fragments[0].SetParameter(11, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "H");
            propOutputStmtForPlot.Fragments[0].SetParameter(12, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "STDI");
            propOutputStmtForPlot.Fragments[0].SetParameter(13, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "STDP");
            propOutputStmtForPlot.Fragments[0].SetParameter(14, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "STDR");
            propOutputStmtForPlot.Fragments[0].SetParameter(15, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", "COVRATIO");

            this.State.Properties.Add(propOutputStmtForPlot);

            GARRETRA.EG.Tasks.Framework.PropertyCodeFragment propOutputStmtForPredict = new GARRETRA.EG.Tasks.Framework.PropertyCodeFragment("OutputStmtForPredict", this);
            // The prediction OUTPUT statement is split into fragments so each group of statistics
            // can carry its own condition. GARRETRACode emits fragments 0 to 5 in order.
            propOutputStmtForPredict.Fragments[0].Code = "\r\n\tOUTPUT OUT={0}";
            propOutputStmtForPredict.Fragments[0].ParameterCount = 9;
            propOutputStmtForPredict.Fragments[0].SetParameter(0, this, "CurrentInputDataNameWithOptions");
            // Fragment 1 has no condition of its own, so the predicted value is written whenever
            // the statement as a whole is emitted.
            propOutputStmtForPredict.Fragments[1].Code = "\r\n\t\tPREDICTED={0}";
            propOutputStmtForPredict.Fragments[1].ParameterCount = 1;
            propOutputStmtForPredict.Fragments[1].SetParameter(0, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "PREDICTED");
            propOutputStmtForPredict.Fragments[2].Code = "\r\n\t\tRESIDUAL={0}\r\n\t\tSTUDENT={1}\r\n\t\tRSTUDENT={2}";
            propOutputStmtForPredict.Fragments[2].ParameterCount = 3;
            propOutputStmtForPredict.Fragments[2].SetParameter(0, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "RESIDUAL");
            propOutputStmtForPredict.Fragments[2].SetParameter(1, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "STUDENT");
            propOutputStmtForPredict.Fragments[2].SetParameter(2, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "RSTUDENT");
            // Residual, studentized and deleted-studentized names appear only when the
            // AdditionalStatsResidual box in the nested AdditionalStats group is on.
            propOutputStmtForPredict.Fragments[2].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsResidual", this);
            propOutputStmtForPredict.Fragments[3].Code = "\r\n\t\tLCL={0}\r\n\t\tLCLM={1}\r\n\t\tUCL={2}\r\n\t\tUCLM={3}";
            propOutputStmtForPredict.Fragments[3].ParameterCount = 4;
            propOutputStmtForPredict.Fragments[3].SetParameter(0, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "LCL");
            propOutputStmtForPredict.Fragments[3].SetParameter(1, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "LCLM");
            propOutputStmtForPredict.Fragments[3].SetParameter(2, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "UCL");
            propOutputStmtForPredict.Fragments[3].SetParameter(3, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "UCLM");
            // The four confidence-limit names depend on the AdditionalStatsPredLimits box.
            propOutputStmtForPredict.Fragments[3].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsPredLimits", this);
            propOutputStmtForPredict.Fragments[4].Code = "\r\n\t\tCOOKD={0}\r\n\t\tDFFITS={1}\r\n\t\tH={2}\r\n\t\tSTDI={3}\r\n\t\tSTDP={4}\r\n\t\tSTDR={5}";
            propOutputStmtForPredict.Fragments[4].ParameterCount = 6;
            propOutputStmtForPredict.Fragments[4].SetParameter(0, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "COOKD");
            propOutputStmtForPredict.Fragments[4].SetParameter(1, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "DFFITS");
            propOutputStmtForPredict.Fragments[4].SetParameter(2, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "H");
            propOutputStmtForPredict.Fragments[4].SetParameter(3, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "STDI");
            propOutputStmtForPredict.Fragments[4].SetParameter(4, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "STDP");
            propOutputStmtForPredict.Fragments[4].SetParameter(5, this.State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", "STDR");
            // Influence and standard-error names need both SavePredictions and SaveDiagnosticStats
            // to be on.
            propOutputStmtForPredict.Fragments[4].Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_SavePredictions & pGroup:PredictionsGroup.pBool:Properties_SaveDiagnosticStats", this);
            // Fragment 5 ends the OUTPUT statement; it has no condition of its own.
            propOutputStmtForPredict.Fragments[5].Code = ";\r\n";
            // The whole statement is emitted only when predictions are wanted for the original
            // sample, for the additional data, or both.
            propOutputStmtForPredict.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_OriginalSample | pGroup:PredictionsGroup.pBool:Properties_AdditionalData", this);

            this.State.Properties.Add(propOutputStmtForPredict);

            // Selection method
            PropertyOptionList propSelectionMethod = new GARRETRA.EG.Tasks.Framework.PropertyOptionList("Properties_ModelSelectionMethod", this);
            // Emitted as SELECTION=<method>. The option keys here are the names the migration code
            // and the conditions below use.
            propSelectionMethod.Description = TaskString("PropModelSelectionMethod.Description");
            propSelectionMethod.GARRETRAOption = "SELECTION";
            propSelectionMethod.ShowGARRETRAOption = true;
            propSelectionMethod.ShowEquals = true;
            propSelectionMethod.TabCount = 2;
            propSelectionMethod.Options.Add("NONE", "NONE", TaskString("ModelSelectionMethod_NONE"));
            propSelectionMethod.Options.Add("FORWARD", "FORWARD", TaskString("ModelSelectionMethod_FORWARD"));
            propSelectionMethod.Options.Add("BACKWARD", "BACKWARD", TaskString("ModelSelectionMethod_BACKWARD"));
            propSelectionMethod.Options.Add("STEPWISE", "STEPWISE", TaskString("ModelSelectionMethod_STEPWISE"));
            propSelectionMethod.Options.Add("MAXR", "MAXR", TaskString("ModelSelectionMethod_MAXR"));
            propSelectionMethod.Options.Add("MINR", "MINR", TaskString("ModelSelectionMethod_MINR"));
            propSelectionMethod.Options.Add("RSQUARE", "RSQUARE", TaskString("ModelSelectionMethod_RSQUARE"));
            propSelectionMethod.Options.Add("ADJRSQ", "ADJRSQ", TaskString("ModelSelectionMethod_ADJRSQ"));
            propSelectionMethod.Options.Add("CP", "CP", TaskString("ModelSelectionMethod_CP"));
            // NONE is the default, so no selection method is applied until one is chosen.
            propSelectionMethod.Value = propSelectionMethod.Options["NONE"];
            // The selection method is offered only once RoleINDEP has at least one variable.
            propSelectionMethod.Condition.SetExpression("role:RoleINDEP.count > 0", this);

            this.State.Properties.Add(propSelectionMethod);

            // This property holds no value; it only carries a condition, shown when the method is
            // FORWARD, BACKWARD or STEPWISE.
            PropertyNull groupSLS = new PropertyNull("PropSignificanceLevels", this);
            groupSLS.Condition.SetExpression("role:RoleINDEP.count > 0 & (pOpList:Properties_ModelSelectionMethod.FORWARD | pOpList:Properties_ModelSelectionMethod.BACKWARD | pOpList:Properties_ModelSelectionMethod.STEPWISE)", this);
            this.State.Properties.Add(groupSLS);
            // SLE
            PropertyDouble propSLE = new PropertyDouble("Properties_SLE", this);
            propSLE.Description = TaskString("PropSLE.Description");
            propSLE.GARRETRAOption = "SLE";
            // SLE defaults to 0.5 and is range-validated to 0.0 through 1.0.
            propSLE.Value = 0.5;
            propSLE.TabCount = 2;
            propSLE.Min = 0.0;
            propSLE.Max = 1.0;
            propSLE.Validation = GARRETRA.EG.Tasks.Framework.Property.ValidationType.Range;
            // SLE applies to FORWARD and STEPWISE only.
            propSLE.Condition.SetExpression("role:RoleINDEP.count > 0 & (pOpList:Properties_ModelSelectionMethod.FORWARD | pOpList:Properties_ModelSelectionMethod.STEPWISE)", this);

            this.State.Properties.Add(propSLE);

            // SLS
            PropertyDouble propSLS = new PropertyDouble("Properties_SLS", this);
            propSLS.Description = TaskString("PropSLS.Description");
            propSLS.GARRETRAOption = "SLS";
            // SLS defaults to 0.1, with the same 0 to 1 range check.
            propSLS.Value = 0.1;
            propSLS.TabCount = 2;
            propSLS.Min = 0.0;
            propSLS.Max = 1.0;
            propSLS.Validation = GARRETRA.EG.Tasks.Framework.Property.ValidationType.Range;
            // SLS applies to BACKWARD and STEPWISE only.
            propSLS.Condition.SetExpression("role:RoleINDEP.count > 0 & (pOpList:Properties_ModelSelectionMethod.BACKWARD | pOpList:Properties_ModelSelectionMethod.STEPWISE)", this);

            this.State.Properties.Add(propSLS);

            // Model fit statistics
            PropertyOptionList propModelFitStats = new GARRETRA.EG.Tasks.Framework.PropertyOptionList("Properties_ModelFitStatistics", this);
            // Several fit statistics may be selected together.
            propModelFitStats.MutuallyExclusive = false;
            propModelFitStats.Description = TaskString("PropModelFitStatistics.Description");
            propModelFitStats.Options.Add("ADJRSQ", "ADJRSQ", TaskString("ModelFitStatistics_ADJRSQ"));
            propModelFitStats.Options.Add("AIC", "AIC", TaskString("ModelFitStatistics_AIC"));
            propModelFitStats.Options.Add("PC", "PC", TaskString("ModelFitStatistics_PC"));
            propModelFitStats.Options.Add("SSE", "SSE", TaskString("ModelFitStatistics_SSE"));
            propModelFitStats.Options.Add("CP", "CP", TaskString("ModelFitStatistics_CP"));
            propModelFitStats.Options.Add("MSE", "MSE", TaskString("ModelFitStatistics_MSE"));
            propModelFitStats.Options.Add("RMSE", "RMSE", TaskString("ModelFitStatistics_RMSE"));
            propModelFitStats.Options.Add("BIC", "BIC", TaskString("ModelFitStatistics_BIC"));
            propModelFitStats.Options.Add("SBC", "SBC", TaskString("ModelFitStatistics_SBC"));
            propModelFitStats.TabCount = 2;
            // Fit statistics are offered only for the RSQUARE, ADJRSQ and CP methods.
            propModelFitStats.Condition.SetExpression("role:RoleINDEP.count > 0 & (pOpList:Properties_ModelSelectionMethod.RSQUARE | pOpList:Properties_ModelSelectionMethod.ADJRSQ | pOpList:Properties_ModelSelectionMethod.CP)", this);

            this.State.Properties.Add(propModelFitStats);

            PropertyOptionList propUserEffectsList = new GARRETRA.EG.Tasks.Framework.PropertyOptionList("Properties_EffectsToInclude", this);
            propUserEffectsList.Description = TaskString("PropEffectsToInclude.Description");
            // Reordering is allowed because GARRETRACode lists the selected effects in the order
            // of these options, ahead of the other regressors.
            propUserEffectsList.AllowReordering = true;
            propUserEffectsList.MutuallyExclusive = false;
            // The options are filled from the variables in RoleINDEP, so the list changes as
            // regressors are added or removed.
            propUserEffectsList.Options.StateObjectsToPopulateFrom.Add(base.State.Roles["RoleINDEP"]);
            // Forced effects make sense only with a selection method, so the list is hidden while
            // the method is NONE.
            propUserEffectsList.Condition.SetExpression("role:RoleINDEP.count > 0 & !pOpList:Properties_ModelSelectionMethod.NONE", this);

            this.State.Properties.Add(propUserEffectsList);

            GARRETRA.EG.Tasks.Framework.PropertyCodeFragment propInclude = new GARRETRA.EG.Tasks.Framework.PropertyCodeFragment("PropInclude", this);
            //0
            propInclude.Fragments[0].Code = "\t\tINCLUDE={0}\r\n";
            propInclude.Fragments[0].ParameterCount = 1;
            // The value is the count of selected effects. GARRETRACode lists those effects first
            // in MODEL, so INCLUDE=n forces exactly those n terms.
            propInclude.Fragments[0].SetParameter(0, this, "NumberOfEffectsToForceIntoModel");
            // Uses the same condition as the effects list, so INCLUDE= never appears without that
            // list being available.
            propInclude.Condition.SetExpression("role:RoleINDEP.count > 0 & !pOpList:Properties_ModelSelectionMethod.NONE", this);

            this.State.Properties.Add(propInclude);

            // Use intercept
            PropertyBool propHaveIntercept = new GARRETRA.EG.Tasks.Framework.PropertyBool("Properties_IncludeIntercept", this);
            propHaveIntercept.Description = TaskString("PropIncludeIntercept.Description");
            // The intercept is on by default; turning it off makes this property contribute NOINT
            // to the MODEL options.
            propHaveIntercept.FalseCode = "NOINT";
            propHaveIntercept.Value = true;
            propHaveIntercept.TabCount = 2;
            propHaveIntercept.Condition.SetExpression("role:RoleINDEP.count > 0", this);

            this.State.Properties.Add(propHaveIntercept);

            // Estimate options
            PropertyOptionList propEstimateOpts = new GARRETRA.EG.Tasks.Framework.PropertyOptionList("Properties_EstimateOptions", this);
            propEstimateOpts.MutuallyExclusive = false;
            propEstimateOpts.Description = TaskString("PropEstimateOptions.Description");
            propEstimateOpts.Options.Add("STB", "STB", TaskString("StandardizedRegressionCoefficients.Description"), false);
            propEstimateOpts.Options.Add("SS1", "SS1", TaskString("SumofSquaresType1.Description"), false);
            propEstimateOpts.Options.Add("SS2", "SS2", TaskString("SumofSquaresType2.Description"), false);
            propEstimateOpts.Options.Add("CORRB", "CORRB", TaskString("CorrelationMatrix.Description"), false);
            propEstimateOpts.Options.Add("COVB", "COVB", TaskString("CovarianceMatrix.Description"), false);
            propEstimateOpts.Options.Add("CLB", "CLB", TaskString("ConfidenceLimits.Description"), false);
            propEstimateOpts.TabCount = 2;

            this.State.Properties.Add(propEstimateOpts);

            // Confidence Level
            PropertyConfidenceLevel propConfLevel = new GARRETRA.EG.Tasks.Framework.PropertyConfidenceLevel("Properties_ConfidenceLevel", this);
            propConfLevel.Description = TaskString("PropConfidenceLevel.Description");
            propConfLevel.Values.Add(90.0);
            propConfLevel.Values.Add(95.0);
            propConfLevel.Values.Add(99.0);
            // 95 is the default. Values other than 90, 95 and 99 may be typed in because
            // OnlyAllowValuesInList is false.
            propConfLevel.Percent = "95";
            propConfLevel.OnlyAllowValuesInList = false;
            propConfLevel.TabCount = 2;
            // The confidence level is relevant only when CLB, confidence limits for the estimates,
            // is selected.
            propConfLevel.Condition.SetExpression("pOpList:Properties_EstimateOptions.CLB", this);

            this.State.Properties.Add(propConfLevel);

            // Correlation options
            PropertyOptionList propCorrelationsOpts = new GARRETRA.EG.Tasks.Framework.PropertyOptionList("Properties_CorrelationsOptions", this);
            propCorrelationsOpts.MutuallyExclusive = false;
            propCorrelationsOpts.Description = TaskString("PropCorrelationsOptions.Description");
            // The key PCORR is what the migration code looks up. The second argument carries two
            // words, so one selection emits both PCORR1 and PCORR2; SCORR works the same way.
            propCorrelationsOpts.Options.Add("PCORR", "PCORR1 PCORR2", TaskString("PartialCorrelations.Description"), false);
            propCorrelationsOpts.Options.Add("SCORR", "SCORR1 SCORR2", TaskString("SemiPartialCorrelations.Description"), false);
            propCorrelationsOpts.TabCount = 2;

            this.State.Properties.Add(propCorrelationsOpts);

            // Diagnostic options
            PropertyOptionList propDiag = new GARRETRA.EG.Tasks.Framework.PropertyOptionList("Properties_Diagnostics", this);
            propDiag.MutuallyExclusive = false;
            propDiag.Description = TaskString("PropDiagnostics.Description");
            propDiag.Options.Add("COLLIN", "COLLIN", TaskString("CollinearityAnalysis.Description"), false);
            propDiag.Options.Add("COLLINOINT", "COLLINOINT", TaskString("CollinearityAnalysisWithout.Description"), false);
            propDiag.Options.Add("TOL", "TOL", TaskString("ToleranceValues.Description"), false);
            propDiag.Options.Add("VIF", "VIF", TaskString("VarianceInflation.Description"), false);
            propDiag.Options.Add("SPEC", "SPEC", TaskString("HeteroscedasticityTest.Description"), false);
            propDiag.Options.Add("ACOV", "ACOV", TaskString("AsymptoticCovarianceMatrix.Description"), false);
            propDiag.Options.Add("DW", "DW", TaskString("DurbinWatson.Description"), false);
            propDiag.TabCount = 2;

            this.State.Properties.Add(propDiag);

            // This aggregate property generates the plot code. The three plot groups are attached
            // to it by name below, and BY variables come from RoleBY.
            PlotsPropertyGroups grpPlotOptions = new PlotsPropertyGroups("ProcGPlot", this);
            grpPlotOptions.ByRole = this.State.Roles["RoleBY"];
            grpPlotOptions.ByRoleGARRETRACodeIndex = 1;

            this.State.Properties.Add(grpPlotOptions);

            // Predicted versus observed plots
            PredictedPlotsPropertyGroup grpPOsvsP = new PredictedPlotsPropertyGroup("PredictedPlotsGroup", this);
            // The predicted-plots group keeps a reference to the intercept property, so it sees
            // the current intercept setting.
            grpPOsvsP.IncludeIntercept = propHaveIntercept;

            this.State.Properties.Add(grpPOsvsP);

            // Each plot group is added to State.Properties before AddPlotGroup registers it by
            // name with the aggregate.
            grpPlotOptions.AddPlotGroup("PredictedPlotsGroup");

            // Residual plots
            ResidualPlotsPropertyGroup grpResidPlots = new ResidualPlotsPropertyGroup("ResidualPlotsGroup", this);

            this.State.Properties.Add(grpResidPlots);

            grpPlotOptions.AddPlotGroup("ResidualPlotsGroup");

            // Influence plots
            InfluencePlotsPropertyGroup grpInfluencePlots = new InfluencePlotsPropertyGroup("InfluencePlotsGroup", this);

            this.State.Properties.Add(grpInfluencePlots);

            grpPlotOptions.AddPlotGroup("InfluencePlotsGroup");

            PredictionsPropertyGroup grpPredictions = new PredictionsPropertyGroup("PredictionsGroup", this);

            // The predictions group owns the prediction checkboxes and the code fragments that
            // GARRETRACode requests by enum value.
            this.State.Properties.Add(grpPredictions);

            // By condition
            this.State.Roles["RoleBY"].Conditions[1].SetExpression(grpPlotOptions.PlotsGenerated(PlotsPropertyGroup.GeneratedCodeType.AnyPlots1), this);

            // Output statement for plots only when plots are generated
            propOutputStmtForPlot.Condition.SetExpression(grpPlotOptions.PlotsGenerated(PlotsPropertyGroup.GeneratedCodeType.AnyPlots1), this);
        }

        /// <summary>
        /// Defines the titles and footnote of the output.
        /// </summary>
        public override void DefineTitles()
        {
            // Adds four sections: the PROC REG title, the plot title, the predictions title and
            // the footnote. Their names must match the ones used in GARRETRACode and in the
            // migration title mapping.
            base.DefineTitles();

            // Create a Proc Reg section
            GARRETRA.EG.Tasks.Framework.TitleSection sectionProcReg = new GARRETRA.EG.Tasks.Framework.TitleSection("TitleProcReg", this);
            // Description and default text come from task resources. The section emits a TITLE
            // statement.
            sectionProcReg.Description = TaskString("TitleProcReg_Description");
            sectionProcReg.Default = TaskString("TitleProcReg_Default");
            sectionProcReg.GARRETRAOption = "TITLE";
            this.State.Titles.Add(sectionProcReg);

            // The plot title is owned by the ProcGPlot property, so DefineProperties must have run
            // first or this cast fails.
            this.State.Titles.Add(((PlotsPropertyGroups)this.State.Properties["ProcGPlot"]).GPlotTitle);

            GARRETRA.EG.Tasks.Framework.TitleSection sectionPredictions = new GARRETRA.EG.Tasks.Framework.TitleSection("TitlePredictions", this);
            sectionPredictions.Description = TaskString("TitlePredictions_Description");
            sectionPredictions.Default = TaskString("TitlePredictions_Default");
            // The predictions title is emitted only when prediction output is both displayed and
            // shown.
            sectionPredictions.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_DisplayOutput & pGroup:PredictionsGroup.pBool:Properties_ShowPredictions", this);
            sectionPredictions.GARRETRAOption = "TITLE";
            this.State.Titles.Add(sectionPredictions);

            GARRETRA.EG.Tasks.Framework.TitleSection sectionFootnote = new GARRETRA.EG.Tasks.Framework.TitleSection("Footnote", this);
            // The footnote uses the base default text and a description from the common strings
            // rather than the task's own.
            sectionFootnote.Default = base.DefaultFootnote;
            sectionFootnote.Description = TaskString("DefaultFootnote_Description", TaskStringClass.Scope.CommonStrings);
            sectionFootnote.GARRETRAOption = "FOOTNOTE";
            this.State.Titles.Add(sectionFootnote);
        }


        /// <summary>
        /// Declares the six user code slots around the PROC REG and MODEL statements. GARRETRACode
        /// appends each one at a fixed point, in declaration order.
        /// </summary>
        public override void DefineCustomCode()
        {
            base.DefineCustomCode();

            // Insert BEFORE PROC REG statement
            GARRETRA.EG.Tasks.Framework.CustomCodePiece before = new GARRETRA.EG.Tasks.Framework.CustomCodePiece("BeforeProcReg", this);

            // Appended just before the PROC REG statement.
            this.State.CustomCode.Add(before);
            
            // Insert BEFORE SEMICOLON and after Proc reg statement
            GARRETRA.EG.Tasks.Framework.CustomCodePiece inRegBeforeSemi = new GARRETRA.EG.Tasks.Framework.CustomCodePiece("InProcRegBeforeSemicolon", this);

            // Appended after the PROC REG options but before the semicolon that ends that
            // statement.
            this.State.CustomCode.Add(inRegBeforeSemi);
            
            // INSERT AFTER PROC REG statement
            GARRETRA.EG.Tasks.Framework.CustomCodePiece inRegAfterSemi = new GARRETRA.EG.Tasks.Framework.CustomCodePiece("InProcRegAfterSemicolon", this);

            // Appended after the PROC REG semicolon, before the BY, FREQ and WEIGHT statements.
            this.State.CustomCode.Add(inRegAfterSemi);

            // INSERT BEFORE MODEL statement
            GARRETRA.EG.Tasks.Framework.CustomCodePiece beforeModel = new GARRETRA.EG.Tasks.Framework.CustomCodePiece("BeforeModelStmt", this);

            // Appended before the MODEL statement.
            this.State.CustomCode.Add(beforeModel);

            // INSERT BEFORE SEMICOLON and after MODEL statement, but BEFORE the RUN
            GARRETRA.EG.Tasks.Framework.CustomCodePiece inModelBeforeSemi = new GARRETRA.EG.Tasks.Framework.CustomCodePiece("InModelStmtBeforeSemicolon", this);

            // Appended after the MODEL options, before the semicolon that ends MODEL.
            this.State.CustomCode.Add(inModelBeforeSemi);

            // After MODEL statement and AFTER SEMICOLON, but before the RUN
            GARRETRA.EG.Tasks.Framework.CustomCodePiece inModAfterSemiAndBeforeRun = new GARRETRA.EG.Tasks.Framework.CustomCodePiece("InModelStmtAfterSemicolon", this);

            // Appended after MODEL, before the OUTPUT statements and RUN.
            this.State.CustomCode.Add(inModAfterSemiAndBeforeRun);
        }

        /// <summary>
        /// After new active data arrives, the three helper column names from the predictions group
        /// are renamed until none of them clashes with a column in either the active data or the
        /// AdditionalDataToPredict input.
        /// </summary>
        public override void ActiveDataHasChanged()
        {
            base.ActiveDataHasChanged();

            PropertyGroup predictionsGroup = this.State.Properties.GetPropertyGroup("PredictionsGroup");
            PropertyString additionalDataFlagName = predictionsGroup.GetPropertyString("Properties_AdditionalDataFlagName");
            // If any of the three helper properties, or the additional input dataset, is absent,
            // the method returns without renaming anything.
            if (additionalDataFlagName == null)
                return;
            PropertyString additionalDataFlag = predictionsGroup.GetPropertyString("Properties_AdditionalDataFlag");
            if (additionalDataFlag == null)
                return;
            PropertyString dependentVarName = predictionsGroup.GetPropertyString("Properties_TempDependentVarName");
            if (dependentVarName == null)
                return;
            if (!this.State.InputData.Contains("AdditionalDataToPredict")) return;

            // A name counts as taken if either dataset has a column of that name.
            bool found = base.ActiveData.Columns.Contains(additionalDataFlagName.Value) || this.State.InputData["AdditionalDataToPredict"].Columns.Contains(additionalDataFlagName.Value);
            int add = 1;
            while (found)
            {
                // The counter is appended to the current name, not the original, so suffixes build
                // up. If "F" and "F1" are both taken the tries go "F1", then "F12", then "F123".
                additionalDataFlagName.Value = additionalDataFlagName.Value + add.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                found = base.ActiveData.Columns.Contains(additionalDataFlagName.Value) || this.State.InputData["AdditionalDataToPredict"].Columns.Contains(additionalDataFlagName.Value);
                add++;
            }
            // The flag value name is checked the same way, with its own counter starting again at
            // 1.
            found = base.ActiveData.Columns.Contains(additionalDataFlag.Value) || this.State.InputData["AdditionalDataToPredict"].Columns.Contains(additionalDataFlag.Value);
            add = 1;
            while (found)
            {
                additionalDataFlag.Value = additionalDataFlag.Value + add.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                found = base.ActiveData.Columns.Contains(additionalDataFlag.Value) || this.State.InputData["AdditionalDataToPredict"].Columns.Contains(additionalDataFlag.Value);
                add++;
            }
            // The temporary dependent name is checked last, again restarting the counter at 1.
            found = base.ActiveData.Columns.Contains(dependentVarName.Value) || this.State.InputData["AdditionalDataToPredict"].Columns.Contains(dependentVarName.Value);
            add = 1;
            while (found)
            {
                dependentVarName.Value = dependentVarName.Value + add.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                found = base.ActiveData.Columns.Contains(dependentVarName.Value) || this.State.InputData["AdditionalDataToPredict"].Columns.Contains(dependentVarName.Value);
                add++;
            }
        }

        /// <summary>
        /// Counts the selected effects in the effects list. The count is the INCLUDE= value bound
        /// by name in DefineProperties, so renaming this property also means changing that string.
        /// </summary>
        private int NumberOfEffectsToForceIntoModel
        {
            get
            {
                // With no effects selected the count is 0.
                int n = 0;
                PropertyOptionList includeProp = base.GetPropertyOptionList("Properties_EffectsToInclude");

                foreach (PropertyOptionList.Option option in includeProp.Options)
                    if (option.Selected)
                        n++;

                return n;
            }
        }
        /// <summary>
        /// Determines whether or not the automatically generated GARRETRA code
        /// is valid. Must return (at least) true or false.  If false, there
        /// must be a reason as a second, out string.
        /// </summary>
        public override void GARRETRACodeValidity(out bool isValid, out string reason)
        {
            // Starts from the base result, then adds task checks. The first failure found sets
            // isValid and reason, and later checks do not run.
            base.GARRETRACodeValidity(out isValid, out reason);

            // If we already know the question (the task) is invalid,
            // there's no need to continue.
            if (isValid)
            {
                // The predictions group and the AdditionalDataToPredict dataset are looked up by
                // their fixed names.
                PropertyGroup grpPredictions = State.Properties["PredictionsGroup"] as GARRETRA.EG.Tasks.Framework.PropertyGroup;
                PropertyBool pbAdditionalData = grpPredictions.Properties["Properties_AdditionalData"] as GARRETRA.EG.Tasks.Framework.PropertyBool;
                Dataset dsAdditionalDataToPredict = State.InputData["AdditionalDataToPredict"];

                // If user wants to predict new data, there must be a GARRETRA dataset.
                if (pbAdditionalData.Value)
                {
                    // Predicting new data needs a fully specified dataset; an empty server, member
                    // or libref makes the task invalid.
                    if (dsAdditionalDataToPredict.Server == string.Empty
                        || dsAdditionalDataToPredict.Member == string.Empty
                        || dsAdditionalDataToPredict.Libref == string.Empty)
                    {
                        isValid = false;
                        reason = TaskString("GARRETRACodeInvalid_MustSupplyAdditionalData");
                    }
                }
            }

            // Stops here so an earlier reason is not replaced.
            if (!isValid)
                return;

            // The task must produce something: model output for a selection method, prediction
            // output, or at least one plot.
            bool fSomethingToDo = false;
            // With selection methods R square, ADJRSQ and CP, we need some
            // variables as regressors
            PropertyOptionList.Option opSelection = base.GetPropertyOptionListValue("Properties_ModelSelectionMethod");
            // RSQUARE, ADJRSQ and CP count as output only when RoleINDEP has variables.
            if (opSelection == base.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "RSQUARE")
                || opSelection == base.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "ADJRSQ")
                || opSelection == base.GetPropertyOptionListOption("Properties_ModelSelectionMethod", "CP"))
            {
                if (this.State.Roles["RoleINDEP"].Variables.Count > 0)
                    fSomethingToDo = true;
            }

            // Predictions count when they are displayed, when additional data is requested and
            // that dataset exists, or when the original sample is predicted and saved.
            if (base.GetPropertyGroup("PredictionsGroup").GetPropertyBool(
                "Properties_DisplayOutput").Value
                || (base.GetPropertyGroup("PredictionsGroup").GetPropertyBool(
                "Properties_AdditionalData").Value && base.State.InputData["AdditionalDataToPredict"].Exists)
                || (base.GetPropertyGroup("PredictionsGroup").GetPropertyBool(
                "Properties_OriginalSample").Value && base.GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_SavePredictions").Value))
                fSomethingToDo = true;

            if (!fSomethingToDo)
            {
                // Otherwise any one of the fourteen plot checkboxes is enough.
                if (base.GetPropertyGroup("PredictedPlotsGroup").GetPropertyGroup("Properties_PredictedPlots").GetPropertyBool("Properties_ObsVsPred").Value
                    || base.GetPropertyGroup("PredictedPlotsGroup").GetPropertyGroup("Properties_PredictedPlots").GetPropertyBool("Properties_ObsVsIndep").Value
                    || base.GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPredYPlots").GetPropertyBool("Properties_OrdVsPredY").Value
                    || base.GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPredYPlots").GetPropertyBool("Properties_StandVsPredY").Value
                    || base.GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPredYPlots").GetPropertyBool("Properties_StudVsPredY").Value
                    || base.GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualIndepPlots").GetPropertyBool("Properties_OrdVsIndep").Value
                    || base.GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualIndepPlots").GetPropertyBool("Properties_StandVsIndep").Value
                    || base.GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualIndepPlots").GetPropertyBool("Properties_StudVsIndep").Value
                    || base.GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePredYPlots").GetPropertyBool("Properties_DffVsPredY").Value
                    || base.GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePredYPlots").GetPropertyBool("Properties_LevVsPredY").Value
                    || base.GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePredYPlots").GetPropertyBool("Properties_CovVsPredY").Value
                    || base.GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluenceIndepPlots").GetPropertyBool("Properties_DffVsIndep").Value
                    || base.GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluenceIndepPlots").GetPropertyBool("Properties_LevVsIndep").Value
                    || base.GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluenceIndepPlots").GetPropertyBool("Properties_CovVsIndep").Value)
                    fSomethingToDo = true;
            }

            // If nothing is produced, the code is reported invalid with the DoSomething message.
            if (!fSomethingToDo)
            {
                isValid = false;
                reason = TaskString("GARRETRACodeInvalid_DoSomething");
            }
        }

        /// <summary>
        /// Builds the single view: output data, BY panel, model and statistics panels, a plots
        /// parent with three child panels, predictions, and the standard roles panel.
        /// </summary>
        public override void DefineViews()
        {
            // Task View: LinearRegressionView
            GARRETRA.EG.Tasks.Framework.TaskView viewLinearRegression = new GARRETRA.EG.Tasks.Framework.TaskView(this);

            // OUTPUT DATA Panel
            viewLinearRegression.AddPanel(TaskView.StandardPanels.OutputData, HelpIDs.linear_output_data);

            // Define a "By" panel and send the Role you want it to be for.
            viewLinearRegression.SetPropertyControlForRole(this.State.Roles["RoleBY"], new ByPropertiesPanel(this));

            // Add PanelStack
            viewLinearRegression.AddPanel(new ModelPanel());
            // Panels are added in the order they should appear.
            viewLinearRegression.AddPanel(new StatisticsPanel());

            // The parent groups the three plot panels. Each child is bound to the property group
            // of the same name defined in DefineProperties.
            PlotsParentPanel panelParent = new PlotsParentPanel();
            // Plots
            PredictedPlotsPanel panelPlotsPredictedObservedVsPredicted = new PredictedPlotsPanel();
            panelPlotsPredictedObservedVsPredicted.Property = this.GetPropertyGroup("PredictedPlotsGroup");
            panelPlotsPredictedObservedVsPredicted.HelpID = HelpIDs.linear_diagplots_resid;
            ResidualPlotsPanel panelPlotsResiduals = new ResidualPlotsPanel();
            panelPlotsResiduals.Property = this.GetPropertyGroup("ResidualPlotsGroup");
            panelPlotsResiduals.HelpID = HelpIDs.linear_diagplots_plots;
            InfluencePlotsPanel panelPlotsInfluence = new InfluencePlotsPanel();
            panelPlotsInfluence.Property = this.GetPropertyGroup("InfluencePlotsGroup");
            panelPlotsInfluence.HelpID = HelpIDs.linear_diagplots_influence;

            // The children are listed in the parent and also added to the view under it, below.
            panelParent.Panels.Add(panelPlotsPredictedObservedVsPredicted);
            panelParent.Panels.Add(panelPlotsResiduals);
            panelParent.Panels.Add(panelPlotsInfluence);

            // The parent must be added before the children that name it as their parent.
            viewLinearRegression.AddPanel(panelParent);
            viewLinearRegression.AddPanel(panelPlotsPredictedObservedVsPredicted, panelParent);
            viewLinearRegression.AddPanel(panelPlotsResiduals, panelParent);
            viewLinearRegression.AddPanel(panelPlotsInfluence, panelParent);

            // Predictions panel
            PredictionsPanel paneloutlinePredictions = new PredictionsPanel();
            // The predictions panel edits PredictionsGroup, the same group that drives the
            // prediction OUTPUT fragments.
            paneloutlinePredictions.Property = this.GetPropertyGroup("PredictionsGroup");
            paneloutlinePredictions.HelpID = HelpIDs.linear_output_predictions;

            viewLinearRegression.AddPanel(paneloutlinePredictions);

            // Add Standard Panels
            viewLinearRegression.AddPanel(TaskView.StandardPanels.RolesAndProperties);

            // Add the view to the Views
            base.Views.Add(viewLinearRegression);
        }

        /// <summary>
        /// Generates the GARRETRA code for the task.
        /// </summary>
        /// <returns>string</returns>

        public override string GARRETRACode()
        {
            // Collects the properties, roles, custom code and outputs once, then appends code
            // section by section. Each CurrentInputData.State assignment selects the slot from
            // DefineCurrentInputData that dataset-name parameters resolve to in the code that
            // follows.
            PropertyCollection prop = this.State.Properties;

            // Prepare all roles
            RoleCollection roles = this.State.Roles;

            // Prepare all Custom Code pieces
            CustomCodeCollection cust = this.State.CustomCode;

            // Prepare output datasets
            DatasetCollection outputDataSets = this.State.OutputData;

            // 8192 is only the initial capacity; the builder grows as needed.
            StringBuilder code = new StringBuilder(8192);


            #region 1. Sort by variables, if any

            // Before loading the task, set pointer to standard data
            this.CurrentInputData.State = 0;

            // TASK: prepare predictions
            code.Append(base.TaskCodeStart());
            // The prediction setup is generated while slot 0, the active data, is current.
            code.Append(prop["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.CreateToPredict));

            // TASK: sort input
            this.CurrentInputData.State = 1;

            // Slot 1 is now current, so the data including rows to predict is sorted into the
            // Sorted output.
            code.Append(base.SortByVariables(base.CurrentInputData.Dataset, base.State.OutputData["Sorted"]));

            #endregion

            #region 2. Titles and footnotes

            // Before each output section, set pointer to proper input data
            this.CurrentInputData.State = 2;

            // TASK: Titles
            code.Append(this.State.Titles["TitleProcReg"].GARRETRACode());

            // Footnotes
            code.Append(this.State.Titles["Footnote"].GARRETRACode());



            #endregion

            #region 3. GARRETRA code for custom code

            // TASK: Custom code
            code.Append(cust["BeforeProcReg"].Code);

            #endregion

            #region 4. GARRETRA code for PROC REG

            // With slot 2 current, DATA= in fragment 0 resolves to the sorted data.
            code.Append(prop["ProcReg"].GARRETRACode(0));
            // The predictions group adds its own text between the PROC REG line and its semicolon.
            code.Append(prop["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.ModelStatementEvents));

            // TASK: Custom code
            code.Append(cust["InProcRegBeforeSemicolon"].Code);

            // Fragment 1 is the semicolon that ends the PROC REG statement.
            code.Append(prop["ProcReg"].GARRETRACode(1));

            // TASK: Custom code
            code.Append(cust["InProcRegAfterSemicolon"].Code);

            // Roles
            code.Append(roles["RoleBY"].GARRETRACode(this));
            // BY, FREQ and WEIGHT statements follow PROC REG in that order.
            code.Append(roles["RoleFREQ"].GARRETRACode(this));
            code.Append(roles["RoleWEIGHT"].GARRETRACode(this));


            #endregion

            #region 5. GARRETRA code for MODEL statement

            // TASK: Custom code
            code.Append(cust["BeforeModelStmt"].Code);

            // Find all variables
            StringCollection ia = new StringCollection();
            // Selected effects go first in the MODEL list, in the options' current order.
            PropertyOptionList UserEffectsList = this.GetPropertyOptionList("Properties_EffectsToInclude");
            foreach (PropertyOptionList.Option o in UserEffectsList.Options)
            {
                if (o.Selected)
                {
                    // An option tied to a variable uses its code name; any other option name is
                    // turned into a valid literal.
                    Variable v = o.RelatedObject as Variable;
                    if (v != null)
                        ia.Add(v.CodeName);
                    else
                        ia.Add(UtilityFunctions.GARRETRAValidLiteral(o.Name));
                }
            }
            // Remaining regressors follow unless already listed. The check compares code names and
            // is case-sensitive. For example, with X1 X2 X3 and X3 selected, the list is X3 X1 X2
            // and INCLUDE=1 forces X3.
            foreach (Variable roleVarINDEP in roles["RoleINDEP"].Variables)
            {
                if (!ia.Contains(roleVarINDEP.CodeName))
                    ia.Add(roleVarINDEP.CodeName);
            }

            // Joins the names with single spaces, with no leading or trailing space.
            System.Text.StringBuilder v1 = new System.Text.StringBuilder();
            {
                bool fSeparator = false;
                foreach (string s in ia)
                {
                    // fSeparator becomes true after the first item, so each name except the first is
                    // preceded by a space.
                    if (fSeparator)
                        v1.Append(" ");
                    v1.Append(s);
                    fSeparator = true;
                }
            }

            // Writes a labelled MODEL statement: the dependent variable, an equals sign, the
            // effects, then a new line, two tabs and a slash that starts the option list.
            code.AppendFormat("\tLinear_Regression_Model: MODEL {0} = {1}\r\n\t\t/", roles["RoleDEP"].Variables.GetVars(), v1.ToString());

            // The options follow in this fixed order, after the slash.
            code.Append(prop["Properties_ModelSelectionMethod"].GARRETRACode());
            code.Append(prop["Properties_SLE"].GARRETRACode()); 
            code.Append(prop["Properties_SLS"].GARRETRACode()); 
            code.Append(prop["Properties_ModelFitStatistics"].GARRETRACode()); 
            code.Append(prop["PropInclude"].GARRETRACode());
            code.Append(prop["Properties_IncludeIntercept"].GARRETRACode());
            code.Append(prop["Properties_EstimateOptions"].GARRETRACode());
            code.Append(prop["Properties_CorrelationsOptions"].GARRETRACode());
            code.Append(prop["Properties_ConfidenceLevel"].GARRETRACode());
            code.Append(prop["Properties_Diagnostics"].GARRETRACode());

            // TASK: Custom code
            code.Append(cust["InModelStmtBeforeSemicolon"].Code);

            // Fragment 1 is reused to end the MODEL statement with a semicolon.
            code.Append(prop["ProcReg"].GARRETRACode(1));

            // TASK: Custom code
            code.Append(cust["InModelStmtAfterSemicolon"].Code);

            #endregion

            #region 6. GARRETRA code for OUTPUT statement

             // Slot 3 makes OUT= in the plot OUTPUT statement resolve to the temporary plot
             // dataset.
             this.CurrentInputData.State = 3;
             // This statement is emitted only when plots are generated, per the condition set at
             // the end of DefineProperties.
             code.Append(prop["OutputStmtForPlot"].GARRETRACode(0));

             
            // TASK: Output
            this.CurrentInputData.State = 5;
            // Slot 5 makes OUT= resolve to the temporary prediction dataset, whose DROP= or WHERE=
            // options are set by DataToPredictChanged. Fragments 0 to 5 must be emitted in order
            // to form one statement.
            code.Append(prop["OutputStmtForPredict"].GARRETRACode(0));
            code.Append(prop["OutputStmtForPredict"].GARRETRACode(1));
            code.Append(prop["OutputStmtForPredict"].GARRETRACode(2));
            code.Append(prop["OutputStmtForPredict"].GARRETRACode(3));
            code.Append(prop["OutputStmtForPredict"].GARRETRACode(4));
           code.Append(prop["OutputStmtForPredict"].GARRETRACode(5));

            #endregion

            #region 7. GARRETRA code for LABEL statement

            // LABEL statements are written inside the procedure, before RUN.
            code.Append(roles.FormatLabelCode());

            #endregion

            #region 8. RUN and QUIT after PROC REG

            // Fragment 2 writes RUN and QUIT, ending PROC REG.
            code.Append(prop["ProcReg"].GARRETRACode(2));

            #endregion

            #region 9. GARRETRA code for graphs

            // TASK: Graphs
            this.CurrentInputData.State = 3;
            // The plots read the temporary plot data, so slot 3 is made current again after the
            // prediction output.
            code.Append(prop["ProcGPlot"].GARRETRACode());

            #endregion

            #region 10. GARRETRA code for the second set of outputs: Predictions, shown after all graphs

            // Printing and the prediction title use slot 5, the temporary prediction dataset.
            this.CurrentInputData.State = 5;
            code.Append(prop["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.PrintPredictions));
            code.Append(this.State.Titles["TitlePredictions"].GARRETRACode());
            // Clean-up comes after the printed predictions, which still need the temporary data.
            code.Append(prop["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.CleanUpPredictions));

            #endregion

            #region 11. end GARRETRA code

            // End of code for non-standard input data
            code.Append(base.TaskCodeEnd());

            // The base end code is already appended, so the string is complete.
            return code.ToString();

            #endregion
        }

        /// <summary>
        /// Runs when either prediction source checkbox changes and sets the options of both the
        /// saved and the temporary prediction outputs to match.
        /// </summary>
        public virtual void DataToPredictChanged(object sender, StateChangedEventArgs e)
        {
            
            PropertyGroup grpPredictions = State.Properties.GetPropertyGroup("PredictionsGroup");
            
            PropertyBool propUseOriginalSample = grpPredictions.GetPropertyBool("Properties_OriginalSample");
            // If either checkbox or either output dataset is missing, the options are left as they
            // are.
            if (propUseOriginalSample == null)
                return;
            bool fPredictFromOriginalData = propUseOriginalSample.Value;
            PropertyBool propUseAdditionalData = grpPredictions.GetPropertyBool("Properties_AdditionalData");
            if (propUseAdditionalData == null)
                return;
            bool fPredictFromAdditionalData = propUseAdditionalData.Value;

            Dataset outSavedPred = this.State.OutputData["OutDatasets_PredOut"];
            if (outSavedPred == null)
                return;
            Dataset outTempPred = this.State.OutputData["OutDatasets_TempPredOut"];
            if (outTempPred == null)
                return;

            // Without additional data, the output is not subset
            if (fPredictFromAdditionalData == false)
            {
                // With no additional data, both outputs get no options, so all rows are kept.
                outSavedPred.Options = "";
                outTempPred.Options = "";
            }
            else
            {
                // With both sources on, every row is kept and only the flag column is dropped.
                if (fPredictFromOriginalData)
                {
                    if (fPredictFromAdditionalData)
                    {
                        // Get the variable defining the additional data and drop it
                        PropertyString flagName = grpPredictions.GetPropertyString("Properties_AdditionalDataFlagName");
                        // For example a flag named F gives "DROP=F".
                        string options = "DROP=" + flagName.Value;
                        outSavedPred.Options = options;
                        outTempPred.Options = options;
                    }
                }
                else
                {
                    // Predict from additional data ONLY
                    if (fPredictFromAdditionalData)
                    {
                        PropertyString flagName = grpPredictions.GetPropertyString("Properties_AdditionalDataFlagName");
                        // With only the additional data, rows where the flag is set are kept; for
                        // a flag named F the options read "WHERE=(NOT F)".
                        string options = "WHERE=(NOT " + flagName.Value + ")";
                        outSavedPred.Options = options;
                        outTempPred.Options = options;
                    }
                }
            }
        }
        /// <summary>
        /// Adds the helper datasets used as input slots. OutDatasets_PredOut is fetched by name and
        /// configured here rather than added.
        /// </summary>
        public override void DefineOutputDatasets()
        {
            // Predictions when using additional data
            Dataset prPredictedDatapack = new GARRETRA.EG.Tasks.Framework.Dataset("WithAdditionalDataToPredict", this);
            // Holds the input plus the rows to predict; it exists only when additional data is
            // requested.
            prPredictedDatapack.RootName = "_PRD";
            prPredictedDatapack.ContainsUnusedVarsFromInput = true;
            prPredictedDatapack.UnusedVarsNeeded = true;
            prPredictedDatapack.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_AdditionalData", this);

            this.State.OutputData.Add(prPredictedDatapack);

            Dataset outputSorted = new GARRETRA.EG.Tasks.Framework.Dataset("Sorted", this);
            // Sorted always exists and gets a generated name from the root "SORT".
            outputSorted.RootName = "SORT";
            outputSorted.AutoName = true;
            outputSorted.UnusedVarsNeeded = true;
            outputSorted.ContainsUnusedVarsFromInput = true;
            this.State.OutputData.Add(outputSorted);


            // Create input data to output statement since ODS output does not have all variables
            GARRETRA.EG.Tasks.Framework.Dataset outODSOutput = new GARRETRA.EG.Tasks.Framework.Dataset("OutDatasets_TempPlotOut", this);
            outODSOutput.RootName = "TEMP";

            this.State.OutputData.Add(outODSOutput);

            // Output prediction data
            Dataset outSavedPred = this.State.OutputData["OutDatasets_PredOut"];
            // The saved prediction output shows a label that includes the active data and keeps
            // the input's unused variables.
            outSavedPred.ShowLabel = true;
            outSavedPred.Description = TaskString("IDS_LINEAR_DATASET_LABEL_PREDICTIONS");
            outSavedPred.DescriptionIncludesActiveData = true;
            outSavedPred.ContainsUnusedVarsFromInput = true;
            Dataset outTempPred = new GARRETRA.EG.Tasks.Framework.Dataset("OutDatasets_TempPredOut", this);
            outTempPred.RootName = "_PRED";
            // The temporary prediction output is used only when predictions are not being saved.
            outTempPred.Condition.SetExpression("!pGroup:PredictionsGroup.pBool:Properties_SavePredictions", this);
            this.State.OutputData.Add(outTempPred);
        }

        public override void DefineCurrentInputData()
        {
            //Define the datasets that can be used as input.

            base.DefineCurrentInputData();

            // These slot numbers are the CurrentInputData.State values used in GARRETRACode.
            // Renumbering one means changing both places.
            base.CurrentInputData.Set(0, base.ActiveData);  // 'CurrentInputData.State = 0
            // Slot 1 is the sort source in GARRETRACode.
            base.CurrentInputData.Set(1, this.State.OutputData["WithAdditionalDataToPredict"]); // 'CurrentInputData.State = 1
            base.CurrentInputData.Set(2, this.State.OutputData["Sorted"]); // 'CurrentInputData.State = 2
            base.CurrentInputData.Set(3, this.State.OutputData["OutDatasets_TempPlotOut"]); // 'CurrentInputData.State = 3
            base.CurrentInputData.Set(4, this.State.OutputData["OutDatasets_PredOut"]); // 'CurrentInputData.State = 4
            base.CurrentInputData.Set(5, this.State.OutputData["OutDatasets_TempPredOut"]); // 'CurrentInputData.State = 5
        }

        /// <summary>
        /// Subscribes DataToPredictChanged to both prediction source checkboxes, skipping either
        /// one that is missing, before the base wires its own dependencies.
        /// </summary>
        public override void DefineStateObjectDependencies()
        {
            PropertyGroup grpPredictions = State.Properties.GetPropertyGroup("PredictionsGroup");
            PropertyBool propUseOriginalSample = grpPredictions.GetPropertyBool("Properties_OriginalSample");
            if (propUseOriginalSample != null)
                propUseOriginalSample.StateChanged += new StateChangedEventHandler(this.DataToPredictChanged);

            PropertyBool propUseAdditionalData = grpPredictions.GetPropertyBool("Properties_AdditionalData");
            if (propUseAdditionalData != null)
                propUseAdditionalData.StateChanged += new StateChangedEventHandler(this.DataToPredictChanged);
            
            // Called after the task's subscriptions.
            base.DefineStateObjectDependencies();
        }

        /// <summary>
        /// After state is loaded from XML, a dependent role holding more than one variable is
        /// emptied, the user is warned, and the limit of one is set again.
        /// </summary>
        protected override void OnXmlStateChanged(System.EventArgs e)
        {
            base.OnXmlStateChanged (e);

            GARRETRA.EG.Tasks.Framework.Role RoleDEP = this.State.Roles["RoleDEP"];

            // For example, with three variables, index 0 is removed three times, leaving the role
            // empty rather than keeping the first variable.
            if (RoleDEP.Variables.Count > 1)
            {
                int n = RoleDEP.Variables.Count;
                for (int i = 0; i < n; i++)
                    RoleDEP.Variables.RemoveAt(0);

                string caption = TaskString("_AddInDescription");
                string message = TaskString("MultipleDependentVars.Error");
                EGMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Set on every load, whether or not any variables were removed.
            RoleDEP.MaxNumVars = 1;
        }
        #endregion
    }
}
