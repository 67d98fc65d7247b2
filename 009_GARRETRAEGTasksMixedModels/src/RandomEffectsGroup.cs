/*
 * Builds the text of the RANDOM and REPEATED statements for a mixed-model task from a tree of
 * property groups. It also builds a nested group for the RANDOM confidence-limit options. Each
 * statement group creates its child properties once, in its constructor, and listens for selection
 * changes so that its description shows the chosen effects. In GARRETRACode each statement group
 * writes its keyword, the selected effects and a slash, then the code of every other child in the
 * order the children were added. The confidence group writes its percentage as an ALPHA=
 * proportion through a code fragment instead of writing the raw number.
 */
using System;
using System.Text;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;
using GARRETRA.EG.Tasks.CommonTaskClasses;
using System.Windows.Forms;
using GARRETRA.EG.Controls;

namespace GARRETRA.EG.Tasks.MixedModels
{
	#region Properties
    
	#region Items

	/// <summary>
	/// Property group that builds the RANDOM statement.
	/// </summary>
	public class RandomEffectsPropertyGroup: PropertyGroup
	{
		/// <summary>
		/// Source of every Description string here, looked up by resource key through TaskString.
		/// </summary>
		private TaskStringClass _ts = new TaskStringClass();
		/// <summary>
		/// Both constructors build the same child tree through DefineProperties and differ only in
		/// how the base group is constructed.
		/// </summary>
		public RandomEffectsPropertyGroup(TaskModel model): base(model)
		{
			DefineProperties();
		}
		public RandomEffectsPropertyGroup(string name, TaskModel model): base(name, model)
		{
			DefineProperties();
		}

		private void DefineProperties()
		{
			

			// Placeholder text that UpdateDescription later replaces with the selected effects.
			this.Description = TaskString("NoEffectsSelected");

			// Effects sit in their own child group so GARRETRACode can skip that group by name and
			// write the effects itself, before the slash.
			PropertyGroup pg = new PropertyGroup("ClassEffectsCategory", this.Model);
			pg.Description = TaskString("ClassEffectsCategory.Description");
			this.Properties.Add(pg);
			
			//The Effects property group
			PropertyOptionList ll = new PropertyOptionList("Effects", this);
			ll.Description = TaskString("Effects.Description");
			// Choices come from the variables assigned to the RoleINDEP and RoleCLASS roles;
			// MutuallyExclusive false lets several effects be chosen, and each one is written into
			// the statement.
			ll.Options.StateObjectsToPopulateFrom.Add(this.Model.State.Roles["RoleINDEP"]);
			ll.Options.StateObjectsToPopulateFrom.Add(this.Model.State.Roles["RoleCLASS"]);
			ll.MutuallyExclusive = false;
			// Subscribing both the list and the group itself means a change on either one
			// refreshes the description.
			ll.StateChanged+=new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			this.StateChanged+=new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			pg.Properties.Add(ll);

			//The Matrix Orders property group, this is added at the main RandomEffectsSettings level
			PropertyGroup ppg = new PropertyGroup("PropGMatrixOptions", this.Model);
			ppg.Description = TaskString("PropGMatrixOptions.Description"); 
			this.Properties.Add(ppg);

			PropertyBool pb1 = new PropertyBool("PropG", this);
			pb1.Description = TaskString("PropG.Description");
			pb1.TrueCode = "G";
			pb1.Value = false;
			pb1.AppendCRLFWhenTrue = false;
			ppg.Properties.Add(pb1);

			PropertyBool pb2 = new PropertyBool("PropGC", this);
			pb2.Description =TaskString("PropGC.Description");
			pb2.TrueCode = "GC";
			pb2.Value = false;
			pb2.AppendCRLFWhenTrue = false;
			ppg.Properties.Add(pb2);

			PropertyBool pb3 = new PropertyBool("PropGCI", this);
			pb3.Description =TaskString("PropGCI.Description");
			pb3.TrueCode = "GCI";
			pb3.Value = false;
			pb3.AppendCRLFWhenTrue = false;
			ppg.Properties.Add(pb3);

			PropertyBool pb4=new PropertyBool("PropGI", this);
			pb4.Description =TaskString("PropGI.Description");
			pb4.TrueCode = "GI";
			pb4.Value = false;
			pb4.AppendCRLFWhenTrue = false;
			ppg.Properties.Add(pb4);

			PropertyBool pb5=new PropertyBool("PropGCORR", this);
			pb5.Description =TaskString("PropGCORR.Description");
			pb5.TrueCode = "GCORR";
			pb5.Value = false;
			pb5.AppendCRLFWhenTrue = false;
			ppg.Properties.Add(pb5);

			PropertyBool pb6=new PropertyBool("PropNOFULLZ", this);
			pb6.Description =TaskString("PropNOFULLZ.Description");
			pb6.TrueCode = "NOFULLZ";
			pb6.Value = false;
			pb6.AppendCRLFWhenTrue = false;
			ppg.Properties.Add(pb6);

			PropertyBool pb7=new PropertyBool("PropSOLUTION", this);
			pb7.Description =TaskString("PropSOLUTION.Description");
			pb7.TrueCode = "SOLUTION";
			pb7.Value = false;
			pb7.AppendCRLFWhenTrue = false;
			ppg.Properties.Add(pb7);

			// Added after the matrix flags, so its CL and ALPHA= text follows them in the options
			// written after the slash.
			PropertyGroup confidence=new RandomConfidenceLimitsPropertyGroup("PropRandomConfidenceLimitsGroup", this.Name, this.Model);
			this.Properties.Add(confidence);


			//Covariance structure: Type= VC UN ...
			PropertyGroup pgtype = new PropertyGroup("PropCovariates", this.Model);
			pgtype.Description = TaskString("PropCovariates.Description");
			this.Properties.Add(pgtype);

			PropertyOptionList typelist = new PropertyOptionList("PropCovariatesOptions", this.Model);
			typelist.Description = TaskString("PropCovariatesOptions.Description");
			typelist.GARRETRAOption = "TYPE";
			typelist.ShowGARRETRAOption = true;
			typelist.ShowEquals = true;
			// The first argument of Options.Add is the key that Options["VC"] looks up below to
			// make VC the default type.
			typelist.Options.Add("VC", "VC", TaskString("VC.Description"));
			typelist.Options.Add("UN", "UN", TaskString("UN.Description"));
			typelist.Options.Add("ANTE_1_", "ANTE(1)", TaskString("ANTE_1_.Description"));
			typelist.Options.Add("AR_1_", "AR(1)", TaskString("AR_1_.Description"));
			typelist.Options.Add("ARH_1_", "ARH(1)", TaskString("ARH_1_.Description"));
			typelist.Options.Add("ARMA_1_1_", "ARMA(1,1)", TaskString("ARMA_1_1_.Description"));
			typelist.Options.Add("CS", "CS", TaskString("CS.Description"));
			typelist.Options.Add("CSH", "CSH", TaskString("CSH.Description"));
			typelist.Options.Add("HF", "HF", TaskString("HF.Description"));
			typelist.Options.Add("TOEP", "TOEP", TaskString("TOEP.Description"));
			typelist.Options.Add("UNR", "UNR", TaskString("UNR.Description"));
			typelist.Value = typelist.Options["VC"];
			pgtype.Properties.Add(typelist);


			//Subject=  I.e. name of variable identifying subjects
			PropertyGroup pgsubject= new PropertyGroup("PropSubjectGroup", this.Model);
			pgsubject.Description=TaskString("PropSubjectGroup.Description"); //subject effect in covariance 
			this.Properties.Add(pgsubject);

			// Unlike the REPEATED group, subject choices here come from the columns of the active
			// data rather than from a role.
			PropertyOptionList subjectlist = new PropertyOptionList("PropSubject", this.Model);
			subjectlist.Description=TaskString("PropSubject.Description");

			subjectlist.ShowEquals=true;
			subjectlist.GARRETRAOption = "SUBJECT";//set to SUBJECT to gererate SUBJECT= in code
			subjectlist.ShowGARRETRAOption=true;
			subjectlist.MutuallyExclusive=true;
			subjectlist.NullSelectionIsValid=true;//Subject is optional
			subjectlist.Options.StateObjectsToPopulateFrom.Add(this.Model.ActiveData);
			pgsubject.Properties.Add(subjectlist);

			//Group effects for RANDOM: GROUP=
			PropertyGroup pgroupeffects = new PropertyGroup("PropGroupEffectsGroup", this.Model);
			pgroupeffects.Description= TaskString("PropGroupEffectsGroup.Description");
			pgroupeffects.GARRETRAOption = "GROUP";
			pgroupeffects.ShowGARRETRAOption=true;
			pgroupeffects.ShowEquals=true;
			this.Properties.Add(pgroupeffects);

			//Effect name, property for GROUP= argument value in Random statement list of efffects
			PropertyOptionList groupeffectslist = new PropertyOptionList("PropGroupEffects", this);
			groupeffectslist.Description=TaskString("PropGroupEffects.Description");
			groupeffectslist.Options.StateObjectsToPopulateFrom.Add(this.Model.State.Roles["RoleINDEP"]);
			groupeffectslist.Options.StateObjectsToPopulateFrom.Add(this.Model.State.Roles["RoleCLASS"]);
			groupeffectslist.MutuallyExclusive=true;
			groupeffectslist.NullSelectionIsValid=true;//group effects is optional
			groupeffectslist.StateChanged+=new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			this.StateChanged+=new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			pgroupeffects.Properties.Add(groupeffectslist);
		}

		/// <summary>
		/// Routes every key through the same TaskStringClass instance.
		/// </summary>
		private string TaskString(string key)
		{
			return _ts.TaskString(key);
		}

		/// <summary>
		/// Rebuilds Description from the selected effects, each followed by a space, so selecting A
		/// and B gives "A B "; with nothing selected it falls back to the NoEffectsSelected text.
		/// </summary>
		private void UpdateDescription()
		{
			//Updates the group description with the currently selected effects.
			//Grabbing the PropertyOptionList which is in the separate group on the overall properties

			PropertyOptionList POL=(this.GetPropertyGroup("ClassEffectsCategory")).GetPropertyOptionList("Effects");
			PropertyOptionList PGrp=(this.GetPropertyGroup("PropGroupEffectsGroup")).GetPropertyOptionList("PropGroupEffects");
			string d = string.Empty;
			foreach (PropertyOptionList.Option opt in POL.Options)
			{
				if (opt.Selected)
					d += opt.GARRETRAOption + " ";
			}
			if (d == string.Empty)
			{
				d = TaskString("NoEffectsSelected");
			}
			this.Description = d;

			foreach(PropertyOptionList.Option opt in PGrp.Options)
			{
				if(opt.Selected)
					d+=opt.GARRETRAOption+ " ";
			}
		}

		/// <summary>
		/// Removes the children of the PropPerVarGroup child from last to first, so RemoveAt never
		/// shifts an index that is still to be visited.
		/// </summary>
		public void ClearPerVarList()
		{
			PropertyGroup PVG=this.Properties["PropPerVarGroup"] as PropertyGroup;
			for(int i=PVG.Properties.Count-1;i>=0;i--)
			{
				PVG.Properties.RemoveAt(i);
			}
		}

		/// <summary>
		/// Only collection and selection changes trigger a refresh; other kinds of state change
		/// leave the description as it is.
		/// </summary>
		private void SelectedClassEffectsStateChanged(object sender, StateChangedEventArgs e)
		{
			if (e.EventType == StateChangedEventType.CollectionModified || e.EventType == StateChangedEventType.SelectionChanged)
			{
				UpdateDescription();
			}
		}

		/// <summary>
		/// Returns an empty string when Condition is false. Otherwise it writes RANDOM and then
		/// each selected effect followed by a space, then "/ ", so with A and B selected the text
		/// begins "RANDOM A B / ".
		/// </summary>
		public override string GARRETRACode()
		{
			
			StringBuilder sb = new StringBuilder();

			if (this.Condition.Value)
			{
				sb.Append("RANDOM ");
				//Effect terms
				PropertyOptionList POL=(this.GetPropertyGroup("ClassEffectsCategory")).GetPropertyOptionList("Effects");

				foreach (PropertyOptionList.Option opt in POL.Options)
				{
					if (opt.Selected)
					{
						sb.Append(opt.GARRETRAOption);
						sb.Append(" ");
					}
				}

				sb.Append("/ ");

				//TYPE=, Subject=, Group= Matrix option, and Solution Options 
				string codestub = string.Empty;
				{
					bool firstone = true;
					// Every child except the effects group is rendered in insertion order (matrix
					// flags, confidence limits, TYPE, SUBJECT, GROUP), and an empty result is
					// skipped so it adds no stray space.
					for (int i = 0; i < this.Properties.Count; i++)
					{
						if (this.Properties[i].Name != "ClassEffectsCategory")
						{						
							// TabCount is forced to 1 only for this call and then restored, so the
							// child's own indentation setting is unchanged for any later
							// rendering.
							int originalTabCount = this.Properties[i].TabCount;
							this.Properties[i].TabCount = 1;
							codestub = this.Properties[i].GARRETRACode();
							this.Properties[i].TabCount =originalTabCount;
							if(codestub!=string.Empty)
							{
								codestub=codestub.Trim();
								// The first stub needs no separator because "/ " already ends with
								// a space; a stub that follows a line break also gets none, so it
								// doesn't start with a space.
								if (!firstone && !sb.ToString().EndsWith(Environment.NewLine))
									sb.Append(" ");

								sb.Append(codestub);
								firstone=false;
							}
						}
					}
				}

			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// Property group for the confidence limits of the RANDOM statement.
	/// </summary>
	public class RandomConfidenceLimitsPropertyGroup: PropertyGroup
	{
		private TaskStringClass _ts = new TaskStringClass();
		private string _ParentName=string.Empty;
		/// <summary>
		/// Stores parent_name before DefineProperties builds the children.
		/// </summary>
		public RandomConfidenceLimitsPropertyGroup(string name, string parent_name, TaskModel model): base(name, model)
		{
			_ParentName=parent_name;
			DefineProperties();
		}

		private void DefineProperties()
		{

			//Confidence Limits
			this.Description = TaskString("ConfidenceLimitsPropertyGroup.Description");

			// The CL flag, when checked, writes CL and also switches on the ALPHA value and the
			// code fragment through their conditions.
			PropertyBool pb1 = new PropertyBool("PropRandomConfidenceLimit", this);
			pb1.Description = TaskString("PropRandomConfidenceLimit.Description");
			pb1.TrueCode = "CL";
			pb1.Value = false;
			this.Properties.Add(pb1);

			// Confidence level as a percentage, range-validated to 0–100 with two decimals; the
			// default of 95 becomes ALPHA=0.05 through ConvertAlpha.
			PropertyDouble pbconf1 = new PropertyDouble("PropRandomConfidenceLimitValue", this);
			pbconf1.Description = TaskString("PropRandomConfidenceLimitValue.Description");
			pbconf1.GARRETRAOption = "ALPHA";
			pbconf1.ShowGARRETRAOption = true;
			pbconf1.AppendCRLF = false;
			pbconf1.Value = 95.0;
			pbconf1.Min = 0.0;
			pbconf1.Max = 100.0;
			pbconf1.DecimalPlaces = 2;
			pbconf1.Validation = Property.ValidationType.Range;
			pbconf1.Condition.SetExpression(string.Format("pGroup:container.pBool:PropRandomConfidenceLimit",this.Name), this.Model);
			this.Properties.Add(pbconf1);//Alpha level=number in %

			// Fragment with a single placeholder whose value comes from ConvertAlpha, so the
			// output carries the converted proportion and not the percentage.
			PropertyCodeFragment pchd = new PropertyCodeFragment("ConLimitCodeFrag", this);
			pchd.Description = TaskString("ConLimitCodeFrag.Description");
			pchd.Fragments[0].Code = "{0}";
			pchd.Fragments[0].ParameterCount = 1;
			pchd.Fragments[0].SetParameter(0, this, "ConvertAlpha");			
			pchd.Condition.SetExpression(string.Format("pGroup:container.pBool:PropRandomConfidenceLimit",this.Name), this.Model);
			this.Properties.Add(pchd);


		}

		private string TaskString(string key)
		{
			return _ts.TaskString(key);
		}

		/// <summary>
		/// Joins each child's code with a trailing space, but skips the raw percentage property
		/// because its value reaches the output only through the fragment.
		/// RandomEffectsPropertyGroup trims the trailing space when it adds this text.
		/// </summary>
		public override string GARRETRACode()
		{
			StringBuilder sb=new StringBuilder();
			for(int i=0; i< this.Properties.Count; i++)
			{
				if(this.Properties[i].Name!="PropRandomConfidenceLimitValue")
				{
					sb.Append(this.Properties[i].GARRETRACode());
					sb.Append(" ");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Turns the confidence percentage into an ALPHA proportion: 95 gives (100-95)/100 = 0.05,
		/// so the result is "ALPHA=0.05", and 90 gives "ALPHA=0.1".
		/// </summary>
		private string ConvertAlpha()
		{
			StringBuilder sb=new StringBuilder();

			PropertyDouble PD=this.Properties["PropRandomConfidenceLimitValue"] as PropertyDouble;
			sb.Append(PD.GARRETRAOption);
			sb.Append("=");
    
			double alpha=(100.0-PD.Value)/100.0;
			// The program takes a decimal point whatever the user's culture.
			sb.Append(alpha.ToString(System.Globalization.CultureInfo.InvariantCulture));
    
			return sb.ToString();
		}

	}
	/// <summary>
	/// Property group that builds the REPEATED statement.
	/// </summary>
	public class RepeatedEffectsPropertyGroup: PropertyGroup
	{
		private TaskStringClass _ts = new TaskStringClass();
		public RepeatedEffectsPropertyGroup(TaskModel model): base(model)
		{
			DefineProperties();
		}
		public RepeatedEffectsPropertyGroup(string name, TaskModel model): base(name, model)
		{
			DefineProperties();
		}

		/// <summary>
		/// Same layout as the RANDOM group, without the matrix flags or the confidence limits, and
		/// with SUBJECT added before TYPE.
		/// </summary>
		private void DefineProperties()
		{
			

			this.Description = TaskString("NoEffectsSelected");


			PropertyGroup pg = new PropertyGroup("ClassEffectsCategory", this.Model);
			pg.Description = TaskString("ClassEffectsCategory.Description");
			this.Properties.Add(pg);
			
			//The Effects property group
			PropertyOptionList ll = new PropertyOptionList("Effects", this);
			ll.Description = TaskString("Effects.Description");
			// Only RoleCLASS variables are offered, and MutuallyExclusive true allows a single
			// repeated effect.
			ll.Options.StateObjectsToPopulateFrom.Add(this.Model.State.Roles["RoleCLASS"]);
			ll.MutuallyExclusive = true;
			ll.StateChanged+=new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			pg.Properties.Add(ll);
			

			//Subject=  I.e. name of variable identifying subjects
			PropertyGroup pgsubject= new PropertyGroup("PropSubjectGroup", this.Model);
			pgsubject.Description=TaskString("PropSubjectGroup.Description");


			this.Properties.Add(pgsubject);

			PropertyOptionList subjectlist = new PropertyOptionList("PropSubject", this.Model);
			subjectlist.Description=TaskString("PropSubject.Description");
			subjectlist.ShowEquals=true;
			subjectlist.GARRETRAOption = "SUBJECT";//set to SUBJECT to gererate SUBJECT= in code
			subjectlist.ShowGARRETRAOption=true;
			subjectlist.MutuallyExclusive=true;
			subjectlist.NullSelectionIsValid=true;//Subject is optional
			// The description and code depend on the order of the children added here, since
			// GARRETRACode walks them in sequence.
			subjectlist.Options.StateObjectsToPopulateFrom.Add(this.Model.State.Roles["RoleCLASS"]);//this makes the Subject Option from the classifcation var
			pgsubject.Properties.Add(subjectlist);

			//Covariance structure: Type= VC UN ...
			PropertyGroup pgtype= new PropertyGroup("PropCovariates", this.Model);
			pgtype.Description= TaskString("PropCovariates.Description"); 
			this.Properties.Add(pgtype);

			PropertyOptionList typelist = new PropertyOptionList("PropCovariatesOptions", this.Model);

			typelist.Description= TaskString("PropCovariatesOptions.Description");
			typelist.GARRETRAOption = "TYPE";//TYPE=    
			typelist.ShowGARRETRAOption=true;
			typelist.ShowEquals=true;
			typelist.Options.Add("VC", "VC", TaskString("VC.Description"));
			typelist.Options.Add("UN", "UN", TaskString("UN.Description"));
			typelist.Options.Add("ANTE_1_","ANTE(1)", TaskString("ANTE_1_.Description"));
			typelist.Options.Add("AR_1_", "AR(1)", TaskString("AR_1_.Description"));
			typelist.Options.Add("ARH_1_", "ARH(1)", TaskString("ARH_1_.Description"));
			typelist.Options.Add("ARMA_1_1_", "ARMA(1,1)", TaskString("ARMA_1_1_.Description"));
			typelist.Options.Add("CS", "CS", TaskString("CS.Description"));
			typelist.Options.Add("CSH", "CSH", TaskString("CSH.Description"));
			typelist.Options.Add("HF", "HF", TaskString("HF.Description"));
			typelist.Options.Add("TOEP", "TOEP", TaskString("TOEP.Description"));
			typelist.Options.Add("UNR", "UNR", TaskString("UNR.Description"));
			// VC is the default covariance type, as in the RANDOM group.
			typelist.Value = typelist.Options["VC"];

			pgtype.Properties.Add(typelist);


			//Group effects
			PropertyGroup pgroupeffects = new PropertyGroup("PropGroupEffectsGroup", this.Model);
			pgroupeffects.Description=TaskString("PropGroupEffectsGroup.Description");
			pgroupeffects.GARRETRAOption = "GROUP";
			pgroupeffects.ShowGARRETRAOption=true;
			pgroupeffects.ShowEquals=true;
			this.Properties.Add(pgroupeffects);

			//Effect name
			PropertyOptionList groupeffectslist = new PropertyOptionList("PropGroupEffects", this);
			groupeffectslist.Description=TaskString("PropGroupEffects.Description");
			groupeffectslist.Options.StateObjectsToPopulateFrom.Add(this.Model.State.Roles["RoleCLASS"]);
			groupeffectslist.MutuallyExclusive=true;
			groupeffectslist.NullSelectionIsValid=true;//group effects is optional
			groupeffectslist.StateChanged+=new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			this.StateChanged+=new StateChangedEventHandler(SelectedClassEffectsStateChanged);
			pgroupeffects.Properties.Add(groupeffectslist);
		}

		private string TaskString(string key)
		{
			return _ts.TaskString(key);
		}

		/// <summary>
		/// The description lists only the selected repeated effects, each followed by a space, or
		/// falls back to the NoEffectsSelected text.
		/// </summary>
		private void UpdateDescription()
		{
			//Updates the group description with the currently selected effects using the Repeated qualifier
			//Grabbing the PropertyOptionList which is in the separate group on the overall properties

			PropertyOptionList POL=(this.GetPropertyGroup("ClassEffectsCategory")).GetPropertyOptionList("Effects");
			string d = string.Empty;
			foreach (PropertyOptionList.Option opt in POL.Options)
			{
				if (opt.Selected)
					d += opt.GARRETRAOption + " ";
			}
			if (d == string.Empty)
			{
				d = TaskString("NoEffectsSelected");
			}
			this.Description = d;
		}

		private void SelectedClassEffectsStateChanged(object sender, StateChangedEventArgs e)
		{
			if (e.EventType == StateChangedEventType.CollectionModified || e.EventType == StateChangedEventType.SelectionChanged)
			{
				UpdateDescription();
			}
		}

		/// <summary>
		/// Mirrors the RANDOM version: empty when Condition is false, otherwise REPEATED, the
		/// selected effect, "/ ", then the other children trimmed and space-joined in insertion
		/// order. With effect T selected the text begins "REPEATED T / ".
		/// </summary>
		public override string GARRETRACode()
		{
			StringBuilder sb = new StringBuilder();

			if (this.Condition.Value)
			{
				sb.Append("REPEATED ");
				//Effect terms
				PropertyOptionList POL=(this.GetPropertyGroup("ClassEffectsCategory")).GetPropertyOptionList("Effects");

				foreach (PropertyOptionList.Option opt in POL.Options)
				{
					if (opt.Selected)
					{
						sb.Append(opt.GARRETRAOption);
						sb.Append(" ");
					}
				}

				sb.Append("/ ");

				//TYPE=, Subject=, Group= Matrix option, and Solution Options 
				string codestub = string.Empty;
				{
					bool firstone = true;
					for (int i = 0; i < this.Properties.Count; i++)
					{
						if (this.Properties[i].Name != "ClassEffectsCategory")
						{						
							// TabCount is swapped to 1 only for this call and then restored
							// afterwards.
							int originalTabCount = this.Properties[i].TabCount;
							this.Properties[i].TabCount = 1;
							codestub = this.Properties[i].GARRETRACode();
							 this.Properties[i].TabCount =originalTabCount;
							if(codestub!=string.Empty)
							{
								codestub=codestub.Trim();
								if (!firstone && !sb.ToString().EndsWith(Environment.NewLine))
									sb.Append(" ");

								sb.Append(codestub);
								firstone=false;
							}
						}
					}
				}
			}//end Condition.Value 
			return sb.ToString();
		}//end method GARRETRACode()

	}//end class RepeatedEffectsPropertyGroup


	#endregion
	#endregion

}//end namespace
