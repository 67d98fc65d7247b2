/*
 * Builds a linear-model analysis task on the task framework and turns its settings into PROC GLM
 * code text. The Define* overrides register roles, properties, titles, custom code slots, output
 * datasets, input data slots and views in State. Some of them look up objects by name that another
 * method registered, so DefineRoles must run before DefineProperties, and DefineOutputDatasets
 * before DefineCurrentInputData. GARRETRACode then walks these objects in a fixed order and
 * switches CurrentInputData.State between numbered dataset slots so that each statement reads or
 * writes the right dataset. ProcessPre3TaskStateXML fills the same State objects from a state XML
 * document whose nodes are named m_…. The event handlers keep LSMeans per-variable settings,
 * ShowParameterEstimates and prediction dataset options in step with role and flag changes.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Reflection;

using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.CommonTaskClasses;
using GARRETRA.EG.Utilities;
using GARRETRA.EG.Controls;

namespace GARRETRA.EG.Tasks.LinearModels
{
	/// <summary>
	/// Task model for the linear models analysis. All configuration lives in State (Roles,
	/// Properties, Titles, CustomCode, InputData, OutputData). The methods below share it by string
	/// names, so renaming any key means changing every lookup of that name in this class.
	/// </summary>
	public class LinearModelsModel : TaskModel
	{
		/// <summary>
		/// Sets the task metadata fields that the base TaskModel reads. Most text values are
		/// resource keys, which TaskString resolves later, rather than the display text itself.
		/// </summary>
		public LinearModelsModel()
		{
			// The full name of the executing assembly serves as the add-in name, so it changes
			// whenever the assembly identity changes.
			_AddInName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
			AddInDescriptionKey = "_AddInDescription";
			FriendlyNameKey = "_FriendlyName";
			TaskNameKey = "_TaskName";
			_TaskCategoryID = TaskCategories.ANALYZE;
			TaskDescriptionKey = "_TaskDescription";
			_CLSID = TaskGlobals.TaskGUID(TaskGlobals.Tasks.LinearModels);
			_RequiresData = true;
			_GeneratesListOutput = true;
			ProcsUsedKey = "_ProcsUsed";
			// Required and optional products are combined bit flags; the OR sets both BASE and
			// STAT as required.
			_ProductsRequired = GARRETRAProducts.BASE | GARRETRAProducts.STAT;
			_ProductsOptional = GARRETRAProducts.ETS;
			_MajorVersion = 3;
			_MinorVersion = 0;
			// The task asks for at least one numeric column in the active data.
			_NumericColsRequired = 1;
		}

		/// <summary>
		/// DefineRoles.  Create Role objects and add then to the collection.
		/// </summary>
		public override void DefineRoles()
		{
			State.Roles.ColumnsTitle = TaskString("State.Roles.ColumnsTitle");
			State.Roles.RolesTitle = TaskString("State.Roles.RolesTitle");

			// Dependent
			State.Roles.Add(new Role("RoleDEP", this));
			// The role is read back from the collection by name after Add. Later code always
			// reaches it through State.Roles["RoleDEP"].
			Role role1 = State.Roles["RoleDEP"];
			role1.Label = TaskString("RoleDEP.Description");
			// Min and max of 1 mean exactly one dependent variable. OnXmlStateChanged enforces
			// this again after XML is loaded.
			role1.MinNumVars = 1;
			role1.MaxNumVars = 1;

			// Independent
			Role roleINDEP = new Role("RoleINDEP", this);
			roleINDEP.Label = TaskString("RoleINDEP.Description");
			roleINDEP.MinNumVars = 0;
			roleINDEP.MaxNumVars = 0;
			// RoleStateChanged handles added and removed variables for this role by adding or
			// removing a per-variable double in every LSMeans group.
			roleINDEP.StateChanged += new StateChangedEventHandler(RoleStateChanged);
			State.Roles.Add(roleINDEP);
 
			// Class
			Role roleCLASS = new Role("RoleCLASS", this);
			// The class role emits no per-variable properties code and uses one statement for all
			// its variables, which gives a single CLASS statement.
			roleCLASS.IncludePropertiesCode = false;
			roleCLASS.OneStatementPerVariable = false;
			roleCLASS.VariablePropertiesType = null;
			// Changes to the class role switch ShowParameterEstimates.ValueIsAlwaysTrue in
			// RoleStateChanged.
			roleCLASS.StateChanged += new StateChangedEventHandler(RoleStateChanged);
			State.Roles.Add(roleCLASS);

			// By
			Role roleBY = new Role("RoleBY", this);
			// Condition 0 of the BY role gets a constant-true expression. Condition 1 is set near
			// the end of DefineProperties, once the plot groups it depends on exist.
			roleBY.Conditions[0].SetExpression("1 = 1", this);
			State.Roles.Add(roleBY);

			// Freq
			State.Roles.Add(new Role("RoleFREQ", this));

			// Weight
			State.Roles.Add(new Role("RoleWEIGHT", this));
		}

		/// <summary>
		/// DefineProperties.  Create Property objects and add them to the collection.
		/// </summary>
		public override void DefineProperties()
		{
			// The base properties are registered first; DefineOutputDatasets later fetches
			// OutDatasets_PredOut by name instead of creating it.
			base.DefineProperties();

			// Procglm
			PropertyCodeFragment proc1 = new PropertyCodeFragment("ProcGLM", this);
			// The four fragments are the PROC line, its terminating semicolon, RUN and QUIT.
			// GARRETRACode emits them one at a time with indexes 0, 1, 2 and 3, so other
			// statements can be placed between them.
			proc1.Fragments[0].Code = "PROC GLM DATA={0}\r\n";
			proc1.Fragments[0].ParameterCount = 1;
			// The DATA= value is read from this model's CurrentInputDataName when the code is
			// generated. It therefore follows whichever CurrentInputData.State slot is active at
			// that moment (slot 2, the sorted data, for the PROC line).
			proc1.Fragments[0].SetParameter(0, this, "CurrentInputDataName");
			proc1.Fragments[1].Code = "\t;\r\n";
			proc1.Fragments[2].Code = "\tRUN;\r\n";
			proc1.Fragments[3].Code = "QUIT;\r\n\r\n";
			State.Properties.Add(proc1);


			// OutputStmtForPlot
			PropertyCodeFragment outputStmtForPlot = new PropertyCodeFragment("OutputStmtForPlot", this);
			// A single fragment with 17 placeholders, {0} through {16}. Index 0 is the output
			// dataset name and 1 to 16 are the per-statistic variable names filled by the
			// SetParameter calls below, so the ParameterCount and the placeholder indexes must
			// stay in step.
			outputStmtForPlot.Fragments[0].Code = "\r\n\tOUTPUT OUT={0}\r\n\t\tPREDICTED={1} RESIDUAL={2} STUDENT={3}\r\n\t\tRSTUDENT={4} LCL={5} LCLM={6}\r\n\t\tUCL={7} UCLM={8} COOKD={9}\r\n\t\tCOVRATIO={10} DFFITS={11} H={12} PRESS={13}\r\n\t\tSTDI={14} STDP={15} STDR={16};\r\n";
			outputStmtForPlot.Fragments[0].ParameterCount = 17;
			outputStmtForPlot.Fragments[0].SetParameter(0, this, "CurrentInputDataNameWithOptions");
			// Each statistic name is bound to the dependent role's variable list through a call by
			// name with one string argument, which is resolved when the code is generated.
			outputStmtForPlot.Fragments[0].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"PREDICTED"});
			outputStmtForPlot.Fragments[0].SetParameter(2, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"RESIDUAL"});
			outputStmtForPlot.Fragments[0].SetParameter(3, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"STUDENT"});
			outputStmtForPlot.Fragments[0].SetParameter(4, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"RSTUDENT"});
			outputStmtForPlot.Fragments[0].SetParameter(5, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"LCL"});
			outputStmtForPlot.Fragments[0].SetParameter(6, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"LCLM"});
			outputStmtForPlot.Fragments[0].SetParameter(7, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"UCL"});
			outputStmtForPlot.Fragments[0].SetParameter(8, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"UCLM"});
			outputStmtForPlot.Fragments[0].SetParameter(9, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"COOKD"});
			outputStmtForPlot.Fragments[0].SetParameter(10, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"COVRATIO"});
			outputStmtForPlot.Fragments[0].SetParameter(11, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"DFFITS"});
			outputStmtForPlot.Fragments[0].SetParameter(12, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"H"});
			outputStmtForPlot.Fragments[0].SetParameter(13, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"PRESS"});
			outputStmtForPlot.Fragments[0].SetParameter(14, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"STDI"});
			outputStmtForPlot.Fragments[0].SetParameter(15, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"STDP"});
			outputStmtForPlot.Fragments[0].SetParameter(16, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromCount", new object[] {"STDR"});
			State.Properties.Add(outputStmtForPlot);
 
			// OutputStmtForPredict
			PropertyCodeFragment outputStmtForPredict = new PropertyCodeFragment("OutputStmtForPredict", this);
			// The prediction OUTPUT statement is split into separate fragments so that each group
			// of statistics can carry its own condition. Fragment 5 closes the statement with a
			// semicolon and fragment 6 adds RUN.
			outputStmtForPredict.Fragments[0].Code = "\r\n\tOUTPUT OUT={0}";
			outputStmtForPredict.Fragments[0].ParameterCount = 9;
			// The output dataset comes from CurrentInputDataNameWithOptions. GARRETRACode sets
			// slot 5 (the temporary prediction dataset) before emitting this statement.
			outputStmtForPredict.Fragments[0].SetParameter(0, this, "CurrentInputDataNameWithOptions");
			outputStmtForPredict.Fragments[1].Code = "\r\n\t\tPREDICTED={0}";
			outputStmtForPredict.Fragments[1].ParameterCount = 1;
			outputStmtForPredict.Fragments[1].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"PREDICTED"});
			outputStmtForPredict.Fragments[2].Code = "\r\n\t\tRESIDUAL={0}\r\n\t\tSTUDENT={1}\r\n\t\tRSTUDENT={2}";
			outputStmtForPredict.Fragments[2].ParameterCount = 3;
			outputStmtForPredict.Fragments[2].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"RESIDUAL"});
			outputStmtForPredict.Fragments[2].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"STUDENT"});
			outputStmtForPredict.Fragments[2].SetParameter(2, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"RSTUDENT"});
			// Condition paths use pGroup:Name to step into a property group and pBool:Name for a
			// boolean. RESIDUAL, STUDENT and RSTUDENT are written only when
			// AdditionalStatsResidual is on.
			outputStmtForPredict.Fragments[2].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsResidual", this);
			outputStmtForPredict.Fragments[3].Code = "\r\n\t\tLCL={0}\r\n\t\tLCLM={1}\r\n\t\tUCL={2}\r\n\t\tUCLM={3}";
			outputStmtForPredict.Fragments[3].ParameterCount = 4;
			outputStmtForPredict.Fragments[3].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"LCL"});
			outputStmtForPredict.Fragments[3].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"LCLM"});
			outputStmtForPredict.Fragments[3].SetParameter(2, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"UCL"});
			outputStmtForPredict.Fragments[3].SetParameter(3, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"UCLM"});
			// The confidence and prediction limit variables depend on the
			// AdditionalStatsPredLimits flag in the same nested group.
			outputStmtForPredict.Fragments[3].Condition.SetExpression("pGroup:PredictionsGroup.pGroup:Properties_AdditionalStats.pBool:AdditionalStatsPredLimits", this);
			outputStmtForPredict.Fragments[4].Code = "\r\n\t\tCOOKD={0}\r\n\t\tDFFITS={1}\r\n\t\tH={2}\r\n\t\tSTDI={3}\r\n\t\tSTDP={4}\r\n\t\tSTDR={5}";
			outputStmtForPredict.Fragments[4].ParameterCount = 6;
			outputStmtForPredict.Fragments[4].SetParameter(0, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"COOKD"});
			outputStmtForPredict.Fragments[4].SetParameter(1, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"DFFITS"});
			outputStmtForPredict.Fragments[4].SetParameter(2, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"H"});
			outputStmtForPredict.Fragments[4].SetParameter(3, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"STDI"});
			outputStmtForPredict.Fragments[4].SetParameter(4, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"STDP"});
			outputStmtForPredict.Fragments[4].SetParameter(5, State.Roles["RoleDEP"].Variables, "BuildOutVarnamesFromNames", new object[] {"STDR"});
			// The & operator requires both flags, so the diagnostic statistics appear only when
			// predictions are saved and diagnostic stats are requested.
			outputStmtForPredict.Fragments[4].Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_SavePredictions & pGroup:PredictionsGroup.pBool:Properties_SaveDiagnosticStats", this);
			outputStmtForPredict.Fragments[5].Code = ";\r\n";
			outputStmtForPredict.Fragments[6].Code = "\tRUN;\r\n";
			// The | operator makes the whole OUTPUT statement conditional on predicting for the
			// original sample, the additional data, or both.
			outputStmtForPredict.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_OriginalSample | pGroup:PredictionsGroup.pBool:Properties_AdditionalData", this);
			State.Properties.Add(outputStmtForPredict);


			// additionalProcGLM
			PropertyCodeFragment additionalProcGLM = new PropertyCodeFragment("additionalProcGLM", this);
			// Created with no code. GARRETRACode fills Fragments[0] with a NOPRINT copy of the
			// model code on every generation run, and its condition is set at the end of this
			// method.
			State.Properties.Add(additionalProcGLM);


			// GLMEffects
			PropertyGLMEffects glmeff1 = new PropertyGLMEffects("GLMEffects", this);
			// The effects property supplies the right-hand side of the MODEL statement through its
			// GARRETRACode, and MeansPlotsGroup reads it as well.
			State.Properties.Add(glmeff1);

			// Model code fragment

			PropertyCodeFragment modelStmt = new PropertyCodeFragment("ModelStmt", this);
			// Renders as "MODEL dep=effects /" with options following. Fragment 1 closes the
			// statement after the option properties have been appended.
			modelStmt.Fragments[0].Code = "\tMODEL {0}={1}\t\t/\r\n";
			modelStmt.Fragments[0].ParameterCount=2;
			modelStmt.Fragments[0].SetParameter(0, this.State.Roles["RoleDEP"].Variables, "GetVars");
			// The effects text is bound by calling GARRETRACode on the GLMEffects property by
			// name, so it reflects the effects held at generation time.
			modelStmt.Fragments[0].SetParameter(1, this.State.Properties["GLMEffects"], "GARRETRACode");
			modelStmt.Fragments[1].Code = "\t;\r\n";
			State.Properties.Add(modelStmt);

			// Intercept
			PropertyBool bool8 = new PropertyBool("Intercept", this);
			bool8.Description = TaskString("Intercept.Description");
			// A PropertyBool adds its TrueCode text when the value is true; Intercept starts off.
			bool8.TrueCode = "INTERCEPT";
			bool8.Value = false;
			bool8.TabCount = 2;
			State.Properties.Add(bool8);

			// SS Group
			PropertyGroup sSgroup1 = new PropertyGroup("SSGroup", this);
			sSgroup1.Description = TaskString("SSGroup.Description");
			sSgroup1.TabCount = 2;
			// Member descriptions include the parent group's description.
			sSgroup1.MemberStoredProcessDescriptionsIncludeParent = true;
			State.Properties.Add(sSgroup1);

			// ss1
			PropertyBool ss1Bool1 = new PropertyBool("SS1", this);
			ss1Bool1.Description = TaskString("SS1.Description");
			ss1Bool1.TrueCode = "SS1";
			// SS1 and SS3 default to on and SS2 and SS4 to off. The converter's bit mapping gives
			// the same defaults for m_fSumOfSquares = 5 (bits 0x1 and 0x4).
			ss1Bool1.Value = true;
			sSgroup1.Properties.Add(ss1Bool1);

			// ss2
			PropertyBool ss2Bool2 = new PropertyBool("SS2", this);
			ss2Bool2.Description = TaskString("SS2.Description");
			ss2Bool2.TrueCode = "SS2";
			ss2Bool2.Value = false;
			sSgroup1.Properties.Add(ss2Bool2);

			// ss3
			PropertyBool ss3Bool3 = new PropertyBool("SS3", this);
			ss3Bool3.Description = TaskString("SS3.Description");
			ss3Bool3.TrueCode = "SS3";
			ss3Bool3.Value = true;
			sSgroup1.Properties.Add(ss3Bool3);

			// ss4
			PropertyBool ss4Bool4 = new PropertyBool("SS4", this);
			ss4Bool4.Description = TaskString("SS4.Description");
			ss4Bool4.TrueCode = "SS4";
			ss4Bool4.Value = false;
			sSgroup1.Properties.Add(ss4Bool4);

			// Show parm est
			PropertyBool bool4 = new PropertyBool("ShowParameterEstimates", this);
			bool4.Description = TaskString("ShowParameterEstimates.Description");
			bool4.TrueCode = "SOLUTION";
			bool4.Value = true;
			bool4.TabCount = 2;
			// ValueIsAlwaysTrue starts true. RoleStateChanged clears it while the class role has
			// variables and sets it again when that role is empty.
			bool4.ValueIsAlwaysTrue = true;
			State.Properties.Add(bool4);

			// CLP
			PropertyBool bool5 = new PropertyBool("CLPARM", this);
			bool5.Description = TaskString("CLPARM.Description");
			bool5.TrueCode = "CLPARM";
			bool5.Value = false;
			bool5.TabCount = 2;
			// CLPARM takes effect only while ShowParameterEstimates is true.
			bool5.Condition.SetExpression("pBool:ShowParameterEstimates", this);
			State.Properties.Add(bool5);

			// Confidence level 
			PropertyConfidenceLevel confText2 = new PropertyConfidenceLevel("ConfidenceLevel", this);
			confText2.Description = TaskString("PropConfidenceLevel.Description");
			confText2.Values.Add(90d);
			confText2.Values.Add(95d);
			confText2.Values.Add(99d);
			// 95 percent is the starting level. Setting OnlyAllowValuesInList to false lets the
			// user enter levels other than 90, 95 and 99.
			confText2.Percent="95";
			confText2.OnlyAllowValuesInList=false; 
			confText2.TabCount = 2;
			// The confidence level is used only while both CLPARM and ShowParameterEstimates are
			// true, matching the dependency chain above.
			confText2.Condition.SetExpression("pBool:CLPARM & pBool:ShowParameterEstimates", this);
			State.Properties.Add(confText2);

			// Show general estimable functions
			PropertyBool bool6 = new PropertyBool("ShowGeneralEstimableFunctions", this);
			bool6.Description = TaskString("ShowGeneralEstimableFunctions.Description");
			bool6.TrueCode = "E";
			bool6.Value = false;
			bool6.TabCount = 2;
			State.Properties.Add(bool6);


			// E-Group
			PropertyGroup eGroup1 = new PropertyGroup("EGroup", this);
			eGroup1.Description = TaskString("EGroup.Description");
			eGroup1.TabCount = 2;
			eGroup1.MemberStoredProcessDescriptionsIncludeParent = true;
			State.Properties.Add(eGroup1);

			// E1-Boolean
			PropertyBool E1Bool2 = new PropertyBool("EType1", this);
			E1Bool2.Description = TaskString("EType1.Description");
			E1Bool2.TrueCode = "E1";
			E1Bool2.Value = false;
			eGroup1.Properties.Add(E1Bool2);

			// E2-Boolean
			PropertyBool E2Bool3 = new PropertyBool("EType2", this);
			E2Bool3.Description = TaskString("EType2.Description");
			E2Bool3.TrueCode = "E2";
			E2Bool3.Value = false;
			eGroup1.Properties.Add(E2Bool3);

			// E3-Boolean
			PropertyBool E3Bool4 = new PropertyBool("EType3", this);
			E3Bool4.Description = TaskString("EType3.Description");
			E3Bool4.TrueCode = "E3";
			E3Bool4.Value = false;
			eGroup1.Properties.Add(E3Bool4);

			// E4-Boolean
			PropertyBool E4Bool5 = new PropertyBool("EType4", this);
			E4Bool5.Description = TaskString("EType4.Description");
			E4Bool5.TrueCode = "E4";
			E4Bool5.Value = false;
			eGroup1.Properties.Add(E4Bool5);


			// Aliasing
			PropertyBool aliasBool7 = new PropertyBool("Aliasing", this);
			aliasBool7.Description = TaskString("Aliasing.Description");
			aliasBool7.TrueCode = "ALIASING";
			aliasBool7.Value = false;
			aliasBool7.TabCount = 2;
			State.Properties.Add(aliasBool7);

			// Show matrices
			PropertyGroup matrix = new PropertyGroup("MatricesToShow", this);
			matrix.Description = TaskString("MatricesToShow.Description");
			matrix.TabCount = 2;
			State.Properties.Add(matrix);

			// xpx
			PropertyBool xpxBool4 = new PropertyBool("XPX", this);
			xpxBool4.Description = TaskString("XPX.Description");
			xpxBool4.TrueCode = "XPX";
			xpxBool4.Value = false;
			matrix.Properties.Add(xpxBool4);

			// inverse
			PropertyBool inverseBool5 = new PropertyBool("Inverse", this);
			inverseBool5.Description = TaskString("Inverse.Description");
			inverseBool5.TrueCode = "INVERSE";
			inverseBool5.Value = false;
			matrix.Properties.Add(inverseBool5);

			// Zeta
			PropertyDouble double1 = new PropertyDouble("Zeta", this);
			double1.Description = TaskString("Zeta.Description");
			double1.GARRETRAOption = "ZETA";
			double1.ShowGARRETRAOption = true;
			// ZETA defaults to 1e-8 and is range-validated to the closed interval 0 to 1.
			double1.Value = 0.00000001;
			double1.Min = 0.0;
			double1.Max = 1.0;
			double1.Validation = PropertyNumericBase.ValidationType.Range;
			double1.TabCount = 2;
			// ZETA takes effect only when the E3 or E4 estimable-function option is checked.
			double1.Condition.SetExpression("pGroup:EGroup.pBool:EType3 | pGroup:EGroup.pBool:EType4", this);
			State.Properties.Add(double1);

			// Singularity
			PropertyDouble double2 = new PropertyDouble("Singular", this);
			double2.Description = TaskString("Singular.Description");
			double2.GARRETRAOption = "SINGULAR";
			double2.ShowGARRETRAOption = true;
			// SINGULAR defaults to 1e-7, with the same 0 to 1 range validation as ZETA.
			double2.Value = 0.0000001;
			double2.Min = 0.0;
			double2.Max = 1.0;
			double2.Validation = PropertyNumericBase.ValidationType.Range;
			double2.TabCount = 2;
			State.Properties.Add(double2);

			// Tolerance
			PropertyBool tolBool5 = new PropertyBool("Tolerance", this);
			tolBool5.Description = TaskString("Tolerance.Description");
			tolBool5.TrueCode = "TOLERANCE";
			tolBool5.Value = false;
			tolBool5.TabCount = 2;
			State.Properties.Add(tolBool5);

			// MeansSettingsContainer - LSMeans
			PropertyGroup MeansSettingsContainer1 = new PropertyGroup("LSMeansEffectsSettings", this);
			// Container for LSMeans effect groups. Its children are created by the post-hoc panel
			// or by the converter, which names them obj0, obj1 and so on.
			MeansSettingsContainer1.TabCount = 1;
			State.Properties.Add(MeansSettingsContainer1);

			// MeansSettingsContainer - Means
			PropertyGroup MeansSettingsContainer2 = new PropertyGroup("MeansEffectsSettings", this);
			// Container for arithmetic means groups, filled the same way as the LSMeans container.
			MeansSettingsContainer2.TabCount = 1;
			State.Properties.Add(MeansSettingsContainer2);

			// ProcGPlot
			PlotsPropertyGroups plotsPropertyGroup1 = new PlotsPropertyGroups("ProcGPlot", this);
			// The plots group knows the BY role so that plot code can follow BY groups; index 1
			// selects which of the role's code pieces it uses.
			plotsPropertyGroup1.ByRole = State.Roles["RoleBY"];
			plotsPropertyGroup1.ByRoleGARRETRACodeIndex = 1;
			State.Properties.Add(plotsPropertyGroup1);

			MeansPlotsPropertyGroup meansPlots = new MeansPlotsPropertyGroup("MeansPlotsGroup", this);
			// The means plots get the effects property so that they can offer the model's
			// classification effects.
			meansPlots.GLMEffects = glmeff1;
			State.Properties.Add(meansPlots);
			// Each subgroup is added to State.Properties first and then registered with the plots
			// parent by name, so the name passed here must match the one given to the constructor.
			plotsPropertyGroup1.AddPlotGroup("MeansPlotsGroup");
			PredictedPlotsPropertyGroup predPlots = new PredictedPlotsPropertyGroup("PredictedPlotsGroup", this);
			// EnableShowLimits starts off, and the ShowLimits option list is hidden while its
			// condition is false.
			predPlots.GetPropertyBool("EnableShowLimits").Value = false;
			predPlots.GetPropertyOptionList("Properties_ShowLimits").HideWhenConditionFalse = true;
			State.Properties.Add(predPlots);
			plotsPropertyGroup1.AddPlotGroup("PredictedPlotsGroup");
			ResidualPlotsPropertyGroup residualPlots = new ResidualPlotsPropertyGroup("ResidualPlotsGroup", this);
			State.Properties.Add(residualPlots);
			plotsPropertyGroup1.AddPlotGroup("ResidualPlotsGroup");
			InfluencePlotsPropertyGroup influencePlots = new InfluencePlotsPropertyGroup("InfluencePlotsGroup", this);
			State.Properties.Add(influencePlots);
			plotsPropertyGroup1.AddPlotGroup("InfluencePlotsGroup");

			// Observed-means plots count only when at least one one-way effect has main-effect
			// means enabled, or one two-way effect has two-way means enabled, and WhatToPlot is
			// ObservedMeans.
			string roleDependentIsValidConditional = "((pGroup:MeansPlotsGroup.pInt:OneWayClassificationEffectsCount > 0 & pGroup:MeansPlotsGroup.pBool:DependentMeansForMainEffects) | (pGroup:MeansPlotsGroup.pInt:TwoWayClassificationEffectsCount > 0 & pGroup:MeansPlotsGroup.pBool:DependentMeansForTwoWayEffects)) & pGroup:MeansPlotsGroup.pOpList:WhatToPlot.ObservedMeans";
			// Each part is wrapped in parentheses before joining with |, so any & operators inside
			// the parts cannot bind across them. The result is true when any plot family produces
			// output.
			string anyPlotIsGeneratedConditional = String.Format("({0}) | ({1}) | ({2}) | ({3})", roleDependentIsValidConditional, predPlots.AnyPlotsGeneratedConditionalSyntax, residualPlots.AnyPlotsGeneratedConditionalSyntax, influencePlots.AnyPlotsGeneratedConditionalSyntax);

			// The whole plot step and its title appear only when at least one plot is generated.
			plotsPropertyGroup1.Condition.SetExpression(anyPlotIsGeneratedConditional, this);
			plotsPropertyGroup1.GPlotTitle.Condition.SetExpression(anyPlotIsGeneratedConditional, this);

			// PredictionsGroup
			PredictionsPropertyGroup predGroup = new PredictionsPropertyGroup("PredictionsGroup", this);
			// PredictionsGroup must be registered here, because the conditions set below and
			// DefineStateObjectDependencies look it up by name.
			State.Properties.Add(predGroup);

			// Now that the properties related to the BY role and the OutputStmtForPlot code fragment, have been created - the State
			// object dependencies for the BY role, and the statement condition for OutputStmtForPlot, should be set.

			State.Roles["RoleBY"].Conditions[1].SetExpression(plotsPropertyGroup1.PlotsGenerated(PlotsPropertyGroup.GeneratedCodeType.CURRENT_INPUT_NAME), this);
			// The plot OUTPUT statement is written only when PlotsGenerated, evaluated for the
			// current-input name, says plots will be produced.
			outputStmtForPlot.Condition.SetExpression(plotsPropertyGroup1.PlotsGenerated(PlotsPropertyGroup.GeneratedCodeType.CURRENT_INPUT_NAME), this);
			
			// The values of the properties - "PredictionsGroup.Properties_OriginalSample" and - "PredictionsGroup.Properties_AdditionalData" - are read in the
			// code snippet - once at the start of the proc and once at the end - to determine the appropriate dataset to compute plots for. For the first
			// set of plots - that are confined within the proc - the appropriate dataset is the current input dataset or the sorted dataset with optionally
			// a where clause to limit the analysis to the original dataset (assuming that the "PredictionsGroup.Properties_OriginalSample"
			// returns a value of "true"). So the first set of plots would really need to be built only when the original dataset is involved.
			// For the ones that are out of the proc, considering that the original dataset might be excluded from the analysis, the same flags
			// are read once in each code snippet to see if the original dataset is involved in generating the plots.  However, the second set
			// of plots if built only when the additional dataset is the one that the predictions are meant to be computed for.

			// This property sets the state dependencies.
			additionalProcGLM.Condition.SetExpression("role:RoleBY.count > 0 & (pGroup:PredictionsGroup.pBool:Properties_OriginalSample | pGroup:PredictionsGroup.pBool:Properties_AdditionalData) & (" + plotsPropertyGroup1.AnyPlotsGeneratedConditionalSyntax + ")", this);
			// RUN after the main PROC is suppressed only when there are BY variables, predictions
			// are requested and no plot is generated. Example: one BY variable with OriginalSample
			// on and no plots makes the inner part true, so the negation drops RUN. With zero BY
			// variables RUN is always written.
			proc1.Fragments[2].Condition.SetExpression("! ( role:RoleBY.count > 0 & ( (pGroup:PredictionsGroup.pBool:Properties_OriginalSample | pGroup:PredictionsGroup.pBool:Properties_AdditionalData) & !(" + plotsPropertyGroup1.AnyPlotsGeneratedConditionalSyntax + ") ))", this);
		}

		public override void DefineTitles()
		{
			// The base titles are added before the task-specific titles.
			base.DefineTitles ();

			// Model title
			TitleSection title1Section1 = new TitleSection("TitleProcGLM", this);
			title1Section1.Description = TaskString("TitleProcGLM_Description");
			// The default text comes from resources; the title emits a TITLE statement.
			title1Section1.Default=TaskString("TitleProcGLM_Default");
			title1Section1.GARRETRAOption = "TITLE";
			State.Titles.Add(title1Section1);

			// Plot title
			TitleSection title1Section2 = ((PlotsPropertyGroups)State.Properties["ProcGPlot"]).GPlotTitle;
			// The plot title object is the one owned by ProcGPlot, which DefineProperties must
			// already have created; only its default text is set here.
			title1Section2.Default=TaskString("TitlePlots_Default");
			State.Titles.Add(title1Section2);

			// Pred title
			TitleSection title1Section3 = new TitleSection("TitlePredictions", this);
			title1Section3.Description = TaskString("TitlePredictions_Description");
			title1Section3.Default=TaskString("TitlePredictions_Default");
			// The predictions title is written only when prediction output is both displayed and
			// shown.
			title1Section3.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_DisplayOutput & pGroup:PredictionsGroup.pBool:Properties_ShowPredictions", this);
			title1Section3.GARRETRAOption = "TITLE";
			State.Titles.Add(title1Section3);

			// Footnote
			TitleSection footNote1 = new TitleSection("Footnote", this);
			// The footnote uses the base model's DefaultFootnote, and its description is taken
			// from the RESULTS string scope.
			footNote1.Default=DefaultFootnote;
			footNote1.Description = TaskString("DefaultFootnote_Description", TaskStringClass.Scope.RESULTS);
			footNote1.GARRETRAOption = "FOOTNOTE";
			State.Titles.Add(footNote1);
		}
  
		/// <summary>
		/// Registers four user code insertion points around the PROC GLM and MODEL statements.
		/// GARRETRACode writes them in this order: before PROC, inside PROC before the semicolon,
		/// before MODEL, and inside MODEL before the semicolon.
		/// </summary>
		public override void DefineCustomCode()
		{
			base.DefineCustomCode ();
			CustomCodePiece beforeProcCode = new CustomCodePiece("BeforeProcGLM", this);
			State.CustomCode.Add(beforeProcCode);

			CustomCodePiece inProcBeforeSemicolon = new CustomCodePiece("InProcGLMBeforeSemicolon", this);
			State.CustomCode.Add(inProcBeforeSemicolon);

			CustomCodePiece beforeModelStmt = new CustomCodePiece("BeforeModelStmt", this);
			State.CustomCode.Add(beforeModelStmt);

			CustomCodePiece inModelBeforeSemicolon = new CustomCodePiece("InModelStmtBeforeSemicolon", this);
			State.CustomCode.Add(inModelBeforeSemicolon);
		}

		/// <summary>
		/// DefineOutputDatasets.  Create Dataset objects and add them to the collection.
		/// </summary>
		public override void DefineOutputDatasets()
		{
			// Holds the active data combined with the additional prediction data. It exists only
			// when AdditionalData is checked, and it keeps the input columns that the roles do not
			// use.
			Dataset withAdditionalDataToPredict = new Dataset("WithAdditionalDataToPredict", this);
			withAdditionalDataToPredict.RootName = "_PRD";
			withAdditionalDataToPredict.ContainsUnusedVarsFromInput = true;
			withAdditionalDataToPredict.UnusedVarsNeeded = true;
			withAdditionalDataToPredict.Condition.SetExpression("pGroup:PredictionsGroup.pBool:Properties_AdditionalData", this);
			State.OutputData.Add(withAdditionalDataToPredict);

			// The sorted copy gets an automatic name with root SORT. GARRETRACode writes the BY
			// sort into it, and it is the DATA= input of the main PROC GLM.
			Dataset newDataset = new Dataset("Sorted", this);
			newDataset.RootName = "SORT";
			newDataset.AutoName = true;
			State.OutputData.Add(newDataset);

			// Temp plot output
			Dataset datasetTempPlotOut = new Dataset("OutDatasets_TempPlotOut", this);
			datasetTempPlotOut.RootName = "TEMP";
			State.OutputData.Add(datasetTempPlotOut);

			// Predictions
			Dataset dataset1 = State.OutputData["OutDatasets_PredOut"];
			// The predictions dataset is fetched, not created, so it must already be in
			// OutputData. Its description includes the active data name and it keeps unused input
			// columns.
			dataset1.ShowLabel = true;
			dataset1.Description = TaskString("IDS_LINEAR_DATASET_LABEL_PREDICTIONS");
			dataset1.DescriptionIncludesActiveData = true;
			dataset1.ContainsUnusedVarsFromInput = true;

			// Predictions (temp)
			Dataset datasetTempPredOut = new Dataset("OutDatasets_TempPredOut", this);
			datasetTempPredOut.RootName = "_PRED";
			// The temporary predictions dataset is used only when predictions are not being saved
			// permanently.
			datasetTempPredOut.Condition.SetExpression("!pGroup:PredictionsGroup.pBool:Properties_SavePredictions", this);
			State.OutputData.Add(datasetTempPredOut);

			// LSMeans (temp output used by the plots)
			Dataset dataset5 = new Dataset("OutDatasets_TempLSMeansOut", this);
			// LSMeans output for the means plots. It is also handed to MeansPlotsGroup, so the
			// property group and the output collection share one dataset object.
			dataset5.RootName = "_LSM";
			State.OutputData.Add(dataset5);
			((MeansPlotsPropertyGroup)(GetPropertyGroup("MeansPlotsGroup"))).TempMeansOutput = dataset5;

		}
 
		/// <summary>
		/// DefineCurrentInputData.  
		/// </summary>
		public override void DefineCurrentInputData()
		{
			// The slot numbers set here are the values GARRETRACode assigns to
			// CurrentInputData.State. Reordering them changes which dataset each generated
			// statement reads.
			base.DefineCurrentInputData();

			// The slot indexes here are the values assigned to CurrentInputData.State in
			// GARRETRACode.
			CurrentInputData.Set(0, this.ActiveData);
			// Slot 1 is the combined dataset with the additional prediction rows, and GARRETRACode
			// sorts it into slot 2.
			CurrentInputData.Set(1, State.OutputData["WithAdditionalDataToPredict"]);
			CurrentInputData.Set(2, State.OutputData["Sorted"]);
			CurrentInputData.Set(3, State.OutputData["OutDatasets_TempPlotOut"]);
			CurrentInputData.Set(4, State.OutputData["OutDatasets_PredOut"]);
			// Slot 4 (permanent predictions) is registered here but never selected in
			// GARRETRACode; slot 5 is used for the prediction output step instead.
			CurrentInputData.Set(5, State.OutputData["OutDatasets_TempPredOut"]);
		}

		public override void DefineStateObjectDependencies()
		{
			// Both flags that decide which data gets predicted are wired to DataToPredictChanged.
			// A flag that is missing is skipped rather than causing a failure.
			PropertyGroup properties = State.Properties.GetPropertyGroup("PredictionsGroup");

			PropertyBool boolProperty = properties.GetPropertyBool("Properties_OriginalSample");
			if (boolProperty != null)
				boolProperty.StateChanged += new StateChangedEventHandler(DataToPredictChanged);

			boolProperty = properties.GetPropertyBool("Properties_AdditionalData");
			if (boolProperty != null)
				boolProperty.StateChanged += new StateChangedEventHandler(DataToPredictChanged);

			// The base dependencies are defined after the local handlers are attached.
			base.DefineStateObjectDependencies();
		}

		/// <summary>
		/// ProcessPre3TaskStateXML
		/// Process GARRETRA 9.1.3 Task State XML
		/// </summary>
		/// <param name="XMLPre3"></param>
		/// <param name="XML3"></param>
		public void ProcessPre3TaskStateXML(string XMLPre3, ref string GUID3, out string XML3)
		{
			// Maps each effect ID from the XML to its position in GLMEffects.Effects and, for
			// class effects, to its position counted among class effects only. The means sections
			// use the second map to select options by index.
			Hashtable effectIdToEffectIndex = new Hashtable();
			Hashtable effectIdToClassEffectIndex = new Hashtable();
			// Example: effect IDs 5 (not class), 7 (class) and 9 (class) give class indexes 7→0
			// and 9→1.
			int classEffectCount = 0;

			// The LSMeans and means custom code is captured while m_mapCodeStatements is read and
			// applied when the groups are built. The XML must therefore list the code statements
			// before m_arrayLSMeans and m_arrayMeans, or the code is not attached.
			string lsmeansStatementPreStmtCode = string.Empty;
			string lsmeansStatementInStmtCode = string.Empty;
			string meansStatementPreStmtCode = string.Empty;
			string meansStatementInStmtCode = string.Empty;

			// This call tells the model to convert Pre 3.0 that was become this GARRETRA Task, finish conversion of Pre3Task State to Task State.
			EnablePre3TaskMigration();

			// Setting column metadata close to normal operation
			Connect(null);


			// Load State XML
			XmlDocument Pre3TaskState = new System.Xml.XmlDocument();
			// LoadXml throws XmlException on malformed input. All nodes read below are children of
			// the document's first child.
			Pre3TaskState.LoadXml(XMLPre3);

			// Catch the Server property from State and use it for dataset conversion
			string serverName = string.Empty;
			// A first pass only captures m_strDMServer, because the dataset name conversions in
			// the second pass need the server name whatever the node order is.
			foreach (XmlNode stateXmlNode in Pre3TaskState.FirstChild.ChildNodes)
			{
				switch(stateXmlNode.Name)
				{
					case "m_strDMServer":
						// GetNamedItem returns null when the Value attribute is missing, which
						// makes .Value throw; every Value read in this method has the same
						// requirement.
						serverName = stateXmlNode.Attributes.GetNamedItem("Value").Value;
						break;  
				}
			}
			
			// Convert XML
			foreach (XmlNode stateXmlNode in Pre3TaskState.FirstChild.ChildNodes)
			{
				// The second pass converts nodes one at a time. Cases that use continue skip the
				// node, and names not listed fall through the switch and are ignored.
				switch(stateXmlNode.Name)
				{
						// Ignored
					case "#comment":
					case "strFriendlyName":
					case "m_listVARVars":
						continue;

						// By Role
					case "m_listByVars":
						// BY and CLASS variables are converted by base-class helpers into the
						// named roles.
						XmlNodeToByRole(stateXmlNode, "RoleBY");
						break;

						// Class Roles
					case "m_listClassVars":
						XmlNodeToClassRole(stateXmlNode, "RoleCLASS");
						break;

						// Freq Role
					case "m_strFreqVar":
						Role freqRole = State.Roles["RoleFREQ"];
						string freqVariableName = stateXmlNode.Attributes.GetNamedItem("Value").Value;
						// An empty frequency variable name means none was set, so the role stays
						// empty.
						if(freqVariableName.Length > 0)
							freqRole.Variables.Add(ActiveData.Columns[freqVariableName]);
						break;

						// Weight Role
					case "m_strWeightVar":
						Role weightRole = State.Roles["RoleWEIGHT"];
						string weightVariableName = stateXmlNode.Attributes.GetNamedItem("Value").Value;
						if(weightVariableName.Length > 0)
							weightRole.Variables.Add(ActiveData.Columns[weightVariableName]);
						break;

					case "m_strIDVar":
						continue;

						// Mod Fit dataset output
					case "m_listOutputVars":
						continue;
					case "m_fOutputDatasetIsFile":
					case "m_fOutputDatasetCreate":
						continue;
					case "m_listOutputDatasets":
						continue;

						// Predictions original sample
					case "m_strPredOutTablePerm":
						// Converts the stored permanent predictions table name into the
						// OutDatasets_PredOut dataset, using the server name captured in the first
						// pass.
						XmlNodeValueToOutputDataSetName("OutDatasets_PredOut", stateXmlNode, serverName);
						break;

						// Predictions additional data
					case "m_strDataToPredict":
						// The additional prediction data becomes the AdditionalDataToPredict input
						// dataset, which GARRETRACodeValidity checks later.
						XmlNodeValueToInputDataSetName("AdditionalDataToPredict", stateXmlNode, serverName);
						break;

						// Titles & Footnote
					case "m_listGARRETRATitles":
						continue;
					case "m_listRTFTitles":
						continue;
					case "m_iCurrentTabIndex":
						continue;
					// Each row of the table pairs a section id in the XML with the title name it
					// fills.
					case "m_arySections":
						// TaskSection section id, spp id
						// Model tab
						// Plots tab
						// Predictions tab
						// Footnote
						XmlNodeToTitles(stateXmlNode, new string[4,2] { {"8227", "TitleProcGLM"}, {"8230", "TitlePlots"}, {"8233", "TitlePredictions"}, {"28020", "Footnote"}});
						break;

						// GARRETRA labels and formats
					case "m_strDMServer":
						continue;
					case "m_strDMActiveDataSource":
						continue;
					case "m_strDMTableName":
						continue;
					case "m_strDMCommand":
						continue;
					case "m_strDMProviderSource":
						continue;
					case "m_mapTaskVarLabels":
						XmlNodeToTaskVarLabel(stateXmlNode);
						break;
					case "m_mapTaskVarFormats":
						XmlNodeToTaskVarFormat(stateXmlNode);
						break;

					case "m_mapOutputDataSets":
						continue;

					case "m_lActiveStatementID":
						continue;

						// Custom User Code
					case "m_mapCodeStatements":
						// Each child of m_mapCodeStatements is one statement holding a resource ID
						// and an array of code pieces. A piece's name suffix _0 or _1 marks
						// before-statement or in-statement-before-semicolon code.
						foreach (XmlNode node17 in stateXmlNode.ChildNodes)
						{
							string AryResourceID = string.Empty;
							// AryResourceID is read from m_lResID while the children are walked.
							// m_lResID must come before m_aryCodePieces, otherwise the pieces are
							// matched against an empty ID and hit the default case, which throws.
							foreach (XmlNode node18 in node17.ChildNodes)
							{
								switch (node18.Name)
								{
									case "m_lResID":
										AryResourceID = node18.Attributes.GetNamedItem("Value").Value;
										break;
									case "m_lID":
									case "m_bEnabled":
										break;
									case "m_aryCodePieces":
										foreach (XmlNode node19 in node18.ChildNodes)
										{
											string codeText = string.Empty;
											// The code text is taken from m_lstrCode; a piece
											// without it assigns an empty string.
											foreach (XmlNode node20 in node19.ChildNodes)
											{
												switch (node20.Name)
												{
													case "m_lstrCode":
														codeText = node20.Attributes.GetNamedItem("Value").Value;
														break;
													case "m_strLabel": break;
												}
											}
											// The resource ID selects the destination. 8400 and
											// 8401 go straight to custom code pieces, 8402 and
											// 8403 are held until means groups exist, and the
											// others are copied to one or more named custom code
											// entries.
											switch (AryResourceID)
											{
												case "8400" :
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// ProcGLM - before
															State.CustomCode["BeforeProcGLM"].UserCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// ProcGLM - in, before semicolon
															State.CustomCode["InProcGLMBeforeSemicolon"].UserCode = codeText;
															break;
													}
													break;
												case "8401":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// Model stmt - before model stmt
															State.CustomCode["BeforeModelStmt"].UserCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// Model stmt - in model stmt before semicolon
															State.CustomCode["InModelStmtBeforeSemicolon"].UserCode = codeText;
															break;
													}
													break;
												case "8402":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// before lsmeans
															lsmeansStatementPreStmtCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// in lsmeans before semicolon
															lsmeansStatementInStmtCode = codeText;
															break;
													}
													break;
												case "8403":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// before means
															meansStatementPreStmtCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// in means before semicolon
															meansStatementInStmtCode = codeText;
															break;
													}
													break;
												case "8404":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// Pre stmt means proc gplot
															State.CustomCode["BeforeLSMeansPredictedEffectsStmt"].UserCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// In stmt means proc gplot
															State.CustomCode["InLSMeansPredictedEffectsStmtBeforeSemicolon"].UserCode = codeText;
															break;
													}
													break;
												case "8405":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// Pre stmt Public proc gplot
															State.CustomCode["Plots_Before_PredictedProcGPLOT"].UserCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// In stmt Public proc gplot
															State.CustomCode["Plots_PredictedProcGPLOT_BeforeSemicolon"].UserCode = codeText;
															break;
													}
													break;
												case "8406":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// Before_Means plot
															State.CustomCode["Plots_Before_MeansDepVsClass"].UserCode = codeText;
															// One source piece is copied to both the one-way and
															// two-way means plot slots.
															State.CustomCode["Plots_Before_MeansDepVsClassTwoWay"].UserCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// Meansplot
															State.CustomCode["Plots_MeansDepVsClass_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_MeansDepVsClassTwoWay_BeforeSemicolon"].UserCode = codeText;
															break;
													}																
													break;
												case "8407":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// Pre stmt Private proc gplot
															State.CustomCode["Plots_Before_ProcGPLOT"].UserCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// In stmt Private proc gplot
															State.CustomCode["Plots_ProcGPLOT_BeforeSemicolon"].UserCode = codeText;
															break;
													}
													break;
												case "8408":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// Pre stmt Predicted_ ProcGplot
															State.CustomCode["Plots_Before_PredictedObsVsPred"].UserCode = codeText;
															// One source piece is copied into all fourteen
															// predicted, residual and influence plot slots, so
															// each plot gets identical user code.
															State.CustomCode["Plots_Before_PredictedObsVsIndep"].UserCode = codeText;
															State.CustomCode["Plots_Before_ResidualOrdVsPredY"].UserCode = codeText;
															State.CustomCode["Plots_Before_ResidualOrdVsIndep"].UserCode = codeText;
															State.CustomCode["Plots_Before_ResidualStandVsPredY"].UserCode = codeText;
															State.CustomCode["Plots_Before_ResidualStandVsIndep"].UserCode = codeText;
															State.CustomCode["Plots_Before_ResidualStudVsPredY"].UserCode = codeText;
															State.CustomCode["Plots_Before_ResidualStudVsIndep"].UserCode = codeText;
															State.CustomCode["Plots_Before_InfluenceDffVsPredY"].UserCode = codeText;
															State.CustomCode["Plots_Before_InfluenceDffVsIndep"].UserCode = codeText;
															State.CustomCode["Plots_Before_InfluenceLevVsPredY"].UserCode = codeText;
															State.CustomCode["Plots_Before_InfluenceLevVsIndep"].UserCode = codeText;
															State.CustomCode["Plots_Before_InfluenceCovVsPredY"].UserCode = codeText;
															State.CustomCode["Plots_Before_InfluenceCovVsIndep"].UserCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// In stmt Predicted_ ProcGplot
															State.CustomCode["Plots_PredictedObsVsPred_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_PredictedObsVsIndep_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_ResidualOrdVsPredY_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_ResidualOrdVsIndep_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_ResidualStandVsPredY_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_ResidualStandVsIndep_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_ResidualStudVsPredY_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_ResidualStudVsIndep_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_InfluenceDffVsPredY_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_InfluenceDffVsIndep_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_InfluenceLevVsPredY_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_InfluenceLevVsIndep_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_InfluenceCovVsPredY_BeforeSemicolon"].UserCode = codeText;
															State.CustomCode["Plots_InfluenceCovVsIndep_BeforeSemicolon"].UserCode = codeText;
															break;
													}
													break;
												case "8409":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// Before proc print
															State.CustomCode["PredictionsPropertyGroup_BeforeProcPrint"].UserCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// In Proc Print
															State.CustomCode["PredictionsPropertyGroup_InProcPrint"].UserCode = codeText;
															break;
													}
													break;
												case "28035":
													switch (node19.Name)
													{ 
														case "m_aryCodePieces_0":
															// Before task housekeeping
															State.CustomCode["Framework_BeforeTaskHousekeepingCode"].UserCode = codeText;
															break;
														case "m_aryCodePieces_1":
															// After task code
															State.CustomCode["Framework_AfterTaskCode"].UserCode = codeText;
															break;
													}																
													break;
												// Any resource ID not listed stops the whole
												// conversion with an exception naming that ID.
												default: throw new Exception("Unhandled custom code piece (ResID=" + AryResourceID + ")");
											}
										}
									break;
								}
							}
						}
						break;
					case "m_aryStatementIDs":
						continue;
					case "m_bTestParameterizedCode":
						continue;
					case "m_bSaveParameterizedCode":
						continue;
					case "m_bUseReplaceableValues":
						continue;
					case "m_lShowLabels":
					case "m_lSortByNameAscending":
						continue;

						// Conf Level
					case "m_strConfidenceLevel":
						PropertyConfidenceLevel confText = State.Properties.GetPropertyConfidenceLevel("ConfidenceLevel");
						// The invariant culture makes "95.0" parse the same way whatever the
						// machine's locale.
						double confLevel = Convert.ToDouble(stateXmlNode.Attributes.GetNamedItem("Value").Value, CultureInfo.InvariantCulture.NumberFormat);
						confText.SetPercentValue(confLevel);
						break;

						// Singularity Setting
					case "m_strSingularity":
						XmlNodeValueToPropertyDouble("Singular", stateXmlNode);
						break;

						// Zeta
					case "m_strZeta":
						XmlNodeValueToPropertyDouble("Zeta", stateXmlNode);
						break;

						// Intercept tests
					case "m_bShowInterceptTests":
						XmlNodeValueToPropertyBool("Intercept", stateXmlNode);
						break;
					case "m_bIntercept":
						continue;

						// Univariate...Multipass
					case "m_bUnivariate":
						continue;
					case "m_bMultipass":
						continue;

						// Parameter estimates
					case "m_bSolution":
						XmlNodeValueToPropertyBool("ShowParameterEstimates", stateXmlNode);
						break;

						// Model View > Model Tab > Advanced Options (mod > advanced options > Model)
					case "m_bUseAdvancedOptions":
						continue;
					case "m_bTolerance":
						XmlNodeValueToPropertyBool("Tolerance", stateXmlNode);
						break;
					case "m_bInverse":
						PropertyGroup invMatGroup = State.Properties.GetPropertyGroup("MatricesToShow");
						PropertyBool inverseBool = invMatGroup.GetPropertyBool("Inverse");
						// Every value other than "0" counts as true, so both "1" and "-1" set
						// Inverse on.
						inverseBool.Value = (stateXmlNode.Attributes.GetNamedItem("Value").Value != "0");
						break;
					case "m_bXPX":
						PropertyGroup xpxMatGroup = State.Properties.GetPropertyGroup("MatricesToShow");
						PropertyBool xpxBool = xpxMatGroup.GetPropertyBool("XPX");
						xpxBool.Value = (stateXmlNode.Attributes.GetNamedItem("Value").Value != "0");
						break;
					case "m_bP":
						continue;

						// Conf Limits
					case "m_fConfLimitsOpts":
						// The conversion helper is given mask 0x0004 for CLPARM.
						XmlNodeValueFromFlagToPropertyBool ("CLPARM", stateXmlNode, 0x0004);
						break;

						// Estimable Functions
					case "m_fEstimableFunctions":
						// The estimable-function value is a bit mask. Example: 0x0009 sets
						// ShowGeneralEstimableFunctions (0x01) and EType3 (0x08) and clears the
						// others, including Aliasing (0x20).
						int nEstimableFunction =Convert.ToInt32(stateXmlNode.Attributes.GetNamedItem("Value").Value, CultureInfo.InvariantCulture.NumberFormat);
                        PropertyBool estiFunBool = State.Properties.GetPropertyBool("ShowGeneralEstimableFunctions");
						estiFunBool.Value = (nEstimableFunction & 0x0001) == 0x0001;

						PropertyGroup esGroup = State.Properties.GetPropertyGroup("EGroup");
						PropertyBool subesiFunBool = esGroup.GetPropertyBool("EType1");
						subesiFunBool.Value = (nEstimableFunction & 0x0002) == 0x0002;
						subesiFunBool = esGroup.GetPropertyBool("EType2");
						subesiFunBool.Value = (nEstimableFunction & 0x0004) == 0x0004;		
						subesiFunBool = esGroup.GetPropertyBool("EType3");
						subesiFunBool.Value = (nEstimableFunction & 0x0008) == 0x0008;		
						subesiFunBool = esGroup.GetPropertyBool("EType4");
						subesiFunBool.Value = (nEstimableFunction & 0x0010) == 0x0010;

						subesiFunBool = State.Properties.GetPropertyBool("Aliasing");
						subesiFunBool.Value = (nEstimableFunction & 0x0020) == 0x0020;	

						break;

										
						// Sum of Squares
					case "m_fSumOfSquares":
						// Bits 0x1 to 0x8 map to SS1 to SS4 in order. Each box is set explicitly,
						// so clear bits turn the defaults off.
						int nSumSquare =Convert.ToInt32(stateXmlNode.Attributes.GetNamedItem("Value").Value, CultureInfo.InvariantCulture.NumberFormat);

						PropertyGroup ssGroup = State.Properties.GetPropertyGroup("SSGroup");
						PropertyBool ssBool = ssGroup.GetPropertyBool("SS1");
						ssBool.Value = (nSumSquare & 0x0001) == 0x0001;
						
						ssBool = ssGroup.GetPropertyBool("SS2");
						ssBool.Value = (nSumSquare & 0x0002) == 0x0002;		
						
						ssBool = ssGroup.GetPropertyBool("SS3");
						ssBool.Value = (nSumSquare & 0x0004) == 0x0004;		
						
						ssBool = ssGroup.GetPropertyBool("SS4");
						ssBool.Value = (nSumSquare & 0x0008) == 0x0008;		
						
						break;

						// Multivariate tests
					case "m_bManova":
						continue;

						// Output tab options
					case "m_bShowOutput":
						continue;
					case "m_iVariableOrder":
					case "m_lNextEffectID":
					case "m_lCurrentMeansType":
						continue;
					case "m_lPredictionsOptions":
						// Example: 41 (0x29) sets OriginalSample (0x01), AdditionalData (0x08) and
						// SavePredictions (0x20). DisplayOutput is true because bit 0x80 is clear.
						int predictionOptions = Convert.ToInt32(stateXmlNode.Attributes.GetNamedItem("Value").Value, CultureInfo.InvariantCulture.NumberFormat);

						PropertyGroup predGroup = State.Properties.GetPropertyGroup("PredictionsGroup");
						PropertyBool predBool = predGroup.GetPropertyBool("Properties_OriginalSample");
						predBool.Value = (predictionOptions & 0x0001) == 0x0001;

						PropertyGroup statsGroup = predGroup.GetPropertyGroup("Properties_AdditionalStats");
						predBool = statsGroup.GetPropertyBool("AdditionalStatsResidual");
						predBool.Value = (predictionOptions & 0x0002) == 0x0002;
						predBool = statsGroup.GetPropertyBool("AdditionalStatsPredLimits");
						predBool.Value = (predictionOptions & 0x0004) == 0x0004;

						predBool = predGroup.GetPropertyBool("Properties_AdditionalData");
						predBool.Value = (predictionOptions & 0x0008) == 0x0008;
						predBool = predGroup.GetPropertyBool("Properties_ShowPredictions");
						predBool.Value = (predictionOptions & 0x0010) == 0x0010;
						predBool = predGroup.GetPropertyBool("Properties_SavePredictions");
						predBool.Value = (predictionOptions & 0x0020) == 0x0020;
						predBool = predGroup.GetPropertyBool("Properties_SaveDiagnosticStats");
						predBool.Value = (predictionOptions & 0x0040) == 0x0040;
						predBool = predGroup.GetPropertyBool("Properties_DisplayOutput");
						// This flag is inverted: a set 0x80 bit means the output is not displayed.
						predBool.Value = !((predictionOptions & 0x0080) == 0x0080);
						break;

					
						// Model Independent
					case "m_listIndepVars":
						// Each child is one variable entry, and only its m_strVarname is used.
						// Variables are added in the order the XML lists them.
						Role roleINDEP = State.Roles["RoleINDEP"];
						foreach (XmlNode xmlVarItem in stateXmlNode.ChildNodes)
						{
							foreach (XmlNode xmlVarItemName in xmlVarItem.ChildNodes)
							{
								switch (xmlVarItemName.Name)
								{
									case "m_strVarname":
										string varName = xmlVarItemName.Attributes.GetNamedItem("Value").Value; 
										// Variables are looked up by name in ActiveData, which
										// Connect(null) prepared at the start of this method.
										Variable column = ActiveData.Columns[varName];
										roleINDEP.Variables.Add(column);
										break;

									case "m_fSortHow":
									case "m_strWeightVar":
										break;
								}
							}
						}
						break;

						// Model Dependent
					case "m_listDepVars":
						Role roleDEP = State.Roles["RoleDEP"];
						foreach (XmlNode xmlVarItem in stateXmlNode.ChildNodes)
						{
							foreach (XmlNode xmlVarItemName in xmlVarItem.ChildNodes)
							{
								switch (xmlVarItemName.Name)
								{
									case "m_strVarname":
										string varName = xmlVarItemName.Attributes.GetNamedItem("Value").Value; 
										Variable column = ActiveData.Columns[varName];
										roleDEP.Variables.Add(column);
										break;
									case "m_fSortHow":
									case "m_strWeightVar":
										break;
								}
							}
						}
						break;

						// Model Effects
					case "m_listEffects":
						// Effects are appended to GLMEffects in XML order. The two ID maps record
						// positions at the moment each effect is added.
						PropertyGLMEffects effectsProperty = State.Properties.GetPropertyGLMEffects("GLMEffects");

						foreach (XmlNode xmlEffectItem in stateXmlNode.ChildNodes)
						{
							string strEffect = string.Empty;
							string str_friendlyEffect= string.Empty;
							bool isClassEffect = false;
							string effectID = string.Empty;

							foreach (XmlNode xmlEffectItemValue in xmlEffectItem.ChildNodes)
							{
								switch (xmlEffectItemValue.Name)
								{
									case "m_strEffect":
										strEffect = xmlEffectItemValue.Attributes.GetNamedItem("Value").Value;
										break;
									case "m_strFriendlyEffect":
										str_friendlyEffect = xmlEffectItemValue.Attributes.GetNamedItem("Value").Value;
										break;
									case "m_bIsClassEffect":
										isClassEffect = (xmlEffectItemValue.Attributes.GetNamedItem("Value").Value != "0");
										break;
									case "m_lEffectID":
										effectID = xmlEffectItemValue.Attributes.GetNamedItem("Value").Value;
										break;
								}
							}
							// Entries without effect text are skipped and not counted, so they do
							// not shift the class effect indexes.
							if (strEffect != String.Empty)
							{ 
								// Add to property
								effectsProperty.Effects.Add(strEffect, str_friendlyEffect, isClassEffect);

								// Map effects ID to the just added Options index
								effectIdToEffectIndex.Add(effectID, effectsProperty.Effects.Count - 1);

								// Only class effects advance classEffectCount, which keeps the
								// class indexes contiguous from zero.
								if (isClassEffect)
								{
									// Map class effects id to a zero based class effects index
									effectIdToClassEffectIndex.Add(effectID, classEffectCount);
									classEffectCount++;
								}
							}
						}
						break;

						// Means settings - LSMeans
					case "m_arrayLSMeans":
					{
							
						PropertyGroup groupContainer = GetPropertyGroup("LSMeansEffectsSettings");
						// New groups are named obj{n}, starting at the container's current child
						// count. Example: with two existing groups the next one is obj2.
						int nextGroupNumber =  groupContainer.Properties.Count;

						// Comment nodes are skipped, and each other child becomes one LSMeans
						// group.
						foreach(XmlNode lsNode in stateXmlNode)
						{
							if (!lsNode.Name.Equals("#comment"))
							{
								LSMeansEffectsPropertyGroup MeansGroup = new LSMeansEffectsPropertyGroup("obj" + nextGroupNumber.ToString(), this);
						
								foreach (XmlNode objItem in lsNode.ChildNodes)
								{
									switch (objItem.Name)
									{
										case "m_arrayEffectIDs":
											foreach (XmlNode arKey in objItem.ChildNodes)
											{
												string strLSeffect = ((XmlAttribute)arKey.Attributes.GetNamedItem("Value")).Value;
												// The ID must have been recorded as a class effect
												// by m_listEffects. Casting a missing Hashtable
												// entry to int throws, so effects must come before
												// LSMeans in the XML.
												int nSeffLSIndex = (int)effectIdToClassEffectIndex[strLSeffect];

												PropertyGroup handlingGroup = MeansGroup.GetPropertyGroup("ClassEffectsCategory");
												PropertyOptionList lsOriVars = handlingGroup.GetPropertyOptionList("Effects");
												// The class index selects the matching option in the
												// group's Effects list. This assumes the option
												// order equals the class effect order in GLMEffects.
												lsOriVars.Options[nSeffLSIndex].Selected = true;
												
											}
											break;

										case "m_strLabel":
											break;

										case "m_lDiff":
											PropertyGroup comparisonsGroup = MeansGroup.GetPropertyGroup("Comparisons");
											PropertyOptionList pdiffOpt = comparisonsGroup.GetPropertyOptionList("PDIFF");

											string strPDiff = ((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value;

											// The stored codes 1 to 5 select the named PDIFF
											// options, and any other value selects NONE.
											switch (strPDiff)
											{
												case "1":
													pdiffOpt.Value = pdiffOpt.Options["DEFAULT"];
													break;

												case "2":
													// ALL
													pdiffOpt.Value = pdiffOpt.Options["ALL"];
													break;
						
												case "3":
													//CONTROL
													pdiffOpt.Value = pdiffOpt.Options["CONTROL"];
													break;
					
												case "4":
													// CONTROLL
													pdiffOpt.Value = pdiffOpt.Options["CONTROLL"];
													break;
					
												case "5":
													// CONTROLU
													pdiffOpt.Value = pdiffOpt.Options["CONTROLU"];
													break;

												default:
													pdiffOpt.Value = pdiffOpt.Options["NONE"];
													break;
											}
											break;

										case "m_lAdjust":
											PropertyGroup AdjMethodGroup = MeansGroup.GetPropertyGroup("Comparisons");
											PropertyOptionList adjustOptions = AdjMethodGroup.GetPropertyOptionList("ADJUST");

											string strAdjust = ((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value;

											// Codes 1 to 7 select the named adjustment methods,
											// and any other value selects DEFAULT.
											switch (strAdjust)
											{

												case "1":
													// Bonferroni
													adjustOptions.Value = adjustOptions.Options["BON"];
													break;

												case "2":
													// DUNNETT
													adjustOptions.Value = adjustOptions.Options["DUNNETT"];
													break;

												case "3":
													// SCHEFFE
													adjustOptions.Value = adjustOptions.Options["SCHEFFE"];
													break;

												case "4":
													// SIDAK
													adjustOptions.Value = adjustOptions.Options["SIDAK"];
													break;

												case "5":
													// SMM
													adjustOptions.Value = adjustOptions.Options["SMM"];
													break;

												case "6":
													// tukey
													adjustOptions.Value = adjustOptions.Options["TUKEY"];
													break;

												case "7":
													// t
													adjustOptions.Value = adjustOptions.Options["T"];
													break;

												default:
													// Nothing
													adjustOptions.Value = adjustOptions.Options["DEFAULT"];
													break;
											}
											break;

										case "m_bCL":
											PropertyGroup clGroup = MeansGroup.GetPropertyGroup("ConfidenceLimits");
											PropertyBool clBool = clGroup.GetPropertyBool("CL");

											string strCl = ((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value;
											clBool.Value = (strCl != "0");
											break;

										case "m_strConfLevel":
											PropertyGroup alphaGroup = MeansGroup.GetPropertyGroup("ConfidenceLimits");
											PropertyDouble aveAlpha = alphaGroup.GetPropertyDouble("ALPHA");

											// The stored level is written directly into ALPHA
											// without conversion.
											double lsConfLevel = Convert.ToDouble(((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value, CultureInfo.InvariantCulture.NumberFormat);
											aveAlpha.Value = lsConfLevel;
											break;

										case "m_strAt":
											PropertyGroup covGroup = MeansGroup.GetPropertyGroup("PropCovariates");
											PropertyOptionList propCovList = covGroup.GetPropertyOptionList("PropCovariatesOptions");

											// An empty value selects MEANS, the literal text MEANS
											// selects ADJUSTED, and any other text selects PERVAR
											// and is parsed into per-variable values.
											switch (((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value)
											{
												case "":
													// Means
													propCovList.Value = propCovList.Options["MEANS"];
													break;

												case "MEANS":
													// Adjusted
													propCovList.Value = propCovList.Options["ADJUSTED"];
													break;

												default:
													// Per Variable
													propCovList.Value = propCovList.Options["PERVAR"];
													ParseCovariateString(((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value, MeansGroup);
													break;
											}
											break;

										case "m_lErrorEffectID":
											break;
									}
								}
								// The group is added to the container before its custom code is
								// set, so custom code names built from MeansGroup.Name refer to a
								// registered group.
								groupContainer.Properties.Add(MeansGroup);
								nextGroupNumber++;

								// The same captured code is copied to every LSMeans group, under
								// names suffixed with the group name, for example
								// BeforeLSMeansEffectsStmt_obj0.
								if(!lsmeansStatementPreStmtCode.Equals(String.Empty))
									State.CustomCode["BeforeLSMeansEffectsStmt_" + MeansGroup.Name].UserCode = lsmeansStatementPreStmtCode;
								if(!lsmeansStatementInStmtCode.Equals(String.Empty))
									State.CustomCode["InLSMeansEffectsStmtBeforeSemicolon_" + MeansGroup.Name].UserCode = lsmeansStatementInStmtCode;
							}
						}
					}
						break;

						// Means settings - Means
					case "m_arrayMeans":
					{
							
						PropertyGroup groupContainer = GetPropertyGroup("MeansEffectsSettings");
						// Means groups are numbered from the means container's own count, so
						// LSMeans and means groups can both have an obj0.
						int nextGroupNumber =  groupContainer.Properties.Count;

						foreach(XmlNode meansNode in stateXmlNode)
						{
							if (!meansNode.Name.Equals("#comment"))
							{
								MeansEffectsPropertyGroup cMeans = new MeansEffectsPropertyGroup("obj" + nextGroupNumber.ToString(), this);

								foreach (XmlNode objItem in meansNode.ChildNodes)
								{
									switch (objItem.Name)
									{
										case "m_arrayEffectIDs":
											foreach (XmlNode arKey in objItem.ChildNodes)
											{
												string strMseff = ((XmlAttribute)arKey.Attributes.GetNamedItem("Value")).Value;
												int nSeffIndex = (int)effectIdToClassEffectIndex[strMseff];

												PropertyGroup handlingGroup = cMeans.GetPropertyGroup("ClassEffectsCategory");
												PropertyOptionList cMeansDepVars = handlingGroup.GetPropertyOptionList("Effects");
												cMeansDepVars.Options[nSeffIndex].Selected = true;
											}
											break;

										case "m_lDiff":
											string strMethod =((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value;
											// Only code 6 has an effect here: it turns on CLDIFF.
											// All other values leave the comparison settings
											// unchanged.
											if(strMethod == "6")
											{
												PropertyGroup CIGroup = cMeans.GetPropertyGroup("ConfidenceIntervals");
												PropertyBool CIDIFFBool = CIGroup.GetPropertyBool("CLDIFF");
												CIDIFFBool.Value = true;
											}
											break;

										case "m_bCL":
											PropertyGroup CIGroup2 = cMeans.GetPropertyGroup("ConfidenceIntervals");
											PropertyBool CLMBool = CIGroup2.GetPropertyBool("CLM");

											string strCL =((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value; 
											CLMBool.Value = (strCL != "0");
											break;

										case "m_strConfLevel":
											PropertyGroup alphaGroup = cMeans.GetPropertyGroup("ConfidenceIntervals");
											PropertyDouble alpha = alphaGroup.GetPropertyDouble("ALPHA");

											double meansConfLevel = Convert.ToDouble(((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value, CultureInfo.InvariantCulture.NumberFormat);
											alpha.Value = meansConfLevel;
											break;

										case "m_bDeponly":
											PropertyGroup meansOptGroup = cMeans.GetPropertyGroup("MeansOptions");
											PropertyOptionList cMeansOptions = meansOptGroup.GetPropertyOptionList("ShowMeansFor");
											
											// Any value other than "0" restricts the means to
											// DEPONLY; "0" selects ALLMODELVARS.
											if(((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value != "0")
												cMeansOptions.Value = cMeansOptions.Options["DEPONLY"];
											else
												cMeansOptions.Value = cMeansOptions.Options["ALLMODELVARS"];
											break;

										case "m_bLines":
											PropertyGroup linemeansOptGroup = cMeans.GetPropertyGroup("MeansOptions");
											PropertyBool cMeansLINES = linemeansOptGroup.GetPropertyBool("LINES");
											cMeansLINES.Value = (((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value != "0");
											break;

										case "m_bNosort":
											PropertyGroup noSortMeansOptGroup = cMeans.GetPropertyGroup("MeansOptions");
											PropertyBool  cMeansSort = noSortMeansOptGroup.GetPropertyBool("NOSORT");
											cMeansSort.Value = (((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value != "0");
											break;

										case "m_lErrorEffectID":
											string strEffectID = ((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value;
											int nErrIndex = 0;

											// An error effect ID that was not recorded as a class
											// effect gives SelectedIndex -1.
											if(effectIdToClassEffectIndex.ContainsKey(strEffectID))
												nErrIndex = (int)effectIdToClassEffectIndex[strEffectID];
											else
												nErrIndex = -1;

											PropertyGroup errorGroup = cMeans.GetPropertyGroup("ErrorMeanSquare");
											PropertyOptionList cMeansErrEffect = errorGroup.GetPropertyOptionList("ErrorEffect");
											cMeansErrEffect.SelectedIndex = nErrIndex;
											break;

										case "m_lEType":
											PropertyGroup eTypeGroup =cMeans.GetPropertyGroup("ErrorMeanSquare");
											PropertyOptionList cMeansET = eTypeGroup.GetPropertyOptionList("ETYPE");

											string strMeansETYPE=((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value;

											// Codes 1 to 4 select ETYPE1 to ETYPE4, and anything
											// else selects DEFAULT.
											switch(strMeansETYPE)
											{
												case "1":
													cMeansET.Value = cMeansET.Options["ETYPE1"];
													break;

												case "2":
													cMeansET.Value = cMeansET.Options["ETYPE2"];
													break;

												case "3":
													cMeansET.Value = cMeansET.Options["ETYPE3"];
													break;

												case "4":
													cMeansET.Value = cMeansET.Options["ETYPE4"];
													break;

												default:
													cMeansET.Value = cMeansET.Options["DEFAULT"];
													break;
											}
											break;

										case "m_lMethod":
											PropertyGroup comparisonsGroup = cMeans.GetPropertyGroup("Comparisons");
											PropertyOptionList meansMethod = comparisonsGroup.GetPropertyOptionList("ComparisonMethod");

											string strMeansMethod = ((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value;

											// Codes 1 to 10 select the named comparison methods in
											// the order listed, and any other value selects
											// DEFAULT.
											switch(strMeansMethod)
											{
												case "1":
													meansMethod.Value = meansMethod.Options["BON"];
													break;

												case "2":
													meansMethod.Value = meansMethod.Options["DUNCAN"];
													break;

												case "3":
													meansMethod.Value = meansMethod.Options["GABRIEL"];
													break;

												case "4":
													meansMethod.Value = meansMethod.Options["T"];
													break;

												case "5":
													meansMethod.Value = meansMethod.Options["REGWQ"];
													break;

												case "6":
													meansMethod.Value = meansMethod.Options["SCHEFFE"];
													break;

												case "7":
													meansMethod.Value = meansMethod.Options["SIDAK"];
													break;

												case "8":
													meansMethod.Value = meansMethod.Options["SNK"];
													break;

												case "9":
													meansMethod.Value = meansMethod.Options["TUKEY"];
													break;

												case "10":
													meansMethod.Value = meansMethod.Options["WALLER"];
													break;

												default:
													meansMethod.Value = meansMethod.Options["DEFAULT"];
													break;
											}
											break;

										case "m_lHovtest":
											PropertyGroup homogenityGroup = cMeans.GetPropertyGroup("Homogeneity");
											PropertyOptionList cMeansOptList = homogenityGroup.GetPropertyOptionList("HOVTEST");

											string strHOVTEST= ((XmlAttribute)objItem.Attributes.GetNamedItem("Value")).Value;

											// Codes 1 to 5 select the named homogeneity tests, and
											// anything else selects NONE.
											switch(strHOVTEST)
											{
												case "1":
													cMeansOptList.Value = cMeansOptList.Options["BARTLETT"];
													break;

												case "2":
													cMeansOptList.Value = cMeansOptList.Options["BF"];
													break;

												case "3":
													cMeansOptList.Value = cMeansOptList.Options["LEVENESQ"];
													break;

												case "4":
													cMeansOptList.Value = cMeansOptList.Options["LEVENEABS"];
													break;

												case "5":
													cMeansOptList.Value = cMeansOptList.Options["OBRIEN"];
													break;

												default:
													cMeansOptList.Value = cMeansOptList.Options["NONE"];
													break;
											}
											break;

									}	
								}
								groupContainer.Properties.Add(cMeans);
								nextGroupNumber++;

								if(!meansStatementPreStmtCode.Equals(String.Empty))
									State.CustomCode["BeforeMeansEffectsStmt_" + cMeans.Name].UserCode = meansStatementPreStmtCode;
								if(!meansStatementInStmtCode.Equals(String.Empty))
									State.CustomCode["InMeansEffectsStmtBeforeSemicolon_" + cMeans.Name].UserCode = meansStatementInStmtCode;
							}
						}
					}
						break;


						// Plot Means Group
					case "m_fMeansPlots":
					{
						// Bit 0x1 sets main-effect means plots and bit 0x2 sets two-way means
						// plots. Example: 3 turns both on.
						int nFmeanpl = Convert.ToInt32(stateXmlNode.Attributes.GetNamedItem("Value").Value);

						PropertyGroup meangroup = State.Properties.GetPropertyGroup("MeansPlotsGroup");

						PropertyBool groupboolMean = meangroup.GetPropertyBool("DependentMeansForMainEffects");
						groupboolMean.Value = (nFmeanpl & 0x0001) == 0x0001; 

						groupboolMean = meangroup.GetPropertyBool("DependentMeansForTwoWayEffects");
						groupboolMean.Value = (nFmeanpl & 0x0002) == 0x0002; 
					}
						break;

						// Residual Plots
					case "m_fResidualPlots":
					{
						int nResPlots =Convert.ToInt32(stateXmlNode.Attributes.GetNamedItem("Value").Value);

						PropertyGroup resGroup = State.Properties.GetPropertyGroup("ResidualPlotsGroup");
						PropertyGroup resPrdYGroup = resGroup.GetPropertyGroup("Properties_ResidualPredYPlots");

						PropertyBool resPrdYBool = resPrdYGroup.GetPropertyBool("Properties_OrdVsPredY");
						// The low three bits map to the residual-versus-predicted plots and the
						// next three to the residual-versus-independent plots. Example: 0x09 sets
						// OrdVsPredY and OrdVsIndep.
						resPrdYBool.Value = (nResPlots & 0x00000001) == 0x00000001;
						resPrdYBool = resPrdYGroup.GetPropertyBool("Properties_StandVsPredY");
						resPrdYBool.Value = (nResPlots & 0x00000002) == 0x00000002;
						resPrdYBool = resPrdYGroup.GetPropertyBool("Properties_StudVsPredY");
						resPrdYBool.Value = (nResPlots & 0x00000004) == 0x00000004;

						PropertyGroup resIndepGroup = resGroup.GetPropertyGroup("Properties_ResidualIndepPlots");
						PropertyBool resIndepBool = resIndepGroup.GetPropertyBool("Properties_OrdVsIndep");
						resIndepBool.Value = (nResPlots & 0x00000008) == 0x00000008;
						resIndepBool = resIndepGroup.GetPropertyBool("Properties_StandVsIndep");
						resIndepBool.Value = (nResPlots & 0x00000010) == 0x00000010;
						resIndepBool = resIndepGroup.GetPropertyBool("Properties_StudVsIndep");
						resIndepBool.Value = (nResPlots & 0x00000020) == 0x00000020;
					}
						break;

						// Predicted Plot
					case "m_fPredictedPlots":
					{
						// Bit 0x1 sets the observed-versus-predicted plot and bit 0x2 sets the
						// observed-versus-independent plot.
						int nPredPlots = Convert.ToInt32(stateXmlNode.Attributes.GetNamedItem("Value").Value);

						PropertyGroup predGroupPlot = State.Properties.GetPropertyGroup("PredictedPlotsGroup");
						PropertyGroup predGroupPlot2 = predGroupPlot.GetPropertyGroup("Properties_PredictedPlots");
						PropertyBool predPlotBool = predGroupPlot2.GetPropertyBool("Properties_ObsVsPred");
						predPlotBool.Value = (nPredPlots & 0x00000001) == 0x00000001;
						predPlotBool = predGroupPlot2.GetPropertyBool("Properties_ObsVsIndep");
						predPlotBool.Value = (nPredPlots & 0x00000002) == 0x00000002;
					}
						break;

						// Influence Plots
					case "m_fInfluencePlots":
					{
						// The bit layout matches the residual plots: bits 0x1 to 0x4 are the
						// predicted-Y influence plots and 0x8 to 0x20 the independent-variable
						// influence plots.
						int nInfluencePlots= Convert.ToInt32(stateXmlNode.Attributes.GetNamedItem("Value").Value);

						PropertyGroup influenceGroup = State.Properties.GetPropertyGroup("InfluencePlotsGroup");
						PropertyGroup influenceGroup2 = influenceGroup.GetPropertyGroup("Properties_InfluencePredYPlots");
						PropertyBool influenceBool= influenceGroup2.GetPropertyBool("Properties_DffVsPredY");
						influenceBool.Value = (nInfluencePlots & 0x00000001) == 0x00000001; 
						influenceBool = influenceGroup2.GetPropertyBool("Properties_LevVsPredY");
						influenceBool.Value = (nInfluencePlots & 0x00000002) == 0x00000002; 
						influenceBool = influenceGroup2.GetPropertyBool("Properties_CovVsPredY");
						influenceBool.Value = (nInfluencePlots & 0x00000004) == 0x00000004; 

						PropertyGroup influenceIndGroup = influenceGroup.GetPropertyGroup("Properties_InfluenceIndepPlots");
						PropertyBool influenceIndBool = influenceIndGroup.GetPropertyBool("Properties_DffVsIndep");
						influenceIndBool.Value = (nInfluencePlots & 0x00000008) == 0x00000008;
						influenceIndBool = influenceIndGroup.GetPropertyBool("Properties_LevVsIndep");
						influenceIndBool.Value = (nInfluencePlots & 0x00000010) == 0x00000010;
						influenceIndBool = influenceIndGroup.GetPropertyBool("Properties_CovVsIndep");
						influenceIndBool.Value = (nInfluencePlots & 0x00000020) == 0x00000020;
					}
						break;

						// Predicted option - to either plot observed values or predicted values
					case "m_lMeansValuesToPlot":
						PropertyGroup predOptGroup = State.Properties.GetPropertyGroup("MeansPlotsGroup");
						PropertyOptionList predOptList = predOptGroup.GetPropertyOptionList("WhatToPlot");

						// "0" selects observed means, and every other value selects predicted
						// means.
						if (((XmlAttribute)stateXmlNode.Attributes.GetNamedItem("Value")).Value == "0")
							predOptList.Value = predOptList.Options["ObservedMeans"];
						else
							predOptList.Value = predOptList.Options["PredictedMeans"];
						break;

						// Standard error bar height
					case "m_lMeansSEBars":
					{
						PropertyGroup barGroup = State.Properties.GetPropertyGroup("MeansPlotsGroup");
						PropertyOptionList barList = barGroup.GetPropertyOptionList("StandardErrorBarHeight");

						// The raw stored value is used directly as the option key, so it must
						// match an option name in StandardErrorBarHeight.
						barList.Value = barList.Options[((XmlAttribute)stateXmlNode.Attributes.GetNamedItem("Value")).Value];
					}
						break;

					case "m_lCurrentPlotTab":
						continue;

						// Show predicted limits
					case "m_lPredLimits":
						PropertyGroup predGroup2 = State.Properties.GetPropertyGroup("PredictedPlotsGroup");
						PropertyOptionList predList = predGroup2.GetPropertyOptionList("Properties_ShowLimits");

                        // "1" selects confidence limits, "2" selects prediction limits, and
                        // anything else selects none.
                        switch(((XmlAttribute)stateXmlNode.Attributes.GetNamedItem("Value")).Value)
						{ 
							case "1":
								predList.Value = predList.Options["ShowLimits_Confidence"];
								break;
							case "2":
								predList.Value = predList.Options["ShowLimits_Prediction"];
								break;
							default:
								predList.Value = predList.Options["ShowLimits_None"];
								break;
						}
						break;

				}
			}
			// The converted state is returned as the model's XmlState, so all the changes above
			// reach the caller only through the model's State.
			XML3 = XmlState;
		}
		/// <summary>
		/// Runs the base validity check and then task-specific checks in sequence. Each check runs
		/// only while the task is still valid, so the reason reported is from the first failure. A
		/// final check rejects a task that would produce neither predictions nor plots.
		/// </summary>
		public override void GARRETRACodeValidity(out bool isValid, out string reason)
		{
			base.GARRETRACodeValidity (out isValid, out reason);

			// Additional Validity - Make sure that if the dropdown is set to "Additional data only", the
			// additional dataset is not "" (None).

			if (isValid) // if the task is already invalid - no need to go into these validations
			{
				PropertyGroup predictionsGroup;
				PropertyBool showAdditionalOnlyBool;
				Dataset input2;


				// The casts with as assume these names hold a group and a bool; if they do not,
				// the next member access throws.
				predictionsGroup	= State.Properties["PredictionsGroup"]					as PropertyGroup;
				showAdditionalOnlyBool		= predictionsGroup.Properties["Properties_AdditionalData"]	as PropertyBool;
	
				input2				= State.InputData["AdditionalDataToPredict"];

				if (showAdditionalOnlyBool.Value) 
				{
					// With AdditionalData on, an empty server, member or libref on the additional
					// dataset makes the task invalid.
					if (input2.Server == string.Empty || input2.Member == string.Empty || input2.Libref == string.Empty) 
					{
						isValid = false;
						reason = TaskString("GARRETRACodeInvalid_MustSupplyAdditionalData");
					}
				}
			}

			// LS Means - Validity - Per effect at least one column in the "Margin over columns..." option
			// list must be selected.
			if (isValid) // if the task is already invalid - no need to go into these validations
			{
				PropertyGroup lsGroup;
				int i;
				LSMeansEffectsPropertyGroup prop;
				PropertyOptionList options;

				lsGroup = GetPropertyGroup("LSMeansEffectsSettings");

				// Each LSMeans group is checked in order, and the loop stops at the first failing
				// group.
				for (i = 0; i < lsGroup.Properties.Count; i ++)
				{
					prop = lsGroup.Properties[i] as LSMeansEffectsPropertyGroup;

					options = prop.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects");

					// An Effects list with no options means the model has no class effects to
					// offer this group.
					if (options.Options.Count == 0)
					{
						isValid = false;
						reason = TaskString("NOTVALID_LSMEANS_EFFECT_NOTASSIGNED");
						break;
					}

					// An Effects list that has options but none selected fails with a different
					// message.
					if (!options.Options.AnySelected)
					{
						isValid = false;
						reason = TaskString("NOTVALID_LSMEANS_EFFECT_NOTDEFINED");
						break;
					}
				}
			}

			// Means - Validity - Per effect at least one column in the "Margin over columns..." option
			// list must be selected.
			if (isValid) // if the task is already invalid - no need to go into these validations
			{
				PropertyGroup meanGroup;
				int j;
				MeansEffectsPropertyGroup prop;
				PropertyOptionList options;

				meanGroup = GetPropertyGroup("MeansEffectsSettings");
				for (j = 0; j < meanGroup.Properties.Count; j ++)
				{
					prop = meanGroup.Properties[j] as MeansEffectsPropertyGroup;

					options = prop.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects");

					if (options.Options.Count == 0)
					{
						isValid = false;
						reason = TaskString("NOTVALID_ARITHMETIC_EFFECT_NOTASSIGNED");
						break;
					}

					if (!options.Options.AnySelected)
					{
						isValid = false;
						reason = TaskString("NOTVALID_ARITHMETIC_EFFECT_NOTDEFINED");
						break;
					}
				}
			}

			// The output checks below run only for a task that passed every earlier check.
			if (!isValid)
				return;

			bool somethingToDo = false;

			// Output counts as produced when predictions are displayed, when the additional data
			// is requested and exists, or when original-sample predictions are saved.
			if (GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_DisplayOutput").Value || 
				(GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_AdditionalData").Value && State.InputData["AdditionalDataToPredict"].Exists) ||
				(GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_OriginalSample").Value && GetPropertyGroup("PredictionsGroup").GetPropertyBool("Properties_SavePredictions").Value)) 
				somethingToDo = true;

			if (!somethingToDo)
			{
				// Otherwise any checked plot box counts: the two means plot flags, the two
				// predicted plots, the six residual plots or the six influence plots.
				if (GetPropertyGroup("MeansPlotsGroup").GetPropertyBool("DependentMeansForMainEffects").Value ||
					GetPropertyGroup("MeansPlotsGroup").GetPropertyBool("DependentMeansForTwoWayEffects").Value ||
					
					GetPropertyGroup("PredictedPlotsGroup").GetPropertyGroup("Properties_PredictedPlots").GetPropertyBool("Properties_ObsVsPred").Value ||
					GetPropertyGroup("PredictedPlotsGroup").GetPropertyGroup("Properties_PredictedPlots").GetPropertyBool("Properties_ObsVsIndep").Value ||

					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPredYPlots").GetPropertyBool("Properties_OrdVsPredY").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPredYPlots").GetPropertyBool("Properties_StandVsPredY").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualPredYPlots").GetPropertyBool("Properties_StudVsPredY").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualIndepPlots").GetPropertyBool("Properties_OrdVsIndep").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualIndepPlots").GetPropertyBool("Properties_StandVsIndep").Value ||
					GetPropertyGroup("ResidualPlotsGroup").GetPropertyGroup("Properties_ResidualIndepPlots").GetPropertyBool("Properties_StudVsIndep").Value || 

					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePredYPlots").GetPropertyBool("Properties_DffVsPredY").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePredYPlots").GetPropertyBool("Properties_LevVsPredY").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluencePredYPlots").GetPropertyBool("Properties_CovVsPredY").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluenceIndepPlots").GetPropertyBool("Properties_DffVsIndep").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluenceIndepPlots").GetPropertyBool("Properties_LevVsIndep").Value ||
					GetPropertyGroup("InfluencePlotsGroup").GetPropertyGroup("Properties_InfluenceIndepPlots").GetPropertyBool("Properties_CovVsIndep").Value)
					somethingToDo = true;
			}

			// With no prediction output and no plot, the task is rejected with the DoSomething
			// reason.
			if (!somethingToDo) 
			{
				isValid = false;
				reason = TaskString("GARRETRACodeInvalid_DoSomething");
			}
		}
		/// <summary>
		/// Builds the single task view: data selection with a BY panel, three model panels, a
		/// post-hoc parent with LSMeans and means pages, a plots parent with four pages,
		/// predictions, and the standard results panel.
		/// </summary>
		public override void DefineViews()
		{
			// Create the view
			TaskView view1 = new TaskView(this);
			view1.AddPanel(TaskView.StandardPanels.SELECT, HelpIDs.LinearPredictionModels);
			// BY role variables get their own properties panel inside the selection panel.
			view1.SetPropertyControlForRole(State.Roles["RoleBY"], new ByPropertiesPanel(this));

			// Add panels to the right panel
			view1.AddPanel(new ModelPanel());
			view1.AddPanel(new ModelOptionsPanel());
			view1.AddPanel(new AdvancedModelPanel());

			TaskPanel meansPanelGroup = new TaskPanel(TaskString("PostHoc.Title"));
			view1.AddPanel(meansPanelGroup);

			// The panel is given the group type and the container name, so new LSMeans groups are
			// built as LSMeansEffectsPropertyGroup under LSMeansEffectsSettings, matching what the
			// converter creates.
			PostHocTestsPanel LsPanel = new PostHocTestsPanel(typeof(LSMeansEffectsPropertyGroup), "LSMeansEffectsSettings", TaskString("LSMEANS.Title"));
			LsPanel.HelpID = HelpIDs.LinearPostHocTest;
			view1.AddPanel(LsPanel, meansPanelGroup);

			PostHocTestsPanel CustomPanel = new PostHocTestsPanel(typeof(MeansEffectsPropertyGroup), "MeansEffectsSettings", TaskString("MEANS.Title"));
			CustomPanel.HelpID = HelpIDs.LinearPostHocTest;
			view1.AddPanel(CustomPanel, meansPanelGroup);

			// Each plot page is bound to the property group it edits by the same names used in
			// DefineProperties.
			PlotsParentPanel plotsParentPanel = new PlotsParentPanel();

			MeansPlotsPanel meansPlotsPanel = new MeansPlotsPanel();
			meansPlotsPanel.Property = GetPropertyGroup("MeansPlotsGroup");
			meansPlotsPanel.HelpID = HelpIDs.LinearPlots;

			PredictedPlotsPanel predictedPlotsPanel = new PredictedPlotsPanel();
			predictedPlotsPanel.Property = GetPropertyGroup("PredictedPlotsGroup");
			predictedPlotsPanel.HelpID = HelpIDs.LinearPredictedPlots; 

			ResidualPlotsPanel residualPlotsPanel = new ResidualPlotsPanel();
			residualPlotsPanel.Property = GetPropertyGroup("ResidualPlotsGroup");
			residualPlotsPanel.HelpID = HelpIDs.LinearResidual;

			InfluencePlotsPanel influencePlotsPanel = new InfluencePlotsPanel();
			influencePlotsPanel.Property = GetPropertyGroup("InfluencePlotsGroup");
			influencePlotsPanel.HelpID = HelpIDs.LinearInfluence;

			// The four pages are added both to the parent's own Panels list and to the view under
			// that parent, so the parent can reach its children and the view can show them nested.
			plotsParentPanel.Panels.Add(meansPlotsPanel);
			plotsParentPanel.Panels.Add(predictedPlotsPanel);
			plotsParentPanel.Panels.Add(residualPlotsPanel);
			plotsParentPanel.Panels.Add(influencePlotsPanel);
			view1.AddPanel(plotsParentPanel);
			
			view1.AddPanel(meansPlotsPanel, plotsParentPanel);
			view1.AddPanel(predictedPlotsPanel, plotsParentPanel);
			view1.AddPanel(residualPlotsPanel, plotsParentPanel);
			view1.AddPanel(influencePlotsPanel, plotsParentPanel);
				
			PredictionsPanel predictionsPanel = new PredictionsPanel();
			predictionsPanel.Property = GetPropertyGroup("PredictionsGroup");
			predictionsPanel.HelpID = HelpIDs.LinearPredictions;
			view1.AddPanel(predictionsPanel);

			// Add the Standard Panels to the View
			view1.AddPanel(TaskView.StandardPanels.RESULTS);

			// Nothing appears in the view list until this Add call runs.
			Views.Add(view1);
		}
		/// <summary>
		/// Renames the helper variable names held in PredictionsGroup until none of them collides
		/// with a column in the active data or the additional data. If any helper property or the
		/// AdditionalDataToPredict input is missing, the method returns early and the base handler
		/// is not called.
		/// </summary>
		public override void ActiveDataHasChanged()
		{
			PropertyGroup properties = State.Properties.GetPropertyGroup("PredictionsGroup");

			PropertyString stringProperty = properties.GetPropertyString("Properties_AdditionalDataFlagName");

			if (stringProperty == null)
				return;

			PropertyString flagProperty = properties.GetPropertyString("Properties_AdditionalDataFlag");

			if (flagProperty == null)
				return;

			PropertyString tempDependentVarProperty = properties.GetPropertyString("Properties_TempDependentVarName");

			if (tempDependentVarProperty == null)
				return;

			if (!State.InputData.Contains("AdditionalDataToPredict"))
				return;

			// Columns.Contains is checked against both datasets, because the helper variables live
			// in the combined data.
			bool exists = ActiveData.Columns.Contains(stringProperty.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(stringProperty.Value);
		
			int i = 1;

			// The counter is appended to the current value rather than to the original name.
			// Example: FLAG collides, becomes FLAG1; if FLAG1 also collides it becomes FLAG12,
			// then FLAG123, until a free name is found.
			while (exists)
			{
				stringProperty.Value = stringProperty.Value + i.ToString(CultureInfo.InvariantCulture.NumberFormat);
				
				exists = ActiveData.Columns.Contains(stringProperty.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(stringProperty.Value);
		
				i++;
			}

			// The flag variable goes through the same collision loop, with its counter starting
			// again at 1.
			exists = ActiveData.Columns.Contains(flagProperty.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(flagProperty.Value);
		
			i = 1;

			while (exists)
			{
				flagProperty.Value = flagProperty.Value + i.ToString(CultureInfo.InvariantCulture.NumberFormat);
				
				exists = ActiveData.Columns.Contains(flagProperty.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(flagProperty.Value);
		
				i++;
			}

			// The temporary dependent variable name goes through the same collision loop.
			exists = ActiveData.Columns.Contains(tempDependentVarProperty.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(tempDependentVarProperty.Value);
		
			i = 1;

			while (exists)
			{
				tempDependentVarProperty.Value = tempDependentVarProperty.Value + i.ToString(CultureInfo.InvariantCulture.NumberFormat);
				
				exists = ActiveData.Columns.Contains(tempDependentVarProperty.Value) || State.InputData["AdditionalDataToPredict"].Columns.Contains(tempDependentVarProperty.Value);
		
				i++;
			}

			// The base handler runs only after all three names are free of collisions.
			base.ActiveDataHasChanged ();
		}

		/// <summary>
		/// Handles variable add and remove events for RoleINDEP and RoleCLASS. For RoleINDEP it
		/// adds or removes the per-variable double in every LSMeans group; for RoleCLASS it
		/// switches whether parameter estimates are forced on. Other event types are ignored.
		/// </summary>
		protected void RoleStateChanged(object sender, StateChangedEventArgs e)
		{
			switch (e.EventType)
			{
				case EventTypes.VariableAdded:
				case EventTypes.VariableRemoved:

					// This assumes the event args are RoleChangedEventArgs for these two event
					// types; otherwise rcea is null and the next line throws.
					RoleChangedEventArgs rcea = e as RoleChangedEventArgs;

					if (rcea.Role.Name == "RoleINDEP")
					{
						PropertyGroup MeansSettingsContainer1 = State.Properties["LSMeansEffectsSettings"] as PropertyGroup;

						if (e.EventType == EventTypes.VariableAdded)
						{
							// Every existing LSMeans group gets a double property named after the
							// new variable, which ParseCovariateString and the PERVAR option later
							// fill.
							for (int i = 0; i < MeansSettingsContainer1.Properties.Count; i ++)
							{
								LSMeansEffectsPropertyGroup prop = MeansSettingsContainer1.Properties[i]  as LSMeansEffectsPropertyGroup;
								prop.AddDoubleProperty(rcea.Variable.Name);
							}
						}
						else if (e.EventType == EventTypes.VariableRemoved)
						{
							// Removal runs across the same groups, so every group keeps the same
							// set of per-variable doubles as the role has variables.
							for (int i = 0; i < MeansSettingsContainer1.Properties.Count; i ++)
							{
								LSMeansEffectsPropertyGroup prop = MeansSettingsContainer1.Properties[i]  as LSMeansEffectsPropertyGroup;
								prop.RemovePropertyDouble(rcea.Variable.Name);
							}
						}
					}
					else if (rcea.Role.Name == "RoleCLASS")
					{
						// Enable or disable the ShowParameterEstimates property depending on wether any class columns are present or not
						if (State.Roles["RoleCLASS"].Variables.Count > 0)
							GetPropertyBool("ShowParameterEstimates").ValueIsAlwaysTrue = false;
						else
							GetPropertyBool("ShowParameterEstimates").ValueIsAlwaysTrue = true;
					}
					break;
			}
		}

		/// <summary>
		/// Generates the full task code into one builder. Steps in order: predict-data creation on
		/// the active data, a sort into the sorted dataset, titles, PROC GLM with its statements,
		/// LSMeans and MEANS statements, the plot OUTPUT, an optional NOPRINT rerun, the prediction
		/// OUTPUT, QUIT, the means data step, the plots, and the prediction printing.
		/// </summary>
		public override string GARRETRACode()
		{
			// Get handy collections
			PropertyCollection properties = State.Properties;
			RoleCollection roles = State.Roles;
			CustomCodeCollection cc = State.CustomCode;
			DatasetCollection outputData = State.OutputData;


			// Accumultator for generated code
			StringBuilder sb = new System.Text.StringBuilder(8192);

			// Start Proc Glm

			CurrentInputData.State = 0; // use the active data

			// Slot 0 (active data) must be current here, because the task start and the
			// CreateToPredict fragment refer to the active input.
			sb.Append(TaskCodeStart());

			sb.Append(properties["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.CreateToPredict));

			// Slot 1 is WithAdditionalDataToPredict, so CurrentInputData.Dataset is the combined
			// data that gets sorted into Sorted.
			CurrentInputData.State = 1; // or sorted sample

			sb.Append(SortByVariables(CurrentInputData.Dataset, outputData["Sorted"]));

			// Titles
			CurrentInputData.State = 2;

			// State 2 makes the PROC line's DATA= point at the sorted dataset, and the titles are
			// written before PROC GLM.
			sb.Append(State.Titles["TitleProcGLM"].GARRETRACode());
			sb.Append(State.Titles["Footnote"].GARRETRACode());
			// The model code goes into a separate builder so the same text can be emitted twice,
			// once for the main PROC and once as the NOPRINT rerun.
			StringBuilder modelSb = new System.Text.StringBuilder();
			modelSb.Append(cc["BeforeProcGLM"].Code);
			modelSb.Append(properties["ProcGLM"].GARRETRACode(0));

			// A literal {0} placeholder after the PROC DATA= text is replaced later: by the
			// PredictionsGroup model statement events in the main code, and by NOPRINT in the
			// rerun.
			modelSb.Append("{0}");
																						

			modelSb.Append(cc["InProcGLMBeforeSemicolon"].Code);
			modelSb.Append(properties["ProcGLM"].GARRETRACode(1));



			// Class statement
			modelSb.Append(roles["RoleCLASS"].GARRETRACode(this));									

			//  RoleBY - BY
			modelSb.Append(roles["RoleBY"].GARRETRACode(this));

			// RoleFREQ - FREQ
			modelSb.Append(roles["RoleFREQ"].GARRETRACode(this));

			// RoleWEIGHT - WEIGHT
			modelSb.Append(roles["RoleWEIGHT"].GARRETRACode(this));


			// The model options below follow MODEL dep=effects / in this order, and each property
			// adds text only when it is on or applicable.
			modelSb.Append(cc["BeforeModelStmt"].Code);
			// MODEL
			modelSb.Append(properties["ModelStmt"].GARRETRACode(0));


 			modelSb.Append(properties["Intercept"].GARRETRACode());
			modelSb.Append(properties["SSGroup"].GARRETRACode());
			modelSb.Append(properties["ShowParameterEstimates"].GARRETRACode()); 
			modelSb.Append(properties["CLPARM"].GARRETRACode()); 

			modelSb.Append(properties["ConfidenceLevel"].GARRETRACode()); 

			modelSb.Append(properties["ShowGeneralEstimableFunctions"].GARRETRACode()); 
			modelSb.Append(properties["EGroup"].GARRETRACode()); 
		
			modelSb.Append(properties["Aliasing"].GARRETRACode()); 
	
			modelSb.Append(properties["MatricesToShow"].GARRETRACode());
			modelSb.Append(properties["Zeta"].GARRETRACode()); 
		
			modelSb.Append(properties["Singular"].GARRETRACode()); 
		
			modelSb.Append(properties["Tolerance"].GARRETRACode()); 

			// User code inside the MODEL statement goes after all generated options and before the
			// closing semicolon from fragment 1.
			modelSb.Append(cc["InModelStmtBeforeSemicolon"].Code);

			modelSb.Append(properties["ModelStmt"].GARRETRACode(1));

			// Setup the model code. The additional proc runs without printed output.
			GetPropertyCodeFragment("additionalProcGLM").Fragments[0].Code = "\r\n" +
				modelSb.ToString().Replace("{0}", "\tNOPRINT");

			// The main copy replaces the placeholder with the predictions group's model statement
			// events fragment and is appended to the output.
			sb.Append(modelSb.ToString().Replace("{0}", properties["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.ModelStatementEvents)));

			PropertyGroup LSGroup = GetPropertyGroup("LSMeansEffectsSettings");
			// The LSMeans and means containers each produce the code of all their groups in
			// container order.
			sb.Append(LSGroup.GARRETRACode());	
				
			// Add all the means effects
			PropertyGroup MeansGroup = GetPropertyGroup("MeansEffectsSettings");
			sb.Append(MeansGroup.GARRETRACode());

			// Add format/label to all the rols
			sb.Append(roles.FormatLabelCode());

			// LSMEANS statements for predicted-means plots are emitted inside the PROC, before its
			// RUN.
			sb.Append(((MeansPlotsPropertyGroup)GetPropertyGroup("MeansPlotsGroup")).LSMeansForPredictedMeansPlots());

			// In Output has no seperate input variables, so make sure the CurrentInputData.Dataset is the active data
			CurrentInputData.State = 3;
            
			// Step 1.1, Predicated output
			sb.Append(properties["OutputStmtForPlot"].GARRETRACode(0));
															  
			// Fragment 2 is RUN, whose condition is set at the end of DefineProperties; its
			// GARRETRACode is called after the plot OUTPUT statement has been appended.
			sb.Append(properties["ProcGLM"].GARRETRACode(2));

			// Step 1.2 additional code
			sb.Append(GetPropertyCodeFragment("additionalProcGLM").GARRETRACodeAll());
			
			
			// Step 2.2 Build proc glm with the Output statment for predicted data
			CurrentInputData.State = 5;
            
			// Step 2.1, Output to new Dataset
			sb.Append(GetPropertyCodeFragment("OutputStmtForPredict").GARRETRACodeAll());			
			
			// Proc glm with their LSMeans and Plot statement
			sb.Append(properties["ProcGLM"].GARRETRACode(3));

			// set the least sqr mean parameters needed for plotting first, because the proc gplot needs them.
			sb.Append(((MeansPlotsPropertyGroup)GetPropertyGroup("MeansPlotsGroup")).LSMeansDataStepGARRETRACode());



			// in Plot 
			CurrentInputData.State = 3;
            
			// Step 2.3 Plots
			sb.Append(properties["ProcGPlot"].GARRETRACode());

			// Step 3.0 Predictions
			CurrentInputData.State = 5;
            
			// Step 3.1 Code from PredictedPlots

			sb.Append(properties["PredictionsGroup"].GARRETRACode((int)PredictionsPropertyGroup.GARRETRACodeFragments.PrintPredictions));
			// The predictions title follows the print setup fragment, and predictions fragment 2
			// follows the title.
			sb.Append(State.Titles["TitlePredictions"].GARRETRACode());
			sb.Append(properties["PredictionsGroup"].GARRETRACode(2));

			// The task end code closes the whole block, and the accumulated text is returned as
			// one string.
			sb.Append(TaskCodeEnd());

			return sb.ToString();
		}

		// Read values for covariate (FOR LSMEANS)
		private void ParseCovariateString(string str_cov, LSMeansEffectsPropertyGroup lsmpg)
		{
			// Parses a per-variable covariate string: skip its first character, take the
			// space-separated names up to the first ')', then take the space-separated numbers
			// inside the next pair of parentheses. Example: "(X1 X2) = (1.5 2)" gives names "X1
			// X2" and values "1.5 2", so X1=1.5 and X2=2.
			string str1,str2;

			// Substring(1, IndexOf(')') - 1) keeps the text between the first character and the
			// first ')'. Example: for "(X1 X2)…" IndexOf is 6, giving Substring(1, 5) = "X1 X2".
			str1 = str_cov.Substring(1, str_cov.IndexOf(')')-1);
			str2 = str_cov.Substring(str_cov.IndexOf(')')+1);
			// Everything up to and including the next '(' is dropped, and the following line cuts
			// at the next ')', which leaves only the value list.
			str2 = str2.Substring(str2.IndexOf('(')+1);
			str2 = str2.Substring(0, str2.IndexOf(')'));

			string tmp1 = str1;
			string tmp2 = str2;
			bool lastName = false;

			// lastName stops the loop after the final name, which has no trailing space, has been
			// handled.
			while(tmp1 != string.Empty && !lastName)
			{
				// Each pass peels the first name off str1. Names and values are paired by
				// position, so the nth name gets the nth number.
				int pos = str1.IndexOf(' ');

				if (pos != -1)
				{
					tmp1=str1.Substring(0, pos);
					str1 = str1.Substring(pos);
					// TrimStart with an empty array trims leading white space, removing the space
					// left by Substring(pos).
					str1 = str1.TrimStart(new char[] {});
				}
				else
				{
					tmp1 = str1;
					lastName = true;
				}

				int pos2 = str2.IndexOf(' ');

				if (pos2 != -1)
				{
					tmp2 = str2.Substring(0, pos2);
					str2 = str2.Substring(pos2);
					str2 = str2.TrimStart(new char[] {});
				}
				else
					tmp2 = str2;

				// Each name must already exist as a PropertyDouble in PropPerVarGroup, one per
				// independent variable. Marking it defined makes the parsed value count.
				PropertyGroup perVarGroup = lsmpg.GetPropertyGroup("PropPerVarGroup");
				PropertyDouble avDouble1 = perVarGroup.GetPropertyDouble(tmp1);
				avDouble1.ValueIsUndefined = false;

				// The invariant culture parses "1.5" the same way whatever the locale.
				avDouble1.Value = Convert.ToDouble(tmp2, CultureInfo.InvariantCulture.NumberFormat);
			}
		}


		/// <summary>
		/// After state XML is applied: refreshes the per-variable covariate descriptions in every
		/// LSMeans group and builds those doubles for groups that have none yet. It then enforces
		/// the single dependent variable rule.
		/// </summary>
		protected override 	void OnXmlStateChanged(EventArgs e)
		{
			base.OnXmlStateChanged (e);

			// Get Indep Role
			Role roleINDEP = State.Roles["RoleINDEP"];

			// Means info change based on independent variable
			if (roleINDEP.Variables.Count > 0)
			{
				// Update means scaffolding
				PropertyGroup MeansSettingsContainer1 = State.Properties["LSMeansEffectsSettings"] as PropertyGroup;

				// Add/remove the indep var details on the LSMeans
				for (int i = 0; i < MeansSettingsContainer1.Properties.Count; i ++)
				{
					// LSMeans per-variable properties are rebuilt only when the independent role
					// has variables; otherwise this block is skipped.
					LSMeansEffectsPropertyGroup prop = MeansSettingsContainer1.Properties[i]  as LSMeansEffectsPropertyGroup;

					// First check if the properties count = variable count
					PropertyGroup perVarGroup = prop.GetPropertyGroup("PropPerVarGroup");

					// Descriptions are rebuilt from the resource text followed by the property
					// name, since the name is the independent variable's name.
					foreach(PropertyDouble double1 in perVarGroup.Properties)
					{
						double1.Description = TaskString("CovariateEffect.Description") + double1.Name;
					}
					

					// If not a variable available yet (XML Create), need to add the vars and move on
					if (prop.GetPropertyGroup("PropPerVarGroup").Properties.Count == 0)
					{
						// A group loaded with no per-variable doubles gets one for each
						// independent variable in role order, the same set RoleStateChanged
						// maintains.
						foreach (Variable column in roleINDEP.Variables)
						{
							prop.AddDoubleProperty(column.Name);
						}
					}
				}
			}

			// Enforce a single dependent variable
			{
				Role role1 = State.Roles["RoleDEP"];
				
				// More than one dependent variable in the loaded XML clears the whole role, not
				// just the extra entries, and then a warning is shown.
				if(role1.Variables.Count > 1)
				{
					 int cnt = role1.Variables.Count;
					 // cnt is fixed before the loop and index 0 is removed each time, so the loop
					 // stays correct while the list shrinks.
					 for (int i=0; i< cnt; i++)
					 {
						 role1.Variables.RemoveAt(0);
					 }

					 string tmpCaption = TaskString("_AddInDescription");
					 string tmpStr = TaskString("MultipleDependentVars.Error");
					EGMessageBox.Show(tmpStr, tmpCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					 
				}
				// MaxNumVars is reset to 1 every time, whether or not variables were removed.
				role1.MaxNumVars = 1;
			}
		}

		/// <summary>
		/// Sets the row filter options on both prediction output datasets from the OriginalSample
		/// and AdditionalData flags. It returns early if either flag property or either dataset is
		/// missing.
		/// </summary>
		public virtual void DataToPredictChanged(object sender, StateChangedEventArgs e)
		{
			PropertyGroup properties = State.Properties.GetPropertyGroup("PredictionsGroup");

			PropertyBool originalSampleProperty = properties.GetPropertyBool("Properties_OriginalSample");

			if (originalSampleProperty == null)
				return;

			bool originalDataset = originalSampleProperty.Value;

			PropertyBool showAdditionalDatasetCheckBoxProperty = properties.GetPropertyBool("Properties_AdditionalData");

			if (showAdditionalDatasetCheckBoxProperty == null)
				return;

			bool addnDataset = showAdditionalDatasetCheckBoxProperty.Value;

			Dataset outDatasets_PredOut = State.OutputData["OutDatasets_PredOut"];

			if (outDatasets_PredOut == null)
				return;

			Dataset outDatasets_TempPredOut = State.OutputData["OutDatasets_TempPredOut"];

			if (outDatasets_TempPredOut == null)
				return;

 
			// Without additional data no filtering is needed, so the options are cleared. Example:
			// both flags off gives empty options.
			if (!addnDataset)
			{
				outDatasets_PredOut.Options ="";
				outDatasets_TempPredOut.Options = "";
			}
			else
			{
				if (originalDataset && addnDataset)
				{
					PropertyString addnDatasetFlagProperty = properties.GetPropertyString("Properties_AdditionalDataFlagName");
					
					// With both original and additional data, all rows are kept but the flag
					// column is dropped. Example: flag name F gives DROP=F.
					string opts = "DROP=" + addnDatasetFlagProperty.Value;
					outDatasets_PredOut.Options = opts;
					outDatasets_TempPredOut.Options = opts;
				}
				else if (!originalDataset && addnDataset)
				{
					PropertyString addnDatasetFlagProperty = properties.GetPropertyString("Properties_AdditionalDataFlagName");

					// With additional data only, the original rows are filtered out by the flag.
					// Example: flag name F gives WHERE=(NOT F) on both datasets.
					string opts = "WHERE=(NOT " + addnDatasetFlagProperty.Value + ")";
					outDatasets_PredOut.Options = opts;
					outDatasets_TempPredOut.Options = opts;
				}
			}
		}
	}
}
