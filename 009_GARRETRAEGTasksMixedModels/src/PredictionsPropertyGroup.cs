/*
 * Builds the Predictions page of a mixed-model task and generates the program text for it. The
 * constructor registers the page's options, an optional extra input dataset for prediction, and
 * code fragments whose parameters are bound to members of this class, Model or other properties,
 * so each fragment resolves its text only when rendered. GARRETRACode(index) emits four sections
 * by index; sections 1 and 3 temporarily change Model.CurrentInputData.State before rendering and
 * then restore it. When the extra dataset's state changes, the helper variable names are renamed
 * until they no longer clash with existing columns.
 */
using System;
using System.Globalization;
using System.Linq;

using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.MixedModels
{
    /// <summary>
    /// Predictions page: registers the options, the extra input dataset and the code fragments. It
    /// also emits the generated code section by section through GARRETRACode.
    /// </summary>
    public class PredictionsPropertyGroup : PropertyGroup
    {
        /// <summary>
        /// String lookup used by TaskString for every description and default value below.
        /// </summary>
        private TaskStringClass _ts = new TaskStringClass();

        /// <summary>
        /// Creates a new instance of PredictionsPropertyGroup
        /// </summary>
        /// <param name="name"></param>
        /// <param name="model"></param>
        public PredictionsPropertyGroup(string name, TaskModel model)
            : base(name, model)
        {
            // Shared visibility rule: the save and show options and the print fragment apply only
            // when at least one prediction source (original sample or additional data) is checked.
            string Condition = String.Format("(pGroup:{0}.pBool:Properties_OriginalSample | pGroup:{0}.pBool:Properties_AdditionalData)", Name);

            #region "Predictions (page)"

            PropertyBool propBool;

            //Original Sample
            propBool = new PropertyBool("Properties_OriginalSample", this);
            // Both source options start unchecked, so with defaults Condition is false and the
            // dependent options below are inactive.
            propBool.Description = TaskString("PropOriginalSample.Description");
            propBool.Value = false;
            Properties.Add(propBool);
            
            //Additional Data Sample
            propBool = new PropertyBool("Properties_AdditionalData", this);
            propBool.Description = TaskString("PropAdditionalData.Description");
            propBool.Value = false;
            Properties.Add(propBool);

            //Save predicted values
            propBool = new PropertyBool("Properties_SavePredictions", this);
            propBool.Description = TaskString("PropSavePredictions.Description");
            propBool.Value = true;
            // Both save options default to true but only take effect while Condition holds.
            propBool.Condition.SetExpression(Condition, Model);
            Properties.Add(propBool);

            //Save predicted means
            propBool = new PropertyBool("Properties_SavePredictedMeans", this);
            propBool.Description = TaskString("PropSavePredictedMeans.Description");
            propBool.Value = true;
            propBool.Condition.SetExpression(Condition, Model);
            Properties.Add(propBool);

            //Show predicted/residual values
            propBool = new PropertyBool("Properties_ShowPredictions", this);
            propBool.Description = TaskString("PropShowPredictions.Description");
            propBool.Value = false;
            propBool.Condition.SetExpression(Condition, Model);
            Properties.Add(propBool);
            
            //ProcPrint
            PropertyCodeFragment procPrintFragment = new PropertyCodeFragment("ProcPrint", this);
            procPrintFragment.Description = TaskString("ProcPrint.Description");

            // Fragments 0 and 1 hold the same print statement but have opposite conditions on
            // Properties_SavePredictions, so exactly one of them applies; slot {1} is filled by
            // OptionsForProcPrint.
            procPrintFragment.Fragments[0].Code = "PROC PRINT NOOBS DATA={0}{1};\r\n";
            procPrintFragment.Fragments[0].ParameterCount = 2;
            procPrintFragment.Fragments[0].SetParameter(1, this, "OptionsForProcPrint");
            procPrintFragment.Fragments[0].Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_SavePredictions", this.Name), Model);
            

            procPrintFragment.Fragments[1].Code = "PROC PRINT NOOBS DATA={0}{1};\r\n";
            procPrintFragment.Fragments[1].ParameterCount = 2;
            procPrintFragment.Fragments[1].SetParameter(1, this, "OptionsForProcPrint");
            procPrintFragment.Fragments[1].Condition.SetExpression(String.Format("!pGroup:{0}.pBool:Properties_SavePredictions", this.Name), Model);

            // A BY line is added only when the BY role has at least one variable; GetVars joins
            // the names with spaces.
            procPrintFragment.Fragments[2].Code = "\tBY {0};\r\n";
            procPrintFragment.Fragments[2].ParameterCount = 1;
            procPrintFragment.Fragments[2].SetParameter(0, Model.State.Roles["RoleBY"].Variables, "GetVars", ' ');
            procPrintFragment.Fragments[2].Condition.SetExpression("role:RoleBY.count > 0", Model);
            // The whole print fragment also needs ShowPredictions, on top of the shared source
            // condition.
            procPrintFragment.Condition.SetExpression(String.Format("{0} & pGroup:{1}.pBool:Properties_ShowPredictions", Condition, Name), Model);

            Properties.Add(procPrintFragment);

            #endregion "Predictions (page)"

            //InputData:Input1
            Dataset inputData = new Dataset("AdditionalDataToPredict", Model);
            // Server, libref and member start empty, so no dataset is chosen until the user picks
            // one.
            inputData.Description = TaskString("dsIn1.Description");
            inputData.DatasetType = Dataset.DatasetTypes.Input;
            inputData.Server = string.Empty;
            inputData.Libref = string.Empty;
            inputData.Member = string.Empty;
            // Every state change of this dataset runs AdditionalDataToPredictChanged, which keeps
            // the helper variable names clear of existing columns.
            inputData.StateChanged += new StateChangedEventHandler(AdditionalDataToPredictChanged);

            // The extra input is only used while Properties_AdditionalData is checked.
            inputData.Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_AdditionalData", this.Name), this.Model);
            Model.State.InputData.Add(inputData);
            
            PropertyCodeFragment propCode;
            #region "Predictions (code)"

            // In1 or Inprd
            propCode = new PropertyCodeFragment("In1OrInprd", this);
            propCode.Description = TaskString("In1OrInprd.Description");
            // When both sources are checked, the IN= flag is named in1 and the _inprd_ expression
            // is the constant 1, so every row is kept; otherwise both resolve to inprd, so only
            // rows from the additional dataset are marked.
            propCode.Fragments[0].Code = "in1";
            propCode.Fragments[0].Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_OriginalSample & pGroup:{0}.pBool:Properties_AdditionalData", this.Name), this.Model);
            propCode.Fragments[1].Code = "inprd";
            propCode.Fragments[1].Condition.SetExpression(String.Format("!(pGroup:{0}.pBool:Properties_OriginalSample & pGroup:{0}.pBool:Properties_AdditionalData)", this.Name), this.Model);
            Properties.Add(propCode);

            //1 or In predict
            propCode = new PropertyCodeFragment("OneOrInprd", this);
            propCode.Description = TaskString("OneOrInprd.Description");
            propCode.Fragments[0].Code = "1";
            propCode.Fragments[0].Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_OriginalSample & pGroup:{0}.pBool:Properties_AdditionalData", this.Name), this.Model);
            propCode.Fragments[1].Code = "inprd";
            propCode.Fragments[1].Condition.SetExpression(String.Format("!(pGroup:{0}.pBool:Properties_OriginalSample & pGroup:{0}.pBool:Properties_AdditionalData)", this.Name), this.Model);
            Properties.Add(propCode);

            //_Freq_ variable
            propCode = new PropertyCodeFragment("FreqVar", this);
            // Fixed frequency variable name; Parameterizable is false, so users cannot edit it.
            propCode.Fragments[0].Code = "_FREQ_";
            propCode.Parameterizable = false;
            Properties.Add(propCode);

            //Data -
            propCode = new PropertyCodeFragment("DataPredict", this);
            propCode.Description = TaskString("DataPredict.Description");

            //Frag 0
            propCode.Fragments[0].Code = "DATA {0} (KEEP={1} _inprd_ _FREQ_);\r\n";
            // Fragment 0 starts a DATA step over the current input that keeps every assigned
            // variable plus _inprd_ and _FREQ_; {0} is read from Model.CurrentInputDataName when
            // rendered.
            propCode.Fragments[0].ParameterCount = 2;
            propCode.Fragments[0].SetParameter(0, Model, "CurrentInputDataName");
            propCode.Fragments[0].SetParameter(1, this, "AllAssignedVars");

            //Frag 1
            propCode.Fragments[1].Code = "\t_FREQ_ = 1;\r\n";

            //Frag 2
            propCode.Fragments[2].Code = "\tSET {0} {1}(IN={2});\r\n";
            // Fragment 2 appends the additional dataset to the current input; for example, with
            // only additional data checked it renders as SET cur extra(IN=inprd).
            propCode.Fragments[2].ParameterCount = 3;
            propCode.Fragments[2].SetParameter(0, this.Model, "CurrentInputDataName");
            propCode.Fragments[2].SetParameter(1, this.Model.State.InputData["AdditionalDataToPredict"], "ShortName");
            propCode.Fragments[2].SetParameter(2, Properties["In1OrInprd"], "GARRETRACodeAll");

            //Frag 3
            propCode.Fragments[3].Code = "\t_inprd_ = {0};\r\n";
            propCode.Fragments[3].ParameterCount = 1;
            // Fragment 3 sets _inprd_ to 1 or to the IN flag, depending on OneOrInprd.
            propCode.Fragments[3].SetParameter(0, Properties["OneOrInprd"], "GARRETRACodeAll");

            //Frag 4
            propCode.Fragments[4].Code = "\tIF {0} THEN {1} = 0;\r\n";
            // Fragment 4 gives rows where the In1OrInprd flag is true a frequency of zero, so they
            // carry no weight in the model.
            propCode.Fragments[4].ParameterCount = 2;
            propCode.Fragments[4].SetParameter(0, Properties["In1OrInprd"], "GARRETRACodeAll");
            propCode.Fragments[4].SetParameter(1, Properties["FreqVar"], "GARRETRACodeAll");
            propCode.Fragments[5].Code = "RUN;\r\n\r\n";

            //Frag 6
            propCode.Fragments[6].Code = "DATA {0};\r\n";
            // Fragments 6 and 7 form a second DATA step that stacks the current input with the
            // additional dataset.
            propCode.Fragments[6].ParameterCount = 1;
            propCode.Fragments[6].SetParameter(0, this.Model, "CurrentInputDataName");

            //Frag 7
            propCode.Fragments[7].Code = "\tSET {0}(IN={3}) {1};\r\n\t{2}={3};\r\n\t{4}={5};\r\n\tif not {2} then {5}=.;\r\nRUN;\r\n\r\n";
            // Worked example with flag name F, flag G, dependent y and temp name t: SET cur(IN=G)
            // extra; F=G; t=y; if not F then y=.; so t keeps the dependent values while rows not
            // from cur get a missing dependent.
            propCode.Fragments[7].ParameterCount = 6;
            propCode.Fragments[7].SetParameter(0, Model, "CurrentInputDataName");
            propCode.Fragments[7].SetParameter(1, Model.State.InputData["AdditionalDataToPredict"], "ShortName");
            propCode.Fragments[7].SetParameter(2, this, "GetAdditionalDataFlagName");
            propCode.Fragments[7].SetParameter(3, this, "GetAdditionalDataFlag");
            propCode.Fragments[7].SetParameter(4, this, "GetTempDependentVarName");
            propCode.Fragments[7].SetParameter(5, Model.State.Roles["RoleDEP"].Variables, "GetVars", ' ');

            //Frag 8
            propCode.Fragments[8].Code = "DATA {0}; \r\n\tset {0}; \r\n\t{1}={2}; \r\n\tdrop {2}; \r\nRUN; \r\n\r\n";
            // Fragment 8 copies the temp variable back into the dependent variable and drops it;
            // with the names above it renders DATA cur; set cur; y=t; drop t; RUN;.
            propCode.Fragments[8].ParameterCount = 3;
            propCode.Fragments[8].SetParameter(0, Model, "CurrentInputDataName");
            propCode.Fragments[8].SetParameter(1, Model.State.Roles["RoleDEP"].Variables, "GetVars", ' ');
            propCode.Fragments[8].SetParameter(2, this, "GetTempDependentVarName");
            // DataPredict is only generated when additional data is used.
            propCode.Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_AdditionalData", Name), Model);
            Properties.Add(propCode);

            //DataPredictFilter
            propCode = new PropertyCodeFragment("DataPredictFilter", this);
            propCode.Description = TaskString("DataPredictFilter.Description");

            //Frag 0
            propCode.Fragments[0].Code = "DATA {0};\r\n\tSET {0}(WHERE=(_inprd_));\r\n\tDROP _inprd_";
            // Each DATA step keeps rows where _inprd_ is true and drops the marker; fragments 2
            // and 3 then append _FREQ_ to the DROP list and close the step.
            propCode.Fragments[0].ParameterCount = 1;
            propCode.Fragments[0].Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_SavePredictions", this.Name), Model);

            //Frag 1
            propCode.Fragments[1].Code = "DATA {0};\r\n\tSET {0}(WHERE=(_inprd_));\r\n\tDROP _inprd_";
            // Same text as fragment 0 but with the opposite condition, so exactly one of the two
            // renders.
            propCode.Fragments[1].ParameterCount = 1;
            propCode.Fragments[1].Condition.SetExpression(String.Format("!pGroup:{0}.pBool:Properties_SavePredictions", this.Name), Model);
            propCode.Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_AdditionalData", Name), Model);

            //Frag 2
            propCode.Fragments[2].Code = " _FREQ_";
            
            //Frag 3
            propCode.Fragments[3].Code = ";\r\nRUN;\r\n\r\n";
            propCode.Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_AdditionalData", Name), Model);
            
            Properties.Add(propCode);

            //Additional Data Flag
            PropertyString propStr = new PropertyString("Properties_AdditionalDataFlag", this);
            // Helper-variable names are not parameterizable; their defaults come from the string
            // table and may be changed by AdditionalDataToPredictChanged.
            propStr.Parameterizable = false;
            propStr.Value = TaskString("PropAdditionalDataFlag.DefalutValue");
            propStr.Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_AdditionalData", Name), Model);
            Properties.Add(propStr);

            //Additional Data Flag Name
            propStr = new PropertyString("Properties_AdditionalDataFlagName", this);
            propStr.Parameterizable = false;
            propStr.Value = TaskString("PropAdditionalDataFlagName.DefalutValue");
            // This condition targets Properties_AdditionalDataFlag, which was added above, not the
            // flag-name property created on the previous line.
            Properties["Properties_AdditionalDataFlag"].Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_AdditionalData", Name), Model);
            Properties.Add(propStr);

            //Temporary Dependent variable name
            propStr = new PropertyString("Properties_TempDependentVarName", this);
            propStr.Parameterizable = false;
            // Holds the temporary dependent-variable name used by fragments 7 and 8 of
            // DataPredict.
            propStr.Value = TaskString("PropTempDependentVarName.DefalutValue");
            propStr.Condition.SetExpression(String.Format("pGroup:{0}.pBool:Properties_AdditionalData", Name), Model);
            Properties.Add(propStr);

            
            #endregion "Predictions (code)"

        }
        
        /// <summary>
        /// Resolves a localized text by key through _ts.
        /// </summary>
        private string TaskString(string key)
        {
            return _ts.TaskString(key);
        }

        /// <summary>
        /// Gets all assigned variables
        /// </summary>
        protected string AllAssignedVars
        {
            get
            {
                // Space-separated names of every variable assigned to any role; used as the KEEP=
                // list of DataPredict fragment 0.
                return Model.State.Roles.AssignedVariables.GetVars();
            }
        }

        /// <summary>
        /// Adds to the GARRETRA Code all the GARRETRA code of the properties in the group.
        /// </summary>
        /// <param name="index">The index of property of the property group</param> 
        /// <returns>string containing the GARRETRA code addidd</returns>
        public override string GARRETRACode(int index)
        {
            // Returns an empty string when the group's condition is false, Model is null, or index
            // is not 0 to 3.
            System.Text.StringBuilder codeBuilder = new System.Text.StringBuilder();

            if (Condition.Value && Model != null)
            {
                switch (index)
                {
                    // Section 0: the predictions title followed by the three print fragments; each
                    // fragment checks its own condition.
                    case 0:
                        //Title
                        codeBuilder.Append(Model.State.Titles["TitlePredictions"].GARRETRACode());
                        //ProcPrint
                        codeBuilder.Append(Properties["ProcPrint"].GARRETRACode(0));
                        codeBuilder.Append(Properties["ProcPrint"].GARRETRACode(1));
                        codeBuilder.Append(Properties["ProcPrint"].GARRETRACode(2));
                        break;
                    case 1:
                        //DataPredict part1
                        int savedState = Model.CurrentInputData.State;
                        Model.CurrentInputData.State = 1;
                        codeBuilder.Append(Properties["DataPredict"].GARRETRACode(6));
                        Model.CurrentInputData.State = 0;
                        codeBuilder.Append(Properties["DataPredict"].GARRETRACode(7));
                        Model.CurrentInputData.State = 1;
                        codeBuilder.Append(Properties["DataPredict"].GARRETRACode(9));
                        Model.CurrentInputData.State = savedState;
                        break;
                    // Section 2 renders every active fragment of the filter step in order.
                    case 2:
                        //DataPredictFilter
                        codeBuilder.Append(
                            Properties.GetPropertyCodeFragment("DataPredictFilter").GARRETRACodeAll());
                        break;
                    case 3:
                        //DataPredict part2
                        savedState = Model.CurrentInputData.State;
                        
                        // The same rename step (fragment 8) is emitted three times, once each for
                        // states 1, 4 and 6, and then the saved state is restored.
                        Model.CurrentInputData.State = 1;
                        codeBuilder.Append(Properties["DataPredict"].GARRETRACode(8));
                        Model.CurrentInputData.State = 4;
                        codeBuilder.Append(Properties["DataPredict"].GARRETRACode(8));
                        Model.CurrentInputData.State = 6;
                        codeBuilder.Append(Properties["DataPredict"].GARRETRACode(8));
                        Model.CurrentInputData.State = savedState;
                        break;
                }
            }
            return codeBuilder.ToString();
        }

        /// <summary>
        /// Composes arguments of proc print
        /// </summary>
        public string OptionsForProcPrint()
        {
            // Reads options from the group named PredictionsGroup in the model state, not directly
            // from this instance.
            var predictionsGroup = Model.State.Properties.GetPropertyGroup("PredictionsGroup");

            var pBoolshowPredictions = predictionsGroup.GetPropertyBool("Properties_ShowPredictions");
            // Empty unless predictions are shown, both source options and both prediction output
            // datasets exist, and only additional data (not the original sample) is selected.
            if (pBoolshowPredictions.Value == false)
                return string.Empty;

            var pBoolOriginalSample = predictionsGroup.GetPropertyBool("Properties_OriginalSample");
            if (pBoolOriginalSample == null)
                return string.Empty;
            bool originalSample = pBoolOriginalSample.Value;

            var pBoolAdditionalData = predictionsGroup.GetPropertyBool("Properties_AdditionalData");
            if (pBoolAdditionalData == null)
                return string.Empty;
            bool additionalData = pBoolAdditionalData.Value;

            Dataset dsOutPred = Model.State.OutputData["OutDatasets_PredOut"];
            if (dsOutPred == null)
                return string.Empty;
            Dataset dsOutTemp = Model.State.OutputData["OutDatasets_TempPredOut"];
            if (dsOutTemp == null)
                return string.Empty;

            // With flag name F, the result is (DROP=F), so the print renders as PROC PRINT NOOBS
            // DATA=name(DROP=F);.
            if (!originalSample)
            {
                if (additionalData)
                    return "(DROP=" + GetAdditionalDataFlagName() + ")";                 
            }
            
            
            return string.Empty;
        }

        /// <summary>
        /// Retrieves the text in PropAdditionalDataFlagName 
        /// </summary>
        /// <returns></returns>
        private string GetAdditionalDataFlagName()
        {
            // Current text of the flag-name option; bound to {2} of DataPredict fragment 7 and
            // used by OptionsForProcPrint.
            PropertyString pstrAdditionalDataFlagName = GetPropertyString("Properties_AdditionalDataFlagName");
            return pstrAdditionalDataFlagName.Value;
        }

        /// <summary>
        /// Retrieves the text in PropAdditionalDataFlag 
        /// </summary>
        /// <returns></returns>
        private string GetAdditionalDataFlag()
        {
            // Current text of the flag option; bound to {3} of DataPredict fragment 7 as the IN=
            // variable name.
            PropertyString pstrAdditionalDataFlag = GetPropertyString("Properties_AdditionalDataFlag");
            return pstrAdditionalDataFlag.Value;
        }

        /// <summary>
        /// Retrieves the text in PropTempDependentVarName 
        /// </summary>
        /// <returns></returns>
        private string GetTempDependentVarName()
        {
            // Current text of the temporary dependent-variable option; bound in DataPredict
            // fragments 7 and 8.
            PropertyString pstrTempDependentVarName = GetPropertyString("Properties_TempDependentVarName");
            return pstrTempDependentVarName.Value;
        }

        /// <summary>
        /// Retrieves the short names of the prediction output datasets 
        /// </summary>
        /// <returns></returns>
        public string GetOutDatasetsShortName()
        {
            // Same gate as OptionsForProcPrint: empty unless ShowPredictions is on and both output
            // datasets exist.
            var predictionsGroup = Model.State.Properties.GetPropertyGroup("PredictionsGroup");

            var pBoolshowPredictions = predictionsGroup.GetPropertyBool("Properties_ShowPredictions");
            if (pBoolshowPredictions.Value == false)
                return string.Empty;

            Dataset dsOutPred = Model.State.OutputData["OutDatasets_PredOut"];
            if (dsOutPred == null)
                return string.Empty;
            Dataset dsOutTemp = Model.State.OutputData["OutDatasets_TempPredOut"];
            if (dsOutTemp == null)
                return string.Empty;

            // Concatenates the two short names with nothing between them.
            return dsOutPred.ShortName + dsOutTemp.ShortName;
        }

        /// <summary>
        /// Same as GetOutDatasetsShortName, but for the two predicted-means output datasets.
        /// </summary>
        public string GetOutDatasetsMeansShortName()
        {
            var predictionsGroup = Model.State.Properties.GetPropertyGroup("PredictionsGroup");

            var pBoolshowPredictions = predictionsGroup.GetPropertyBool("Properties_ShowPredictions");
            if (pBoolshowPredictions.Value == false)
                return string.Empty;

            Dataset dsOutPred = Model.State.OutputData["OutDatasets_PredMeansOut"];
            if (dsOutPred == null)
                return string.Empty;
            Dataset dsOutTemp = Model.State.OutputData["OutDatasets_TempPredMeansOut"];
            if (dsOutTemp == null)
                return string.Empty;

            return dsOutPred.ShortName + dsOutTemp.ShortName;
        }

        /// <summary>
        /// Event Handler when the Additional Dataset has changed and execute some code.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event triggered</param>
        public virtual void AdditionalDataToPredictChanged(Object sender, StateChangedEventArgs e)
        {
            // Stops without changes if any of the three helper-name properties is missing.
            PropertyString pstrAdditionalDataFlagName = GetPropertyString("Properties_AdditionalDataFlagName");
            if (pstrAdditionalDataFlagName == null)
                return;
            PropertyString pstrAdditionalDataFlag= GetPropertyString("Properties_AdditionalDataFlag");
            if (pstrAdditionalDataFlag == null)
                return;
            PropertyString pstrTempDependentVarName = GetPropertyString("Properties_TempDependentVarName");
            if (pstrTempDependentVarName == null)
                return;

            // A name clashes if the active data or the additional dataset already has a column
            // with that name.
            bool conflictWithExistingVar = Model.ActiveData.Columns.Contains(pstrAdditionalDataFlagName.Value) ||
                                    Model.State.InputData["AdditionalDataToPredict"].Columns.Contains(pstrAdditionalDataFlagName.Value);

            int i = 1;
            while (conflictWithExistingVar)
            {
                // The counter is appended to the current value, so suffixes build up: name F
                // becomes F1, and if F1 also clashes it becomes F12, then F123, until no column
                // matches.
                pstrAdditionalDataFlagName.Value = pstrAdditionalDataFlagName.Value + i.ToString(NumberFormatInfo.InvariantInfo);
                conflictWithExistingVar = Model.ActiveData.Columns.Contains(pstrAdditionalDataFlagName.Value) ||
                                    Model.State.InputData["AdditionalDataToPredict"].Columns.Contains(pstrAdditionalDataFlagName.Value); ;
                i++;
            }
            
            // The flag goes through the same suffix loop, with i reset to 1.
            conflictWithExistingVar = Model.ActiveData.Columns.Contains(pstrAdditionalDataFlag.Value) ||
                                    Model.State.InputData["AdditionalDataToPredict"].Columns.Contains(pstrAdditionalDataFlag.Value);

            i = 1;
            while (conflictWithExistingVar)
            {
                pstrAdditionalDataFlag.Value = pstrAdditionalDataFlag.Value + i.ToString(NumberFormatInfo.InvariantInfo);                
                conflictWithExistingVar = Model.ActiveData.Columns.Contains(pstrAdditionalDataFlag.Value) ||
                                    Model.State.InputData["AdditionalDataToPredict"].Columns.Contains(pstrAdditionalDataFlag.Value); ;
                i++;
            }

            // The temp dependent name is renamed the same way, so all three names avoid clashes
            // with existing columns.
            conflictWithExistingVar = Model.ActiveData.Columns.Contains(pstrTempDependentVarName.Value) ||
                                    Model.State.InputData["AdditionalDataToPredict"].Columns.Contains(pstrTempDependentVarName.Value);

            i = 1;
            while (conflictWithExistingVar)
            {
                pstrTempDependentVarName.Value = pstrTempDependentVarName.Value + i.ToString(NumberFormatInfo.InvariantInfo);
                conflictWithExistingVar = Model.ActiveData.Columns.Contains(pstrTempDependentVarName.Value) ||
                                    Model.State.InputData["AdditionalDataToPredict"].Columns.Contains(pstrTempDependentVarName.Value); ;
                i++;
            }

        }
    }
}
