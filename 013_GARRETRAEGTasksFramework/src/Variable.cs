using System.Collections;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A column of a dataset, as the roles hold it.
	/// </summary>
	public class Variable : StateObject
	{
		private Dataset m_Dataset;
		private string m_strLabel = string.Empty;
		private string m_strFormat = string.Empty;
		private bool m_bCharacter;
		private ArrayList m_lstDiscreteValues = new ArrayList();

		public Variable(string name, Dataset dataset, TaskModel model)
			: base(name, model)
		{
			m_Dataset = dataset;
		}

		public Dataset Dataset
		{
			get { return m_Dataset; }
		}

		public string Label
		{
			get { return m_strLabel; }
			set { m_strLabel = value == null ? string.Empty : value; }
		}

		public string Format
		{
			get { return m_strFormat; }
			set { m_strFormat = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// True for a character column, false for a number, date or datetime.
		/// </summary>
		public bool IsCharacter
		{
			get { return m_bCharacter; }
			set { m_bCharacter = value; }
		}

		/// <summary>
		/// The label, or the name when there is none.
		/// </summary>
		public string DisplayName
		{
			get { return m_strLabel.Length > 0 ? m_strLabel : Name; }
		}

		/// <summary>
		/// The name as a literal valid in the program.
		/// </summary>
		public string CodeName
		{
			get { return UtilityFunctions.GARRETRAValidLiteral(Name); }
		}

		public ArrayList DiscreteValues
		{
			get { return m_lstDiscreteValues; }
		}

		/// <summary>
		/// Reads the distinct values of the column from its member (missing values left out)
		/// and tells the listeners with DiscreteValuesChanged. The read is done at once, so the
		/// values are there on return whether or not the caller waits.
		/// </summary>
		public void GenerateDiscreteValues(bool wait)
		{
			m_lstDiscreteValues.Clear();
			if (m_Dataset != null && m_Dataset.Server.Length > 0 && m_Dataset.Libref.Length > 0 && m_Dataset.Member.Length > 0)
			{
				DmBridge bridge = new DmBridge();
				bridge.Server = m_Dataset.Server;
				bridge.Command = string.Format("SELECT DISTINCT {0} FROM {1}.{2} ORDER BY {0}", CodeName, m_Dataset.Libref, m_Dataset.Member);
				ISASDataAccessor accessor = bridge.CreateDataAccessor();
				accessor.Open();
				for (int row = 0; row < accessor.NumRows; row++)
				{
					accessor.PositionCursor(null, row);
					object label = null;
					object value = null;
					accessor.GetValueEx(1, ref label, ref value);
					if (value != null)
						m_lstDiscreteValues.Add(value);
				}
				accessor.Close();
			}
			OnStateChanged(new VariableChangedEventArgs(StateChangedEventType.DiscreteValuesChanged, this));
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
