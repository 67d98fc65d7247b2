using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// A list of check boxes bound to a multiple-choice option list.
	/// </summary>
	public class GARRETRACheckListBox : SmartUserControl
	{
		public enum ItemControlsUpdateType
		{
			Always,
			Never
		}

		private ItemControlsUpdateType m_ItemControlsUpdateBehavior;

		public ItemControlsUpdateType ItemControlsUpdateBehavior
		{
			get { return m_ItemControlsUpdateBehavior; }
			set { m_ItemControlsUpdateBehavior = value; }
		}
	}
}
