using System.Collections;
using System.Collections.Specialized;
using System.Text;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The roles of a task by name, and the labels and formats the task gives variables.
	/// </summary>
	public class RoleCollection : IEnumerable
	{
		private ArrayList m_lstRoles = new ArrayList();
		private string m_strColumnsTitle = string.Empty;
		private string m_strRolesTitle = string.Empty;
		private ListDictionary m_Labels = new ListDictionary(System.StringComparer.OrdinalIgnoreCase);
		private ListDictionary m_Formats = new ListDictionary(System.StringComparer.OrdinalIgnoreCase);

		public string ColumnsTitle
		{
			get { return m_strColumnsTitle; }
			set { m_strColumnsTitle = value; }
		}

		public string RolesTitle
		{
			get { return m_strRolesTitle; }
			set { m_strRolesTitle = value; }
		}

		public int Count
		{
			get { return m_lstRoles.Count; }
		}

		public Role this[string name]
		{
			get
			{
				foreach (Role r in m_lstRoles)
					if (r.Name == name)
						return r;
				return null;
			}
		}

		public void Add(Role r)
		{
			m_lstRoles.Add(r);
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}

		/// <summary>
		/// Labels (variable name to text) the task gives variables in its output.
		/// </summary>
		public ListDictionary TaskLabels
		{
			get { return m_Labels; }
		}

		/// <summary>
		/// Formats (variable name to format) the task gives variables in its output.
		/// </summary>
		public ListDictionary TaskFormats
		{
			get { return m_Formats; }
		}

		/// <summary>
		/// The variables of all roles, each once.
		/// </summary>
		public VariableCollection AssignedVariables
		{
			get
			{
				VariableCollection all = new VariableCollection();
				foreach (Role r in m_lstRoles)
					foreach (Variable v in r.Variables)
						if (!all.Contains(v.Name))
							all.Add(v);
				return all;
			}
		}

		/// <summary>
		/// The LABEL and FORMAT statements for the labels and formats the task gives.
		/// </summary>
		public string FormatLabelCode()
		{
			StringBuilder sb = new StringBuilder();
			foreach (DictionaryEntry e in m_Labels)
				sb.AppendFormat("\tLABEL {0}=\"{1}\";\r\n", Utilities.UtilityFunctions.GARRETRAValidLiteral((string)e.Key), ((string)e.Value).Replace("\"", "\"\""));
			foreach (DictionaryEntry e in m_Formats)
				sb.AppendFormat("\tFORMAT {0} {1};\r\n", Utilities.UtilityFunctions.GARRETRAValidLiteral((string)e.Key), e.Value);
			return sb.ToString();
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstRoles.GetEnumerator();
		}
	}
}
