using System;
using System.Text;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A setting of a task: its value, how it is written into the program and when.
	/// </summary>
	public abstract class Property : StateObject
	{
		public enum ValidationType
		{
			None,
			vaStrictAndNonZero,
			Range,
			MinMax,
			Double
		}

		private PropertyGroup m_Owner;
		private bool m_bAllowCustomCode;
		private bool m_bAppendCRLF = true;
		private bool m_bAppendSemicolon;
		private bool m_bAppendSpace;
		private bool m_bHideWhenConditionFalse;
		private bool m_bParameterized;
		private bool m_bShowEquals = true;
		private bool m_bShowGARRETRAOption = true;
		private int m_nTabCount;
		private string m_strCustomCodeName = string.Empty;
		private string m_strGARRETRAOption = string.Empty;
		private string m_strStoredProcessDescription = string.Empty;

		protected Property(string name, TaskModel model)
			: base(name, model)
		{
		}

		protected Property(string name, PropertyGroup owner)
			: base(name, owner == null ? null : owner.Model)
		{
			m_Owner = owner;
		}

		/// <summary>
		/// The group that holds this property (null at the top of the state).
		/// </summary>
		public PropertyGroup Owner
		{
			get { return m_Owner; }
			set { m_Owner = value; }
		}

		public override TaskModel Model
		{
			get
			{
				if (base.Model == null && m_Owner != null)
					return m_Owner.Model;
				return base.Model;
			}
			set { base.Model = value; }
		}

		public bool AllowCustomCode
		{
			get { return m_bAllowCustomCode; }
			set { m_bAllowCustomCode = value; }
		}

		public bool AppendCRLF
		{
			get { return m_bAppendCRLF; }
			set { m_bAppendCRLF = value; }
		}

		public bool AppendSemicolon
		{
			get { return m_bAppendSemicolon; }
			set { m_bAppendSemicolon = value; }
		}

		public bool AppendSpace
		{
			get { return m_bAppendSpace; }
			set { m_bAppendSpace = value; }
		}

		public bool HideWhenConditionFalse
		{
			get { return m_bHideWhenConditionFalse; }
			set { m_bHideWhenConditionFalse = value; }
		}

		public bool Parameterized
		{
			get { return m_bParameterized; }
			set { m_bParameterized = value; }
		}

		public bool ShowEquals
		{
			get { return m_bShowEquals; }
			set { m_bShowEquals = value; }
		}

		public bool ShowGARRETRAOption
		{
			get { return m_bShowGARRETRAOption; }
			set { m_bShowGARRETRAOption = value; }
		}

		public int TabCount
		{
			get { return m_nTabCount; }
			set { m_nTabCount = value; }
		}

		public string CustomCodeName
		{
			get { return m_strCustomCodeName; }
			set { m_strCustomCodeName = value; }
		}

		public string GARRETRAOption
		{
			get { return m_strGARRETRAOption; }
			set { m_strGARRETRAOption = value == null ? string.Empty : value; }
		}

		public string StoredProcessDescription
		{
			get { return m_strStoredProcessDescription; }
			set { m_strStoredProcessDescription = value; }
		}

		/// <summary>
		/// The property's code: empty while its condition is false or it has nothing to say,
		/// else the tabs, the code and the ending the flags ask for.
		/// </summary>
		public virtual string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			return Decorate(CodeText());
		}

		/// <summary>
		/// One piece of the property's code; a property of one piece gives all of it.
		/// </summary>
		public virtual string GARRETRACode(int index)
		{
			return GARRETRACode();
		}

		public virtual string GARRETRACodeAll()
		{
			return GARRETRACode();
		}

		/// <summary>
		/// The bare code of the value, without tabs or ending.
		/// </summary>
		protected virtual string CodeText()
		{
			return string.Empty;
		}

		/// <summary>
		/// "OPTION=" or "OPTION " before a value, as ShowGARRETRAOption and ShowEquals say.
		/// </summary>
		protected string OptionPrefix()
		{
			if (!m_bShowGARRETRAOption || m_strGARRETRAOption.Length == 0)
				return string.Empty;
			return m_strGARRETRAOption + (m_bShowEquals ? "=" : " ");
		}

		protected string Decorate(string code)
		{
			return Decorate(code, m_bAppendCRLF);
		}

		protected string Decorate(string code, bool appendCRLF)
		{
			if (code == null || code.Length == 0)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			sb.Append('\t', m_nTabCount);
			sb.Append(code);
			if (m_bAppendSpace)
				sb.Append(' ');
			if (m_bAppendSemicolon)
				sb.Append(';');
			if (appendCRLF)
				sb.Append("\r\n");
			return sb.ToString();
		}

		/// <summary>
		/// A text of the string table of the assembly that defines this property's class, or
		/// else of its task.
		/// </summary>
		public string TaskString(string key)
		{
			try
			{
				return new TaskStringClass(GetType().Assembly).TaskString(key);
			}
			catch (ArgumentException)
			{
				return Model != null ? Model.TaskString(key) : key;
			}
		}

		/// <summary>
		/// Tells the listeners of this property and of its groups that the value changed.
		/// </summary>
		protected void OnValueChanged()
		{
			OnStateChanged(new StateChangedEventArgs(StateChangedEventType.ValueChanged));
		}

		protected internal override void OnStateChanged(StateChangedEventArgs e)
		{
			base.OnStateChanged(e);
			if (m_Owner != null)
				m_Owner.OnStateChanged(e);
		}

		/// <summary>
		/// Writes the value into the state XML (see TaskModel.XmlState).
		/// </summary>
		protected internal virtual void SaveState(System.Xml.XmlElement element)
		{
		}

		/// <summary>
		/// Reads the value back from the state XML.
		/// </summary>
		protected internal virtual void LoadState(System.Xml.XmlElement element)
		{
		}
	}
}
