namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// The kinds of project element. Some kinds have a second name, which means the same kind.
	/// </summary>
	public enum ElementType
	{
		eData,
		eShortCutToData,
		ShortCutToData = eShortCutToData,
		eOutputData,
		/// <summary>
		/// A task that runs on a server: a query, a code task or another task.
		/// </summary>
		eSubmitableQuery,
		eExFile,
		eCube,
		CubeTarget = eCube,
		/// <summary>
		/// A process flow.
		/// </summary>
		PFD,
		StoredProcess,
		DocBuilder,
		Note,
		PublishAction,
		Log,
		Code,
		ODSResult,
		CubeDetail,
		CubeSlice,
		/// <summary>
		/// The project itself (ProjectCollection).
		/// </summary>
		Project
	}
}
