using System;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// What changed in a state object.
	/// </summary>
	public class StateChangedEventArgs : EventArgs
	{
		private StateChangedEventType m_EventType;

		public StateChangedEventArgs(StateChangedEventType eventType)
		{
			m_EventType = eventType;
		}

		public StateChangedEventType EventType
		{
			get { return m_EventType; }
		}
	}
}
