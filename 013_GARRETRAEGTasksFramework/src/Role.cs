using System;
using System.Text;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A role of the task (dependent, independent, BY, ...): the variables assigned to it and
	/// how its statement is written.
	/// </summary>
	public class Role : StateObject
	{
		[Flags]
		public enum RoleTypes
		{
			Numeric = 1,
			Character = 2,
			Binary = 4,
			ContinuousCount = 8,
			DiscreteCount = 16,
			NominalOrInterval = 32,
			AllMeasurements = Numeric | Character
		}

		private VariableCollection m_Variables;
		private VariablePropertiesCollection m_VariableProperties = new VariablePropertiesCollection();
		private StateConditionCollection m_Conditions;
		private RoleTypes m_Type = RoleTypes.AllMeasurements;
		private Type m_VariablePropertiesType;
		private string m_strLabel = string.Empty;
		private string m_strGARRETRAOption;
		private int m_nMinNumVars;
		private int m_nMaxNumVars;
		private bool m_bAllowCustomCode;
		private bool m_bAppendCRLF = true;
		private bool m_bAppendSemicolon = true;
		private bool m_bAppendSlash;
		private bool m_bIncludePropertiesCode;
		private bool m_bOneStatementPerVariable;
		private bool m_bShowEquals;
		private bool m_bSuppressVariablesWithNoPropertiesCode;

		public Role(string name, TaskModel model)
			: base(name, model)
		{
			m_Variables = new VariableCollection(this);
			m_Conditions = new StateConditionCollection(this);
			// RoleBY writes BY, RoleFREQ writes FREQ, ...
			m_strGARRETRAOption = name.StartsWith("Role") ? name.Substring(4) : name;
		}

		public VariableCollection Variables
		{
			get { return m_Variables; }
		}

		/// <summary>
		/// The settings of each variable, made from VariablePropertiesType as it is assigned.
		/// </summary>
		public VariablePropertiesCollection VariableProperties
		{
			get { return m_VariableProperties; }
		}

		/// <summary>
		/// Condition 0 decides whether the role's statement is written in the procedure;
		/// condition 1 whether it is written in the plots.
		/// </summary>
		public StateConditionCollection Conditions
		{
			get { return m_Conditions; }
		}

		public RoleTypes Type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public Type VariablePropertiesType
		{
			get { return m_VariablePropertiesType; }
			set { m_VariablePropertiesType = value; }
		}

		public string Label
		{
			get { return m_strLabel; }
			set { m_strLabel = value; }
		}

		public string GARRETRAOption
		{
			get { return m_strGARRETRAOption; }
			set { m_strGARRETRAOption = value; }
		}

		/// <summary>
		/// The least number of variables the task needs in the role.
		/// </summary>
		public int MinNumVars
		{
			get { return m_nMinNumVars; }
			set { m_nMinNumVars = value; }
		}

		/// <summary>
		/// The most variables the role takes; 0 for no limit.
		/// </summary>
		public int MaxNumVars
		{
			get { return m_nMaxNumVars; }
			set { m_nMaxNumVars = value; }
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

		public bool AppendSlash
		{
			get { return m_bAppendSlash; }
			set { m_bAppendSlash = value; }
		}

		public bool IncludePropertiesCode
		{
			get { return m_bIncludePropertiesCode; }
			set { m_bIncludePropertiesCode = value; }
		}

		public bool OneStatementPerVariable
		{
			get { return m_bOneStatementPerVariable; }
			set { m_bOneStatementPerVariable = value; }
		}

		public bool ShowEquals
		{
			get { return m_bShowEquals; }
			set { m_bShowEquals = value; }
		}

		public bool SuppressVariablesWithNoPropertiesCode
		{
			get { return m_bSuppressVariablesWithNoPropertiesCode; }
			set { m_bSuppressVariablesWithNoPropertiesCode = value; }
		}

		/// <summary>
		/// The names of the variables, separated by blanks.
		/// </summary>
		public string ValueAsString
		{
			get { return m_Variables.GetVars(); }
		}

		/// <summary>
		/// The role's statement in the procedure (condition 0).
		/// </summary>
		public string GARRETRACode(TaskModel model)
		{
			return GARRETRACode(model, 0);
		}

		/// <summary>
		/// The role's statement ("\tBY a b;"), or nothing when it has no variables or condition
		/// index is false.
		/// </summary>
		public string GARRETRACode(TaskModel model, int index)
		{
			if (m_Variables.Count == 0 || !m_Conditions[index].Value)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			StringBuilder vars = new StringBuilder();
			for (int i = 0; i < m_Variables.Count; i++)
			{
				string code = m_Variables[i].CodeName;
				if (m_bIncludePropertiesCode && i < m_VariableProperties.Count)
				{
					string properties = m_VariableProperties[i].GARRETRACode().Trim();
					if (properties.Length == 0 && m_bSuppressVariablesWithNoPropertiesCode)
						continue;
					if (properties.Length > 0)
						code += " " + properties;
				}
				if (m_bOneStatementPerVariable)
					sb.Append(Statement(code));
				else
					vars.Append(vars.Length > 0 ? " " : string.Empty).Append(code);
			}
			if (!m_bOneStatementPerVariable && vars.Length > 0)
				sb.Append(Statement(vars.ToString()));
			return sb.ToString();
		}

		private string Statement(string vars)
		{
			StringBuilder sb = new StringBuilder("\t");
			sb.Append(m_strGARRETRAOption).Append(m_bShowEquals ? '=' : ' ').Append(vars);
			if (m_bAppendSlash)
				sb.Append(" /");
			if (m_bAppendSemicolon)
				sb.Append(';');
			if (m_bAppendCRLF)
				sb.Append("\r\n");
			return sb.ToString();
		}

		internal void VariableAdded(int index, Variable v)
		{
			if (m_VariablePropertiesType == null)
				return;
			VariableProperties vp = (VariableProperties)Activator.CreateInstance(m_VariablePropertiesType, new object[] { v.Name, Model });
			m_VariableProperties.Insert(index, vp);
		}

		internal void VariableRemoved(int index)
		{
			if (index < m_VariableProperties.Count)
				m_VariableProperties.RemoveAt(index);
		}

		internal void RaiseRoleChanged(StateChangedEventType type, Variable v)
		{
			OnStateChanged(new RoleChangedEventArgs(type, this, v));
		}
	}
}
