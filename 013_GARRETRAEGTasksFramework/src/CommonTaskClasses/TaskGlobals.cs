namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// What the tasks share: the class ids that projects name them by.
	/// </summary>
	public static class TaskGlobals
	{
		public enum Tasks
		{
			GeneralizedLinearModels,
			LinearModels,
			LinearRegressionTaskGUID,
			LogisticRegression,
			MixedModels
		}

		private static readonly string[] s_TaskGUIDs = new string[]
		{
			"{5B1E0C3A-6F2D-4C71-9A0E-1D2B3C4D5E01}",
			"{5B1E0C3A-6F2D-4C71-9A0E-1D2B3C4D5E02}",
			"{5B1E0C3A-6F2D-4C71-9A0E-1D2B3C4D5E03}",
			"{5B1E0C3A-6F2D-4C71-9A0E-1D2B3C4D5E04}",
			"{5B1E0C3A-6F2D-4C71-9A0E-1D2B3C4D5E05}"
		};

		/// <summary>
		/// The class id of a task.
		/// </summary>
		public static string TaskGUID(Tasks t)
		{
			return s_TaskGUIDs[(int)t];
		}
	}
}
