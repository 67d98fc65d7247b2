using System;
using System.Collections;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A list of check boxes bound to a multiple-choice option list (an item for each option,
	/// checked while selected) or to a group of bools.
	/// </summary>
	public class GARRETRACheckListBox : SmartUserControl
	{
		public enum ItemControlsUpdateType
		{
			Always,
			Never
		}

		private ItemControlsUpdateType m_ItemControlsUpdateBehavior;
		private CheckedListBox m_List = new CheckedListBox();
		private int m_nChangingIndex = -1;

		public GARRETRACheckListBox()
		{
			m_List.Dock = DockStyle.Fill;
			m_List.CheckOnClick = true;
			m_List.IntegralHeight = false;
			m_List.DisplayMember = "Description";
			m_List.ItemCheck += new ItemCheckEventHandler(OnItemCheck);
			Controls.Add(m_List);
		}

		public ItemControlsUpdateType ItemControlsUpdateBehavior
		{
			get { return m_ItemControlsUpdateBehavior; }
			set { m_ItemControlsUpdateBehavior = value; }
		}

		/// <summary>
		/// The list of check boxes.
		/// </summary>
		protected CheckedListBox List
		{
			get { return m_List; }
		}

		/// <summary>
		/// The items: the options of an option list, or the bools of a group.
		/// </summary>
		protected ArrayList Items()
		{
			ArrayList items = new ArrayList();
			if (Property is PropertyOptionList)
				foreach (PropertyOptionList.Option o in ((PropertyOptionList)Property).Options)
					items.Add(o);
			else if (Property is PropertyGroup)
				foreach (Property p in ((PropertyGroup)Property).Properties)
					if (p is PropertyBool)
						items.Add(p);
			return items;
		}

		protected override void UpdateFromState()
		{
			ArrayList items = Items();
			bool same = items.Count == m_List.Items.Count;
			for (int i = 0; same && i < items.Count; i++)
				same = items[i] == m_List.Items[i];
			if (!same)
			{
				m_List.Items.Clear();
				foreach (StateObject item in items)
					m_List.Items.Add(item);
			}
			// The item being clicked takes its new check state after its event.
			for (int i = 0; i < items.Count; i++)
				if (i != m_nChangingIndex)
					m_List.SetItemChecked(i, IsSelected(items[i]));
			base.UpdateFromState();
		}

		private static bool IsSelected(object item)
		{
			if (item is PropertyOptionList.Option)
				return ((PropertyOptionList.Option)item).Selected;
			return ((PropertyBool)item).Value;
		}

		private void OnItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (Updating)
				return;
			bool selected = e.NewValue == CheckState.Checked;
			object item = m_List.Items[e.Index];
			m_nChangingIndex = e.Index;
			try
			{
				if (item is PropertyOptionList.Option)
					((PropertyOptionList.Option)item).Selected = selected;
				else
					((PropertyBool)item).Value = selected;
			}
			finally
			{
				m_nChangingIndex = -1;
			}
		}
	}
}
