using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of one family of plots: an editor of the properties of its group, titled
	/// (unless it has a title) with the group's description. A task's own plots panel lays out
	/// its controls instead.
	/// </summary>
	public class PlotsPanel : TaskPanel
	{
		private PropertyGroup m_Property;
		private GARRETRAPropertyGrid m_Grid;

		public PlotsPanel()
		{
			Size = new Size(460, 400);
		}

		public PropertyGroup Property
		{
			get { return m_Property; }
			set
			{
				m_Property = value;
				if ((Title == null || Title.Length == 0) && value != null)
					Title = value.Description.Length > 0 ? value.Description : value.Name;
			}
		}

		protected override void UpdateControlProperties()
		{
			if (m_Grid == null)
			{
				m_Grid = new GARRETRAPropertyGrid();
				m_Grid.Dock = DockStyle.Fill;
				Controls.Add(m_Grid);
			}
			m_Grid.Property = m_Property;
		}
	}
}
