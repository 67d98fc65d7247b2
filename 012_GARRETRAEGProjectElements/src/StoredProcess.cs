using System.Collections;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A stored process: code kept on a server (its Program child), run like a task. Its Log and
	/// ODSResult children are what its last run left.
	/// </summary>
	public class StoredProcess : SubmitableElement
	{
		internal StoredProcess() : base(TaskType.StoredProcess, ElementType.StoredProcess)
		{
		}

		/// <summary>
		/// The parameters of the stored process (GARRETRAMetadata.IProperty), which its metadata
		/// defines; null, since no metadata server is read here.
		/// </summary>
		public IEnumerable Parameters
		{
			get { return null; }
		}
	}
}
