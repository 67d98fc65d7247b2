/*
 * Holds the ordered effects of a model, each parsed once from its name into the variables it
 * crosses, and writes them as one space-separated line. EffectCollection owns the list and calls
 * back into the property on every Add and Clear, which raises a CollectionModified state change.
 * MaxWays and AnyClassEffectWayIs scan the effects by their variable counts. The XML state stores
 * the name, friendly name and class flag of each effect.
 */
using System.Collections;
using System.Text;
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The effects of a model (A, B, A*B, ...); its code is the effects joined by spaces.
	/// </summary>
	public class PropertyGLMEffects : Property
	{
		private EffectCollection m_Effects;

		public PropertyGLMEffects(string name, TaskModel model)
			: base(name, model)
		{
			m_Effects = new EffectCollection(this);
			AppendCRLF = false;
		}

		public EffectCollection Effects
		{
			get { return m_Effects; }
		}

		/// <summary>
		/// The most variables that one effect crosses (0 for none).
		/// </summary>
		public int MaxWays
		{
			get
			{
				// Starts at 0, so an empty collection gives 0.
				int max = 0;
				foreach (Effect e in m_Effects)
					if (e.Ways > max)
						max = e.Ways;
				return max;
			}
		}

		/// <summary>
		/// True when a class effect crosses the number of variables given.
		/// </summary>
		public bool AnyClassEffectWayIs(int ways)
		{
			foreach (Effect e in m_Effects)
				if (e.ClassOnly && e.Ways == ways)
					return true;
			return false;
		}

		protected override string CodeText()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Effect e in m_Effects)
			{
				// A space goes only between names, so the text has no leading or trailing blank,
				// and no effects give empty text.
				if (sb.Length > 0)
					sb.Append(' ');
				sb.Append(e.Name);
			}
			return sb.ToString();
		}

		internal void EffectsChanged()
		{
			OnStateChanged(new StateChangedEventArgs(StateChangedEventType.CollectionModified));
		}

		protected internal override void SaveState(XmlElement element)
		{
			foreach (Effect e in m_Effects)
			{
				XmlElement eff = element.OwnerDocument.CreateElement("Effect");
				eff.SetAttribute("Name", e.Name);
				eff.SetAttribute("FriendlyName", e.FriendlyName);
				eff.SetAttribute("ClassOnly", e.ClassOnly ? "1" : "0");
				element.AppendChild(eff);
			}
		}

		protected internal override void LoadState(XmlElement element)
		{
			// Clear and each Add raise a change, so loading n effects raises n + 1 changes.
			m_Effects.Clear();
			foreach (XmlElement eff in element.SelectNodes("Effect"))
				m_Effects.Add(eff.GetAttribute("Name"), eff.GetAttribute("FriendlyName"), eff.GetAttribute("ClassOnly") == "1");
		}

		/// <summary>
		/// One effect: its variables crossed with '*' (or nested with '(' ')').
		/// </summary>
		public class Effect
		{
			private string m_strName;
			private string m_strFriendlyName;
			private bool m_bClassOnly;
			private string[] m_Variables;

			public Effect(string name, string friendlyName, bool classOnly)
			{
				m_strName = name;
				m_strFriendlyName = friendlyName;
				m_bClassOnly = classOnly;
				// Splits at crossing, nesting, blank and bar characters and drops empty pieces.
				// For example, "A*B(C)" gives A, B and C with Ways 3, and "A*A" gives Ways 2
				// because repeats are kept. A null name throws here.
				m_Variables = name.Split(new char[] { '*', '(', ')', ' ', '|' }, System.StringSplitOptions.RemoveEmptyEntries);
			}

			public string Name
			{
				get { return m_strName; }
			}

			public string FriendlyName
			{
				get { return m_strFriendlyName; }
			}

			public bool ClassOnly
			{
				get { return m_bClassOnly; }
			}

			public int Ways
			{
				get { return m_Variables.Length; }
			}

			public string GetVariableAt(int i)
			{
				// Throws for any i outside 0 to Ways - 1.
				return m_Variables[i];
			}

			public bool ContainsVariable(string name)
			{
				// Exact, case-sensitive match against the parsed variables.
				return System.Array.IndexOf(m_Variables, name) >= 0;
			}
		}

		/// <summary>
		/// The effects in order.
		/// </summary>
		public class EffectCollection : IEnumerable
		{
			private PropertyGLMEffects m_Owner;
			private ArrayList m_lstEffects = new ArrayList();

			public EffectCollection(PropertyGLMEffects owner)
			{
				m_Owner = owner;
			}

			public int Count
			{
				get { return m_lstEffects.Count; }
			}

			public Effect this[int i]
			{
				get { return (Effect)m_lstEffects[i]; }
			}

			public void Add(string effect, string friendly, bool isClass)
			{
				m_lstEffects.Add(new Effect(effect, friendly, isClass));
				m_Owner.EffectsChanged();
			}

			public void Clear()
			{
				m_lstEffects.Clear();
				m_Owner.EffectsChanged();
			}

			public IEnumerator GetEnumerator()
			{
				return m_lstEffects.GetEnumerator();
			}
		}
	}
}
