using System.Globalization;
using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.GeneralizedLinearModels
{
    /// <summary>
    /// Confidence limit options shared by the LSMEANS statement; produces CL, CORR and ALPHA= text
    /// in property order.
    /// </summary>
    public class ConfidenceLimitsPropertyGroup : PropertyGroup
    {
        #region Task string object
        TaskStringClass _ts = new TaskStringClass();
        #endregion

        string _ParentName = string.Empty;
        public ConfidenceLimitsPropertyGroup(string name, string parent_name, TaskModel model) : base(name, model)
        {
            // The parent name is kept for the caller's context; the group is built under its own
            // name.
            _ParentName = parent_name;
            DefineProperties();
        }

        /// <summary>
        /// This method creates the properties for this property group
        /// </summary>
        private void DefineProperties()
        {
            //Set description of property group
            this.Description = TaskString("ConfidenceLimits.Description");

            //Check box
            PropertyBool cl = new PropertyBool("CL", this);
            cl.Description = TaskString("CL.Description");
            cl.TrueCode = "CL";
            cl.Value = false;
            cl.AppendCRLF = false;
            cl.AppendSpace = true;
            this.Properties.Add(cl);

            //ALPHA
            PropertyDouble alpha = new PropertyDouble("ALPHA2", this);
            alpha.Description = TaskString("ALPHA.Description");
            alpha.GARRETRAOption = "ALPHA";
            alpha.ShowGARRETRAOption = true;
            // Stored as a confidence percentage, not as alpha itself.
            alpha.Value = 95;
            alpha.AppendCRLF = false;
            alpha.AppendSpace = true;
            // Min 0, Max 100 and strict non-zero validation keep the percent inside the range
            // where the conversion gives a level between 0 and 1.
            alpha.Min = 0;
            alpha.Max = 100;
            alpha.Validation = Property.ValidationType.vaStrictAndNonZero;
            this.Properties.Add(alpha);

            //CORR
            PropertyBool corr = new PropertyBool("CORR", this);
            corr.Description = TaskString("CORR.Description");
            corr.TrueCode = "CORR";
            corr.Value = false;
            corr.AppendCRLF = false;
            corr.AppendSpace = true;
            this.Properties.Add(corr);

            // The fragment calls ConvertAlpha by name when code is generated, so the alpha text
            // follows whatever value ALPHA2 holds at that moment.
            PropertyCodeFragment alphaCF = new PropertyCodeFragment("ALPHA2CodeFrag", this);
            alphaCF.Description = TaskString("ALPHA2CodeFrag.Description");
            alphaCF.Fragments[0].Code = "{0}";
            alphaCF.Fragments[0].ParameterCount = 1;
            alphaCF.Fragments[0].SetParameter(0, this, "ConvertAlpha");
            this.Properties.Add(alphaCF);
        }

        /// <summary>
        /// This function finds the translated text of a string in the Resources files
        /// </summary>
        /// <param name="key">a string key in the Resource file.</param>
        /// <returns>translated string</returns>
        private string TaskString(string key)
        {
            return _ts.TaskString(key);
        }

        /// <summary>
        /// This function generates the GARRETRA code for this propertygroup.
        /// It will take care of formatting and appending properties to make
        /// valid GARRETRA code.
        /// </summary>
        /// <returns>GARRETRA code for this property group.</returns>
        public override string GARRETRACode()
        {
            StringBuilder sb = new StringBuilder();

            //loop through all properties
            for (int i = 0; i < this.Properties.Count; i++)
            {
                //All but ALPHA2
                if (this.Properties[i].Name != "ALPHA2")
                {
                    //and have those all create GARRETRA code and fix the spaces
                    sb.Append(this.Properties[i].GARRETRACode());
                    // Every part is followed by a space even when empty, so the result can carry
                    // extra spaces; the caller trims each subgroup's code before appending it.
                    sb.Append(" ");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// This function converts alpha to the lovely "1-(alpha/100)"
        /// </summary>
        /// <returns></returns>
        private string ConvertAlpha()
        {
            StringBuilder sb = new StringBuilder();
            PropertyDouble alphaProperty = this.Properties["ALPHA2"] as PropertyDouble;

            //Code = GARRETRAOption=Value
            sb.Append(alphaProperty.GARRETRAOption);
            sb.Append("=");
            // Converts a confidence level in percent to the significance level the statement
            // expects, for example 95 gives (100 - 95) / 100 = 0.05 and 90 gives 0.1.
            double convert = ((100 - alphaProperty.Value)/100);

            // Invariant culture keeps the decimal point as "." so a comma-decimal locale cannot
            // write "0,05" into the generated program.
            sb.Append(convert.ToString(CultureInfo.InvariantCulture));
            return sb.ToString();
        }
    }
}
