using System.Collections;
using System.Text;
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A choice among options, one (MutuallyExclusive) or several. The options are either
	/// added by the task or taken from the state objects in Options.StateObjectsToPopulateFrom
	/// (the variables of a role, the effects of a model, the columns of a dataset). Its code is
	/// "[OPTION=]" and the codes of the options selected.
	/// </summary>
	public class PropertyOptionList : Property
	{
		public enum EffectsFilter
		{
			None,
			vaSingleWord,
			Nominal,
			CLASS
		}

		private OptionCollection m_Options;
		private bool m_bMutuallyExclusive = true;
		private bool m_bAllowReordering;
		private bool m_bNullSelectionIsValid;
		private bool m_bSuppressCodeWhenNoOptions;

		public PropertyOptionList(string name, TaskModel model)
			: base(name, model)
		{
			m_Options = new OptionCollection(this);
		}

		public PropertyOptionList(string name, PropertyGroup owner)
			: base(name, owner)
		{
			m_Options = new OptionCollection(this);
		}

		public OptionCollection Options
		{
			get { return m_Options; }
		}

		public bool MutuallyExclusive
		{
			get { return m_bMutuallyExclusive; }
			set { m_bMutuallyExclusive = value; }
		}

		public bool AllowReordering
		{
			get { return m_bAllowReordering; }
			set { m_bAllowReordering = value; }
		}

		public bool NullSelectionIsValid
		{
			get { return m_bNullSelectionIsValid; }
			set { m_bNullSelectionIsValid = value; }
		}

		public bool SuppressCodeWhenNoOptions
		{
			get { return m_bSuppressCodeWhenNoOptions; }
			set { m_bSuppressCodeWhenNoOptions = value; }
		}

		/// <summary>
		/// The first option selected (null for none); setting it selects that option alone.
		/// </summary>
		public Option Value
		{
			get
			{
				foreach (Option o in m_Options)
					if (o.Selected)
						return o;
				return null;
			}
			set
			{
				foreach (Option o in m_Options)
					o.SetSelected(o == value);
				OnValueChanged();
			}
		}

		/// <summary>
		/// The index of the first option selected; -1 selects none.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				for (int i = 0; i < m_Options.Count; i++)
					if (m_Options[i].Selected)
						return i;
				return -1;
			}
			set { Value = value >= 0 && value < m_Options.Count ? m_Options[value] : null; }
		}

		protected override string CodeText()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Option o in m_Options)
			{
				if (!o.Selected || !o.Condition.Value || o.GARRETRAOption.Length == 0)
					continue;
				if (sb.Length > 0)
					sb.Append(' ');
				sb.Append(o.GARRETRAOption);
			}
			if (sb.Length == 0)
				return string.Empty;
			return OptionPrefix() + sb.ToString();
		}

		internal void OptionSelectionChanged(Option option)
		{
			if (m_bMutuallyExclusive && option.Selected)
				foreach (Option o in m_Options)
					if (o != option)
						o.SetSelected(false);
			OnValueChanged();
		}

		internal void OptionsRebuilt()
		{
			OnStateChanged(new StateChangedEventArgs(StateChangedEventType.OptionChanged));
		}

		protected internal override void SaveState(XmlElement element)
		{
			foreach (Option o in m_Options)
			{
				XmlElement opt = element.OwnerDocument.CreateElement("Option");
				opt.SetAttribute("Name", o.Name);
				opt.SetAttribute("Selected", o.Selected ? "1" : "0");
				element.AppendChild(opt);
			}
		}

		/// <summary>
		/// Selects the options saved as selected, and no other, in the order saved.
		/// </summary>
		protected internal override void LoadState(XmlElement element)
		{
			foreach (Option o in m_Options)
				o.SetSelected(false);
			int position = 0;
			foreach (XmlElement opt in element.SelectNodes("Option"))
			{
				Option o = m_Options[opt.GetAttribute("Name")];
				if (o == null)
					continue;
				o.SetSelected(opt.GetAttribute("Selected") == "1");
				m_Options.Move(o, position++);
			}
			OnValueChanged();
		}

		/// <summary>
		/// One option of the list.
		/// </summary>
		public class Option : StateObject
		{
			private PropertyOptionList m_List;
			private string m_strCode;
			private bool m_bSelected;
			private object m_RelatedObject;

			public Option(PropertyOptionList list, string name, string code, string description, object relatedObject)
				: base(name, list.Model)
			{
				m_List = list;
				m_strCode = code == null ? string.Empty : code;
				Description = description;
				m_RelatedObject = relatedObject;
			}

			public PropertyOptionList List
			{
				get { return m_List; }
			}

			public bool Selected
			{
				get { return m_bSelected; }
				set
				{
					if (m_bSelected == value)
						return;
					m_bSelected = value;
					m_List.OptionSelectionChanged(this);
				}
			}

			internal void SetSelected(bool selected)
			{
				m_bSelected = selected;
			}

			/// <summary>
			/// The option's code.
			/// </summary>
			public string GARRETRAOption
			{
				get { return m_strCode; }
			}

			/// <summary>
			/// The variable or effect the option was made from (null for an option added).
			/// </summary>
			public object RelatedObject
			{
				get { return m_RelatedObject; }
			}

			public override string ToString()
			{
				return Description;
			}
		}

		/// <summary>
		/// The options, in order and by name. When StateObjectsToPopulateFrom names state
		/// objects, the options are made anew from them on each use, keeping the selection and
		/// order of the options whose name stays.
		/// </summary>
		public class OptionCollection : IEnumerable
		{
			private PropertyOptionList m_List;
			private ArrayList m_lstOptions = new ArrayList();
			private ArrayList m_lstPopulateFrom = new ArrayList();
			private EffectsFilter m_EffectsFilter = PropertyOptionList.EffectsFilter.None;

			public OptionCollection(PropertyOptionList list)
			{
				m_List = list;
			}

			public ArrayList StateObjectsToPopulateFrom
			{
				get { return m_lstPopulateFrom; }
			}

			public EffectsFilter EffectsFilter
			{
				get { return m_EffectsFilter; }
				set { m_EffectsFilter = value; }
			}

			public int Count
			{
				get
				{
					Populate();
					return m_lstOptions.Count;
				}
			}

			public Option this[int i]
			{
				get
				{
					Populate();
					return (Option)m_lstOptions[i];
				}
			}

			public Option this[string key]
			{
				get
				{
					Populate();
					foreach (Option o in m_lstOptions)
						if (o.Name == key)
							return o;
					return null;
				}
			}

			public bool AnySelected
			{
				get
				{
					foreach (Option o in this)
						if (o.Selected)
							return true;
					return false;
				}
			}

			public Option Add(string name, string code, string description)
			{
				return Add(name, code, description, false);
			}

			public Option Add(string name, string code, string description, bool selected)
			{
				Option o = new Option(m_List, name, code, description, null);
				m_lstOptions.Add(o);
				if (selected)
					o.Selected = true;
				return o;
			}

			internal void Move(Option o, int position)
			{
				m_lstOptions.Remove(o);
				m_lstOptions.Insert(System.Math.Min(position, m_lstOptions.Count), o);
			}

			public IEnumerator GetEnumerator()
			{
				Populate();
				return m_lstOptions.GetEnumerator();
			}

			/// <summary>
			/// Makes the options anew from the state objects to populate from.
			/// </summary>
			private void Populate()
			{
				if (m_lstPopulateFrom.Count == 0)
					return;
				ArrayList fresh = new ArrayList();
				foreach (object source in m_lstPopulateFrom)
				{
					if (source is Role)
						foreach (Variable v in ((Role)source).Variables)
							fresh.Add(new Option(m_List, v.Name, v.CodeName, v.DisplayName, v));
					else if (source is Dataset)
						foreach (Variable v in ((Dataset)source).Columns)
							fresh.Add(new Option(m_List, v.Name, v.CodeName, v.DisplayName, v));
					else if (source is PropertyGLMEffects)
						foreach (PropertyGLMEffects.Effect e in ((PropertyGLMEffects)source).Effects)
							if (Passes(e))
								fresh.Add(new Option(m_List, e.Name, e.Name, e.FriendlyName, e));
				}
				ArrayList result = new ArrayList();
				// Options that stay keep their place, selection and condition.
				foreach (Option old in m_lstOptions)
					foreach (Option o in fresh)
						if (o.Name == old.Name && !ContainsName(result, o.Name))
							result.Add(old);
				foreach (Option o in fresh)
					if (!ContainsName(result, o.Name))
						result.Add(o);
				bool changed = result.Count != m_lstOptions.Count;
				for (int i = 0; !changed && i < result.Count; i++)
					changed = result[i] != m_lstOptions[i];
				m_lstOptions = result;
				if (changed)
					m_List.OptionsRebuilt();
			}

			private bool Passes(PropertyGLMEffects.Effect e)
			{
				switch (m_EffectsFilter)
				{
					case PropertyOptionList.EffectsFilter.vaSingleWord:
						return e.Ways == 1;
					case PropertyOptionList.EffectsFilter.Nominal:
					case PropertyOptionList.EffectsFilter.CLASS:
						return e.ClassOnly;
					default:
						return true;
				}
			}

			private static bool ContainsName(ArrayList options, string name)
			{
				foreach (Option o in options)
					if (o.Name == name)
						return true;
				return false;
			}
		}
	}
}
