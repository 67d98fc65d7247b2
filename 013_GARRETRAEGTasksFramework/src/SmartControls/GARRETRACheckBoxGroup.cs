using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A group of check boxes bound to a group of bools or a multiple-choice option list.
	/// </summary>
	public class GARRETRACheckBoxGroup : UserControl
	{
		private Property m_Property;

		public Property Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}

		private bool m_bAutoEnableDisable;
		private bool m_bChecked;

		public bool AutoEnableDisable
		{
			get { return m_bAutoEnableDisable; }
			set { m_bAutoEnableDisable = value; }
		}

		public bool Checked
		{
			get { return m_bChecked; }
			set { m_bChecked = value; }
		}

		private string m_strSubLabel = string.Empty;

		public string SubLabel
		{
			get { return m_strSubLabel; }
			set { m_strSubLabel = value; }
		}

		private Property m_CheckBoxProperty;
		private bool m_bOnlyShowControlsForSelectedItem;

		public Property CheckBoxProperty
		{
			get { return m_CheckBoxProperty; }
			set { m_CheckBoxProperty = value; }
		}

		public bool OnlyShowControlsForSelectedItem
		{
			get { return m_bOnlyShowControlsForSelectedItem; }
			set { m_bOnlyShowControlsForSelectedItem = value; }
		}
	}
}
