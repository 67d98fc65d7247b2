using System.Text;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// Fixed pieces of program text (Fragments) whose placeholders are filled when the code is
	/// made; GARRETRACode(i) gives fragment i, GARRETRACode() all of them in order.
	/// </summary>
	public class PropertyCodeFragment : Property
	{
		private CodeFragmentCollection m_Fragments;

		public PropertyCodeFragment(string name, TaskModel model)
			: base(name, model)
		{
			m_Fragments = new CodeFragmentCollection(this);
		}

		public PropertyCodeFragment(string name, PropertyGroup owner)
			: base(name, owner)
		{
			m_Fragments = new CodeFragmentCollection(this);
		}

		public CodeFragmentCollection Fragments
		{
			get { return m_Fragments; }
		}

		public override string GARRETRACode(int index)
		{
			if (!Condition.Value || !m_Fragments.Exists(index))
				return string.Empty;
			return m_Fragments[index].GARRETRACode();
		}

		public override string GARRETRACode()
		{
			return GARRETRACodeAll();
		}

		public override string GARRETRACodeAll()
		{
			if (!Condition.Value)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < m_Fragments.Count; i++)
				if (m_Fragments.Exists(i))
					sb.Append(m_Fragments[i].GARRETRACode());
			return sb.ToString();
		}
	}
}
