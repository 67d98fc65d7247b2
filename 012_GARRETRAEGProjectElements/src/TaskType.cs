namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// The kinds of task (SubmitableElement). Some kinds have a second name, which means the same
	/// kind.
	/// </summary>
	public enum TaskType
	{
		eTaskTypeQuery,
		ConcreteQueryTask = eTaskTypeQuery,
		eTaskTypeCode,
		CodeTask = eTaskTypeCode,
		/// <summary>
		/// A task of an add-in, such as a statistical analysis.
		/// </summary>
		EGTask,
		StoredProcess,
		PublishAction
	}
}
