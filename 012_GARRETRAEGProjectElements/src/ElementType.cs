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
		CubeTarget = eCube
	}
}
