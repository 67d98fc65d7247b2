/*
 * Builds the plot code for the residual plots of the mixed-models task and holds the options that
 * select them. The constructor registers two custom-code insertion points with the model state and
 * adds two option groups, ordinary and random residual plots. Each group has a
 * residual-versus-predicted and a residual-versus-independent check box, and all four start off.
 * GARRETRACode walks the dependent variables twice, once per group, and for each selected plot
 * sets the inherited axis variables, labels and description, then appends the base class's three
 * numbered code segments with the user's custom code spliced between them.
 * SuppressStandardizedPlots adds or removes two standardized-plot options in groups of the base's
 * property tree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.CommonTaskClasses;

namespace GARRETRA.EG.Tasks.MixedModels
{
    /// <summary>
    /// Extends PlotsPropertyGroup. The base supplies VarX, VarY, VarZ, the axis labels,
    /// PlotDescription, _plotsDescriptions and the numbered GARRETRACode segments that this class
    /// fills in and calls.
    /// </summary>
    public  class ResidualPlotsPropertyGroup : PlotsPropertyGroup
    {
        /// <summary>
        /// Backing field for SuppressStandardizedPlots, starting false. The constructor never calls
        /// the setter, so the standardized options are neither added nor removed until the property
        /// is first assigned.
        /// </summary>
        private bool _SuppressStandardizedPlots = false;

        /// <summary>
        /// Constructor of the ResidualPlotsPropertyGroup
        /// </summary>
        public ResidualPlotsPropertyGroup(string name, TaskModel model)
            : base(name, model)
        {
            this.ShowVrefOption = true;
            // The key strings registered here are read back by indexer in GARRETRACode, and each
            // key is looked up in six places there. A renamed key must be renamed in every lookup.
            this.Model.State.CustomCode.Add(
                new CustomCodePiece("Plots_Before_ResidualPLOT", this));
            this.Model.State.CustomCode.Add(
                new CustomCodePiece("Plots_ResidualPLOT_BeforeSemicolon", this));


            // The group names are the keys GetPropertyGroup uses in GARRETRACode, and the
            // check-box names are the keys passed to GetPropertyBoolValue. Every option starts
            // false, so by default GARRETRACode emits no plot.
            PropertyGroup grpResidualPlots = new PropertyGroup("PropResidualPlots", this);
            grpResidualPlots.Description = Model.TaskString("PropResidualPlots.Description");
            this.Properties.Add(grpResidualPlots);

            PropertyBool propResVsPred = new PropertyBool("PropResVsPred", this);
            propResVsPred.Description = Model.TaskString("PropResVsPred.Description");
            propResVsPred.Value = false;
            grpResidualPlots.Properties.Add(propResVsPred);

            PropertyBool propResVsIndep = new PropertyBool("PropResVsIndep", this);
            propResVsIndep.Description = Model.TaskString("PropResVsIndep.Description");
            propResVsIndep.Value = false;
            grpResidualPlots.Properties.Add(propResVsIndep);

            PropertyGroup grpRandomResidualPlots = new PropertyGroup("PropRandomResidualPlots", this);
            grpRandomResidualPlots.Description = Model.TaskString("PropRandomResidualPlots.Description");
            this.Properties.Add(grpRandomResidualPlots);

            // Only the two random-effect options also get a StoredProcessDescription alongside
            // their Description.
            PropertyBool propRandResVsPred = new PropertyBool("PropRandResVsPred", this);
            propRandResVsPred.Description = Model.TaskString("PropRandResVsPred.Description");
            propRandResVsPred.StoredProcessDescription = Model.TaskString("PropRandResVsPred.StoredProcessDescription");
            propRandResVsPred.Value = false;
            grpRandomResidualPlots.Properties.Add(propRandResVsPred);

            PropertyBool propRandResVsIndep = new PropertyBool("PropRandResVsIndep", this);
            propRandResVsIndep.Description = Model.TaskString("PropRandResVsIndep.Description");
            propRandResVsIndep.StoredProcessDescription = Model.TaskString("PropRandResVsIndep.StoredProcessDescription");
            propRandResVsIndep.Value = false;
            grpRandomResidualPlots.Properties.Add(propRandResVsIndep);


        }

        /// <summary>
        /// Make parameter related section of garretra code and return it
        /// </summary>
        /// <returns>String containing GARRETRA code</returns>
        public override string GARRETRACode()
        {
            // All plot code goes into this one builder. When Condition is false or Model is null,
            // nothing is appended and an empty string is returned.
            StringBuilder sb = new StringBuilder();
            if (this.Condition.Value && this.Model != null)
            {
                // These are the settings for residual-versus-predicted plots: VarX RESID, VarY
                // PRED, VarZ "1". The independent-variable branches replace only VarY, so those
                // plots keep RESID on X and the same VarZ.
                String varX = "RESID";
                String varY = "PRED";
                String varZ = "1";

                // Both labels are fetched once and used as format strings, with the variable's
                // text inserted at index 0.
                String strPredictedLabel = TaskString("LABEL_PREDICTED");
                String strResidualLabel = TaskString("LABEL_RESIDUAL");


                PropertyGroup pg = GetPropertyGroup("PropResidualPlots");

                // Example with two dependent, three independent and two class variables and both
                // ordinary options on. Each dependent variable gives 1 + 3 + 2 = 6 plots, twelve
                // in all. Each plot adds one description and five appended pieces.
                foreach (Variable headVariable in this.Model.State.Roles["RoleDEP"].Variables)
                {
                    // The axis text is DisplayName when DisplayVariableNameInsteadOfLabel is set
                    // and Label otherwise. The independent-variable branch below formats with
                    // DisplayName in either case.
                    string varAxisText = this.DisplayVariableNameInsteadOfLabel ? headVariable.DisplayName : headVariable.Label;
                    //for RESID vs PRED

                    this.VarX = varX;
                    this.VarY = varY;
                    this.VarZ = varZ;
                    this.VarXLabel = string.Format(this.Model.TaskString("ResidualPlotX"), varAxisText);
                    this.VarYLabel = string.Format(strPredictedLabel, varAxisText);

                    // Reads the named check box from group pg, which here is the ordinary
                    // residual-plot group.
                    if (this.Model.GetPropertyBoolValue(pg, "PropResVsPred"))
                    {
                        this.PlotDescription = string.Format(this.Model.TaskString("PropResVsPred_Label"), varAxisText);
                        // The description is recorded before the code is emitted. This method only
                        // appends to the inherited list, one entry per plot.
                        _plotsDescriptions.Add(this.PlotDescription);

                        // A plot is emitted as base segment 0, the "Plots_Before_ResidualPLOT"
                        // custom code, segment 1, the "Plots_ResidualPLOT_BeforeSemicolon" custom
                        // code, then segment 2. The base reads the Var and label properties set
                        // above, so those must be assigned before these calls.
                        sb.Append(base.GARRETRACode(0));
                        

                        CustomCodePiece CodePiece;
                        CodePiece = this.Model.State.CustomCode["Plots_Before_ResidualPLOT"];
                        sb.Append(CodePiece.Code);
                        
                        sb.Append(base.GARRETRACode(1));
                        
                        CodePiece = this.Model.State.CustomCode["Plots_ResidualPLOT_BeforeSemicolon"];
                        sb.Append(CodePiece.Code);

                        sb.Append(base.GARRETRACode(2));

                        
                    }

                    // Emits one plot per independent variable and then one per class variable. The
                    // residual text goes on the X label, and each variable's name becomes VarY.
                    if (this.Model.GetPropertyBoolValue(pg, "PropResVsIndep"))
                    {
                        // The axis labels are changed here and are not reset. The next dependent
                        // variable's pass sets them back, and so does the random-effect pass that
                        // follows.
                        this.VarXLabel = string.Format(strResidualLabel, headVariable.DisplayName);
                        // These plots have an empty Y label.
                        this.VarYLabel = string.Empty;
                        // RoleINDEP is indexed directly, so this loop relies on that role existing
                        // in Roles.
                        foreach (Variable indepVariable in this.Model.State.Roles["RoleINDEP"].Variables)
                        {
                            this.VarY = indepVariable.Name;
                            this.PlotDescription = string.Format(this.Model.TaskString("PropResVsIndep_Label"), headVariable.DisplayName, indepVariable.DisplayName);
                            _plotsDescriptions.Add(this.PlotDescription);
                            sb.Append(base.GARRETRACode(0));
                            CustomCodePiece CodePiece;
                            CodePiece = this.Model.State.CustomCode["Plots_Before_ResidualPLOT"];
                            sb.Append(CodePiece.Code);
                            sb.Append(base.GARRETRACode(1));
                            
                            CodePiece = this.Model.State.CustomCode["Plots_ResidualPLOT_BeforeSemicolon"];
                            sb.Append(CodePiece.Code);

                            sb.Append(base.GARRETRACode(2));
                        }

                        // The class role is checked with Contains before indexing, so a task
                        // without class variables simply emits no class plots here.
                        if (Model.State.Roles.Contains("RoleCLASS"))
                        {
                            foreach (Variable classVariable in this.Model.State.Roles["RoleCLASS"].Variables)
                            {
                                this.VarY = classVariable.Name;
                                this.PlotDescription = string.Format(this.Model.TaskString("PropResVsIndep_Label"), headVariable.DisplayName, classVariable.DisplayName);
                                _plotsDescriptions.Add(this.PlotDescription);
                                sb.Append(base.GARRETRACode(0));
                                CustomCodePiece CodePiece;
                                CodePiece = this.Model.State.CustomCode["Plots_Before_ResidualPLOT"];
                                sb.Append(CodePiece.Code);
                                sb.Append(base.GARRETRACode(1));
                                
                                CodePiece = this.Model.State.CustomCode["Plots_ResidualPLOT_BeforeSemicolon"];
                                sb.Append(CodePiece.Code);

                                sb.Append(base.GARRETRACode(2));
                            }
                        }
                    }
                
                
                }

                
                
                
                // The random-effect pass sets VarX, VarY, VarZ and the axis labels again for
                // each dependent variable. Its plots of residuals against predicted values
                // therefore do not depend on which ordinary options were chosen.
                pg = GetPropertyGroup("PropRandomResidualPlots");

                // Same walk as the ordinary pass, but it reads the random-plot check boxes and
                // uses the PropRandRes label keys. The custom pieces, segments and VarX RESID /
                // VarY PRED settings are identical, so random and ordinary plots of one kind
                // differ only in their description and the option that enabled them.
                foreach (Variable headVariable in this.Model.State.Roles["RoleDEP"].Variables)
                {
                    //for RESID vs PRED
                    string varAxisText = this.DisplayVariableNameInsteadOfLabel ? headVariable.DisplayName : headVariable.Label;
                    // As in the ordinary pass, VarX, VarY, VarZ and the labels are reset here
                    // before emitting.
                    this.VarX = varX;
                    this.VarY = varY;
                    this.VarZ = varZ;
                    this.VarXLabel = string.Format(this.Model.TaskString("ResidualPlotX"), varAxisText);
                    this.VarYLabel = string.Format(strPredictedLabel, varAxisText);
                    // pg now holds the random group, so these lookups read PropRandResVsPred and
                    // PropRandResVsIndep, not the ordinary options.
                    if (this.Model.GetPropertyBoolValue(pg, "PropRandResVsPred"))
                    {
                        this.PlotDescription = string.Format(this.Model.TaskString("PropRandResVsPred_Label"), varAxisText);
                        _plotsDescriptions.Add(this.PlotDescription);
                        sb.Append(base.GARRETRACode(0));
                        CustomCodePiece CodePiece;
                        CodePiece = this.Model.State.CustomCode["Plots_Before_ResidualPLOT"];
                        sb.Append(CodePiece.Code);
                        sb.Append(base.GARRETRACode(1));
                        
                        CodePiece = this.Model.State.CustomCode["Plots_ResidualPLOT_BeforeSemicolon"];
                        sb.Append(CodePiece.Code);

                        sb.Append(base.GARRETRACode(2));
                    }

                    //for RESID vs Indep
                    if (this.Model.GetPropertyBoolValue(pg, "PropRandResVsIndep"))
                    {
                        // As in the ordinary pass, the X label always uses DisplayName and the Y
                        // label is cleared for residual-versus-variable plots.
                        this.VarXLabel = string.Format(strResidualLabel, headVariable.DisplayName);
                        this.VarYLabel = string.Empty;
                        foreach (Variable indepVariable in this.Model.State.Roles["RoleINDEP"].Variables)
                        {
                            this.VarY = indepVariable.Name;
                            this.PlotDescription = string.Format(this.Model.TaskString("PropRandResVsIndep_Label"), headVariable.DisplayName, indepVariable.DisplayName);
                            _plotsDescriptions.Add(this.PlotDescription);
                            sb.Append(base.GARRETRACode(0));
                            CustomCodePiece CodePiece;
                            CodePiece = this.Model.State.CustomCode["Plots_Before_ResidualPLOT"];
                            sb.Append(CodePiece.Code);
                            sb.Append(base.GARRETRACode(1));
                            
                            CodePiece = this.Model.State.CustomCode["Plots_ResidualPLOT_BeforeSemicolon"];
                            sb.Append(CodePiece.Code);

                            sb.Append(base.GARRETRACode(2));
                        }

                        // Class variables are again optional. Without RoleCLASS, only the
                        // independent-variable plots come from this branch.
                        if (Model.State.Roles.Contains("RoleCLASS"))
                        {
                            foreach (Variable classVariable in this.Model.State.Roles["RoleCLASS"].Variables)
                            {
                                this.VarY = classVariable.Name;
                                this.PlotDescription = string.Format(this.Model.TaskString("PropRandResVsIndep_Label"), headVariable.DisplayName, classVariable.DisplayName);
                                _plotsDescriptions.Add(this.PlotDescription);
                                sb.Append(base.GARRETRACode(0));
                                CustomCodePiece CodePiece;
                                CodePiece = this.Model.State.CustomCode["Plots_Before_ResidualPLOT"];
                                sb.Append(CodePiece.Code);
                                sb.Append(base.GARRETRACode(1));
                                
                                CodePiece = this.Model.State.CustomCode["Plots_ResidualPLOT_BeforeSemicolon"];
                                sb.Append(CodePiece.Code);

                                sb.Append(base.GARRETRACode(2));
                            }
                        }                
                
                }
                }


        
            }
            // Holds the concatenated code of every selected plot in order: ordinary plots for
            // every dependent variable first, then random plots. Within each, predicted,
            // independent and class plots follow in that order.
            return sb.ToString();
        }//GARRETRA code

        /// <summary>
        /// Setting true removes the StandVsPredY and StandVsIndep options from their base groups.
        /// Setting false adds them back if they are absent.
        /// </summary>
        public bool SuppressStandardizedPlots
        {
            get
            {
                return _SuppressStandardizedPlots;
            }
            set
            {
                _SuppressStandardizedPlots = value;
                if (_SuppressStandardizedPlots)
                {
                    // The Contains checks make removal and re-adding idempotent, so assigning the
                    // same value twice changes nothing more.
                    if (base.Properties.GetPropertyGroup("Properties_ResidualPredYPlots").Properties.Contains("Properties_StandVsPredY"))
                    {
                       // The group is looked up by name three times: for the check, for the
                       // collection to remove from, and for the option to remove.
                       base.Properties.GetPropertyGroup("Properties_ResidualPredYPlots").Properties.Remove(base.Properties.GetPropertyGroup("Properties_ResidualPredYPlots").Properties["Properties_StandVsPredY"]);
                    }
                    if (base.Properties.GetPropertyGroup("Properties_ResidualIndepPlots").Properties.Contains("Properties_StandVsIndep"))
                    {
                        base.Properties.GetPropertyGroup("Properties_ResidualIndepPlots").Properties.Remove(base.Properties.GetPropertyGroup("Properties_ResidualIndepPlots").Properties["Properties_StandVsIndep"]);
                    }
                }
                else
                {

                    if (!base.Properties.GetPropertyGroup("Properties_ResidualPredYPlots").Properties.Contains("Properties_StandVsPredY"))
                    {
                        // A re-added option is a new PropertyBool set to false, so any earlier
                        // checked state of a removed option is not restored.
                        PropertyBool propStandVsPredY = new PropertyBool("Properties_StandVsPredY", this);
                        propStandVsPredY.Description = TaskString("PropStandVsPredY.Description");
                        propStandVsPredY.Value = false;
                        base.Properties.GetPropertyGroup("Properties_ResidualPredYPlots").Properties.Add(propStandVsPredY);
                    }

                    // The independent-variable standardized option is restored separately, so each
                    // of the two options is added only when it is missing.
                    if (!base.Properties.GetPropertyGroup("Properties_ResidualIndepPlots").Properties.Contains("Properties_StandVsIndep"))
                    {
                        PropertyBool propStandVsIndep = new PropertyBool("Properties_StandVsIndep", this);
                        propStandVsIndep.Description = TaskString("PropStandVsIndep.Description");
                        propStandVsIndep.Value = false;
                        base.Properties.GetPropertyGroup("Properties_ResidualIndepPlots").Properties.Add(propStandVsIndep);
                    }
                    
                }
            }
        }


    }//Class
}//Namespace
