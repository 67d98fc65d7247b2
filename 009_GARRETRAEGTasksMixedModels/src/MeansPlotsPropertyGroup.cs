/*
 * Builds the means-plot options of a mixed-model task and turns them into generated SAS code. The
 * constructor registers the custom-code slots, builds nested option groups whose visibility is
 * driven by condition expressions, and wires the error-bar option list to SymbolInterpol through a
 * change handler. Generation is pull-based: the caller asks GARRETRACode for each pass index in
 * turn. Pass 0 writes the observed-means plots and records a caption in _plotsDescriptions for
 * every plot any selected option produces, including the predicted ones. Passes 1 to 4 share one
 * gate and pass data through the WORK._LSM table. All passes hand values to the base class and
 * code fragments through shared fields rather than parameters.
 */
#region Using directives
using System;
using System.Text;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.CommonTaskClasses;
#endregion

namespace GARRETRA.EG.Tasks.MixedModels
{
	/// <summary>
	/// Writes the means plots in four passes: index 1 is the output capture, 2 is the LSMEANS
	/// statement, 3 is the data step that adds error-bar rows, and 4 is the predicted-means GPLOT.
	/// Index 0 writes the observed-means plots and the captions. The base class's
	/// GARRETRACode(0..2) writes each observed-means plot from VarX, VarY, VarZ and the Symbol
	/// fields, so these fields must be set before each base call.
	/// </summary>
	public class MeansPlotsPropertyGroup : PlotsPropertyGroup
	{
		/// <summary>
		/// Fixes the order of construction: custom-code slots first, then the main-effect group,
		/// the two-way group, the plot-options marker and the error-bar list. SymbolValue and
		/// SymbolInterpol are set last, once the list has its default value.
		/// </summary>
		public MeansPlotsPropertyGroup( string name, TaskModel model ) : base( name, model )
		{
			// These four custom-code slots are looked up by name in GARRETRACode. They must be
			// registered here or those lookups have nothing to find.
			Model.State.CustomCode.Add( new CustomCodePiece( "Plots_Before_ProcMeansGPLOT", this ) );
			Model.State.CustomCode.Add( new CustomCodePiece( "Plots_ProcMeansGPLOT_BeforeSemicolon", this ) );
			Model.State.CustomCode.Add( new CustomCodePiece("Plots_Before_MeansPLOT", this ) );
			Model.State.CustomCode.Add( new CustomCodePiece("Plots_MeansPLOT_BeforeSemicolon", this ) );

			// Everything added to pMainEffects.Properties is looked up again in GARRETRACode
			// through GetPropertyGroup("PropMainEffectsGroup").GetPropertyBool(...). Renaming a
			// property here without changing those lookups breaks generation.
			PropertyGroup pMainEffects = new PropertyGroup( "PropMainEffectsGroup", this );
            pMainEffects.Description = Model.TaskString("PropMainEffectsGroup.Description");
			Property glmEffects = Model.State.Properties["GLMEffects"];
			// The group's condition reads maxWays from the GLMEffects property in the pGLM
			// namespace, so it depends on at least one model effect.
			pMainEffects.Condition.SetExpression("( pGLM:GLMEffects.maxWays>0)",Model);
			Properties.Add( pMainEffects );

			PropertyBool pMainObsMeans = new PropertyBool( "PropMainObsMeans", this );
            pMainObsMeans.Description = Model.TaskString("PropMainObsMeans.Description");
            pMainObsMeans.StoredProcessDescription = Model.TaskString("PropMainObsMeans.StoredProcessDescription");
			pMainObsMeans.Value = false;
            // Observed main-effect means are tied to the CLASS role having variables. The same
            // expression guards the predicted option below.
            pMainObsMeans.Condition.SetExpression("roleCount:RoleCLASS > 0", Model);
            pMainEffects.Properties.Add(pMainObsMeans);

			// Only a description is written at pass 0 when this is on. The plots themselves come
			// from passes 1 to 4, which all test this value or the two-way predicted value.
			PropertyBool pMainPredMeans = new PropertyBool( "PropMainPredMeans", this );
            pMainPredMeans.Description = Model.TaskString("PropMainPredMeans.Description");
            pMainPredMeans.StoredProcessDescription = Model.TaskString("PropMainPredMeans.StoredProcessDescription");
            pMainPredMeans.Value = false;
            pMainPredMeans.Condition.SetExpression("roleCount:RoleCLASS > 0", Model);
            pMainEffects.Properties.Add(pMainPredMeans);

            // anyClassEffectWayIs(2) ties this group to a two-way effect made of class variables.
            // Passes 0 and 4 select the same kind of effect with ClassOnly && Ways == 2.
            PropertyGroup pTwoEffects = new PropertyGroup("PropTwoWayEffectsGroup", this);
            pTwoEffects.Description = Model.TaskString("PropTwoWayEffectsGroup.Description");
            pTwoEffects.Condition.SetExpression(" pGLM:GLMEffects.anyClassEffectWayIs(2)", Model);
            Properties.Add(pTwoEffects);

            // No condition of its own is set here, unlike the main-effect booleans. It hangs only
            // on the group's condition.
            PropertyBool pTwoObsMeans = new PropertyBool("PropTwoWayObsMeans", this);
            pTwoObsMeans.Description = Model.TaskString("PropTwoWayObsMeans.Description");
            pTwoObsMeans.StoredProcessDescription = Model.TaskString("PropTwoWayObsMeans.StoredProcessDescription");
            pTwoObsMeans.Value = false;
            pTwoEffects.Properties.Add(pTwoObsMeans);

            PropertyBool pTwoPredMeans = new PropertyBool("PropTwoWayPredMeans", this);
            pTwoPredMeans.Description = Model.TaskString("PropTwoWayPredMeans.Description");
            pTwoPredMeans.StoredProcessDescription = Model.TaskString("PropTwoWayPredMeans.StoredProcessDescription");
            pTwoPredMeans.Value = false;
            pTwoEffects.Properties.Add(pTwoPredMeans);

            // A PropertyNull that carries only a condition. The path "pGroup:MeansPlotsGroup" in
            // the expression below assumes this group is registered under the name
            // MeansPlotsGroup.
            PropertyNull pPlotOptions = new PropertyNull("PropPlotOptionsGroup", this);
            // Joins a test on each effect group with |, so the plot options depend on either
            // group. The same group path appears in AnyPlotsGeneratedConditionalSyntax, where it
            // is built from Name instead.
            string plotOptionsCondition = "pGroup:MeansPlotsGroup.pGroup:PropMainEffectsGroup.any(true) | pGroup:MeansPlotsGroup.pGroup:PropTwoWayEffectsGroup.any(true)";
            pPlotOptions.Condition.SetExpression(plotOptionsCondition, Model);
            Properties.Add(pPlotOptions);

            // Its GARRETRACode() result becomes SymbolInterpol. It is read in three places: here
            // at construction, in StandardErrorStateChanged, and at pass 0 before the
            // observed-means plots.
            PropertyOptionList standardErr = new PropertyOptionList("StandardErrorBarHeight", this);
            standardErr.Description = TaskString("StandardErrorBarHeight.Description");

            // The first argument is the key the list is indexed by, as the default selection
            // through Options["2"] shows.
            standardErr.Options.Add("1", "STD1MTJ", "1");
            standardErr.Options.Add("2", "STD2MTJ", "2");
            standardErr.Options.Add("3", "STD3MTJ", "3");
            // don't add a CRLF after the symbol option
            standardErr.AppendCRLF = false;

            // default option
            standardErr.Value = standardErr.Options["2"];
            // Keeps SymbolInterpol in step with the user's choice between generations. Pass 0 also
            // re-reads the list, so observed-means plots get the current choice even without this
            // event.
            standardErr.StateChanged += StandardErrorStateChanged;
            Properties.Add(standardErr);
			// Set after the option list is complete, together with the interpolation on the next
			// statement. The base class's symbol code reads both fields.
			SymbolValue = "NONE";

			// set the interpolation as well
			SymbolInterpol = standardErr.GARRETRACode();
		}

		/// <summary>
		/// Handles two kinds of event in the same way. For role events only
		/// AfterRoleVariableSelected counts, and for all others only AfterPropertyChanged counts.
		/// Either branch copies the selected option's code into SymbolInterpol. The sender must be
		/// a PropertyOptionList, since the as-cast result is used without a null check. Here the
		/// handler is subscribed only on the StandardErrorBarHeight list.
		/// </summary>
		protected void StandardErrorStateChanged(object sender, StateChangedEventArgs e)
		{
			if( e is RoleChangedEventArgs )
			{
				RoleChangedEventArgs re = (RoleChangedEventArgs)e;

				if( re.EventType == StateChangedEventType.AfterRoleVariableSelected )
				{
					PropertyOptionList activatingProp = sender as PropertyOptionList;
					SymbolInterpol = activatingProp.GARRETRACode();
				}
			}
            else
            {
                if (e.EventType == StateChangedEventType.AfterPropertyChanged)
                {
                    PropertyOptionList activatingProp = sender as PropertyOptionList;
                    SymbolInterpol = activatingProp.GARRETRACode();
                }
            }
		}

			
		/// <summary>
		/// The parameterless form gives only pass 0, the observed-means plots and captions. Passes
		/// 1 to 4 need the indexed overload.
		/// </summary>
		public override string GARRETRACode()
		{
			return GARRETRACode(0);
		}

		/// <summary>
		/// An index outside 0 to 4 matches no case and returns an empty string. The symbol fields
		/// are still restored.
		/// </summary>
		public override string GARRETRACode(int index)
		{
			StringBuilder sb = new StringBuilder();
			PropertyGroup pMainEffects = GetPropertyGroup("PropMainEffectsGroup");
            PropertyGroup pTwoEffects = GetPropertyGroup("PropTwoWayEffectsGroup");
			PropertyGroup procGPlot = Model.State.Properties["ProcGPlot"] as PropertyGroup;
			Property procGplotCode = procGPlot.Properties["ProcGplotCode"];
			// PlotStatement is a child of this group, while LSMeansPlot comes from the task-wide
			// property set. The two-way and predicted plots take their wrapper code from these
			// fragments rather than from the base class.
			PropertyCodeFragment pcPlotStatement = Properties["PlotStatement"] as PropertyCodeFragment;
			PropertyCodeFragment pcLSMeansPlot = Model.State.Properties["LSMeansPlot"] as PropertyCodeFragment;
			// The two-way plots change the symbol number and colour; they are put back at the end,
			// so the next call starts from the same symbol.
			int symbolIndex = SymbolIndex;
			string symbolColor = SymbolColor;
			
			switch( index )
			{
				case 0:
                    // Sets VarZ to "1" and clears VarYLabel once, before the loops. These values
                    // then hold for every observed main-effect plot the base class writes in this
                    // block.
                    if (pMainEffects.GetPropertyBool("PropMainObsMeans").Value)
                    {
                        VarZ = "1";
                        VarYLabel = string.Empty;
                        PropertyOptionList popStandardErrBar = Properties["StandardErrorBarHeight"] as PropertyOptionList;
                        SymbolInterpol = popStandardErrBar.GARRETRACode();

                        // Writes one plot per dependent variable for each INDEP or CLASS variable
                        // that appears in some model effect. For example, with DEP y1 and y2,
                        // INDEP x in an effect, and CLASS Trt in an effect, it writes four plots
                        // in the order y1·x, y1·Trt, y2·x, y2·Trt, each with its own caption.
                        foreach (Variable roleVarDep in Model.State.Roles["RoleDEP"].Variables)
                        {
                            foreach (Variable roleVarIndep in Model.State.Roles["RoleINDEP"].Variables)
                            {
                                // check to see if INDEP is part of any effect
                                if (EffectContainsVariable(roleVarIndep.Name))
                                {
                                    // The format string gets the dependent variable first and the
                                    // independent variable second. Whether names or labels are
                                    // used follows DisplayVariableNameInsteadOfLabel.
                                    PlotDescription = String.Format(Model.TaskString("PropMainObsMeans_Label"), DisplayVariableNameInsteadOfLabel ? roleVarDep.DisplayName : roleVarDep.Label, DisplayVariableNameInsteadOfLabel ? roleVarIndep.DisplayName : roleVarIndep.Label);
                                    _plotsDescriptions.Add(PlotDescription);

                                    // VarX and VarY must be set before base.GARRETRACode(0). All
                                    // three base calls read them, so they must not change between
                                    // those calls.
                                    VarX = roleVarDep.Name;
                                    VarY = roleVarIndep.Name;

                                    // code before CLASS statement
                                    sb.Append(base.GARRETRACode(0));

                                    // custom code?
                                    sb.Append(Model.State.CustomCode["Plots_Before_MeansPLOT"].Code);

                                    // code after CLASS statement
                                    sb.Append(base.GARRETRACode(1));

                                    // custom code?
                                    sb.Append(Model.State.CustomCode["Plots_MeansPLOT_BeforeSemicolon"].Code);

                                    // code before class statement
                                    sb.Append(base.GARRETRACode(2));
                                }
                            }

                            // The CLASS role is tested with Contains before it is indexed, so a
                            // task without that role writes only the INDEP plots.
                            if (Model.State.Roles.Contains("RoleCLASS"))
                            {
                                foreach (Variable roleVarClass in Model.State.Roles["RoleCLASS"].Variables)
                                {
                                    // check to see if INDEP is part of any effect
                                    if (EffectContainsVariable(roleVarClass.Name))
                                    {
                                        PlotDescription = String.Format(Model.TaskString("PropMainObsMeans_Label"), DisplayVariableNameInsteadOfLabel ? roleVarDep.DisplayName : roleVarDep.Label, DisplayVariableNameInsteadOfLabel ? roleVarClass.DisplayName : roleVarClass.Label);
                                        _plotsDescriptions.Add(PlotDescription);

                                        VarX = roleVarDep.Name;
                                        VarY = roleVarClass.Name;

                                        // code before CLASS statement
                                        sb.Append(base.GARRETRACode(0));

                                        // custom code?
                                        sb.Append(Model.State.CustomCode["Plots_Before_MeansPLOT"].Code);

                                        // code after CLASS statement
                                        sb.Append(base.GARRETRACode(1));

                                        // custom code?
                                        sb.Append(Model.State.CustomCode["Plots_MeansPLOT_BeforeSemicolon"].Code);

                                        // code before class statement
                                        sb.Append(base.GARRETRACode(2));
                                    }
                                }
                            }

                        }
                    }

                    // Only the captions for the predicted main-effect plots are recorded here, in
                    // the same order pass 4 writes the plots. The VarZ and SymbolInterpol values
                    // set here are overwritten by later blocks or by pass 4 before any plot code
                    // uses them.
                    if (pMainEffects.GetPropertyBool("PropMainPredMeans").Value)
                    {
                        TaskString("LABEL_PREDICTED");
                        VarZ = string.Empty;

                        // code for dimension label
                        SymbolInterpol = "HILOCTJ";

                        // Walks the same DEP × CLASS pairs, under the same EffectContainsVariable
                        // test, as the predicted main-effect loop in pass 4. That keeps the number
                        // of captions equal to the number of plots.
                        foreach (Variable roleVarDep in Model.State.Roles["RoleDEP"].Variables)
                        {
                            foreach (Variable roleVarClass in Model.State.Roles["RoleCLASS"].Variables)
                            {
                                // check to see if INDEP is part of any effect
                                if (EffectContainsVariable(roleVarClass.Name))
                                {
                                    string classLabel = DisplayVariableNameInsteadOfLabel ? roleVarClass.DisplayName : roleVarClass.Label;
                                    PlotDescription = String.Format(Model.TaskString("PropMixedMainPredMeans_Label"),
                                        DisplayVariableNameInsteadOfLabel ? roleVarDep.DisplayName : roleVarDep.Label, classLabel);
                                    _plotsDescriptions.Add(PlotDescription);
                                }
                            }
                        }
                    }

                    // Writes the observed two-way plots straight from the PlotStatement fragments,
                    // not through the base class. Each plot uses the dependent variable and a
                    // two-way class-only effect.
                    if (pTwoEffects.GetPropertyBool("PropTwoWayObsMeans").Value)
                    {
                        TaskString("LABEL_PREDICTED");
                        VarZ = string.Empty;

                        // code for dimension label
                        PropertyOptionList popStandardErrBar = Properties["StandardErrorBarHeight"] as PropertyOptionList;
                        // The two-way observed plots use the error-bar list's interpolation, like
                        // the main-effect observed plots. They do not use the fixed string of the
                        // predicted blocks.
                        SymbolInterpol = popStandardErrBar.GARRETRACode();

                        foreach (Variable roleVarDep in Model.State.Roles["RoleDEP"].Variables)
                        {
                            PropertyGLMEffects glmEffects = Model.State.Properties["GLMEffects"] as PropertyGLMEffects;
                            // Effects are scanned in model order, and each two-way class-only
                            // effect gives one plot per dependent variable. For DEP y and effects
                            // A, B and A*B, only A*B qualifies, giving a single plot.
                            for (int i = 0; i < glmEffects.Effects.Count; i++)
                            {
                                if (glmEffects.Effects[i].ClassOnly && glmEffects.Effects[i].Ways == 2)
                                {
                                    VarX = roleVarDep.Name;
                                    VarY = glmEffects.Effects[i].GetVariableAt(0);
                                    string classLabel = glmEffects.Effects[i].Name;
                                    PlotDescription = String.Format(Model.TaskString("PropMixedMainPredMeans_Label"),
                                        DisplayVariableNameInsteadOfLabel ? roleVarDep.DisplayName : roleVarDep.Label, classLabel);
                                    _plotsDescriptions.Add(PlotDescription);

                                    // Options-start is written once with the symbol number and
                                    // colour in effect on entry. It is then written nine more
                                    // times through IterativePlotCode, for symbols 2 to 10 with
                                    // one colour string each, so the later series have their own
                                    // symbols.
                                    sb.Append(pcPlotStatement.GARRETRACode(0));  // configstart
                                    sb.Append(pcPlotStatement.GARRETRACode(1));  // optionsstart
                                    sb.Append(IterativePlotCode(2, "CXD08C16", pcPlotStatement));
                                    sb.Append(IterativePlotCode(3, "CXCD0369", pcPlotStatement));
                                    sb.Append(IterativePlotCode(4, "CX5B768D", pcPlotStatement));
                                    sb.Append(IterativePlotCode(5, "CXFF8283", pcPlotStatement));
                                    sb.Append(IterativePlotCode(6, "CXFF00FF", pcPlotStatement));
                                    sb.Append(IterativePlotCode(7, "CX009998", pcPlotStatement));
                                    sb.Append(IterativePlotCode(8, "CXA05000", pcPlotStatement));
                                    sb.Append(IterativePlotCode(9, "CX2E734F", pcPlotStatement));
                                    sb.Append(IterativePlotCode(10, "CX000080", pcPlotStatement));
                                    sb.Append(pcPlotStatement.GARRETRACode(5));  // plotstart

                                    // custom code?
                                    sb.Append(Model.State.CustomCode["Plots_Before_MeansPLOT"].Code);

                                    // The effect's first variable goes on the horizontal axis and
                                    // its second variable splits the series. For DEP y and an
                                    // effect whose variables at positions 0 and 1 are A and B,
                                    // this writes "PLOT y * A = B /".
                                    sb.AppendFormat("\tPLOT {0} * {1} = {2} /\r\n",
                                        roleVarDep.Name, glmEffects.Effects[i].GetVariableAt(0), glmEffects.Effects[i].GetVariableAt(1));
                                    sb.Append(pcPlotStatement.GARRETRACode(8));  // optionsend


                                    // custom code?
                                    sb.Append(Model.State.CustomCode["Plots_MeansPLOT_BeforeSemicolon"].Code);

                                    // The PLOT statement is assembled by hand here, so its
                                    // terminating semicolon must come after the before-semicolon
                                    // custom code. Otherwise that code would fall outside the
                                    // statement.
                                    sb.Append(";\r\n");

                                    sb.Append(pcPlotStatement.GARRETRACode(10));  // plotend
                                }
                            }
                        }

                    }

                    // Like the predicted main-effect block above, this only records captions. Pass
                    // 4 writes the matching two-way predicted plots in the same DEP × effect
                    // order.
                    if (pTwoEffects.GetPropertyBool("PropTwoWayPredMeans").Value)
                    {
                        TaskString("LABEL_PREDICTED");
                        VarZ = string.Empty;

                        // code for dimension label
                        SymbolInterpol = "HILOCTJ";

                        foreach (Variable roleVarDep in Model.State.Roles["RoleDEP"].Variables)
                        {
                            PropertyGLMEffects glmEffects = Model.State.Properties["GLMEffects"] as PropertyGLMEffects;
                            for (int i = 0; i < glmEffects.Effects.Count; i++)
                            {
                                if (glmEffects.Effects[i].ClassOnly && glmEffects.Effects[i].Ways == 2)
                                {
                                    string classLabel = glmEffects.Effects[i].Name;
                                    PlotDescription = String.Format(Model.TaskString("PropMixedMainPredMeans_Label"), DisplayVariableNameInsteadOfLabel ? roleVarDep.DisplayName : roleVarDep.Label, classLabel);
                                    _plotsDescriptions.Add(PlotDescription);
                                }

                                 
                            }
                        }
                    }

					break;

                case 1:
                    // Passes 1 to 4 all use this same gate. When either predicted option is on,
                    // WORK._LSM is produced by passes 1 and 3 before pass 4 reads it. When both
                    // are off, every one of these passes returns an empty string.
                    if (pMainEffects.GetPropertyBool("PropMainPredMeans").Value || pTwoEffects.GetPropertyBool("PropTwoWayPredMeans").Value)
                    {
                        // Captures the least-squares means table of the model run into WORK._LSM.
                        // The LSMEANS statement of pass 2 is what fills that table.
                        sb.Append("ODS OUTPUT LSMEANS=WORK._LSM;\r\n");
                    }
                    break;
                case 2:
                    if (pMainEffects.GetPropertyBool("PropMainPredMeans").Value ||
                        pTwoEffects.GetPropertyBool("PropTwoWayPredMeans").Value)
                    {
                        // Lists every class-only effect, not just the one-way and two-way ones,
                        // each preceded by a space. For model effects A, X, A*B, where X is not
                        // class-only, the result is "LSMEANS  A A*B;". With no class-only effect
                        // the statement has no effect names.
                        sb.Append("LSMEANS ");
                        PropertyGLMEffects glmEffects = Model.State.Properties["GLMEffects"] as PropertyGLMEffects;
                        for (int i = 0; i < glmEffects.Effects.Count; i++)
                        {
                            if (glmEffects.Effects[i].ClassOnly)
                            {
                                { sb.Append(" "); sb.Append(glmEffects.Effects[i].Name); }
                            }
                        }
                        sb.Append(";\r\n");
                    }
                    break;
                case 3:
                    if (pMainEffects.GetPropertyBool("PropMainPredMeans").Value ||
                        pTwoEffects.GetPropertyBool("PropTwoWayPredMeans").Value)
                    {
                        // Rewrites WORK._LSM in place. Every input row becomes three output rows,
                        // so the plot has three estimate values per level.
                        sb.Append("DATA WORK._LSM;\r\n");
                        // The LENGTH statement comes before SET so that effect gets a length of 65
                        // rather than the length it has in the input table: enough for a two-way
                        // effect of two 32-character names, which the WHERE below matches whole.
                        sb.Append("\tLENGTH effect $ 65;\r\n");
                        sb.Append("\tSET WORK._LSM;\r\n");
                        // lsmean is only a holding variable for the original estimate within each
                        // row. It is dropped from the output.
                        sb.Append("\tDROP lsmean;\r\n");
                        sb.Append("\tlsmean=estimate;  OUTPUT;\r\n");
                        // With estimate 10 and stderr 2, the three rows written for that level
                        // hold 10, 8 and 12 in estimate. The spread is always one standard error
                        // either side.
                        sb.Append("\testimate=lsmean - (1 * stderr);  OUTPUT;\r\n");
                        sb.Append("\testimate=lsmean + (1 * stderr);  OUTPUT;\r\n");
                        sb.Append("RUN;\r\n");
                    }
                    break;
                case 4:
                    if (pMainEffects.GetPropertyBool("PropMainPredMeans").Value ||
                        pTwoEffects.GetPropertyBool("PropTwoWayPredMeans").Value)
                    {
                        // The predicted-means label text is treated as a format string. Any {0} in
                        // it is replaced with the dependent variable's name when VarXLabel is
                        // built for each plot.
                        string dimLabel = TaskString("LABEL_PREDICTED");
                        VarZ = string.Empty;

                        SymbolInterpol = "HILOCTJ";

                        // Fragments 3 to 7 of LSMeansPlot open the wrapper. Fragments 1 and 2
                        // close it after the last plot, so every plot below lies inside one PROC
                        // GPLOT step on WORK._LSM.
                        sb.Append(pcLSMeansPlot.GARRETRACode(3));  // configstart
                        sb.Append(pcLSMeansPlot.GARRETRACode(4));  // procstart
                        sb.Append(pcLSMeansPlot.GARRETRACode(5));  // optionsstart
                        sb.Append(pcLSMeansPlot.GARRETRACode(6));
                        sb.Append(pcLSMeansPlot.GARRETRACode(7));

                        // custom code?
                        sb.Append(Model.State.CustomCode["Plots_Before_ProcMeansGPLOT"].Code);

                        // Reads the table that passes 1 and 3 built. The procedure's
                        // before-semicolon custom code goes between the DATA= option and the
                        // semicolon.
                        sb.Append("PROC GPLOT DATA=WORK._LSM\r\n");
                        sb.Append(Model.State.CustomCode["Plots_ProcMeansGPLOT_BeforeSemicolon"].Code); // custom code?

                        sb.Append(";\r\n");

                        // Writes one plot for each DEP × CLASS pair used in some effect, in the
                        // same order as the captions recorded at pass 0.
                        if (pMainEffects.GetPropertyBool("PropMainPredMeans").Value)
                        {
                            foreach (Variable roleVarDep in Model.State.Roles["RoleDEP"].Variables)
                            {
                                foreach (Variable roleVarClass in Model.State.Roles["RoleCLASS"].Variables)
                                {
                                    // check to see if INDEP is part of any effect
                                    if (EffectContainsVariable(roleVarClass.Name))
                                    {
                                        // set PlotDescription
                                        string classLabel = DisplayVariableNameInsteadOfLabel ? roleVarClass.DisplayName : roleVarClass.Label;
                                        // The caption is set in PlotDescription but not added to
                                        // _plotsDescriptions here, because pass 0 already added
                                        // it.
                                        PlotDescription = String.Format(Model.TaskString("PropMixedMainPredMeans_Label"),
                                        DisplayVariableNameInsteadOfLabel ? roleVarDep.DisplayName : roleVarDep.Label, classLabel);

                                        VarX = roleVarDep.Name;
                                        VarXLabel = string.Format(dimLabel, VarX);

                                        sb.Append(pcPlotStatement.GARRETRACode(0));  // configstart
                                        sb.Append(pcPlotStatement.GARRETRACode(1));  // optionsstart

                                        sb.AppendFormat("\tLABEL estimate = \"{0}\";\r\n", VarXLabel);

                                        // Picks this effect's rows from WORK._LSM by comparing
                                        // upper-cased names. For a CLASS variable Trt this writes
                                        // WHERE UPCASE(effect) = "TRT".
                                        sb.AppendFormat("\tWHERE UPCASE(effect) = \"{0}\";\r\n", roleVarClass.Name.ToUpper());

                                        // custom code?
                                        sb.Append(Model.State.CustomCode["Plots_Before_MeansPLOT"].Code);

                                        // The constant 1 after "=" puts all rows of the effect
                                        // into one series. For Trt this writes "PLOT estimate *
                                        // Trt = 1 /".
                                        sb.AppendFormat("\tPLOT estimate * {0} = 1 /\r\n", roleVarClass.Name);
                                        sb.Append(pcPlotStatement.GARRETRACode(8));  // optionsend

                                        // custom code?
                                        sb.Append(Model.State.CustomCode["Plots_MeansPLOT_BeforeSemicolon"].Code);

                                        sb.Append(pcPlotStatement.GARRETRACode(9));  // plotstart
                                        sb.Append(pcPlotStatement.GARRETRACode(10));  // plotend
                                    }
                                }
                            }
                        }
                        // Two-way predicted plots follow the main-effect ones inside the same PROC
                        // GPLOT step, each with its own WHERE on the two-way effect name.
                        if (pTwoEffects.GetPropertyBool("PropTwoWayPredMeans").Value)
                        {
                            // code for dimension label
                            SymbolInterpol = "HILOCTJ";

                            foreach (Variable roleVarDep in Model.State.Roles["RoleDEP"].Variables)
                            {
                                PropertyGLMEffects glmEffects = Model.State.Properties["GLMEffects"] as PropertyGLMEffects;
                                for (int j = 0; j < glmEffects.Effects.Count; j++)
                                {
                                    // Uses the same two-way class-only test as pass 0's two-way
                                    // caption loop, so plots and captions match up.
                                    if (glmEffects.Effects[j].ClassOnly && glmEffects.Effects[j].Ways == 2)
                                    {
                                        VarX = roleVarDep.Name;
                                        string classLabel = glmEffects.Effects[j].Name;
                                        VarXLabel = string.Format(dimLabel, VarX);

                                        // set PlotDescription
                                        PlotDescription = String.Format(Model.TaskString("PropMixedMainPredMeans_Label"),
                                        DisplayVariableNameInsteadOfLabel ? roleVarDep.DisplayName : roleVarDep.Label, classLabel);

                                        // The same ten options-start calls as the observed two-way
                                        // plots: once with the symbol in effect on entry, then
                                        // symbols 2 to 10, so each series in the plot gets its own
                                        // symbol.
                                        sb.Append(pcPlotStatement.GARRETRACode(0));  // configstart
                                        sb.Append(pcPlotStatement.GARRETRACode(1));  // optionsstart
                                        sb.Append(IterativePlotCode(2, "CXD08C16", pcPlotStatement));
                                        sb.Append(IterativePlotCode(3, "CXCD0369", pcPlotStatement));
                                        sb.Append(IterativePlotCode(4, "CX5B768D", pcPlotStatement));
                                        sb.Append(IterativePlotCode(5, "CXFF8283", pcPlotStatement));
                                        sb.Append(IterativePlotCode(6, "CXFF00FF", pcPlotStatement));
                                        sb.Append(IterativePlotCode(7, "CX009998", pcPlotStatement));
                                        sb.Append(IterativePlotCode(8, "CXA05000", pcPlotStatement));
                                        sb.Append(IterativePlotCode(9, "CX2E734F", pcPlotStatement));
                                        sb.Append(IterativePlotCode(10, "CX000080", pcPlotStatement));

                                        sb.AppendFormat("\tLABEL estimate = \"{0}\";\r\n", VarXLabel);
                                        // Matches the whole two-way effect name. For an effect
                                        // named A*B this writes WHERE UPCASE(effect) = "A*B",
                                        // relying on the 65-character effect column from pass 3.
                                        sb.AppendFormat("\tWHERE UPCASE(effect) = \"{0}\";\r\n", classLabel.ToUpper());

                                        // custom code?
                                        sb.Append(Model.State.CustomCode["Plots_Before_MeansPLOT"].Code);

                                        // For an effect with A at position 0 and B at position 1,
                                        // this writes "PLOT estimate * A = B /". The estimates are
                                        // plotted against A with one series per level of B.
                                        sb.AppendFormat("\tPLOT estimate * {0} = {1} /\r\n", glmEffects.Effects[j].GetVariableAt(0), glmEffects.Effects[j].GetVariableAt(1));
                                        sb.Append(pcPlotStatement.GARRETRACode(8));  // optionsend

                                        // custom code?
                                        sb.Append(Model.State.CustomCode["Plots_MeansPLOT_BeforeSemicolon"].Code);

                                        sb.Append(";\r\n");

                                        sb.Append(pcPlotStatement.GARRETRACode(10));  // plotend
                                    }
                                }
                            }
                        }
                        // Closes the wrapper opened by LSMeansPlot fragments 3 to 7. It is written
                        // only inside the gate, just like the opening.
                        sb.Append(pcLSMeansPlot.GARRETRACode(1));  // procend
                        sb.Append(pcLSMeansPlot.GARRETRACode(2));  // configend
                    }
					break;
			}

			// Restores the symbol number and colour read on entry. IterativePlotCode changes them,
			// and without this step the next pass or plot would start from symbol 10.
			SymbolIndex = symbolIndex;
			SymbolColor = symbolColor;
			return sb.ToString();
		}

		/// <summary>
		/// Sets the symbol number and colour that the options-start fragment reads, then returns
		/// that fragment. It overwrites SymbolIndex and SymbolColor for the code written later in the
		/// same call of GARRETRACode.
		/// </summary>
		protected string IterativePlotCode( int i, string color, PropertyCodeFragment pFrag )
		{
			SymbolIndex = i;
			SymbolColor = color;

			return pFrag.GARRETRACode(1);	// optionsstart
		}

        /// <summary>
        /// Names only the two observed-means booleans, combined with |. Name fills {0}, so with the
        /// name MeansPlotsGroup it gives
        /// "pGroup:MeansPlotsGroup.pGroup:PropMainEffectsGroup.pBool:PropMainObsMeans |
        /// ...PropTwoWayObsMeans".
        /// </summary>
        public override string AnyPlotsGeneratedConditionalSyntax
        {
            get
            {
                return string.Format("pGroup:{0}.pGroup:PropMainEffectsGroup.pBool:PropMainObsMeans | pGroup:{0}.pGroup:PropTwoWayEffectsGroup.pBool:PropTwoWayObsMeans", Name);
            }
        }

        /// <summary>
        /// Returns true as soon as any model effect contains the named variable, and false when
        /// none does or there are no effects. The GLMEffects entry must be a PropertyGLMEffects,
        /// since the as-cast result is used without a null check.
        /// </summary>
        private bool EffectContainsVariable(string varName)
        {
            // find out if an INDEP variable is part of any effect
            PropertyGLMEffects pGLMEffect = Model.State.Properties["GLMEffects"] as PropertyGLMEffects;

            bool bFound = false;

            foreach (PropertyGLMEffects.Effect effect in pGLMEffect.Effects)
            {
                if (effect.ContainsVariable(varName))
                {
                    bFound = true;
                    break;
                }
            }

            return bFound;
        }
	}
}
