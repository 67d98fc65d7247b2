using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The condition language of the tasks, evaluated against the state as it is when asked:
	/// <list type="bullet">
	/// <item>operands: numbers, true, false, and paths of segments joined by '.':
	/// pGroup:Name (a group of the state, or of the group before; pGroup:container is the group
	/// that holds the object whose condition it is), then pBool:Name (its value), pOpList:Name.KEY
	/// (option KEY selected), pInt:Name (its value), pGLM:Name.maxWays or
	/// pGLM:Name.anyClassEffectWayIs(n), any(true) (a bool of the group is on); role:Name.count
	/// and roleCount:Name (the number of variables in a role);</item>
	/// <item>operators, loosest first: | then &amp; then = &gt; &lt; then ! and parentheses.</item>
	/// </list>
	/// A path to something that does not exist is false (0).
	/// </summary>
	internal class ConditionExpression
	{
		private static readonly Regex s_rxPath = new Regex(
			@"\G[A-Za-z_]\w*(?::\w+)?(?:\([^()]*\))?(?:\.\w+(?::\w+)?(?:\([^()]*\))?)*");
		private static readonly Regex s_rxNumber = new Regex(@"\G\d+(?:\.\d+)?");

		private string m_strText;
		private int m_nPos;
		private TaskModel m_Model;
		private StateObject m_Owner;

		private ConditionExpression(string text, TaskModel model, StateObject owner)
		{
			m_strText = text;
			m_Model = model;
			m_Owner = owner;
		}

		/// <summary>
		/// The value of the expression.
		/// </summary>
		/// <exception cref="FormatException">The expression is not of the language.</exception>
		internal static bool Evaluate(string expression, TaskModel model, StateObject owner)
		{
			ConditionExpression e = new ConditionExpression(expression, model, owner);
			double value = e.ParseOr();
			e.SkipBlanks();
			if (e.m_nPos < e.m_strText.Length)
				throw new FormatException("Unexpected '" + e.m_strText.Substring(e.m_nPos) + "' in condition " + expression);
			return value != 0;
		}

		private void SkipBlanks()
		{
			while (m_nPos < m_strText.Length && char.IsWhiteSpace(m_strText[m_nPos]))
				m_nPos++;
		}

		private bool Take(char c)
		{
			SkipBlanks();
			if (m_nPos < m_strText.Length && m_strText[m_nPos] == c)
			{
				m_nPos++;
				return true;
			}
			return false;
		}

		private double ParseOr()
		{
			double left = ParseAnd();
			while (Take('|'))
			{
				double right = ParseAnd();
				left = (left != 0 || right != 0) ? 1 : 0;
			}
			return left;
		}

		private double ParseAnd()
		{
			double left = ParseCompare();
			while (Take('&'))
			{
				double right = ParseCompare();
				left = (left != 0 && right != 0) ? 1 : 0;
			}
			return left;
		}

		private double ParseCompare()
		{
			double left = ParseUnary();
			if (Take('='))
				return left == ParseUnary() ? 1 : 0;
			if (Take('>'))
				return left > ParseUnary() ? 1 : 0;
			if (Take('<'))
				return left < ParseUnary() ? 1 : 0;
			return left;
		}

		private double ParseUnary()
		{
			if (Take('!'))
				return ParseUnary() == 0 ? 1 : 0;
			if (Take('('))
			{
				double value = ParseOr();
				if (!Take(')'))
					throw new FormatException("Missing ) in condition " + m_strText);
				return value;
			}
			SkipBlanks();
			Match m = s_rxNumber.Match(m_strText, m_nPos);
			if (m.Success)
			{
				m_nPos += m.Length;
				return double.Parse(m.Value, CultureInfo.InvariantCulture);
			}
			m = s_rxPath.Match(m_strText, m_nPos);
			if (!m.Success)
				throw new FormatException("Unexpected '" + m_strText.Substring(m_nPos) + "' in condition " + m_strText);
			m_nPos += m.Length;
			return EvaluatePath(m.Value);
		}

		private double EvaluatePath(string path)
		{
			if (path == "true")
				return 1;
			if (path == "false" || m_Model == null)
				return 0;
			string[] segments = path.Split('.');
			PropertyGroup group = null;
			for (int i = 0; i < segments.Length; i++)
			{
				string segment = segments[i];
				string next = i + 1 < segments.Length ? segments[i + 1] : null;
				int colon = segment.IndexOf(':');
				string kind = colon < 0 ? segment : segment.Substring(0, colon);
				string name = colon < 0 ? string.Empty : segment.Substring(colon + 1);
				Property p = null;
				if (colon >= 0 && kind != "role" && kind != "roleCount")
					p = name == "container" ? Container() : (group == null ? m_Model.State.Properties[name] : group.Properties[name]);
				switch (kind)
				{
					case "pGroup":
						group = p as PropertyGroup;
						if (group == null)
							return 0;
						if (next == null)
							return group.Condition.Value ? 1 : 0;
						break;
					case "pBool":
						return p is PropertyBool && ((PropertyBool)p).Value ? 1 : 0;
					case "pInt":
						return p is PropertyNumericBase ? ((PropertyNumericBase)p).NumericValue : 0;
					case "pOpList":
						PropertyOptionList list = p as PropertyOptionList;
						PropertyOptionList.Option o = list == null || next == null ? null : list.Options[next];
						return o != null && o.Selected ? 1 : 0;
					case "pGLM":
						PropertyGLMEffects glm = p as PropertyGLMEffects;
						if (glm == null || next == null)
							return 0;
						if (next == "maxWays")
							return glm.MaxWays;
						if (next.StartsWith("anyClassEffectWayIs("))
							return glm.AnyClassEffectWayIs(int.Parse(next.Substring(20).TrimEnd(')'), CultureInfo.InvariantCulture)) ? 1 : 0;
						return 0;
					case "role":
					case "roleCount":
						Role r = m_Model.State.Roles[name];
						return r == null ? 0 : r.Variables.Count;
					case "any(true)":
						return group != null && AnyTrue(group) ? 1 : 0;
					default:
						return 0;
				}
			}
			return 0;
		}

		/// <summary>
		/// The group that holds the object whose condition this is.
		/// </summary>
		private PropertyGroup Container()
		{
			StateObject owner = m_Owner;
			if (owner is PropertyOptionList.Option)
				owner = ((PropertyOptionList.Option)owner).List;
			if (owner is CodeFragment)
				owner = ((CodeFragment)owner).Owner;
			Property p = owner as Property;
			return p == null ? null : p.Owner;
		}

		private static bool AnyTrue(PropertyGroup group)
		{
			foreach (Property p in group.Properties)
				if ((p is PropertyBool && ((PropertyBool)p).Value) || (p is PropertyGroup && AnyTrue((PropertyGroup)p)))
					return true;
			return false;
		}
	}
}
