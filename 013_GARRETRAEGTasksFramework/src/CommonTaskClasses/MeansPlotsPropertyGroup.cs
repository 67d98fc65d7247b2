using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The plots of dependent means for class effects.
	/// </summary>
	public class MeansPlotsPropertyGroup : PlotsPropertyGroup
	{
		public MeansPlotsPropertyGroup(string name, TaskModel model)
			: base(name, model)
		{
		}

		private Dataset m_TempMeansOutput;
		private PropertyGLMEffects m_GLMEffects;

		public Dataset TempMeansOutput
		{
			get { return m_TempMeansOutput; }
			set { m_TempMeansOutput = value; }
		}

		public PropertyGLMEffects GLMEffects
		{
			get { return m_GLMEffects; }
			set { m_GLMEffects = value; }
		}

		public string LSMeansDataStepGARRETRACode()
		{
			return string.Empty;
		}

		public string LSMeansForPredictedMeansPlots()
		{
			return string.Empty;
		}
	}
}
