/*
 * Holds one task's saved state. Each collection is created empty along with the object and is
 * reachable only through a get-only property, so callers fill and change those same instances
 * rather than replacing them.
 */
namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// All of a task's state that is saved: roles, properties, custom code, titles and the
	/// datasets it reads and writes.
	/// </summary>
	public class TaskState
	{
		/// <summary>
		/// Set only by the constructor and stored as given, with no null check.
		/// </summary>
		private TaskModel m_Model;
		private RoleCollection m_Roles = new RoleCollection();
		private PropertyCollection m_Properties = new PropertyCollection(null);
		private CustomCodeCollection m_CustomCode = new CustomCodeCollection();
		private DatasetCollection m_InputData = new DatasetCollection();
		private DatasetCollection m_OutputData = new DatasetCollection();
		private TitleCollection m_Titles = new TitleCollection();

		public TaskState(TaskModel model)
		{
			m_Model = model;
		}

		public TaskModel Model
		{
			get { return m_Model; }
		}

		public RoleCollection Roles
		{
			get { return m_Roles; }
		}

		public PropertyCollection Properties
		{
			get { return m_Properties; }
		}

		public CustomCodeCollection CustomCode
		{
			get { return m_CustomCode; }
		}

		public DatasetCollection InputData
		{
			get { return m_InputData; }
		}

		public DatasetCollection OutputData
		{
			get { return m_OutputData; }
		}

		public TitleCollection Titles
		{
			get { return m_Titles; }
		}
	}
}
