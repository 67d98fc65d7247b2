/*
 * Defines the residual plot options for a generalized linear model task and turns the chosen
 * options into generated code. The constructor registers eight custom code insertion points and
 * builds two groups of two boolean options each. The "versus independent" options in both groups
 * depend on role conditions. GARRETRACode walks the dependent variables twice, once for deviance
 * and once for Pearson residuals. Before each call to the inherited three-part GARRETRACode(n), it
 * sets the inherited VarX, VarY and label state, then splices custom code between the parts.
 * SuppressStandardizedPlots adds or removes standardized-plot options in two other groups looked
 * up by name.
 */
using System;
using System.Text;

using GARRETRA.EG.Controls;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.AddIn;
using GARRETRA.EG.Tasks.Framework.SmartControls;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.Tasks.GeneralizedLinearModels
{
	public class ResidualPlotsPropertyGroup : GARRETRA.EG.Tasks.CommonTaskClasses.PlotsPropertyGroup
	{
		/// <summary>
		/// Backing field for SuppressStandardizedPlots; it starts false, so nothing is removed
		/// until the setter is called with true.
		/// </summary>
		bool _SuppressStandardizedPlots = false;
		
		public ResidualPlotsPropertyGroup(string name, TaskModel model) : base(name, model)
		{
			// Every custom code point is registered up front because GARRETRACode looks each one
			// up by name, even when its plot is never chosen.
			Model.State.CustomCode.Add(new CustomCodePiece("Plots_Before_ResidualDevVsPred", this));
			Model.State.CustomCode.Add(new CustomCodePiece("Plots_ResidualDevVsPred_BeforeSemicolon", this));
			Model.State.CustomCode.Add(new CustomCodePiece("Plots_Before_ResidualDevVsIndep", this));
			Model.State.CustomCode.Add(new CustomCodePiece("Plots_ResidualDevVsIndep_BeforeSemicolon", this));
			Model.State.CustomCode.Add(new CustomCodePiece("Plots_Before_ResidualPearsonVsPred", this));
			Model.State.CustomCode.Add(new CustomCodePiece("Plots_ResidualPearsonVsPred_BeforeSemicolon", this));
			Model.State.CustomCode.Add(new CustomCodePiece("Plots_Before_ResidualPearsonVsIndep", this));
			Model.State.CustomCode.Add(new CustomCodePiece("Plots_ResidualPearsonVsIndep_BeforeSemicolon", this));
			ShowVrefOption = true;
			
			PropertyGroup resDevPropGrp = new PropertyGroup("Properties_PredictedResidualPlots", this);
			resDevPropGrp.Description = Model.TaskString("PropResidualPlots.Description");
			Properties.Add(resDevPropGrp);

			PropertyBool p;
			p = new PropertyBool("Properties_DevVsPred", this);
			p.Description = Model.TaskString("PropResVsPred.Description");
			p.Value = false;
			p.FalseWhenDisabled = true;
			resDevPropGrp.Properties.Add(p);
			
			p = new PropertyBool("Properties_DevVsIndep", this);
			p.Description = Model.TaskString("PropResVsIndep.Description");
			p.Value = false;
			p.FalseWhenDisabled = true;
			// The condition depends on whether the task defines a RoleCLASS role: with it, class
			// variables alone also enable this option. This matches the independentVars list that
			// GARRETRACode builds, which also includes class variables when that role exists.
			if (Model.State.Roles.Contains("RoleCLASS"))
				p.Condition.SetExpression("roleCount:RoleINDEP > 0 | roleCount:RoleCLASS > 0", Model);
			else
				p.Condition.SetExpression("roleCount:RoleINDEP > 0", Model);
			resDevPropGrp.Properties.Add(p);

			PropertyGroup pearResPropGrp = new PropertyGroup("Properties_PearsonResidualPlots", this);
			pearResPropGrp.Description = Model.TaskString("PropRandomResidualPlots.Description");
			Properties.Add(pearResPropGrp);

			p = new PropertyBool("Properties_PearsonVsPred", this);
			p.Description = Model.TaskString("PropRandResVsPred.Description");
			p.Value = false;
			p.FalseWhenDisabled = true;
			pearResPropGrp.Properties.Add(p);
			
			p = new PropertyBool("Properties_PearsonVsIndep", this);
			p.Description = Model.TaskString("PropRandResVsIndep.Description");
			p.Value = false;
			p.FalseWhenDisabled = true;
			if (Model.State.Roles.Contains("RoleCLASS"))
				p.Condition.SetExpression("roleCount:RoleINDEP > 0 | roleCount:RoleCLASS > 0", Model);
			else
				p.Condition.SetExpression("roleCount:RoleINDEP > 0", Model);
			pearResPropGrp.Properties.Add(p);
		}

		public override string GARRETRACode()
		{
			StringBuilder garretraCode = new StringBuilder();

			// When the group's condition is false or there is no model, the method returns an
			// empty string and adds no plot descriptions.
			if (Condition.Value && Model != null)
			{
				PropertyGroup resDevPropGrp = GetPropertyGroup("Properties_PredictedResidualPlots");
				string yLabelPredicted = TaskString("LABEL_PREDICTED");
				string xLabelDeviance = TaskString("LABEL_DEVIANCE");
				string xLabelPearson = TaskString("LABEL_PEARSON");
				
				// One block of plots per dependent variable; with no dependent variables this pass
				// emits nothing.
				foreach (Variable variable in Model.State.Roles["RoleDEP"].Variables)
				{
					// The label shown in titles is either the display name or the variable label,
					// depending on the inherited DisplayVariableNameInsteadOfLabel setting.
					string varLabel = DisplayVariableNameInsteadOfLabel ? variable.DisplayName : variable.Label;
					// VarX, VarY and their labels are shared state read by GARRETRACode(n), so
					// they must be set before each call.
					VarY = "_predicted1";
					// yLabelPredicted is a format string whose {0} is filled with varLabel.
					VarYLabel = string.Format(yLabelPredicted, varLabel);

					if (Model.GetPropertyBoolValue(resDevPropGrp, "Properties_DevVsPred"))
					{
						VarX = "_resdev1";
						VarXLabel = string.Format(xLabelDeviance, varLabel);
						// The description reuses VarYLabel, so it must be built after VarYLabel is
						// set on the line above.
						PlotDescription = string.Format(TaskString("DevianceResidualsPlotDescription"), varLabel, VarYLabel);
						_plotsDescriptions.Add(PlotDescription);
						// The order is fixed: part 0, then the "Before" custom code, then part 1,
						// then the "BeforeSemicolon" custom code, then part 2. Reordering these
						// appends would move user code to a different place in the generated
						// statement.
						garretraCode.Append(GARRETRACode(0));
						garretraCode.Append(Model.State.CustomCode["Plots_Before_ResidualDevVsPred"].Code);
						garretraCode.Append(GARRETRACode(1));
						garretraCode.Append(Model.State.CustomCode["Plots_ResidualDevVsPred_BeforeSemicolon"].Code);
						garretraCode.Append(GARRETRACode(2));
					}

					// Cleared so the per-independent-variable plots below do not reuse the
					// predicted-value label; that loop never sets VarYLabel, so it stays empty.
					VarYLabel = string.Empty;

					// Independent variables come first, followed by class variables when that role
					// exists. For example, INDEP x1, x2 and CLASS g give three plots per dependent
					// variable when this option is on.
					VariableCollection independentVars = new VariableCollection();
					independentVars.AllowedEvents.Clear();
					independentVars.Add(Model.State.Roles["RoleINDEP"].Variables);
					if (Model.State.Roles.Contains("RoleCLASS"))
						independentVars.Add(Model.State.Roles["RoleCLASS"].Variables);

					if (Model.GetPropertyBoolValue(resDevPropGrp, "Properties_DevVsIndep"))
					{
						VarX = "_resdev1";
						VarXLabel = string.Format(xLabelDeviance, varLabel);
						// VarX stays the deviance residual while VarY moves through each
						// independent variable, producing one plot per variable.
						foreach (Variable var in independentVars)
						{
							VarY = var.Name;
							PlotDescription = string.Format(TaskString("DevianceResidualsPlotDescription"), varLabel, var.DisplayName);
							// _plotsDescriptions gains exactly one entry per emitted plot, in the
							// same order as the code.
							_plotsDescriptions.Add(PlotDescription);
							garretraCode.Append(GARRETRACode(0));
							garretraCode.Append(Model.State.CustomCode["Plots_Before_ResidualDevVsIndep"].Code);
							garretraCode.Append(GARRETRACode(1));
							garretraCode.Append(Model.State.CustomCode["Plots_ResidualDevVsIndep_BeforeSemicolon"].Code);
							garretraCode.Append(GARRETRACode(2));
						}
					}

				}


				// The Pearson pass repeats the deviance pass with _reschi1 on the X axis.
				PropertyGroup pearResPropGrp = GetPropertyGroup("Properties_PearsonResidualPlots");
				
				// Because this is a separate loop, every deviance plot for all dependent variables
				// is emitted before any Pearson plot.
				foreach (Variable variable in Model.State.Roles["RoleDEP"].Variables)
				{
					string varLabel = DisplayVariableNameInsteadOfLabel ? variable.DisplayName : variable.Label;
					VarY = "_predicted1";
					VarYLabel = string.Format(yLabelPredicted, varLabel);

					if (Model.GetPropertyBoolValue(pearResPropGrp, "Properties_PearsonVsPred"))
					{
						VarX = "_reschi1";
						VarXLabel = string.Format(xLabelPearson, varLabel);
						PlotDescription = string.Format(TaskString("PearsonResidualsPlotDescription"), varLabel, VarYLabel);
						_plotsDescriptions.Add(PlotDescription);
						garretraCode.Append(GARRETRACode(0));
						garretraCode.Append(Model.State.CustomCode["Plots_Before_ResidualPearsonVsPred"].Code);
						garretraCode.Append(GARRETRACode(1));
						garretraCode.Append(Model.State.CustomCode["Plots_ResidualPearsonVsPred_BeforeSemicolon"].Code);
						garretraCode.Append(GARRETRACode(2));
					}

					VarYLabel = string.Empty;

					VariableCollection independentVars = new VariableCollection();
					independentVars.AllowedEvents.Clear();
					independentVars.Add(Model.State.Roles["RoleINDEP"].Variables);
					if (Model.State.Roles.Contains("RoleCLASS"))
						independentVars.Add(Model.State.Roles["RoleCLASS"].Variables);

					if (Model.GetPropertyBoolValue(pearResPropGrp, "Properties_PearsonVsIndep"))
					{
						VarX = "_reschi1";
						VarXLabel = string.Format(xLabelPearson, varLabel);
						// As in the deviance pass, VarYLabel was cleared above, so these plots
						// carry only the Pearson X label.
						foreach (Variable var in independentVars)
						{
							VarY = var.Name;
							PlotDescription = string.Format(TaskString("PearsonResidualsPlotDescription"), varLabel, var.DisplayName);
							_plotsDescriptions.Add(PlotDescription);
							garretraCode.Append(GARRETRACode(0));
							garretraCode.Append(Model.State.CustomCode["Plots_Before_ResidualPearsonVsIndep"].Code);
							garretraCode.Append(GARRETRACode(1));
							garretraCode.Append(Model.State.CustomCode["Plots_ResidualPearsonVsIndep_BeforeSemicolon"].Code);
							garretraCode.Append(GARRETRACode(2));
						}
					}
				}
			}
			// Returns the concatenation of all selected plots, or an empty string if nothing was
			// selected.
			return garretraCode.ToString();
		}
		
		/// <summary>
		/// Toggles two standardized-residual options in groups that this class's constructor does
		/// not create; GetPropertyGroup must find both groups by name when the setter runs.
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
				// Each removal is guarded by Contains, so setting true repeatedly is harmless.
				if (_SuppressStandardizedPlots)
				{
					if (Properties.GetPropertyGroup("Properties_ResidualPredYPlots").Properties.Contains("Properties_StandVsPredY"))
						Properties.GetPropertyGroup("Properties_ResidualPredYPlots").Properties.Remove("Properties_StandVsPredY");
					if (Properties.GetPropertyGroup("Properties_ResidualIndepPlots").Properties.Contains("Properties_StandVsIndep"))
						Properties.GetPropertyGroup("Properties_ResidualIndepPlots").Properties.Remove("Properties_StandVsIndep");
				}
				else
				{
					// A re-added option is always a new PropertyBool with Value false. Suppressing
					// and then unsuppressing therefore drops any earlier true selection, for
					// example a checked StandVsPredY comes back unchecked.
					if (!Properties.GetPropertyGroup("Properties_ResidualPredYPlots").Properties.Contains("Properties_StandVsPredY"))
					{
						PropertyBool pbool = new PropertyBool("Properties_StandVsPredY", this);
						pbool.Description = TaskString("PropStandVsPredY.Description");
						pbool.Value = false;
						Properties.GetPropertyGroup("Properties_ResidualPredYPlots").Properties.Add(pbool);
					}
					if (!Properties.GetPropertyGroup("Properties_ResidualIndepPlots").Properties.Contains("Properties_StandVsIndep"))
					{
						PropertyBool pbool = new PropertyBool("Properties_StandVsIndep", this);
						pbool.Description = TaskString("PropStandVsIndep.Description");
						pbool.Value = false;
						Properties.GetPropertyGroup("Properties_ResidualIndepPlots").Properties.Add(pbool);
					}
				}
			}
		}
	}
}
