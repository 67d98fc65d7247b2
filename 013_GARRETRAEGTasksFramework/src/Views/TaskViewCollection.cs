/*
 * Keeps a task's views in the order added. Add takes any value, null or duplicate included, and
 * the indexer throws for an index out of range.
 */
using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The views (dialogs) of a task.
	/// </summary>
	public class TaskViewCollection : IEnumerable
	{
		private ArrayList m_lstViews = new ArrayList();

		public int Count
		{
			get { return m_lstViews.Count; }
		}

		public TaskView this[int i]
		{
			get { return (TaskView)m_lstViews[i]; }
		}

		public void Add(TaskView v)
		{
			m_lstViews.Add(v);
		}

		public IEnumerator GetEnumerator()
		{
			return m_lstViews.GetEnumerator();
		}
	}
}
