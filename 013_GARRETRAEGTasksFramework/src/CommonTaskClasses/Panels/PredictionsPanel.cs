using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The panel of the predictions.
	/// </summary>
	public class PredictionsPanel : TaskPanel
	{
		private PropertyGroup m_Property;

		public PropertyGroup Property
		{
			get { return m_Property; }
			set { m_Property = value; }
		}
	}
}
