/*
 * Base of a task dialog's panels. Setting Model stores the task and at once calls
 * UpdateControlProperties, which subclasses override to fill their controls from it, so a panel's
 * controls must exist before Model is set.
 */
using System.Windows.Forms;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A panel of a task's dialog.
	/// </summary>
	public class TaskPanel : UserControl
	{
		private TaskModel m_Model;
		private object m_HelpID;
		private string m_strTitle = string.Empty;

		public TaskPanel()
		{
		}

		public TaskPanel(string title)
		{
			m_strTitle = title;
		}

		public TaskModel Model
		{
			get { return m_Model; }
			set
			{
				m_Model = value;
				UpdateControlProperties();
			}
		}

		public object HelpID
		{
			get { return m_HelpID; }
			set { m_HelpID = value; }
		}

		public string Title
		{
			get { return m_strTitle; }
			set { m_strTitle = value; }
		}

		public string TaskString(string key)
		{
			// Looks the key up among the strings of the assembly of the panel's actual type. If
			// that throws ArgumentException, the task's strings are asked instead, and with no
			// model yet, as in a constructor, the key itself is returned.
			try
			{
				return new TaskStringClass(GetType().Assembly).TaskString(key);
			}
			catch (System.ArgumentException)
			{
				return m_Model != null ? m_Model.TaskString(key) : key;
			}
		}

		protected virtual void UpdateControlProperties()
		{
		}
	}
}
