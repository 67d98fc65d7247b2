/*
 * The constructors call DefineProperties, which registers two custom-code slots keyed by Name and
 * builds five sub-groups that are found again by their names. It then adds one covariate value per
 * independent column and sets the summary. GARRETRACode reads those sub-groups back by name to
 * write the statement. UpdateDescription recomputes the summary whenever the effect selection
 * changes, and per-column values can be added or removed by column name after construction.
 */
namespace GARRETRA.EG.Tasks.LinearModels
{
	using System;
	using System.Globalization;
	using System.Text;

	using GARRETRA.EG.Tasks.Framework;

	/// <summary>
	/// One LSMEANS statement of the PROC GLM program: the class effects chosen, the comparisons
	/// (PDIFF, ADJUST), the confidence limits (CL, ALPHA as a confidence level in percent) and
	/// the covariate values the means are computed at. The task keeps one such group per
	/// statement in its "LSMeansEffectsSettings" container, named "obj0", "obj1", ...
	/// </summary>
	public class LSMeansEffectsPropertyGroup : PropertyGroup
	{
		/// <summary>
		/// Supplies every display text through TaskString, looked up by key.
		/// </summary>
		private TaskStringClass _ts = new TaskStringClass();

		public LSMeansEffectsPropertyGroup(TaskModel model) : base (model)
		{
			DefineProperties();
		}

		public LSMeansEffectsPropertyGroup(string name, TaskModel model) : base (name, model)
		{
			DefineProperties();
		}

		private void DefineProperties()
		{
			// A placeholder only; UpdateDescription replaces it once the effects list exists.
			Description = TaskString("NoEffectsSelected");
			TabCount = 1;

			// The slot names include Name, so each statement gets its own pair of slots, and the
			// Contains checks stop a second group with the same Name from adding duplicates.
			if (! Model.State.CustomCode.Contains("BeforeLSMeansEffectsStmt_" + Name))
			{
				Model.State.CustomCode.Add(new CustomCodePiece("BeforeLSMeansEffectsStmt_" + Name, this));
			}

			if (! Model.State.CustomCode.Contains("InLSMeansEffectsStmtBeforeSemicolon_" + Name))
			{
				Model.State.CustomCode.Add(new CustomCodePiece("InLSMeansEffectsStmtBeforeSemicolon_" + Name, this));
			}

			// GARRETRACode and UpdateDescription find these groups and properties by these exact
			// names, so a rename here must be made there too.
			PropertyGroup classEffectsGroup = new PropertyGroup("ClassEffectsCategory", Model);
			classEffectsGroup.Description = TaskString("ClassEffectsCategory.Description");
			this.Properties.Add(classEffectsGroup);

			PropertyOptionList effects = new PropertyOptionList("Effects", this);
			effects.Description = TaskString("Effects.Description");
			// The choices come from the model's GLMEffects, filtered to class effects; with
			// MutuallyExclusive off, several effects can be selected at once.
			effects.Options.StateObjectsToPopulateFrom.Add(Model.GetPropertyGLMEffects("GLMEffects"));
			effects.Options.EffectsFilter = PropertyOptionList.EffectsFilter.CLASS;
			effects.MutuallyExclusive = false;
			// The list and the group itself feed the same handler, so a change reported by either
			// one refreshes the summary.
			effects.StateChanged += new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			this.StateChanged += new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			classEffectsGroup.Properties.Add(effects);

			PropertyGroup comparisons = new PropertyGroup("Comparisons", Model);
			comparisons.Description = TaskString("Comparisons.Description");
			Properties.Add(comparisons);

			PropertyOptionList pDiff = new PropertyOptionList("PDIFF", this);
			pDiff.Description = TaskString("PDIFF.Description");
			// The second argument is the code written into the statement; NONE has empty code, so
			// AppendOption writes nothing and no PDIFF appears.
			pDiff.Options.Add("NONE", "", TaskString("NONE.Description"));
			pDiff.Options.Add("DEFAULT", "PDIFF", TaskString("DEFAULT.Description"));
			pDiff.Options.Add("ALL", "PDIFF=ALL", TaskString("ALL.Description"));
			pDiff.Options.Add("CONTROL", "PDIFF=CONTROL", TaskString("CONTROL.Description"));
			pDiff.Options.Add("CONTROLL", "PDIFF=CONTROLL", TaskString("CONTROLL.Description"));
			pDiff.Options.Add("CONTROLU", "PDIFF=CONTROLU", TaskString("CONTROLU.Description"));
			pDiff.Value = pDiff.Options["NONE"];
			comparisons.Properties.Add(pDiff);

			PropertyOptionList adjust = new PropertyOptionList("ADJUST", this);
			adjust.Description = TaskString("ADJUST.Description");
			// DEFAULT has empty code, so the statement carries no ADJUST option.
			adjust.Options.Add("DEFAULT", "", TaskString("DEFAULT.Description"));
			adjust.Options.Add("BON", "ADJUST=BON", TaskString("BON.Description"));
			adjust.Options.Add("DUNNETT", "ADJUST=DUNNETT", TaskString("DUNNETT.Description"));
			adjust.Options.Add("SCHEFFE", "ADJUST=SCHEFFE", TaskString("SCHEFFE.Description"));
			adjust.Options.Add("SIDAK", "ADJUST=SIDAK", TaskString("SIDAK.Description"));
			adjust.Options.Add("SMM", "ADJUST=SMM", TaskString("SMM.Description"));
			adjust.Options.Add("TUKEY", "ADJUST=TUKEY", TaskString("TUKEY.Description"));
			adjust.Options.Add("T", "ADJUST=T", TaskString("T.Description"));
			adjust.Value = adjust.Options["DEFAULT"];
			comparisons.Properties.Add(adjust);

			PropertyGroup confidenceLimits = new PropertyGroup("ConfidenceLimits", Model);
			confidenceLimits.Description = TaskString("ConfidenceLimits.Description");
			Properties.Add(confidenceLimits);

			PropertyBool cl = new PropertyBool("CL", this);
			cl.Description = TaskString("CL.Description");
			cl.TrueCode = "CL";
			cl.Value = false;
			confidenceLimits.Properties.Add(cl);

			// A confidence level in percent; the statement gets ALPHA=(100 - level) / 100.
			PropertyDouble alpha = new PropertyDouble("ALPHA", this);
			alpha.Description = TaskString("ALPHA.Description");
			alpha.GARRETRAOption = "ALPHA";
			alpha.Value = 95.0;
			alpha.Min = 0.0;
			alpha.Max = 100.0;
			alpha.Validation = Property.ValidationType.Range;
			// Ties ALPHA to the CL check box of its containing group, and GARRETRACode writes
			// ALPHA only while CL is true.
			alpha.Condition.SetExpression("pGroup:container.pBool:CL", Model);
			confidenceLimits.Properties.Add(alpha);

			PropertyGroup covariates = new PropertyGroup("PropCovariates", Model);
			covariates.Description = TaskString("PropCovariates.Description");
			Properties.Add(covariates);

			PropertyOptionList covariatesOptions = new PropertyOptionList("PropCovariatesOptions", this);
			covariatesOptions.Description = TaskString("PropCovariatesOptions.Description");
			covariatesOptions.Options.Add("MEANS", "", TaskString("MEANS.Description"));
			// Only ADJUSTED writes code directly (AT MEANS); MEANS writes nothing, and PERVAR's AT
			// clause is built in GARRETRACode.
			covariatesOptions.Options.Add("ADJUSTED", "AT MEANS", TaskString("ADJUSTED.Description"));
			covariatesOptions.Options.Add("PERVAR", "", TaskString("PERVAR.Description"));
			// PERVAR is offered only while the independent role holds at least one variable.
			covariatesOptions.Options["PERVAR"].Condition.SetExpression("role:RoleINDEP.count > 0", Model);
			covariatesOptions.Value = covariatesOptions.Options["MEANS"];
			covariates.Properties.Add(covariatesOptions);

			// One value per independent column (AddDoubleProperty); only the values set go into
			// the AT clause.
			PropertyGroup perVarGroup = new PropertyGroup("PropPerVarGroup", Model);
			perVarGroup.Description = TaskString("PropPerVarGroup.Description");
			perVarGroup.HideWhenConditionFalse = true;
			// The path is built from Name, so the group follows this statement's own PERVAR choice
			// and not that of a sibling group.
			perVarGroup.Condition.SetExpression(string.Format("pGroup:LSMeansEffectsSettings.pGroup:{0}.pGroup:PropCovariates.pOpList:PropCovariatesOptions.PERVAR", Name), Model);
			Properties.Add(perVarGroup);

			// Needs a RoleINDEP role in the state; the values start with the columns present at
			// construction.
			foreach (Variable column in Model.State.Roles["RoleINDEP"].Variables)
			{
				AddDoubleProperty(column.Name);
			}

			// Must come last, because it reads the Effects list added above.
			UpdateDescription();
		}

		#region AddDoubleProperty(), RemovePropertyDouble()
		/// <summary>
		/// Adds the covariate value of an independent column, undefined at first.
		/// </summary>
		public void AddDoubleProperty(string name)
		{
			// The property is named after the column, which lets RemovePropertyDouble find it by
			// the same name; GARRETRAOption is the name written into the AT clause.
			PropertyDouble value = new PropertyDouble(name, Model);
			value.Description = TaskString("CovariateEffect.Description") + name;
			value.GARRETRAOption = name;
			value.AllowUndefinedValue = true;
			// Starting undefined keeps the column out of the AT clause until a value is entered.
			value.ValueIsUndefined = true;
			GetPropertyGroup("PropPerVarGroup").Properties.Add(value);
		}

		/// <summary>
		/// Removes the covariate value of a column that left the independent role.
		/// </summary>
		public void RemovePropertyDouble(string name)
		{
			GetPropertyGroup("PropPerVarGroup").Properties.Remove(name);
		}
		#endregion

		#region GARRETRACode()
		public override string GARRETRACode()
		{
			StringBuilder sb = new StringBuilder();

			// When the group's condition is false, the result is an empty string and no statement
			// is written.
			if (Condition.Value)
			{
				sb.Append(Model.State.CustomCode["BeforeLSMeansEffectsStmt_" + Name].Code);

				sb.Append("LSMEANS ");
				// Each selected effect is followed by a space, so effects A and B give "LSMEANS A
				// B /", and no selection gives "LSMEANS /".
				foreach (PropertyOptionList.Option option in GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects").Options)
				{
					if (option.Selected)
					{
						sb.Append(option.GARRETRAOption);
						sb.Append(" ");
					}
				}
				sb.Append("/");

				PropertyGroup comparisons = GetPropertyGroup("Comparisons");
				// AppendOption adds a leading space and skips empty codes, so PDIFF=ALL with
				// DEFAULT adjustment adds just " PDIFF=ALL".
				AppendOption(sb, comparisons.GetPropertyOptionList("PDIFF").Value.GARRETRAOption);
				AppendOption(sb, comparisons.GetPropertyOptionList("ADJUST").Value.GARRETRAOption);

				PropertyGroup confidenceLimits = GetPropertyGroup("ConfidenceLimits");
				if (confidenceLimits.GetPropertyBool("CL").Value)
				{
					PropertyDouble alpha = confidenceLimits.GetPropertyDouble("ALPHA");
					// The level is turned into a fraction: 95 gives (100 - 95) / 100 = 0.05,
					// written as " CL ALPHA=0.05". The invariant culture keeps a period as the
					// decimal point.
					AppendOption(sb, "CL " + alpha.GARRETRAOption + "=" + ((100.0 - alpha.Value) / 100.0).ToString(CultureInfo.InvariantCulture));
				}

				PropertyOptionList.Option covariates = GetPropertyGroup("PropCovariates").GetPropertyOptionList("PropCovariatesOptions").Value;
				if (covariates.Name == "PERVAR")
				{
					StringBuilder names = new StringBuilder();
					StringBuilder values = new StringBuilder();
					// Each entry is read as a PropertyDouble, which is the type AddDoubleProperty
					// creates.
					foreach (PropertyDouble value in GetPropertyGroup("PropPerVarGroup").Properties)
					{
						if (!value.ValueIsUndefined)
						{
							names.Append(names.Length > 0 ? " " : "").Append(value.GARRETRAOption);
							values.Append(values.Length > 0 ? " " : "").Append(value.Value.ToString(CultureInfo.InvariantCulture));
						}
					}
					// With X = 1.5, Y undefined and Z = 2, this adds " AT (X Z)=(1.5 2)"; if no
					// value is set, no AT clause is written.
					if (names.Length > 0)
						AppendOption(sb, "AT (" + names + ")=(" + values + ")");
				}
				else
				{
					// MEANS adds nothing here, and ADJUSTED adds " AT MEANS".
					AppendOption(sb, covariates.GARRETRAOption);
				}

				if (AllowCustomCode)
				{
					// The base group's own custom code, when allowed, goes in before this
					// statement's slot for text placed just before the semicolon.
					sb.Append(Model.State.CustomCode[CustomCodeName].Code);
				}
				sb.Append(Model.State.CustomCode["InLSMeansEffectsStmtBeforeSemicolon_" + Name].Code);

				// With effect A, PDIFF, TUKEY and CL at 95, the result is "LSMEANS A / PDIFF
				// ADJUST=TUKEY CL ALPHA=0.05;" plus CR LF, assuming the custom-code slots are
				// empty.
				sb.Append(";\r\n");
			}

			return sb.ToString();
		}

		private static void AppendOption(StringBuilder sb, string option)
		{
			if (option.Length > 0)
				sb.Append(" ").Append(option);
		}
		#endregion

		#region TaskString(string key)
		private string TaskString(string key)
		{
			return _ts.TaskString(key);
		}
		#endregion

		#region UpdateDescription()
		/// <summary>
		/// The summary is the selected effects' code, or "NoEffectsSelected".
		/// </summary>
		private void UpdateDescription()
		{
			string description = string.Empty;
			foreach (PropertyOptionList.Option option in GetPropertyGroup("ClassEffectsCategory").GetPropertyOptionList("Effects").Options)
			{
				if (option.Selected)
				{
					// Each selected effect's code is followed by a space, so A and B give "A B ".
					description = description + option.GARRETRAOption + " ";
				}
			}

			if (description == string.Empty)
			{
				description = TaskString("NoEffectsSelected");
			}

			Description = description;
		}

		private void SelectedClassEffectsStateChanged(object sender, StateChangedEventArgs e)
		{
			// Other event types leave the summary as it is.
			if (e.EventType == StateChangedEventType.ValueChanged ||
				e.EventType == StateChangedEventType.OptionChanged)
			{
				UpdateDescription();
			}
		}
		#endregion
	}
}
