using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A group of check boxes bound to a group of bools or a multiple-choice option list: a
	/// check box for each bool or option (and the editor of any other property of the group)
	/// in a column from the top, below the SubLabel; the controls the designer put in keep
	/// their places. With AutoEnableDisable and a CheckBoxProperty, its caption is a check box
	/// bound to that bool.
	/// </summary>
	public class GARRETRACheckBoxGroup : GARRETRA.EG.Controls.GARRETRAGroupBox
	{
		private const int ItemLeft = 8;

		private Property m_Property;
		private Property m_CheckBoxProperty;
		private StateWatcher m_Watcher;
		private ArrayList m_lstItemControls = new ArrayList();
		private string m_strItemNames = string.Empty;
		private Label m_SubLabel = new Label();
		private bool m_bUpdating;
		private bool m_bFitHeight;

		public GARRETRACheckBoxGroup()
		{
			m_Watcher = new StateWatcher(new EventHandler(OnStateChanged));
			m_SubLabel.Visible = false;
			m_SubLabel.AutoSize = true;
			Controls.Add(m_SubLabel);
		}

		public Property Property
		{
			get { return m_Property; }
			set
			{
				m_Property = value;
				m_Watcher.Watch(value, m_CheckBoxProperty);
				m_strItemNames = null;
				OnStateChanged(this, EventArgs.Empty);
			}
		}

		private bool m_bOnlyShowControlsForSelectedItem;

		/// <summary>
		/// The bool of the caption's check box (with AutoEnableDisable).
		/// </summary>
		public Property CheckBoxProperty
		{
			get { return m_CheckBoxProperty; }
			set
			{
				m_CheckBoxProperty = value;
				m_Watcher.Watch(m_Property, value);
				OnStateChanged(this, EventArgs.Empty);
			}
		}

		public bool OnlyShowControlsForSelectedItem
		{
			get { return m_bOnlyShowControlsForSelectedItem; }
			set { m_bOnlyShowControlsForSelectedItem = value; }
		}

		/// <summary>
		/// A line of text above the items.
		/// </summary>
		public string SubLabel
		{
			get { return m_SubLabel.Text; }
			set
			{
				m_SubLabel.Text = value;
				m_SubLabel.Visible = value != null && value.Length > 0;
				m_strItemNames = null;
			}
		}

		/// <summary>
		/// Whether the group takes the height of its items (when made for a property grid).
		/// </summary>
		internal bool FitHeight
		{
			get { return m_bFitHeight; }
			set { m_bFitHeight = value; }
		}

		/// <summary>
		/// The button of one option.
		/// </summary>
		protected virtual ButtonBase CreateOptionButton()
		{
			return new CheckBox();
		}

		/// <summary>
		/// The option list whose options the group shows, or null for a group of properties.
		/// </summary>
		private PropertyOptionList OptionList
		{
			get { return m_Property as PropertyOptionList; }
		}

		private void OnStateChanged(object sender, EventArgs e)
		{
			if (m_Property == null)
				return;
			m_bUpdating = true;
			try
			{
				SmartControlHelper.ApplyText(this, m_Property);
				PropertyBool caption = m_CheckBoxProperty as PropertyBool;
				if (caption != null)
					Checked = caption.Value;
				if (ItemNames() != m_strItemNames)
					BuildItems();
				PropertyOptionList list = OptionList;
				if (list != null)
					foreach (ButtonBase b in m_lstItemControls)
					{
						PropertyOptionList.Option o = (PropertyOptionList.Option)b.Tag;
						SetChecked(b, o.Selected);
						b.Enabled = o.Condition.Value && (!AutoEnableDisable || Checked);
					}
				SmartControlHelper.ApplyCondition(this, m_Property, false);
			}
			finally
			{
				m_bUpdating = false;
			}
		}

		/// <summary>
		/// The names of the items, to see when they change.
		/// </summary>
		private string ItemNames()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (OptionList != null)
				foreach (PropertyOptionList.Option o in OptionList.Options)
					sb.Append(o.Name).Append('\n');
			else if (m_Property is PropertyGroup)
				foreach (Property p in ((PropertyGroup)m_Property).Properties)
					sb.Append(p.Name).Append('\n');
			return sb.ToString();
		}

		/// <summary>
		/// Makes the controls of the items anew, in a column from the top.
		/// </summary>
		private void BuildItems()
		{
			foreach (Control c in m_lstItemControls)
			{
				Controls.Remove(c);
				c.Dispose();
			}
			m_lstItemControls.Clear();
			m_strItemNames = ItemNames();
			int top = DisplayRectangle.Top + 2;
			if (SubLabel != null && SubLabel.Length > 0)
			{
				m_SubLabel.Location = new Point(ItemLeft, top);
				top += m_SubLabel.Height + 2;
			}
			int width = Math.Max(40, Width - 2 * ItemLeft);
			if (OptionList != null)
			{
				foreach (PropertyOptionList.Option o in OptionList.Options)
				{
					ButtonBase b = CreateOptionButton();
					b.Text = SmartControlHelper.TextOf(o);
					b.Tag = o;
					b.Location = new Point(ItemLeft, top);
					b.Size = new Size(width, PropertyControlFactory.RowHeight - 2);
					b.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					if (b is RadioButton)
						((RadioButton)b).CheckedChanged += new EventHandler(OnItemCheckedChanged);
					else
						((CheckBox)b).CheckedChanged += new EventHandler(OnItemCheckedChanged);
					AddItem(b);
					top += PropertyControlFactory.RowHeight;
				}
			}
			else if (m_Property is PropertyGroup)
			{
				foreach (Property p in ((PropertyGroup)m_Property).Properties)
				{
					ArrayList made = new ArrayList();
					top = PropertyControlFactory.AddControls(made, p, ItemLeft, top, width);
					foreach (Control c in made)
						AddItem(c);
				}
			}
			if (m_bFitHeight)
				Height = top + 6;
		}

		private void AddItem(Control c)
		{
			m_lstItemControls.Add(c);
			Controls.Add(c);
		}

		private void OnItemCheckedChanged(object sender, EventArgs e)
		{
			if (m_bUpdating)
				return;
			PropertyOptionList.Option o = (PropertyOptionList.Option)((Control)sender).Tag;
			if (sender is RadioButton)
			{
				if (((RadioButton)sender).Checked)
					OptionList.Value = o;
			}
			else
				o.Selected = ((CheckBox)sender).Checked;
		}

		private static void SetChecked(ButtonBase b, bool value)
		{
			if (b is RadioButton)
				((RadioButton)b).Checked = value;
			else
				((CheckBox)b).Checked = value;
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			PropertyBool caption = m_CheckBoxProperty as PropertyBool;
			if (!m_bUpdating && caption != null)
				caption.Value = Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Watcher.Unwatch();
			base.Dispose(disposing);
		}
	}
}
