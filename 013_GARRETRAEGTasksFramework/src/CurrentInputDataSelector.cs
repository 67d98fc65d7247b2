using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The datasets each step of the program reads, by slot. State picks the slot; a slot whose
	/// dataset is not active (its condition false, or not made) falls back to the nearest lower
	/// slot that is.
	/// </summary>
	public class CurrentInputDataSelector
	{
		private ArrayList m_lstSlots = new ArrayList();
		private int m_nState;

		public int State
		{
			get { return m_nState; }
			set { m_nState = value; }
		}

		public void Set(int slot, Dataset d)
		{
			while (m_lstSlots.Count <= slot)
				m_lstSlots.Add(null);
			m_lstSlots[slot] = d;
		}

		internal void Clear()
		{
			m_lstSlots.Clear();
			m_nState = 0;
		}

		/// <summary>
		/// The dataset of the slot State picks, or of the nearest lower active slot.
		/// </summary>
		public Dataset Dataset
		{
			get
			{
				for (int slot = System.Math.Min(m_nState, m_lstSlots.Count - 1); slot >= 0; slot--)
				{
					Dataset d = (Dataset)m_lstSlots[slot];
					if (d != null && (slot == 0 || d.IsActive))
						return d;
				}
				return null;
			}
		}
	}
}
