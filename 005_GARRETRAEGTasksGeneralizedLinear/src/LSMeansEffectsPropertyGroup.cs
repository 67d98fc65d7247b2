using System;
using System.Text;
using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.GeneralizedLinearModels
{
    public class LSMeansEffectsPropertyGroup : PropertyGroup
    {
        #region Task string object
        TaskStringClass _ts = new TaskStringClass();
        #endregion
        /// <summary>
        /// constructor with just the task model.
        /// All properties and property groups are defined in the DefineProperties method.
        /// </summary>
        /// <param name="model">task model</param>
        public LSMeansEffectsPropertyGroup(TaskModel model) : base(model)
        {
            DefineProperties();
        }
        /// <summary>
        /// constructor with the work space name (e.g. this.Name in the parent PropertyGroup)
        /// and the task model.
        /// All properties and property groups are defined in the DefineProperties method.
        /// </summary>
        /// <param name="name">control name, will show in property inspector</param>
        /// <param name="model">task model</param>
        public LSMeansEffectsPropertyGroup(string name, TaskModel model) : base(name, model)
        {
            DefineProperties();
        }

        /// <summary>
        /// This function creates the Properties(the controls shown in the inspector)
        /// for this PropertyGroup.
        /// </summary>
        private void DefineProperties()
        {
            // Child code is indented one tab inside the procedure step.
            this.TabCount = 1;
            PropertyGroup Eff = new PropertyGroup("ClassEffectsCategory", Model);
            Eff.Description = TaskString("ClassEffectsCategory.Description");
            this.Properties.Add(Eff);
            PropertyOptionList effectList = new PropertyOptionList("Effects", this);
            effectList.Description = TaskString("Effects.Description");
            // Options are filled from the model's GLM effects; the single-word filter keeps only
            // effects named by one word, which excludes interaction and nested terms.
            effectList.Options.StateObjectsToPopulateFrom.Add(this.Model.GetPropertyGLMEffects("GLMEffects"));
            effectList.Options.EffectsFilter = PropertyOptionList.EffectsFilter.vaSingleWord;
            // Several effects can be chosen at once.
            effectList.MutuallyExclusive = false;
            effectList.StateChanged += new StateChangedEventHandler(SelectedClassEffectsStateChanged);
            // The group's own state changes also refresh the label, so deleted properties or
            // reloaded values are reflected, not only clicks in the list.
            this.StateChanged += new StateChangedEventHandler(SelectedClassEffectsStateChanged);
            Eff.Properties.Add(effectList);

            PropertyGroup comp = new PropertyGroup("Comparisons", Model);
            comp.Description = TaskString("Comparisons.Description");
            this.Properties.Add(comp);

            PropertyBool diff = new PropertyBool("DIFF", this);
            diff.Description = TaskString("DIFF.Description");
            diff.TrueCode = "DIFF";
            diff.Value = false;
            diff.AppendCRLF = false;
            diff.AppendSpace = true;
            comp.Properties.Add(diff);

            //Only use 1 CI limit property group so it has to go in the parent
            PropertyGroup confLimits = new ConfidenceLimitsPropertyGroup("ConfidenceLimits", this.Name, this.Model);
            this.Properties.Add(confLimits);

            PropertyGroup covVar = new PropertyGroup("Covariates", Model);
            covVar.Description = TaskString("Covariates.Description");
            this.Properties.Add(covVar);

            PropertyBool cov = new PropertyBool("COV", this);
            cov.Description = TaskString("COV.Description");
            cov.TrueCode = "COV";
            cov.Value = false;
            cov.AppendCRLF = false;
            cov.AppendSpace = true;
            covVar.Properties.Add(cov);

            PropertyBool eProperty = new PropertyBool("E", this);
            eProperty.Description = TaskString("E.Description");
            eProperty.TrueCode = "E";
            eProperty.Value = false;
            eProperty.AppendCRLF = false;
            eProperty.AppendSpace = true;
            covVar.Properties.Add(eProperty);

            // Sets the initial label so the workspace shows the no-effects text before any
            // selection.
            UpdateDescription();
        }

        /// <summary>
        /// This function fires when the state of the effects list or this property group has changed
        /// and updates the description when a value has changed or a property was deleted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedClassEffectsStateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.EventType == StateChangedEventType.ValueChanged || e.EventType == StateChangedEventType.PropertyDeleted)
            {
                UpdateDescription();
            }


        }
        /// <summary>
        /// This method updates the description.
        /// </summary>
        private void UpdateDescription()
        {
            //Find the selected effects and set the description
            //The Description property is what's shown in the workspace
            //to simply label the property
            PropertyOptionList effect = this.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects");
            string tempDesc = string.Empty;

            //Loop through all options, if the option has been selected add it
            //to the description
            foreach (PropertyOptionList.Option opt in effect.Options)
            {
                if (opt.Selected)
                {
                    // Names are joined with a trailing space, for example A and B give "A B ".
                    tempDesc += opt.GARRETRAOption + " ";
                }
            }

            // With no effect selected the label falls back to a localized message instead of
            // staying blank.
            if (tempDesc == string.Empty)
            {
                tempDesc = TaskString("NoEffectsSelected");
            }
            this.Description = tempDesc;
        }
        /// <summary>
        /// This function generates the GARRETRA code for this propertygroup.
        /// It will take care of formatting and appending properties to make
        /// valid GARRETRA code.
        /// </summary>
        /// <returns>GARRETRA code for the LSMEANS statement.</returns>
        public override string GARRETRACode()
        {
            StringBuilder sb = new StringBuilder();
            // When the group's condition is off the statement is left out entirely and an empty
            // string is returned.
            if (this.Condition.Value == true)
            {
                sb.Append("\t");
                sb.Append("LSMEANS ");
                PropertyOptionList effect = this.GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects");
                foreach (PropertyOptionList.Option opt in effect.Options)
                {
                    if (opt.Selected)
                    {
                        sb.Append(opt.GARRETRAOption);
                        sb.Append(" ");
                    }
                }

                // The slash is written even when no option follows it.
                sb.Append("/ ");

                string prop_code = string.Empty;
                bool first = true;
                //loop through all sub proerpties
                for (int i = 0; i < this.Properties.Count; i++)
                {
                    // The effect list goes before the slash, so it is left out of the option loop
                    // here.
                    if (this.Properties[i].Name != "ClassEffectsCategory")
                    {
                        int old_tabs = this.Properties[i].TabCount;

                        // Each subgroup is generated at one tab, then its own tab count is
                        // restored so its setting outside this statement is left unchanged.
                        this.Properties[i].TabCount = 1;
                        //and have those all create GARRETRA code
                        prop_code = this.Properties[i].GARRETRACode();
                        this.Properties[i].TabCount = old_tabs;

                        // Subgroups with nothing switched on return an empty string and add
                        // neither text nor a separator.
                        if (prop_code != string.Empty)
                        {
                            //trim the code and append it
                            prop_code = prop_code.Trim();
                            // A space separates options only after the first one and never right
                            // after a line break, so options are not glued together and lines do
                            // not start with a space.
                            if (first == false && !sb.ToString().EndsWith(Environment.NewLine))
                            {
                                sb.Append(" ");
                            }
                            sb.Append(prop_code);
                            first = false;
                        }
                    }
                }

                if (AppendSpace == true)
                {
                    sb.Append(" ");
                }
                if (AllowCustomCode == true)
                {
                    sb.Append(Environment.NewLine);
                    // The custom code is looked up by CustomCodeName in the model state and
                    // written on its own line before the semicolon.
                    sb.Append(this.Model.State.CustomCode[this.CustomCodeName].Code);
                }

                if (AppendSemicolon == true)
                {
                    sb.Append(";");
                }
                if (AppendCRLF == true)
                {
                    sb.Append(Environment.NewLine);
                }
            }
            return sb.ToString();
        }
        private string TaskString(string key)
        {
            return _ts.TaskString(key);
        }
    }
}
