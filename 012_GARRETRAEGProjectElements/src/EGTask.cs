using System.Collections;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A task of an add-in, such as a statistical analysis.
	/// </summary>
	public class EGTask : SubmitableElement
	{
		internal EGTask() : base(TaskType.EGTask)
		{
		}

		/// <summary>
		/// The data of the project that the task reads.
		/// </summary>
		public ArrayList GetParents()
		{
			ArrayList parents = new ArrayList();
			foreach (string strID in InputIDs)
			{
				Element parent = Container.GetElement(strID);
				if (null != parent)
				{
					parents.Add(parent);
				}
			}
			return parents;
		}
	}
}
