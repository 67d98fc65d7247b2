/*
 * Builds the option tree for a linear-models task and turns it into one MEANS statement. The
 * constructors call DefineProperties, which registers two custom-code slots keyed by the group's
 * Name. It then adds child groups for the selected nominal effects, the comparison method, the
 * error mean square, the display options, the confidence limits and the homogeneity-of-variance
 * test. GARRETRACode writes the selected effects, a slash, the other children's code and the
 * custom code, and only does so when Condition holds. State changes on the effects list or on this
 * group rebuild Description from the selected effects. The nested confidence-limits group turns a
 * percentage confidence level into an alpha fraction.
 */
namespace GARRETRA.EG.Tasks.LinearModels
{
	using System;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;

	using GARRETRA.EG.Controls;
	using GARRETRA.EG.Tasks.Framework;
	using GARRETRA.EG.Tasks.CommonTaskClasses;

	public class MeansEffectsPropertyGroup: PropertyGroup
	{
		/// <summary>
		/// Shared source of localized texts, reached through the private TaskString helper.
		/// </summary>
		private TaskStringClass _ts = new TaskStringClass();

		public MeansEffectsPropertyGroup(TaskModel model) : base (model)
		{
			DefineProperties();
		}

		public MeansEffectsPropertyGroup(string name, TaskModel model) : base (name, model)
		{
			DefineProperties();
		}
		
		private void DefineProperties()
		{
			Description = TaskString("NoEffectsSelected");
			TabCount = 1;

			// The keys are suffixed with Name so that separate MEANS groups in one model get
			// separate slots. The Contains check keeps a single piece per key in the shared model
			// state. GARRETRACode indexes both keys, so they must exist before code is generated.
			if (! Model.State.CustomCode.Contains("BeforeMeansEffectsStmt_" + Name))
			{
				Model.State.CustomCode.Add(new CustomCodePiece("BeforeMeansEffectsStmt_" + Name, this));
			}

			if (! Model.State.CustomCode.Contains("InMeansEffectsStmtBeforeSemicolon_" + Name))
			{
				Model.State.CustomCode.Add(new CustomCodePiece("InMeansEffectsStmtBeforeSemicolon_" + Name, this));
			}

			// GARRETRACode and UpdateDescription look this group up by the name
			// "ClassEffectsCategory", and the code loop skips it by that name, so a rename must be
			// made in all three places.
			PropertyGroup classEffectsGroup = new PropertyGroup("ClassEffectsCategory", Model);
			classEffectsGroup.Description = TaskString("ClassEffectsCategory.Description");
			this.Properties.Add(classEffectsGroup);

			PropertyOptionList effects = new PropertyOptionList("Effects", this);
			effects.Description = TaskString("Effects.Description");
			// Choices come from the model's GLM effects, limited to nominal ones, and
			// MutuallyExclusive false lets several be selected at once.
			effects.Options.StateObjectsToPopulateFrom.Add(Model.GetPropertyGLMEffects("GLMEffects"));
			effects.Options.EffectsFilter = PropertyOptionList.EffectsFilter.Nominal;
			effects.MutuallyExclusive = false;
			// The same handler is attached to the list and to this group, so a change reported by
			// either one refreshes the description.
			effects.StateChanged += new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			this.StateChanged += new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			classEffectsGroup.Properties.Add(effects);

			PropertyGroup comparisons = new PropertyGroup("Comparisons", Model);
			comparisons.Description = TaskString("Comparisons.Description");
			Properties.Add(comparisons);

			PropertyOptionList comparisonMethod = new PropertyOptionList("ComparisonMethod", this);
			comparisonMethod.Description = TaskString("ComparisonMethod.Description");
			// Each entry gives a key, the text placed in the statement and a description. DEFAULT
			// places an empty string.
			comparisonMethod.Options.Add("DEFAULT","",TaskString("DEFAULT.Description"));
			comparisonMethod.Options.Add("BON","BON",TaskString("BON2.Description"));
			comparisonMethod.Options.Add("DUNCAN","DUNCAN",TaskString("DUNCAN.Description"));
			comparisonMethod.Options.Add("GABRIEL","GABRIEL",TaskString("GABRIEL.Description"));
			comparisonMethod.Options.Add("T","T",TaskString("T2.Description"));
			comparisonMethod.Options.Add("REGWQ","REGWQ",TaskString("REGWQ.Description"));
			comparisonMethod.Options.Add("SCHEFFE","SCHEFFE",TaskString("SCHEFFE2.Description"));
			comparisonMethod.Options.Add("SIDAK","SIDAK",TaskString("SIDAK2.Description"));
			comparisonMethod.Options.Add("SNK","SNK",TaskString("SNK.Description"));
			comparisonMethod.Options.Add("TUKEY","TUKEY",TaskString("TUKEY2.Description"));
			comparisonMethod.Options.Add("WALLER","WALLER",TaskString("WALLER.Description"));
			comparisonMethod.Value = comparisonMethod.Options["DEFAULT"];
			comparisons.Properties.Add(comparisonMethod);

			PropertyGroup errorMeanGroup = new PropertyGroup("ErrorMeanSquare", Model);
			errorMeanGroup.Description = TaskString("ErrorMeanSquare.Description");
			Properties.Add(errorMeanGroup);

			PropertyOptionList errorEffect = new PropertyOptionList("ErrorEffect", this);
			errorEffect.Description = TaskString("ErrorEffect.Description");
			// The error effect is drawn from the same effects with the same nominal filter. It is
			// shown with the option name E and an equals sign. An empty selection is valid, and no
			// code is produced when there are no options to choose from.
			errorEffect.Options.StateObjectsToPopulateFrom.Add(Model.State.Properties["GLMEffects"]);
			errorEffect.Options.EffectsFilter = PropertyOptionList.EffectsFilter.Nominal;
			errorEffect.GARRETRAOption = "E";	
			errorEffect.NullSelectionIsValid = true;
			errorEffect.SuppressCodeWhenNoOptions = true;
			errorEffect.ShowGARRETRAOption = true;
			errorEffect.ShowEquals = true;
			errorMeanGroup.Properties.Add(errorEffect);

			PropertyOptionList eTypeOpts = new PropertyOptionList("ETYPE", this);
			eTypeOpts.Description = TaskString("ETYPE.Description");
			eTypeOpts.Options.Add("DEFAULT","",this.TaskString("DEFAULT.Description"));
			// Each entry places the literal ETYPE=n text, and its description is only the number.
			eTypeOpts.Options.Add("ETYPE1","ETYPE=1","1");
			eTypeOpts.Options.Add("ETYPE2","ETYPE=2","2");
			eTypeOpts.Options.Add("ETYPE3","ETYPE=3","3");
			eTypeOpts.Options.Add("ETYPE4","ETYPE=4","4");
			eTypeOpts.Value = eTypeOpts.Options["DEFAULT"];
			errorMeanGroup.Properties.Add(eTypeOpts);

			PropertyGroup meansOptions = new PropertyGroup("MeansOptions", Model);
			meansOptions.Description = TaskString("MeansOptions.Description");
			Properties.Add(meansOptions);

			PropertyOptionList showMeansFor = new PropertyOptionList("ShowMeansFor", this);
			showMeansFor.Description = TaskString("ShowMeansFor.Description");
			// The default ALLMODELVARS places no text, while DEPONLY places its keyword.
			showMeansFor.Options.Add("ALLMODELVARS","",TaskString("ALLMODELVARS.Description"));
			showMeansFor.Options.Add("DEPONLY","DEPONLY",TaskString("DEPONLY.Description"));
			showMeansFor.Value = showMeansFor.Options["ALLMODELVARS"];
			meansOptions.Properties.Add(showMeansFor);

			// TrueCode holds the keyword for the checked state, and the box starts unchecked.
			PropertyBool lines = new PropertyBool("LINES", this);
			lines.Description = TaskString("LINES.Description");
			lines.TrueCode = "LINES";
			lines.Value = false;
			meansOptions.Properties.Add(lines);

			PropertyBool noSort = new PropertyBool("NOSORT", this);
			noSort.Description = TaskString("NOSORT.Description");
			noSort.TrueCode = "NOSORT";
			noSort.Value = false;
			meansOptions.Properties.Add(noSort);

			// This nested group holds CLM, CLDIFF and the alpha level. Its own GARRETRACode is
			// called by the loop in the outer GARRETRACode like any other child.
			MeansConfidenceLimitsPropertyGroup confidenceIntervalsGroup = new MeansConfidenceLimitsPropertyGroup("ConfidenceIntervals", Model);
			confidenceIntervalsGroup.Description = TaskString("ConfidenceIntervals.Description");
			Properties.Add(confidenceIntervalsGroup);

			PropertyGroup homogeneity = new PropertyGroup("Homogeneity", Model);
			homogeneity.Description = TaskString("Homogeneity.Description");
			Properties.Add(homogeneity);

			PropertyOptionList hovTest = new PropertyOptionList("HOVTEST", this);
			hovTest.Description = TaskString("HOVTEST.Description");
			hovTest.Options.Add("NONE","",TaskString("NONE.Description"));
			hovTest.Options.Add("BARTLETT","HOVTEST=BARTLETT",TaskString("BARTLETT.Description"));
			hovTest.Options.Add("BF","HOVTEST=BF",TaskString("BF.Description"));
			// The two Levene entries differ only in the TYPE sub-option inside the placed text.
			hovTest.Options.Add("LEVENESQ","HOVTEST=LEVENE (TYPE=SQUARE)",TaskString("LEVENESQ.Description"));
			hovTest.Options.Add("LEVENEABS","HOVTEST=LEVENE (TYPE=ABS)",TaskString("LEVENEABS.Description"));
			hovTest.Options.Add("OBRIEN","HOVTEST=OBRIEN",TaskString("OBRIEN.Description"));
			hovTest.Value = hovTest.Options["NONE"];
			homogeneity.Properties.Add(hovTest);

			// Sets the starting description, which falls back to NoEffectsSelected while nothing
			// is selected.
			UpdateDescription();
		}

		#region GARRETRACode()
		/// <summary>
		/// For example, with effects A and B selected the statement begins "MEANS A B / ", followed
		/// by the option code and the custom code, and it ends with ";" and a line break.
		/// </summary>
		public override string GARRETRACode()
		{
			System.Text.StringBuilder sb = new StringBuilder();

			// When Condition is false the result is an empty string, so the whole statement,
			// including both custom code slots, is left out.
			if (Condition.Value)
			{
				sb.Append(Model.State.CustomCode["BeforeMeansEffectsStmt_" + Name].Code);

				sb.Append("MEANS ");
				PropertyGroup effectsGroup = GetPropertyGroup("ClassEffectsCategory");
				PropertyOptionList effects = effectsGroup.GetPropertyOptionList("Effects");
				foreach (PropertyOptionList.Option option in effects.Options)
				{
					if (option.Selected)
					{
						sb.Append(option.GARRETRAOption);
						sb.Append(" ");
					}
				}

				sb.Append("/ ");

				string resultCode = string.Empty;
				bool firstTime = true;
				for (int i = 0; i < this.Properties.Count; i++)
				{
					if (Properties[i].Name != "ClassEffectsCategory")
					{
						// The child's TabCount is forced to 1 for generation and then restored, so
						// the child's stored setting is unchanged afterwards.
						int t = this.Properties[i].TabCount;
						Properties[i].TabCount = 1;
						resultCode = Properties[i].GARRETRACode();
						Properties[i].TabCount = t;
						
						// Empty results are skipped and the others are trimmed. A separating space
						// is added only after the first piece, and not when the text so far ends
						// with a line break.
						if (resultCode != string.Empty)
						{
							resultCode = resultCode.Trim();
						
							if (!firstTime && !sb.ToString().EndsWith("\r\n"))
							{
								sb.Append(" ");
							}

							sb.Append(resultCode);

							firstTime = false;
						}
					}
				}

				// AllowCustomCode and CustomCodeName come from the base class. This slot precedes
				// the group's own before-semicolon slot.
				if (AllowCustomCode)
				{
					sb.Append(Model.State.CustomCode[CustomCodeName].Code);
				}
				// Text from this slot lands just before the terminating semicolon, so it can add
				// further options to the statement.
				sb.Append(Model.State.CustomCode["InMeansEffectsStmtBeforeSemicolon_" + Name].Code);

				sb.Append(";\r\n");
			}

			return sb.ToString();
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
		/// Joins the option text of every selected effect, each followed by a space. Selecting A
		/// and B gives "A B ", and selecting nothing gives the NoEffectsSelected text.
		/// </summary>
		private void UpdateDescription()
		{
			PropertyGroup effectsGroup = GetPropertyGroup("ClassEffectsCategory");
			PropertyOptionList effects = effectsGroup.GetPropertyOptionList("Effects");

			string description = string.Empty;
			foreach (PropertyOptionList.Option option in effects.Options)
			{
				if (option.Selected)
				{
					description = description + option.GARRETRAOption + " ";
				}
			}

			if (description == string.Empty)
			{
				description = TaskString("NoEffectsSelected");
			}

			Description = description;
		}
		#endregion


		#region SelectedClassEffectsStateChanged()
		/// <summary>
		/// Only ValueChanged and OptionChanged events rebuild the description, and every other
		/// event type is ignored.
		/// </summary>
		private void SelectedClassEffectsStateChanged(object sender, StateChangedEventArgs e)
		{
			if (e.EventType == StateChangedEventType.ValueChanged ||
				e.EventType == StateChangedEventType.OptionChanged)
			{
				UpdateDescription();
			}
		}
		#endregion

		/// <summary>
		/// Holds the confidence-limit options. It emits CLM and CLDIFF directly, and it emits the
		/// alpha level through a code fragment in converted form.
		/// </summary>
		public class MeansConfidenceLimitsPropertyGroup : PropertyGroup
		{
			private TaskStringClass _ts = new TaskStringClass();
			#region MeansConfidenceLimitsPropertyGroup
			public MeansConfidenceLimitsPropertyGroup(string name, TaskModel model) : base(name, model)
			{
				DefineProperties();
			}
			#endregion

			private void DefineProperties()
			{
				Description = TaskString("ConfidenceIntervals.Description");

				PropertyBool clm = new PropertyBool("CLM", this);
				clm.Description = TaskString("CLM.Description");
				clm.TrueCode = "CLM";
				clm.Value = false;
				this.Properties.Add(clm);

				PropertyBool cldiff = new PropertyBool("CLDIFF", this);
				cldiff.Description = TaskString("CLDIFF.Description");
				cldiff.TrueCode = "CLDIFF";
				cldiff.Value = false;
				this.Properties.Add(cldiff);

				PropertyDouble alpha = new PropertyDouble("ALPHA", this);
				alpha.Description = TaskString("ALPHA.Description");	
				alpha.GARRETRAOption = "ALPHA";	
				alpha.ShowGARRETRAOption = true;	
				// The value is a confidence percentage, kept in the 0 to 100 range by Range
				// validation.
				alpha.Value = 95.0;
				alpha.Min = 0.0;
				alpha.Max = 100.0;
				alpha.Validation = Property.ValidationType.Range;
				// ALPHA and the fragment below share this condition, so both apply only while CLM
				// or CLDIFF is checked.
				alpha.Condition.SetExpression("pGroup:container.pBool:CLM | pGroup:container.pBool:CLDIFF", Model);
				this.Properties.Add(alpha);

				PropertyCodeFragment conLimitCodeFrag = new PropertyCodeFragment("ConLimitCodeFrag", this);
				conLimitCodeFrag.Description = TaskString("ConLimitCodeFrag.Description");
				// The template "{0}" is filled from parameter 0, which is bound to this group's
				// ConvertAlpha method.
				conLimitCodeFrag.Fragments[0].Code = "{0}";
				conLimitCodeFrag.Fragments[0].ParameterCount = 1;
				conLimitCodeFrag.Fragments[0].SetParameter(0, this, "ConvertAlpha");				
				conLimitCodeFrag.Condition.SetExpression("pGroup:container.pBool:CLM | pGroup:container.pBool:CLDIFF", Model);
				this.Properties.Add(conLimitCodeFrag);
			}

			#region TaskString(string key)
			private string TaskString(string key)
			{
				return _ts.TaskString(key);
			}
			#endregion

			#region GARRETRACode()
			/// <summary>
			/// ALPHA is skipped here because the code fragment already emits it in converted form.
			/// Every other child's code is followed by a space, so the result has a trailing space,
			/// which the outer GARRETRACode trims.
			/// </summary>
			public override string GARRETRACode()
			{
				System.Text.StringBuilder sb = new StringBuilder();
				for (int i = 0; i < this.Properties.Count; i++)
				{
					if (Properties[i].Name != "ALPHA")
					{
						sb.Append(Properties[i].GARRETRACode());
						sb.Append(" ");
					}
				}
				return sb.ToString();
			}
			#endregion

			private string ConvertAlpha()
			{
				System.Text.StringBuilder sb = new StringBuilder();

				PropertyDouble temp = Properties["ALPHA"] as PropertyDouble;
				sb.Append(temp.GARRETRAOption);
				sb.Append("=");
				// A confidence of 95 gives (100 - 95) / 100 = 0.05, so the text is ALPHA=0.05.
				// Because the range is 0 to 100, the result stays between 0 and 1.
				double convertedValue = (100.0 - temp.Value) / 100.0;
			
				// The invariant culture keeps a dot as the decimal separator whatever the
				// machine's locale.
				sb.Append(convertedValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
		
				return sb.ToString();
			}
		}
	}
}
