using System;
using System.Text;

using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.MixedModels
{
	/// <summary>
	/// Summary description for LeastSquaresEffectsPropertyGroup.
	/// </summary>
	public class LeastSquaresEffectsPropertyGroup : PropertyGroup
	{
		// access to client strings
		private TaskStringClass _ts = new TaskStringClass();

		/// <summary>
		/// Constructor
		/// </summary>
		public LeastSquaresEffectsPropertyGroup( TaskModel model ) : base( model )
		{
			// Both constructors build the same property tree. Other code finds its members by
			// name, so property names must stay stable.
			DefineProperties();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public LeastSquaresEffectsPropertyGroup( string name, TaskModel model ) : base( name, model )
		{
			DefineProperties();
		}

		#region Define Properties:
		/// <summary>
		/// Define all the properties that save the tasks current values
		/// </summary>
		private void DefineProperties()
		{
			this.Description = TaskString( "NoEffectsSelected" );

			// property path:
			// ~/pGroup:LeastSquaresEffectsSettings/pGroup:{Name}/pGroup:ClassEffectsCategory/pOpList:Effects(any)
			string path = string.Format( "pGroup:LeastSquaresEffectsSettings.pGroup:{0}.pGroup:ClassEffectsCategory.pOpList:Effects(any)", this.Name );

			// create a new group name GLEffectsCategory, and pass in the PropertyGroup LeastSquaresEffectsSettings
			// the GLEffects
			PropertyGroup gLEffectsCategoryGroup = new PropertyGroup( "ClassEffectsCategory", this.Model );

			// set it's description
			gLEffectsCategoryGroup.Description = TaskString( "ClassEffectsCategory.Description" );

			// add this group to the Properties
			this.Properties.Add( gLEffectsCategoryGroup );

			// create a new property option list with the name GLEffects and pass in LeastSquaresEffectsSettings
			// This option list contains a list of GLEffects added by the user
			PropertyOptionList classEffectsPropertyOption = new PropertyOptionList( "Effects", this );

			// set it's description
			classEffectsPropertyOption.Description = TaskString( "Effects.Description" );

			// populate from the PropPerVarVariables variable assignment ( self conditional )
			classEffectsPropertyOption.Options.StateObjectsToPopulateFrom.Add( Model.GetPropertyGLMEffects("GLMEffects") );
			// Only CLASS effects from the model's GLMEffects list are offered as LSMEANS effects.
			classEffectsPropertyOption.Options.EffectsFilter = PropertyOptionList.EffectsFilter.CLASS;

			classEffectsPropertyOption.MutuallyExclusive = false;

			// add a state changed handler to this object to update the group description
			classEffectsPropertyOption.StateChanged += new StateChangedEventHandler( this.SelectedClassEffectsStateChanged );

			gLEffectsCategoryGroup.Properties.Add( classEffectsPropertyOption );

			/* Comparisons PropertyGroup */
			PropertyGroup compGroup = new PropertyGroup( "Comparisons", this.Model );

			compGroup.Description = TaskString( "Comparisons.Description" );

			this.Properties.Add( compGroup );

			/* PDIFF PropertyOption List */
			PropertyOptionList pDiffOptions = new PropertyOptionList( "PDIFF", this );

			pDiffOptions.Description = TaskString( "PDIFF.Description" );

			// NONE has empty code, so no PDIFF option is written when it is chosen.
			pDiffOptions.Options.Add( "NONE", "", TaskString( "NONE.Description") );
			pDiffOptions.Options.Add( "DEFAULT", "PDIFF", TaskString( "DEFAULT.Description" ) );
			pDiffOptions.Options.Add( "ALL", "PDIFF=ALL", TaskString( "ALL.Description" ) );
			pDiffOptions.Options.Add( "CONTROL", "PDIFF=CONTROL", TaskString( "CONTROL.Description" ) );
			pDiffOptions.Options.Add( "CONTROLL", "PDIFF=CONTROLL", TaskString( "CONTROLL.Description" ) );
			pDiffOptions.Options.Add( "CONTROLU", "PDIFF=CONTROLU", TaskString( "CONTROLU.Description" ) );

			//Set initial default value
			pDiffOptions.Value = pDiffOptions.Options["NONE"];
			// No line break after this option, so the comparison options stay on the LSMEANS line.
			pDiffOptions.AppendCRLF = false;

			compGroup.Properties.Add( pDiffOptions );

			PropertyOptionList adjustOptionList = new PropertyOptionList( "ADJUST", this );

			adjustOptionList.Description = TaskString( "ADJUST.Description" );

			// DEFAULT has empty code, so no ADJUST option is written.
			adjustOptionList.Options.Add( "DEFAULT", "", TaskString( "DEFAULT.Description") );
			adjustOptionList.Options.Add( "BON", "ADJUST=BON", TaskString( "BON.Description" ) );
			adjustOptionList.Options.Add( "DUNNETT", "ADJUST=DUNNETT", TaskString( "DUNNETT.Description" ) );
			adjustOptionList.Options.Add( "SCHEFFE", "ADJUST=SCHEFFE", TaskString( "SCHEFFE.Description" ) );
			adjustOptionList.Options.Add( "SIDAK", "ADJUST=SIDAK", TaskString( "SIDAK.Description" ) );
			adjustOptionList.Options.Add( "SMM", "ADJUST=SMM", TaskString( "SMM.Description" ) );
			adjustOptionList.Options.Add( "TUKEY", "ADJUST=TUKEY", TaskString( "TUKEY.Description" ) );

			adjustOptionList.Value = adjustOptionList.Options["DEFAULT"];

			compGroup.Properties.Add( adjustOptionList );

			//Define Confidence Limit property
			PropertyGroup pGroupCL = new ConfidenceLimitsPropertyGroup( "ConfidenceLimits", this.Name, this.Model );

			this.Properties.Add( pGroupCL );

			/* PropCovariates Property group */
			PropertyGroup pGroupPropCovariates = new PropertyGroup( "PropCovariates", this.Model );

			pGroupPropCovariates.Description = TaskString( "PropCovariates.Description" );

			this.Properties.Add( pGroupPropCovariates );

			/* PropCovariates OPList */
			PropertyOptionList propCovs = new PropertyOptionList( "PropCovariatesOptions", this.Model );
			propCovs.Description = TaskString( "PropCovariatesOptions.Description" );

			// MEANS and PERVAR write nothing themselves. The PERVAR AT clause comes from
			// PropPerVarMeansCodeFrag instead.
			propCovs.Options.Add( "MEANS", "", TaskString( "MEANS.Description" ) );
			propCovs.Options.Add( "ADJUSTED", "AT MEANS", TaskString( "ADJUSTED.Description" ) );

			// do not allow the PERVAR option if no independent variables have been entered
			propCovs.Options.Add( "PERVAR", "", TaskString( "PERVAR.Description" ) );
			// Index 2 is PERVAR only because of the order the options are added above. Inserting
			// an option before it moves this condition onto the wrong entry.
			propCovs.Options[2].Condition.SetExpression( "roleCount:RoleINDEP>0", this.Model );

			propCovs.Value = propCovs.Options["MEANS"];

			pGroupPropCovariates.Properties.Add( propCovs );

			/* "E" option - requires a check box from in the task UI */
			PropertyBool pLMatrixOption = new PropertyBool( "PropLMatrix", this.Model );

			pLMatrixOption.Description = TaskString( "PropLMatrix.Description" );

			// default this option to false
			pLMatrixOption.Value = false;
			pLMatrixOption.TrueCode = "E";

			// No line breaks, so "E" stays on the same statement line as the other options.
			pLMatrixOption.AppendCRLFWhenTrue = false;
			pLMatrixOption.AppendCRLFWhenFalse = false;

			pGroupPropCovariates.Properties.Add( pLMatrixOption );

			/* PropPerVarGroup PropertyGroup */
			PropertyGroup pGroupPropPerVarGroup = new PropertyGroup( "PropPerVarGroup", this.Model );

			pGroupPropPerVarGroup.Description = TaskString( "PropPerVarGroup.Description" );

			// self conditional to "PERVAR" - if this is selected, then display this group
			pGroupPropPerVarGroup.HideWhenConditionFalse = true;
			// The path is built from this.Name, so each instance of this group shows its
			// per-variable group only for its own PERVAR choice.
			pGroupPropPerVarGroup.Condition.SetExpression( string.Format( "pGroup:LeastSquaresEffectsSettings.pGroup:{0}.pGroup:PropCovariates.pOpList:PropCovariatesOptions.PERVAR", this.Name ), this.Model );

			this.Properties.Add( pGroupPropPerVarGroup );

			// Loop through the independent variable list and create input boxes with the variable name
			Role indepVariables = Model.State.Roles["RoleINDEP"];
			// This must run after PropPerVarGroup is added, because AddDoubleProperty looks that
			// group up by name. Later changes go through AddDoubleProperty, RemovePropertyDouble
			// and ClearPerVarList.
			for( int i=0; i<indepVariables.Variables.Count; i++ )
			{
				AddDoubleProperty( indepVariables.Variables[i].Name );
			}
					
			/* PropPerVarCodeGroup PropertyGroup */
			PropertyCodeFragment pFrag = new PropertyCodeFragment( "PropPerVarMeansCodeFrag", this.Model );

			pFrag.Description = TaskString( "PropPerVarMeansCodeFrag.Description" );
			// Example: with x and y given values, {0} becomes "x y ", the variable names each
			// followed by a space.
			pFrag.Fragments[0].Code = "AT ({0})=({1})";
			pFrag.Fragments[0].ParameterCount = 2;
			// GetPerVarVars is bound by its name as a string. Renaming the method means changing
			// this string too.
			pFrag.Fragments[0].SetParameter( 0, this, "GetPerVarVars" );
			pFrag.Fragments[0].SetParameter( 1, pGroupPropPerVarGroup, "GARRETRACode" );

			// condition to display
			string e = string.Format( "pGroup:LeastSquaresEffectsSettings.pGroup:{0}.pGroup:PropCovariates.pOpList:PropCovariatesOptions.PERVAR & pGroup:LeastSquaresEffectsSettings.pGroup:{0}.pBool:PropPerVarsDefined", this.Name );
			// The AT clause is written only when PERVAR is chosen and at least one covariate value
			// is set.
			pFrag.Fragments[0].Condition.SetExpression( e, this.Model );

			this.Properties.Add( pFrag );

			/* PropPerVars Bool - a self-conditional, contains a reference the LSMeanEffect property group */
			PropertyBool pSelfConditional = new PropertyBool( "PropPerVarsDefined", this.Model );

			pSelfConditional.Description = TaskString( "PropPerVarMeansCodeFrag.Description" );

			// never parameterize this check box - this should never be shown to the user - also needs to be set to false on
			// construction so that the code fragment that might use it knows that the values have not been set
			pSelfConditional.Parameterizable = false;
			pSelfConditional.Value = false;
			pSelfConditional.HideWhenConditionFalse = true;

			// condition to display
			pSelfConditional.Condition.SetExpression( "false", this.Model );

			this.Properties.Add( pSelfConditional );
		}

		/// <summary>
		/// Helper method for accessing client strings
		/// </summary>
		private string TaskString( string key )
		{
			return _ts.TaskString( key );
		}
		#endregion

		#region Description and UI Update Methods:
		/// <summary>
		/// Update the description with the friend strings
		/// </summary>
		private void UpdateDescription()
		{
			// obtain the pOplist 
			PropertyOptionList classEffectsPropertyOption = GetPropertyGroup( "ClassEffectsCategory" ).GetPropertyOptionList( "Effects" );

			string desc = string.Empty;

			// get the selected items.
			foreach( PropertyOptionList.Option option in classEffectsPropertyOption.Options )
			{
				// Each selected effect's GARRETRA option is followed by a space. Example: "A B ".
				if( option.Selected )
					desc += option.GARRETRAOption + " ";
			}

			// only set the message to none selected it nothing else has been selected
			if( desc == string.Empty )
				desc = TaskString( "NoEffectsSelected" );

			this.Description = desc;				
		}

		/// <summary>
		/// Clear class variable combo boxes
		/// </summary>
		public void ClearPerVarList()
		{
			PropertyGroup pGrp = this.Properties["PropPerVarGroup"] as PropertyGroup;

			// Removing from the end keeps the remaining indices valid while the collection
			// shrinks.
			for( int i= pGrp.Properties.Count - 1; i >= 0; i-- )			
			{
				pGrp.Properties.RemoveAt( i );
			}
		}			

		/// <summary>
		/// Add a double property for each quant var entered
		/// </summary>
		public void AddDoubleProperty( string name )
		{
			PropertyGroup pGrp = this.Properties["PropPerVarGroup"] as PropertyGroup;

			PropertyDouble pDouble = new PropertyDouble( name, this.Model );
			pDouble.Description = TaskString( "CovariateEffect.Description" ) + name;
			// Starting undefined means a variable gets no AT entry until the user enters a value.
			pDouble.AllowUndefinedValue = true;
			// set the default to be undefined
			pDouble.ValueIsUndefined = true;
			pDouble.ShowEquals = false;
			pDouble.ShowGARRETRAOption = false;
			// irritating, but this is the property name - make the name and GARRETRAOption the same
			pDouble.GARRETRAOption = name;
			pDouble.AppendCRLF = false;
			pGrp.Properties.Add( pDouble );
		}

		/// <summary>
		/// Remove the property double with the given name.  This is called from the panel 
		/// when a class variable is removed.
		/// </summary>
		/// <param name="name"></param>
		public void RemovePropertyDouble( string name )
		{
			PropertyGroup pGrp = this.Properties["PropPerVarGroup"] as PropertyGroup;
			// Removes by name. The name is the variable name that AddDoubleProperty was given.
			pGrp.Properties.Remove( name );
		}

		/// <summary>
		/// Method to handle state changed events from the effects list
		/// </summary>
		private void SelectedClassEffectsStateChanged( object sender, StateChangedEventArgs e )
		{
			// Only value changes and a new option list refresh the description. Other state events
			// leave it alone.
			if( e.EventType == StateChangedEventType.PropertyValueChanged ||
				e.EventType == StateChangedEventType.NewPropertyOptionList )
				UpdateDescription();
		}
		#endregion

		#region GARRETRA Code Generation Methods:
		/// <summary>
		/// Generates the LSMEANS statement
		/// </summary>
        public override string GARRETRACode()
		{
			StringBuilder sb = new StringBuilder();
			// When this group's condition is false, no LSMEANS statement is produced and an empty
			// string is returned.
			if( this.Condition.Value )
			{
				sb.Append( "LSMEANS " );

				PropertyOptionList classEffectsPropertyOption = GetPropertyGroup( "ClassEffectsCategory" ).GetPropertyOptionList( "Effects" );

				foreach( PropertyOptionList.Option option in classEffectsPropertyOption.Options )
				{
					if( option.Selected )
					{
						sb.Append( option.GARRETRAOption );
						sb.Append( " " );
					}
				}

				sb.Append( "/ " );

				// Get code from all properties *except* the ClassEffectsCategory and the PropPerVarGroup.
				// we want the code written in the order that the properties are in, so we want to iterate 
				// through this object's properties via a for loop.
				string propertyCode = string.Empty;
				// Stays true until the first non-empty property code is appended, so no space goes
				// before the first option.
				bool isFirstOption = true;
				for( int i=0; i<this.Properties.Count; i++ )
				{
					// get the code for all properties except the class effects group and the per var group
					if( this.Properties[i].Name != "ClassEffectsCategory" &&
						this.Properties[i].Name != "PropPerVarGroup" )
					{
						// There is a problem with the UI and leading spaces, dots, or spaces and dots, to work around it we will
						// we will temporarily force the tab count to one while querying the sub-object for code
						// and then restore it's value
						int originalTabCount = this.Properties[i].TabCount;
						// TabCount is restored right after the call, so the property's own
						// indentation is left unchanged.
						this.Properties[i].TabCount = 1;
						propertyCode = this.Properties[i].GARRETRACode();
						this.Properties[i].TabCount = originalTabCount;

						// trim leading and trailing spaces
						if( propertyCode != string.Empty )
						{
							// Trimming drops the spaces that child groups such as ConfidenceLimits
							// add after each piece.
							propertyCode = propertyCode.Trim();
	
							// insert a space between properties if we already have something and are not starting with a CRLF
							if( !isFirstOption &&
								!(sb.ToString().EndsWith( "\r\n" )) )
								{
									// A space is added only between options, and never right after
									// a line break.
									sb.Append(" ");
								}

							sb.Append( propertyCode );
							isFirstOption = false;
						}
					}

					// Perform Self Conditional logic - only perform this action if we are not acting upon the PropPerVar 
					// property group, because this group retains all of the variables and there is no way to determine 
					// (if the code were always written) if the user actually used them
					if( this.Properties[i].Name != "PropPerVarGroup" )
					{
						// logic to set the flag if there are class variables
						StringBuilder sb_local = new StringBuilder();

						// Get a reference to the Per Group PropertyGroup
						PropertyGroup pGrp = (PropertyGroup)this.Properties["PropPerVarGroup"];
					
						// Loop through each PropertyDouble and create an "AT" option
						for( int k=0; k<pGrp.Properties.Count; k++ )
						{
							// Every entry in PropPerVarGroup is expected to be a PropertyDouble,
							// as added by AddDoubleProperty.
							PropertyDouble pDouble = pGrp.Properties[k] as PropertyDouble;
							if( !pDouble.ValueIsUndefined )
							{
								sb_local.Append( pDouble.GARRETRAOption );
								sb_local.Append( " " );
							}
						}

						// get a reference to self conditional flag, and 
						PropertyBool pBool = this.Properties["PropPerVarsDefined"] as PropertyBool;

						// The flag is true only if at least one covariate has a defined value.
						if( sb_local.ToString() == string.Empty )
						pBool.Value = false;
						else
						pBool.Value = true;
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Writes the code for the PerVar object.  Checks to see if any input
		/// variables entered untable boxes in the task UI.  If no values have been set
		/// then don't write the AT clause and SETS the PROPPERVARSDEFINED property to "false"
		/// </summary>
		/// <returns></returns>
		private string GetPerVarVars()
		{
			StringBuilder sb = new StringBuilder();

			// Get a reference to the Per Group PropertyGroup
			PropertyGroup pGrp = (PropertyGroup)this.Properties["PropPerVarGroup"];
					
			// Loop through each PropertyDouble and create an 'AT' option
			for( int i=0; i<pGrp.Properties.Count; i++ )
			{
				PropertyDouble pDouble = pGrp.Properties[i] as PropertyDouble;
				if( !pDouble.ValueIsUndefined )
				{
					sb.Append( pDouble.GARRETRAOption );
					sb.Append( " " );
				}
			}

			// get a reference to the predefined PropertyBool and set it's value
			PropertyBool pBool = this.Properties["PropPerVarsDefined"] as PropertyBool;
			if( sb.ToString() == string.Empty )
				pBool.Value = false;
			else
				pBool.Value = true;

			// Returns the names of covariates with defined values, each followed by a space, for
			// {0} of the AT clause. Empty when none are set.
			return sb.ToString();
		}
		#endregion
	}
}
