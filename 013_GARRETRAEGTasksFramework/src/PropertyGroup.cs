using System.Text;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A named group of properties; its code is its children's code in order, parted by a space
	/// where one ends on the line the next begins.
	/// </summary>
	public class PropertyGroup : Property
	{
		private PropertyCollection m_Properties;
		private bool m_bMemberStoredProcessDescriptionsIncludeParent;

		public PropertyGroup(TaskModel model)
			: this(string.Empty, model)
		{
		}

		public PropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
			Init();
		}

		public PropertyGroup(string name, PropertyGroup owner)
			: base(name, owner)
		{
			Init();
		}

		private void Init()
		{
			m_Properties = new PropertyCollection(this);
			AppendCRLF = false;
			ShowGARRETRAOption = true;
		}

		public PropertyCollection Properties
		{
			get { return m_Properties; }
		}

		public bool MemberStoredProcessDescriptionsIncludeParent
		{
			get { return m_bMemberStoredProcessDescriptionsIncludeParent; }
			set { m_bMemberStoredProcessDescriptionsIncludeParent = value; }
		}

		public override string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			foreach (Property p in m_Properties)
			{
				string code = p.GARRETRACode();
				// Codes that end on the same line are parted by a space (HTYPE=1 3).
				if (sb.Length > 0 && code.Length > 0 && !char.IsWhiteSpace(sb[sb.Length - 1]) && !char.IsWhiteSpace(code[0]))
					sb.Append(' ');
				sb.Append(code);
			}
			if (sb.Length == 0)
				return string.Empty;
			// A group of a variable's settings with no option of its own gives the variable its
			// values (UNITS Age=2) when it shows the equals sign.
			string prefix = OptionPrefix();
			if (prefix.Length == 0 && ShowEquals && Owner is VariableProperties)
				prefix = "=";
			return Decorate(prefix + sb.ToString());
		}

		public PropertyBool GetPropertyBool(string name) { return m_Properties.GetPropertyBool(name); }
		public PropertyCodeFragment GetPropertyCodeFragment(string name) { return m_Properties.GetPropertyCodeFragment(name); }
		public PropertyConfidenceLevel GetPropertyConfidenceLevel(string name) { return m_Properties.GetPropertyConfidenceLevel(name); }
		public PropertyDouble GetPropertyDouble(string name) { return m_Properties.GetPropertyDouble(name); }
		public PropertyGroup GetPropertyGroup(string name) { return m_Properties.GetPropertyGroup(name); }
		public PropertyOptionList GetPropertyOptionList(string name) { return m_Properties.GetPropertyOptionList(name); }
		public PropertyString GetPropertyString(string name) { return m_Properties.GetPropertyString(name); }
		public PropertyUserItemList GetPropertyUserItemList(string name) { return m_Properties[name] as PropertyUserItemList; }
	}
}
