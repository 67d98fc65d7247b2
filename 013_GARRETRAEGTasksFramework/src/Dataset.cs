using System.Runtime.InteropServices;
using GARRETRA.EG.DataAccess.DmBridgeToCom;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// A dataset the task reads or writes: where it is (Server, Libref, Member; empty until
	/// chosen), its dataset options and its columns. An output dataset that has no member
	/// chosen is written to WORK under its RootName.
	/// </summary>
	public class Dataset : StateObject
	{
		public enum DatasetTypes
		{
			Input,
			Output,
			Temporary
		}

		private string m_strServer = string.Empty;
		private string m_strLibref = string.Empty;
		private string m_strMember = string.Empty;
		private string m_strRootName = string.Empty;
		private string m_strOptions = string.Empty;
		private string m_strGARRETRAOption = string.Empty;
		private bool m_bAutoName;
		private bool m_bShowLabel;
		private bool m_bDescriptionIncludesActiveData;
		private bool m_bContainsUnusedVarsFromInput;
		private bool m_bUnusedVarsNeeded;
		private bool m_bProduced = true;
		private DatasetTypes m_DatasetType = DatasetTypes.Output;
		private VariableCollection m_Columns = new VariableCollection();

		public Dataset(string name, TaskModel model)
			: base(name, model)
		{
		}

		public string Server
		{
			get { return m_strServer; }
			set { SetLocation(ref m_strServer, value); }
		}

		public string Libref
		{
			get { return m_strLibref; }
			set { SetLocation(ref m_strLibref, value); }
		}

		public string Member
		{
			get { return m_strMember; }
			set { SetLocation(ref m_strMember, value); }
		}

		/// <summary>
		/// Sets a part of where the dataset is, and tells the listeners when it changes.
		/// </summary>
		private void SetLocation(ref string part, string value)
		{
			value = value == null ? string.Empty : value;
			if (part == value)
				return;
			part = value;
			OnStateChanged(new StateChangedEventArgs(StateChangedEventType.DataChanged));
		}

		public string RootName
		{
			get { return m_strRootName; }
			set { m_strRootName = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// The dataset options written after its name, e.g. DROP=flag.
		/// </summary>
		public string Options
		{
			get { return m_strOptions; }
			set { m_strOptions = value == null ? string.Empty : value; }
		}

		public string GARRETRAOption
		{
			get { return m_strGARRETRAOption; }
			set { m_strGARRETRAOption = value == null ? string.Empty : value; }
		}

		public bool AutoName
		{
			get { return m_bAutoName; }
			set { m_bAutoName = value; }
		}

		public bool ShowLabel
		{
			get { return m_bShowLabel; }
			set { m_bShowLabel = value; }
		}

		public bool DescriptionIncludesActiveData
		{
			get { return m_bDescriptionIncludesActiveData; }
			set { m_bDescriptionIncludesActiveData = value; }
		}

		public bool ContainsUnusedVarsFromInput
		{
			get { return m_bContainsUnusedVarsFromInput; }
			set { m_bContainsUnusedVarsFromInput = value; }
		}

		public bool UnusedVarsNeeded
		{
			get { return m_bUnusedVarsNeeded; }
			set { m_bUnusedVarsNeeded = value; }
		}

		public DatasetTypes DatasetType
		{
			get { return m_DatasetType; }
			set { m_DatasetType = value; }
		}

		/// <summary>
		/// False while the program does not make this dataset (a sort with no BY variables), so
		/// the input slot that holds it falls back to a lower one.
		/// </summary>
		public bool Produced
		{
			get { return m_bProduced; }
			set { m_bProduced = value; }
		}

		/// <summary>
		/// True when the program reads or writes this dataset: its condition holds and it is made.
		/// </summary>
		public bool IsActive
		{
			get { return m_bProduced && Condition.Value; }
		}

		public VariableCollection Columns
		{
			get { return m_Columns; }
		}

		internal void SetColumns(VariableCollection columns)
		{
			m_Columns = columns;
		}

		/// <summary>
		/// LIBREF.MEMBER; WORK and the root name (with the active data's member when AutoName)
		/// while no member is chosen.
		/// </summary>
		public string ShortName
		{
			get
			{
				if (m_strMember.Length > 0)
					return (m_strLibref.Length > 0 ? m_strLibref : "WORK") + "." + m_strMember;
				string member = m_strRootName.Length > 0 ? m_strRootName : Name;
				if (m_bAutoName && Model != null && Model.ActiveData != null && Model.ActiveData != this)
					member = member + Model.ActiveData.Member;
				if (member.Length > 32)
					member = member.Substring(0, 32);
				return "WORK." + Utilities.UtilityFunctions.GARRETRAValidLiteral(member.ToUpperInvariant());
			}
		}

		/// <summary>
		/// " OPTION=LIB.MEMBER(OPTIONS)" while the condition holds; the space parts it from what
		/// goes before in the statement.
		/// </summary>
		public string GARRETRACode()
		{
			if (!Condition.Value)
				return string.Empty;
			return " " + (m_strGARRETRAOption.Length > 0 ? m_strGARRETRAOption + "=" : string.Empty) + ShortName
				+ (m_strOptions.Length > 0 ? "(" + m_strOptions + ")" : string.Empty);
		}

		/// <summary>
		/// The open name of the member on its server.
		/// </summary>
		public string OpenName
		{
			get { return string.Format("GARRETRA:\\Dataset\\{0}\\{1}\\{2}", m_strServer, m_strLibref, m_strMember); }
		}

		/// <summary>
		/// True when the member is on the server.
		/// </summary>
		public bool Exists
		{
			get
			{
				if (m_strServer.Length == 0 || m_strLibref.Length == 0 || m_strMember.Length == 0)
					return false;
				try
				{
					DmBridge bridge = new DmBridge();
					bridge.Server = m_strServer;
					bridge.ActiveDataSource = OpenName;
					ISASDataAccessor accessor = bridge.CreateDataAccessor();
					accessor.Open();
					accessor.Close();
					return true;
				}
				catch (COMException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Reads the columns of the member from the server.
		/// </summary>
		/// <exception cref="COMException">The member can't be read.</exception>
		public void ReadColumns()
		{
			DmBridge bridge = new DmBridge();
			bridge.Server = m_strServer;
			bridge.ActiveDataSource = OpenName;
			ISASDataAccessor accessor = bridge.CreateDataAccessor();
			accessor.Open();
			ISASColumns columns = accessor.GetColumns();
			VariableCollection read = new VariableCollection();
			for (int i = 0; i < accessor.NumCols; i++)
			{
				ISASColumn c = columns[i + 1];
				Variable v = new Variable(c.Name, this, Model);
				v.Label = c.Label == c.Name ? string.Empty : c.Label;
				v.Format = c.FormatName;
				v.IsCharacter = c.DMColumnGroup == JAZZ_DMCOLGROUP.DMCOLGROUP_CHARACTER;
				read.Add(v);
			}
			accessor.Close();
			m_Columns = read;
		}
	}
}
