using System;
using System.Collections;
using System.Text;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// Variables in order and by name (names compare without case, as the server's do): the
	/// variables of a role or the columns of a dataset. A role's collection tells the role of
	/// each change, for the kinds that AllowedEvents holds.
	/// </summary>
	public class VariableCollection : IEnumerable
	{
		private Role m_Role;
		private ArrayList m_lstVariables = new ArrayList();
		private ArrayList m_lstAllowedEvents = new ArrayList();

		public VariableCollection()
		{
			m_lstAllowedEvents.Add(StateChangedEventType.VariableAdded);
			m_lstAllowedEvents.Add(StateChangedEventType.VariableRemoved);
			m_lstAllowedEvents.Add(StateChangedEventType.DataChanged);
		}

		internal VariableCollection(Role role)
			: this()
		{
			m_Role = role;
		}

		public ArrayList AllowedEvents
		{
			get { return m_lstAllowedEvents; }
		}

		public int Count
		{
			get { return m_lstVariables.Count; }
		}

		public Variable this[int i]
		{
			get { return (Variable)m_lstVariables[i]; }
		}

		public virtual Variable this[string name]
		{
			get
			{
				foreach (Variable v in m_lstVariables)
					if (string.Compare(v.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
						return v;
				return null;
			}
		}

		public bool Contains(string name)
		{
			foreach (Variable v in m_lstVariables)
				if (string.Compare(v.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
					return true;
			return false;
		}

		public void Add(Variable v)
		{
			if (v == null)
				return;
			m_lstVariables.Add(v);
			if (m_Role != null)
				m_Role.VariableAdded(m_lstVariables.Count - 1, v);
			Raise(StateChangedEventType.VariableAdded, v);
		}

		public void Add(VariableCollection vars)
		{
			foreach (Variable v in vars)
				Add(v);
		}

		public void RemoveAt(int i)
		{
			Variable v = this[i];
			m_lstVariables.RemoveAt(i);
			if (m_Role != null)
				m_Role.VariableRemoved(i);
			Raise(StateChangedEventType.VariableRemoved, v);
		}

		public void Clear()
		{
			while (m_lstVariables.Count > 0)
				RemoveAt(m_lstVariables.Count - 1);
		}

		private void Raise(StateChangedEventType type, Variable v)
		{
			if (m_Role == null)
				return;
			if (m_lstAllowedEvents.Contains(type))
				m_Role.RaiseRoleChanged(type, v);
			if (m_lstAllowedEvents.Contains(StateChangedEventType.DataChanged))
				m_Role.RaiseRoleChanged(StateChangedEventType.DataChanged, v);
		}

		/// <summary>
		/// The names as the program writes them, separated by blanks.
		/// </summary>
		public string GetVars()
		{
			return GetVars(' ');
		}

		public string GetVars(char separator)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Variable v in m_lstVariables)
			{
				if (sb.Length > 0)
					sb.Append(separator);
				sb.Append(v.CodeName);
			}
			return sb.ToString();
		}

		/// <summary>
		/// One new column name for each variable: "_" and the prefix in lower case, numbered
		/// from 1 (_predicted1 _predicted2 ...).
		/// </summary>
		public string BuildOutVarnamesFromCount(string prefix)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 1; i <= m_lstVariables.Count; i++)
			{
				if (sb.Length > 0)
					sb.Append(' ');
				sb.Append('_').Append(prefix.ToLowerInvariant()).Append(i);
			}
			return sb.ToString();
		}

		/// <summary>
		/// One new column name for each variable: the prefix, "_" and the variable's name, cut
		/// to the 32 characters a name may have (PREDICTED_Weight ...).
		/// </summary>
		public string BuildOutVarnamesFromNames(string prefix)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Variable v in m_lstVariables)
			{
				string name = prefix + "_" + v.Name;
				if (name.Length > 32)
					name = name.Substring(0, 32);
				if (sb.Length > 0)
					sb.Append(' ');
				sb.Append(Utilities.UtilityFunctions.GARRETRAValidLiteral(name));
			}
			return sb.ToString();
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstVariables.GetEnumerator();
		}
	}
}
