/*
 * Holds a list of items typed by the user as text and writes them after the option prefix. Each
 * item is followed by ItemSuffix, items are joined by Delimiter, and the list is wrapped in
 * parentheses when ShowParenthesis is set. ItemCollection owns the texts and calls ItemsChanged
 * after every change, which raises the property's value change. A Number list is checked by
 * parsing each item against MinimumValue and MaximumValue; a Replaceable list accepts any text.
 */
using System.Collections;
using System.Globalization;
using System.Text;
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A list of items the user types (numbers or texts); its code is "[OPTION=]" and the items,
	/// each with ItemSuffix, joined by Delimiter, in parentheses when ShowParenthesis.
	/// </summary>
	public class PropertyUserItemList : Property
	{
		public enum ListTypes
		{
			Replaceable,
			Number
		}

		private ItemCollection m_Items;
		private ListTypes m_ListType = ListTypes.Replaceable;
		private bool m_bShowParenthesis;
		/// <summary>
		/// The default delimiter is a blank; FromString also splits at blanks and commas whatever
		/// the delimiter is.
		/// </summary>
		private char m_cDelimiter = ' ';
		private double m_dMaximumValue = double.MaxValue;
		private double m_dMinimumValue = double.MinValue;
		private string m_strItemSuffix = string.Empty;

		public PropertyUserItemList(string name, TaskModel model)
			: base(name, model)
		{
			m_Items = new ItemCollection(this);
		}

		public PropertyUserItemList(string name, PropertyGroup owner)
			: base(name, owner)
		{
			m_Items = new ItemCollection(this);
		}

		public ItemCollection Items
		{
			get { return m_Items; }
		}

		public ListTypes ListType
		{
			get { return m_ListType; }
			set { m_ListType = value; }
		}

		public bool ShowParenthesis
		{
			get { return m_bShowParenthesis; }
			set { m_bShowParenthesis = value; }
		}

		public char Delimiter
		{
			get { return m_cDelimiter; }
			set { m_cDelimiter = value; }
		}

		public double MaximumValue
		{
			get { return m_dMaximumValue; }
			set { m_dMaximumValue = value; }
		}

		public double MinimumValue
		{
			get { return m_dMinimumValue; }
			set { m_dMinimumValue = value; }
		}

		public string ItemSuffix
		{
			get { return m_strItemSuffix; }
			set { m_strItemSuffix = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// True when every item of a Number list is a number within the bounds.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if (m_ListType != ListTypes.Number)
					return true;
				// Items parse in invariant culture, so "1e3" and "-2.5" pass but "1,5" fails; both
				// bounds are inclusive.
				foreach (string item in m_Items)
				{
					double d;
					if (!double.TryParse(item, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || d < m_dMinimumValue || d > m_dMaximumValue)
						return false;
				}
				return true;
			}
		}

		protected override string CodeText()
		{
			// An empty list writes nothing, with no prefix and no parentheses.
			if (m_Items.Count == 0)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			foreach (string item in m_Items)
			{
				if (sb.Length > 0)
					sb.Append(m_cDelimiter);
				// Example: items 1 and 2 with Delimiter ' ', ItemSuffix "%" and ShowParenthesis on
				// give "(1% 2%)" after the prefix.
				sb.Append(item).Append(m_strItemSuffix);
			}
			string list = m_bShowParenthesis ? "(" + sb.ToString() + ")" : sb.ToString();
			return OptionPrefix() + list;
		}

		internal void ItemsChanged()
		{
			OnValueChanged();
		}

		protected internal override void SaveState(XmlElement element)
		{
			foreach (string item in m_Items)
			{
				XmlElement it = element.OwnerDocument.CreateElement("Item");
				// InnerText escapes the text, so items containing markup characters round-trip.
				it.InnerText = item;
				element.AppendChild(it);
			}
		}

		protected internal override void LoadState(XmlElement element)
		{
			// Clear and each Add raise a change, so loading n items raises n + 1 changes.
			m_Items.Clear();
			foreach (XmlElement it in element.SelectNodes("Item"))
				m_Items.Add(it.InnerText);
		}

		/// <summary>
		/// The items in order.
		/// </summary>
		public class ItemCollection : IEnumerable
		{
			private PropertyUserItemList m_Owner;
			private ArrayList m_lstItems = new ArrayList();

			public ItemCollection(PropertyUserItemList owner)
			{
				m_Owner = owner;
			}

			public int Count
			{
				get { return m_lstItems.Count; }
			}

			public string this[int i]
			{
				get { return (string)m_lstItems[i]; }
			}

			public void Add(string item)
			{
				m_lstItems.Add(item);
				m_Owner.ItemsChanged();
			}

			public void Clear()
			{
				m_lstItems.Clear();
				m_Owner.ItemsChanged();
			}

			/// <summary>
			/// Takes the items from a text, split at the delimiter (and blanks).
			/// </summary>
			public void FromString(string s)
			{
				// The list is cleared directly, so FromString raises a single change however many
				// items it adds.
				m_lstItems.Clear();
				// Splits at the delimiter, blanks and commas and drops empty pieces, so "1, 2,,3"
				// gives 1, 2 and 3; null leaves the list empty.
				if (s != null)
					foreach (string item in s.Split(new char[] { m_Owner.Delimiter, ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries))
						m_lstItems.Add(item.Trim());
				m_Owner.ItemsChanged();
			}

			public IEnumerator GetEnumerator()
			{
				return m_lstItems.GetEnumerator();
			}
		}
	}
}
