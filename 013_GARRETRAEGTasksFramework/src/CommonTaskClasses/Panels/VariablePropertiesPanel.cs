/*
 * Shows the name of the role's chosen variable above a grid of its settings, and refreshes both on
 * each update.
 */
using System.Drawing;
using System.Windows.Forms;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Tasks.Framework.SmartControls;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// A panel of a role that shows the variable chosen and an editor of its settings.
	/// </summary>
	public class VariablePropertiesPanel : RolePropertiesPanel
	{
		private Label m_VariableLabel = new Label();
		private GARRETRAPropertyGrid m_Grid = new GARRETRAPropertyGrid();

		public VariablePropertiesPanel(TaskModel model)
			: base(model)
		{
			Size = new Size(450, 160);
			m_VariableLabel.Bounds = new Rectangle(4, 4, 440, 16);
			m_Grid.Bounds = new Rectangle(4, 22, 442, 134);
			m_Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(m_VariableLabel);
			Controls.Add(m_Grid);
		}

		public override void UpdateControlProperties()
		{
			m_VariableLabel.Text = VariableName;
			// With no Property, the grid is only hidden; it keeps whatever it was bound to before.
			m_Grid.Visible = Property != null;
			if (Property != null)
				m_Grid.Property = Property;
		}
	}
}
