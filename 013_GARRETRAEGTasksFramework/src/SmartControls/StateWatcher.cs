using System;
using System.Collections;

namespace GARRETRA.EG.Tasks.Framework.SmartControls
{
	/// <summary>
	/// Tells a control when its state object, or anything at the top of its task's state (whose
	/// changes reach the conditions of the controls), changes.
	/// </summary>
	internal class StateWatcher
	{
		private EventHandler m_Refresh;
		private ArrayList m_lstWatched = new ArrayList();
		private bool m_bRefreshing;

		public StateWatcher(EventHandler refresh)
		{
			m_Refresh = refresh;
		}

		/// <summary>
		/// Watches o, the properties and roles of its task, and the datasets given; stops
		/// watching what was watched before.
		/// </summary>
		public void Watch(StateObject o, params StateObject[] others)
		{
			Unwatch();
			Add(o);
			foreach (StateObject other in others)
				Add(other);
			TaskModel model = o != null ? o.Model : null;
			for (int i = 0; model == null && i < others.Length; i++)
				model = others[i] != null ? others[i].Model : null;
			AddTask(model);
		}

		/// <summary>
		/// Watches the properties and roles of a task; stops watching what was watched before.
		/// </summary>
		public void WatchTask(TaskModel model)
		{
			Unwatch();
			AddTask(model);
		}

		private void AddTask(TaskModel model)
		{
			if (model == null)
				return;
			foreach (Property p in model.State.Properties)
				Add(p);
			foreach (Role r in model.State.Roles)
				Add(r);
		}

		public void Unwatch()
		{
			foreach (StateObject o in m_lstWatched)
				o.StateChanged -= new StateChangedEventHandler(OnStateChanged);
			m_lstWatched.Clear();
		}

		private void Add(StateObject o)
		{
			if (o == null || m_lstWatched.Contains(o))
				return;
			o.StateChanged += new StateChangedEventHandler(OnStateChanged);
			m_lstWatched.Add(o);
		}

		private void OnStateChanged(object sender, StateChangedEventArgs e)
		{
			// A refresh may read option lists, which rebuild and report again.
			if (m_bRefreshing)
				return;
			m_bRefreshing = true;
			try
			{
				m_Refresh(this, EventArgs.Empty);
			}
			finally
			{
				m_bRefreshing = false;
			}
		}
	}
}
