using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// What all smart controls do alike: the text of a state object and the enabling and
	/// hiding by its condition.
	/// </summary>
	internal class SmartControlHelper
	{
		/// <summary>
		/// The description of a state object, or its name when it has none.
		/// </summary>
		public static string TextOf(StateObject o)
		{
			if (o == null)
				return string.Empty;
			return o.Description != null && o.Description.Length > 0 ? o.Description : o.Name;
		}

		/// <summary>
		/// Shows the description of a state object as the control's text; a control keeps its
		/// own text for an object without one.
		/// </summary>
		public static void ApplyText(Control c, StateObject o)
		{
			if (o != null && o.Description != null && o.Description.Length > 0)
				c.Text = o.Description;
		}

		/// <summary>
		/// True while the object's condition holds.
		/// </summary>
		public static bool IsEnabled(StateObject o)
		{
			return o == null || o.Condition.Value;
		}

		/// <summary>
		/// Enables the control by the condition, and hides it where the property asks for
		/// that while the condition is false or forceNotVisible.
		/// </summary>
		public static void ApplyCondition(Control c, StateObject o, bool forceNotVisible)
		{
			bool enabled = IsEnabled(o);
			c.Enabled = enabled;
			Property p = o as Property;
			bool hide = forceNotVisible || (p != null && p.HideWhenConditionFalse && !enabled);
			c.Visible = !hide;
		}
	}
}
