namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The columns of data that the task has not been connected to: any name asked for gives a
	/// variable, which is kept.
	/// </summary>
	internal class AnyColumnCollection : VariableCollection
	{
		private Dataset m_Dataset;
		private TaskModel m_Model;

		internal AnyColumnCollection(Dataset dataset, TaskModel model)
		{
			m_Dataset = dataset;
			m_Model = model;
		}

		public override Variable this[string name]
		{
			get
			{
				Variable v = base[name];
				if (v == null && name != null && name.Length > 0)
				{
					v = new Variable(name, m_Dataset, m_Model);
					Add(v);
				}
				return v;
			}
		}
	}
}
