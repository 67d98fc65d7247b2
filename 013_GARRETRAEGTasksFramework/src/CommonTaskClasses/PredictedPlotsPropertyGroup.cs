using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plots of observed against predicted values and against the independent variables.
	/// </summary>
	public class PredictedPlotsPropertyGroup : PlotsPropertyGroup
	{
		public PredictedPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
		}

		public bool _GetInterpol;
		private PropertyBool m_IncludeIntercept;

		public PropertyBool IncludeIntercept
		{
			get { return m_IncludeIntercept; }
			set { m_IncludeIntercept = value; }
		}
	}
}
