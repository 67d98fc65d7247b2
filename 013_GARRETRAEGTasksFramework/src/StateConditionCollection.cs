using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The conditions of a role, by index; an index asked for is made on first use.
	/// </summary>
	public class StateConditionCollection
	{
		private StateObject m_Owner;
		private ArrayList m_lstConditions = new ArrayList();

		public StateConditionCollection(StateObject owner)
		{
			m_Owner = owner;
		}

		public StateCondition this[int index]
		{
			get
			{
				while (m_lstConditions.Count <= index)
					m_lstConditions.Add(new StateCondition(m_Owner));
				return (StateCondition)m_lstConditions[index];
			}
		}
	}
}
