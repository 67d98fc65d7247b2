using System;
using GARRETRA.EG.Tasks.Framework;
using System.Text;

namespace GARRETRA.EG.Tasks.MixedModels
{
	/// <summary>
	/// Summary description for Confidence Limits.
	/// These are generalized properties used by
	/// LSMeanDifferences on the Diffs page
	/// and LSMeans on the Means Tests page
	/// </summary>
	public class ConfidenceLimitsPropertyGroup : PropertyGroup
	{
		// access to client strings
		private TaskStringClass _ts = new TaskStringClass();

		// keep track of this objects parent
		string _ParentName = string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConfidenceLimitsPropertyGroup( string name, string parent_name, TaskModel model ) : base( name, model )
		{
			// The parent name is stored before DefineProperties runs.
			_ParentName = parent_name;

			DefineProperties();
		}

		/// <summary>
		/// Define all the properties that save the tasks current values
		/// </summary>
		private void DefineProperties()
		{
			this.Description = TaskString( "ConfidenceLimitsPropertyGroup.Description" );

			// create and add the confidence limits checkbox
			PropertyBool confidenceLimits = new PropertyBool( "CL", this );

			// define all of the necessary properties for the CL, ALPHA, and ALPHA2 properties.
			confidenceLimits.Description = TaskString( "CL.Description" );

			confidenceLimits.TrueCode = "CL";

			confidenceLimits.AppendCRLFWhenTrue = false;
			confidenceLimits.AppendCRLFWhenFalse = false;

			confidenceLimits.Value = false;

			// add this Property
			this.Properties.Add( confidenceLimits );

			// create the ALPHA2Code fragment double 
			PropertyDouble pAlpha = new PropertyDouble( "ALPHA2", this );

			// set the description
			pAlpha.Description = TaskString( "ALPHA.Description" );

			// allow the actual value of this to be set
			pAlpha.GARRETRAOption = "ALPHA";
			// Only the value shows in the UI; GARRETRACode skips ALPHA2, and ALPHA is written from
			// ConvertAlpha.
			pAlpha.ShowGARRETRAOption = false;
			pAlpha.AppendCRLF = false;

			// The value is a confidence level in percent. 95 gives ALPHA=0.05 through
			// ConvertAlpha.
			pAlpha.Value = 95;
			// Keeping the level within 0..100 keeps the written alpha within 0..1. Example: 100
			// gives 0 and 0 gives 1.
			pAlpha.Min = 0;
			pAlpha.Max = 100;
			pAlpha.DecimalPlaces = 2;

			// do not show the trailing equals 
			pAlpha.ShowEquals = false;

			// allow only double values, no DBNames, do not allow an undefined value
			pAlpha.Validation = Property.ValidationType.Double;

			// only show and allow code generation when the check box is selected.
			// Filling of multiple properties from code is currently not supported.  The way the 
			// alpha var is populated depends on whether or not the check box is selected.  Use the
			// extra property - PropertyCodeFragment - which includes a .NET method proceduce to accomplish
			// the same things as it can run arbitrary .NET code ( which we will use to convert the var)
			pAlpha.Condition.SetExpression( "pGroup:container.pBool:CL", this.Model );

			// add this Property
			this.Properties.Add( pAlpha );

			// create the ALPHA2Code fragment object
			PropertyCodeFragment pCodeFragment = new PropertyCodeFragment( "ALPHA2CodeFrag", this );

			// set the description
			pCodeFragment.Description = TaskString( "ALPHA2CodeFrag.Description" );

			// set the ParameterCount and the first parameter
			pCodeFragment.Fragments[0].Code = "{0}";
			pCodeFragment.Fragments[0].ParameterCount = 1;
			// ConvertAlpha is bound by its name as a string. Renaming the method means changing
			// this string too.
			pCodeFragment.Fragments[0].SetParameter( 0, this, "ConvertAlpha" );

			// only show and allow code generation when the check box is selected.
			pCodeFragment.Condition.SetExpression( "pGroup:container.pBool:CL", this.Model );

			// add this property
			this.Properties.Add( pCodeFragment );
		}		

		/// <summary>
		/// Determines the GARRETRA code to generate
		/// </summary>
		/// <returns></returns>
		public override string GARRETRACode()
		{
			StringBuilder sb = new StringBuilder();

			// skip the alpha double and write the others
			for( int i=0; i< this.Properties.Count; i++ )
			{
				// ALPHA2 is skipped because its raw level, such as 95, is not the alpha value. The
				// code fragment writes the converted value instead.
				if( this.Properties[i].Name != "ALPHA2" )
				{				
					sb.Append( this.Properties[i].GARRETRACode() );
					// Every piece is followed by a space. The LSMEANS group trims this when it
					// collects the code.
					sb.Append( " " );
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Computes the alpha that gets passed into GARRETRA.  For example, the user selects 95, GARRETRA needs 0.05
		/// This is a standard computation, but thanks to an old format this code has been throw into a code fragment
		/// </summary>
		/// <returns></returns>
		private string ConvertAlpha()
		{
			StringBuilder sb = new StringBuilder();

			PropertyDouble alphaVar = this.Properties["ALPHA2"] as PropertyDouble;
			sb.Append( alphaVar.GARRETRAOption );

			// old format calculated the GARRETRA alpha as (100-alpha)/100;
			sb.Append( "=" );
			// Example: a level of 97.5 gives (100-97.5)/100 = 0.025, written as "ALPHA=0.025".
			double temp = (100 - alphaVar.Value)/100;
			sb.Append( temp.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
			return sb.ToString();
		}

		/// <summary>
		/// Helper method for accessing resources.
		/// </summary>
		private string TaskString( string key )
		{
			return _ts.TaskString( key );
		}
	}
}
