using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of one family of plots.
	/// </summary>
	public class PlotsPanel : TaskPanel
	{
		private PropertyGroup m_Property;

		public PropertyGroup Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}
	}
}
