/*
 * Produces the predicted-value plot section of the generated GARRETRA code for a mixed-model task,
 * on top of the shared predicted-plots group. The constructor registers two custom code insertion
 * points. It also adds an on/off option for observed-versus-random-predicted plots to the
 * predicted-plots property group. GARRETRACode walks the dependent variables, and for
 * independent-variable plots also the independent and class variables. For each plot it sets
 * instance fields and appends a fixed five-part sequence: first custom piece, numbered part 0,
 * second custom piece, then parts 1 and 2.
 */
using System;
using System.Text;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.CommonTaskClasses;

namespace GARRETRA.EG.Tasks.MixedModels
{
    public class MixedPredictedPlotsPropertyGroup : PredictedPlotsPropertyGroup
    {

        public MixedPredictedPlotsPropertyGroup(string name, TaskModel model)
            : base(name, model)
        {

            // GARRETRACode fetches these two pieces by the same keys, so the strings registered
            // here and looked up there must match.
            Model.State.CustomCode.Add(new CustomCodePiece("Plots_Before_PredictedPLOT", this));
            Model.State.CustomCode.Add(new CustomCodePiece("Plots_PredictedPLOT_BeforeSemicolon", this));

            PropertyBool obsVsRandPredPlot = new PropertyBool("PropObsVsRandPred", this);
            obsVsRandPredPlot.Description = Model.TaskString("PropObsVsRandPred.Description");
            obsVsRandPredPlot.Value = false;
            // The option is available only when the INDEP or CLASS role holds at least one
            // variable.
            obsVsRandPredPlot.Condition.SetExpression("roleCount:RoleINDEP > 0 | roleCount:RoleCLASS > 0", Model);
            PropertyGroup properties = Properties.GetPropertyGroup("Properties_PredictedPlots");
            // Index 1 puts the new option second in the group's list, directly after whatever
            // entry comes first.
            properties.Properties.Insert(1, obsVsRandPredPlot);
        }

        public override string GARRETRACode()
        {
            StringBuilder garretraCode = new StringBuilder();

            // When the group's condition is false or there is no model, the method returns an
            // empty string.
            if (Condition.Value && Model != null)
            {
                PropertyGroup predictedPlotsGroup = GetPropertyGroup("Properties_PredictedPlots");

                string yLabelFormat = TaskString("LABEL_PREDICTED");

                // Emits one plot per dependent variable, with X set to that variable's name and Y
                // set to the PRED column; three dependent variables give three five-part blocks
                // and three descriptions.
                if (Model.GetPropertyBoolValue(predictedPlotsGroup, "Properties_ObsVsPred"))
                {
                    // VarX, VarY, VarYLabel, VarZ and _GetInterpol are instance state read by
                    // GARRETRACode(int), so each must be set before the three numbered parts are
                    // appended.
                    _GetInterpol = false;
                    // If RoleDEP has no variables the loop never runs and VarZ stays empty;
                    // otherwise each iteration sets it to "1".
                    VarZ = String.Empty;

                    foreach (Variable variable in Model.State.Roles["RoleDEP"].Variables)
                    {
                        string labelOrDN =
                          (DisplayVariableNameInsteadOfLabel ? variable.DisplayName : variable.Label);
                        PlotDescription = String.Format(TaskString("ObsVsPred_Label"),
                                                  labelOrDN);
                        _plotsDescriptions.Add(PlotDescription);
                        VarX = variable.Name;
                        VarY = "PRED";
                        VarYLabel = String.Format(yLabelFormat, (object)labelOrDN);
                        VarZ = "1";
                        garretraCode.Append(Model.State.CustomCode["Plots_Before_PredictedPLOT"].Code);
                        garretraCode.Append(GARRETRACode(0));
                        garretraCode.Append(Model.State.CustomCode["Plots_PredictedPLOT_BeforeSemicolon"].Code);
                        garretraCode.Append(GARRETRACode(1));
                        garretraCode.Append(GARRETRACode(2));
                    }
                }

                // Follows the same steps as the block above, differing only in the description
                // text taken from Model.TaskString. With both options on, each dependent variable
                // gets two plots, and this block's plots come after the others.
                if (Model.GetPropertyBoolValue(predictedPlotsGroup, "PropObsVsRandPred"))
                {
                    _GetInterpol = false;
                    VarZ = String.Empty;

                    foreach (Variable variable in Model.State.Roles["RoleDEP"].Variables)
                    {
                        string labelOrDN =
                          (DisplayVariableNameInsteadOfLabel ? variable.DisplayName : variable.Label);
                        PlotDescription = String.Format(Model.TaskString("ObsVsRandPred_Label"),
                                                  labelOrDN);
                        _plotsDescriptions.Add(PlotDescription);
                        VarX = variable.Name;
                        VarY = "PRED";
                        VarYLabel = String.Format(yLabelFormat, (object)labelOrDN);
                        VarZ = "1";
                        garretraCode.Append(Model.State.CustomCode["Plots_Before_PredictedPLOT"].Code);
                        garretraCode.Append(GARRETRACode(0));
                        garretraCode.Append(Model.State.CustomCode["Plots_PredictedPLOT_BeforeSemicolon"].Code);
                        garretraCode.Append(GARRETRACode(1));
                        garretraCode.Append(GARRETRACode(2));
                    }
                }

                if (Model.GetPropertyBoolValue(predictedPlotsGroup, "Properties_ObsVsIndep"))
                {
                    // Independent-variable plots carry no Y label, so any label left by the
                    // earlier blocks is cleared.
                    VarYLabel = String.Empty;

                    // With two dependent, three independent and one class variable, this block
                    // appends 2 × (3 + 1) = 8 plot blocks and eight descriptions, grouped by
                    // dependent variable.
                    foreach (Variable depVar in Model.State.Roles["RoleDEP"].Variables)
                    {
                        // Reset for every dependent variable because the class loop below turns it
                        // off. Without the reset, the second dependent variable's independent
                        // plots would run with it false.
                        _GetInterpol = true;
                        VarZ = "1";

                        foreach (Variable indepVar in Model.State.Roles["RoleINDEP"].Variables)
                        {
                            PlotDescription = String.Format(TaskString("ObsVsIndep_Label"),
                                                      (DisplayVariableNameInsteadOfLabel ? depVar.DisplayName : depVar.Label),
                                                      (DisplayVariableNameInsteadOfLabel ? indepVar.DisplayName : indepVar.Label));
                            _plotsDescriptions.Add(PlotDescription);
                            VarX = depVar.Name;
                            VarY = indepVar.Name;
                            garretraCode.Append(Model.State.CustomCode["Plots_Before_PredictedPLOT"].Code);
                            garretraCode.Append(GARRETRACode(0));
                            garretraCode.Append(Model.State.CustomCode["Plots_PredictedPLOT_BeforeSemicolon"].Code);
                            garretraCode.Append(GARRETRACode(1));
                            garretraCode.Append(GARRETRACode(2));
                        }

                        // Class variables are plotted only when a RoleCLASS role exists. They
                        // reuse the ObsVsIndep description with the class variable in the second
                        // slot, and interpolation is off for them.
                        if (Model.State.Roles.Contains("RoleCLASS"))
                        {
                            _GetInterpol = false;

                            foreach (Variable classVar in Model.State.Roles["RoleCLASS"].Variables)
                            {
                                PlotDescription = String.Format(TaskString("ObsVsIndep_Label"),
                                                          (DisplayVariableNameInsteadOfLabel ? depVar.DisplayName : depVar.Label),
                                                          (DisplayVariableNameInsteadOfLabel ? classVar.DisplayName : classVar.Label));
                                _plotsDescriptions.Add(PlotDescription);
                                VarX = depVar.Name;
                                VarY = classVar.Name;
                                garretraCode.Append(Model.State.CustomCode["Plots_Before_PredictedPLOT"].Code);
                                garretraCode.Append(GARRETRACode(0));
                                garretraCode.Append(Model.State.CustomCode["Plots_PredictedPLOT_BeforeSemicolon"].Code);
                                garretraCode.Append(GARRETRACode(1));
                                garretraCode.Append(GARRETRACode(2));
                            }
                        }
                    }
                }
            }

            // Blocks appear in a fixed order: observed versus predicted, observed versus random
            // predicted, then the independent and class variable plots. Each block's description
            // sits at the matching position in _plotsDescriptions.
            return garretraCode.ToString();
        }
    }
}
