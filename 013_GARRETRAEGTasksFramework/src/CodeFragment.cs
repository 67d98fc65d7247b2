using System;
using System.Globalization;
using System.Reflection;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A piece of program text with string.Format placeholders. Each parameter names a member
	/// (method or property, public or not) of a target object; it is read when the code is made,
	/// so the text follows the state.
	/// </summary>
	public class CodeFragment : StateObject
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

		private PropertyCodeFragment m_Owner;
		private string m_strCode = string.Empty;
		private int m_nParameterCount;
		private object[] m_Targets = new object[0];
		private string[] m_MemberNames = new string[0];
		private object[][] m_Arguments = new object[0][];

		public CodeFragment(PropertyCodeFragment owner)
			: base(string.Empty, owner == null ? null : owner.Model)
		{
			m_Owner = owner;
		}

		public PropertyCodeFragment Owner
		{
			get { return m_Owner; }
		}

		public string Code
		{
			get { return m_strCode; }
			set { m_strCode = value == null ? string.Empty : value; }
		}

		public int ParameterCount
		{
			get { return m_nParameterCount; }
			set
			{
				m_nParameterCount = value;
				Array.Resize(ref m_Targets, value);
				Array.Resize(ref m_MemberNames, value);
				Array.Resize(ref m_Arguments, value);
			}
		}

		/// <summary>
		/// Parameter index is the value of member memberName of target, called with args.
		/// </summary>
		public void SetParameter(int index, object target, string memberName, params object[] args)
		{
			if (index >= m_nParameterCount)
				ParameterCount = index + 1;
			m_Targets[index] = target;
			m_MemberNames[index] = memberName;
			m_Arguments[index] = args == null ? new object[0] : args;
		}

		/// <summary>
		/// The text with its parameters filled in; empty while its condition is false.
		/// </summary>
		public string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			if (m_nParameterCount == 0)
				return m_strCode;
			object[] values = new object[m_nParameterCount];
			for (int i = 0; i < m_nParameterCount; i++)
				values[i] = ReadParameter(i);
			return string.Format(CultureInfo.InvariantCulture, m_strCode, values);
		}

		private object ReadParameter(int i)
		{
			object target = m_Targets[i];
			string name = m_MemberNames[i];
			if (target == null || name == null)
				return string.Empty;
			object[] args = m_Arguments[i];
			Type type = target.GetType();
			if (args.Length == 0)
			{
				PropertyInfo pi = FindProperty(type, name);
				if (pi != null)
					return pi.GetValue(target, null);
			}
			foreach (MethodInfo mi in MethodsOf(type, name))
			{
				ParameterInfo[] pars = mi.GetParameters();
				if (pars.Length != args.Length)
					continue;
				bool fits = true;
				for (int p = 0; p < pars.Length && fits; p++)
					fits = args[p] == null || pars[p].ParameterType.IsInstanceOfType(args[p]);
				if (fits)
					return mi.Invoke(target, args);
			}
			throw new MissingMemberException(type.FullName, name);
		}

		private static PropertyInfo FindProperty(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				PropertyInfo pi = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (pi != null && pi.GetIndexParameters().Length == 0)
					return pi;
			}
			return null;
		}

		private static System.Collections.ArrayList MethodsOf(Type type, string name)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Members | BindingFlags.DeclaredOnly))
					if (mi.Name == name)
						list.Add(mi);
			return list;
		}
	}
}
