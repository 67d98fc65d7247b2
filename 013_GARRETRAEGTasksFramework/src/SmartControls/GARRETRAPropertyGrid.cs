using System.Collections;
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// An editor of the properties of a group (or of one property): a smart control for each,
	/// one below the other.
	/// </summary>
	public class GARRETRAPropertyGrid : SmartUserControl
	{
		private ArrayList m_lstShown = new ArrayList();

		public GARRETRAPropertyGrid()
		{
			AutoScroll = true;
		}

		/// <summary>
		/// Shows the properties given (the children of Property when it is set instead).
		/// </summary>
		public void ShowProperties(IList properties)
		{
			bool same = properties.Count == m_lstShown.Count;
			for (int i = 0; same && i < properties.Count; i++)
				same = properties[i] == m_lstShown[i];
			if (same)
				return;
			m_lstShown = new ArrayList(properties);
			SuspendLayout();
			while (Controls.Count > 0)
			{
				Control old = Controls[0];
				Controls.Remove(old);
				old.Dispose();
			}
			ArrayList made = new ArrayList();
			int top = 4;
			foreach (Property p in m_lstShown)
				top = PropertyControlFactory.AddControls(made, p, 4, top, System.Math.Max(100, ClientSize.Width - 24));
			foreach (Control c in made)
				Controls.Add(c);
			ResumeLayout();
		}

		protected override void UpdateFromState()
		{
			ArrayList properties = new ArrayList();
			if (Property is PropertyGroup)
				foreach (Property p in ((PropertyGroup)Property).Properties)
					properties.Add(p);
			else if (Property is Property)
				properties.Add(Property);
			ShowProperties(properties);
			base.UpdateFromState();
		}
	}
}
