using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The model of a task plug-in: its roles, properties, titles, custom code and datasets
	/// (State), the program it makes from them (GARRETRACode), whether that program can run
	/// (GARRETRACodeValidity), and its saved state (XmlState). Connect builds the state by the
	/// Define steps, in the order they depend on each other.
	/// </summary>
	public abstract partial class TaskModel
	{
		[Flags]
		public enum GARRETRAProducts
		{
			None = 0,
			GARRETRA = 1,
			BASE = 2,
			STAT = 4,
			GRAPH = 8,
			ETS = 16,
			SASSTAT = STAT,
			SASGRAPH = GRAPH,
			BaseAndSTAT = BASE | STAT,
			ProceduresAndSTAT = GARRETRA | BASE | STAT
		}

		public enum TaskCategories
		{
			ANALYZE,
			Regression,
			LinearModels,
			StatisticalProcedures
		}

		protected string _AddInName = string.Empty;
		protected string _CLSID = string.Empty;
		protected TaskCategories _TaskCategoryID;
		protected bool _RequiresData;
		protected bool _GeneratesListOutput;
		protected GARRETRAProducts _ProductsRequired;
		protected GARRETRAProducts _ProductsOptional;
		protected int _MajorVersion;
		protected int _MinorVersion;
		protected int _NumericColsRequired;
		protected string AddInDescriptionKey = string.Empty;
		protected string FriendlyNameKey = string.Empty;
		protected string TaskNameKey = string.Empty;
		protected string TaskDescriptionKey = string.Empty;
		protected string ProcsUsedKey = string.Empty;
		protected bool PreserveDatasetType;

		private TaskState m_State;
		private Dataset m_ActiveData;
		private CurrentInputDataSelector m_CurrentInputData = new CurrentInputDataSelector();
		private TaskViewCollection m_Views = new TaskViewCollection();
		private bool m_bPre3Migration;
		private bool m_bConnected;

		protected TaskModel()
		{
			m_State = new TaskState(this);
		}

		/// <summary>
		/// Raised after a state has been loaded into XmlState.
		/// </summary>
		public event EventHandler XmlStateChanged;

		#region Identity

		/// <summary>
		/// The class id that a project names the task by.
		/// </summary>
		public string CLSID
		{
			get { return _CLSID; }
		}

		public string TaskName
		{
			get { return TaskString(TaskNameKey); }
		}

		public bool RequiresData
		{
			get { return _RequiresData; }
		}

		public string Version
		{
			get { return _MajorVersion.ToString(CultureInfo.InvariantCulture) + "." + _MinorVersion.ToString(CultureInfo.InvariantCulture); }
		}

		#endregion

		#region State

		public TaskState State
		{
			get { return m_State; }
		}

		public CustomCodeCollection CustomCode
		{
			get { return m_State.CustomCode; }
		}

		/// <summary>
		/// The data the task runs on.
		/// </summary>
		public Dataset ActiveData
		{
			get { return m_ActiveData; }
			set
			{
				m_ActiveData = value;
				if (m_bConnected)
				{
					m_CurrentInputData.Set(0, value);
					ActiveDataHasChanged();
				}
			}
		}

		public CurrentInputDataSelector CurrentInputData
		{
			get { return m_CurrentInputData; }
		}

		/// <summary>
		/// The name (LIB.MEMBER) of the dataset the current step reads.
		/// </summary>
		public string CurrentInputDataName
		{
			get
			{
				Dataset d = m_CurrentInputData.Dataset;
				return d == null ? string.Empty : d.ShortName;
			}
		}

		/// <summary>
		/// The name of the dataset the current step reads, with its dataset options.
		/// </summary>
		public string CurrentInputDataNameWithOptions
		{
			get
			{
				Dataset d = m_CurrentInputData.Dataset;
				if (d == null)
					return string.Empty;
				return d.Options.Length > 0 ? d.ShortName + "(" + d.Options + ")" : d.ShortName;
			}
		}

		public TaskViewCollection Views
		{
			get { return m_Views; }
		}

		/// <summary>
		/// The footnote every task's output gets unless the user changes it.
		/// </summary>
		public string DefaultFootnote
		{
			get { return TaskString("DefaultFootnote", TaskStringClass.Scope.Framework); }
		}

		#endregion

		#region Connection and the Define steps

		/// <summary>
		/// Connects the task to its data and builds its state. The host is the open name of the
		/// active data (GARRETRA:\Dataset\server\library\member), a Dataset, or null for none: then
		/// any column name asked for gives a variable, as a migration of old state needs.
		/// </summary>
		public void Connect(object host)
		{
			Dataset data = host as Dataset;
			if (data == null)
			{
				data = new Dataset("ActiveData", this);
				string openName = host as string;
				if (openName != null && openName.Length > 0)
				{
					string[] parts = openName.Substring(openName.IndexOf(":\\") + 2).Split('\\');
					if (parts.Length != 4)
						throw new ArgumentException("Not the open name of a dataset: " + openName, "host");
					data.Server = parts[1];
					data.Libref = GARRETRA.EG.SDS.Model.Library.LibrefFromName(parts[1], parts[2]);
					data.Member = parts[3];
					data.ReadColumns();
				}
				else
				{
					data.SetColumns(new AnyColumnCollection(data, this));
				}
			}
			data.DatasetType = Dataset.DatasetTypes.Input;
			m_ActiveData = data;
			m_State = new TaskState(this);
			m_CurrentInputData.Clear();
			DefineRoles();
			DefineCustomCode();
			DefineProperties();
			DefineTitles();
			DefineOutputDatasets();
			DefineCurrentInputData();
			DefineStateObjectDependencies();
			m_bConnected = true;
		}

		/// <summary>
		/// Lets the state be built without a host, to convert old state.
		/// </summary>
		public void EnablePre3TaskMigration()
		{
			m_bPre3Migration = true;
		}

		public abstract void DefineRoles();

		public virtual void DefineProperties()
		{
		}

		public virtual void DefineTitles()
		{
		}

		/// <summary>
		/// The custom-code places every task has: before the task's housekeeping and after its
		/// code.
		/// </summary>
		public virtual void DefineCustomCode()
		{
			m_State.CustomCode.Add(new CustomCodePiece("Framework_BeforeTaskHousekeepingCode", this));
			m_State.CustomCode.Add(new CustomCodePiece("Framework_AfterTaskCode", this));
		}

		public abstract void DefineOutputDatasets();

		/// <summary>
		/// Slot 0 is the active data.
		/// </summary>
		public virtual void DefineCurrentInputData()
		{
			m_CurrentInputData.Set(0, m_ActiveData);
		}

		public virtual void DefineStateObjectDependencies()
		{
		}

		public abstract void DefineViews();

		/// <summary>
		/// Called when the active data changes: the roles keep the variables the new data has.
		/// </summary>
		public virtual void ActiveDataHasChanged()
		{
			if (m_ActiveData == null || m_ActiveData.Columns is AnyColumnCollection)
				return;
			foreach (Role r in m_State.Roles)
				for (int i = r.Variables.Count - 1; i >= 0; i--)
				{
					Variable v = m_ActiveData.Columns[r.Variables[i].Name];
					if (v == null)
						r.Variables.RemoveAt(i);
				}
		}

		#endregion

		#region Strings

		/// <summary>
		/// A text of the task's string table, or else of the framework's; the key itself when
		/// neither holds it.
		/// </summary>
		public string TaskString(string key)
		{
			try
			{
				return new TaskStringClass(GetType().Assembly).TaskString(key);
			}
			catch (ArgumentException)
			{
				return TaskString(key, TaskStringClass.Scope.Framework);
			}
		}

		/// <summary>
		/// A text of the framework's string table (the common strings), or the key itself.
		/// </summary>
		public string TaskString(string key, TaskStringClass.Scope scope)
		{
			if (scope == TaskStringClass.Scope.Task)
				return TaskString(key);
			try
			{
				return new TaskStringClass(typeof(TaskModel).Assembly).TaskString(key);
			}
			catch (ArgumentException)
			{
				return key;
			}
		}

		#endregion

		#region Properties by name

		public PropertyGroup GetPropertyGroup(string name) { return m_State.Properties.GetPropertyGroup(name); }
		public PropertyBool GetPropertyBool(string name) { return m_State.Properties.GetPropertyBool(name); }
		public PropertyInt GetPropertyInt(string name) { return m_State.Properties[name] as PropertyInt; }
		public PropertyCodeFragment GetPropertyCodeFragment(string name) { return m_State.Properties.GetPropertyCodeFragment(name); }
		public PropertyGLMEffects GetPropertyGLMEffects(string name) { return m_State.Properties.GetPropertyGLMEffects(name); }
		public PropertyOptionList GetPropertyOptionList(string name) { return m_State.Properties.GetPropertyOptionList(name); }
		public PropertyUserItemList GetPropertyUserItemList(string name) { return m_State.Properties[name] as PropertyUserItemList; }

		public PropertyDouble GetPropertyDouble(PropertyGroup g, string name)
		{
			return g.GetPropertyDouble(name);
		}

		public bool GetPropertyBoolValue(PropertyGroup g, string name)
		{
			PropertyBool p = g.GetPropertyBool(name);
			return p != null && p.Value;
		}

		/// <summary>
		/// The option selected in an option list, or null.
		/// </summary>
		public PropertyOptionList.Option GetPropertyOptionListValue(string name)
		{
			PropertyOptionList list = GetPropertyOptionList(name);
			return list == null ? null : list.Value;
		}

		/// <summary>
		/// An option of an option list by its name, or null.
		/// </summary>
		public PropertyOptionList.Option GetPropertyOptionListOption(string list, string option)
		{
			PropertyOptionList l = GetPropertyOptionList(list);
			return l == null ? null : l.Options[option];
		}

		#endregion

		#region Code

		/// <summary>
		/// The task's program.
		/// </summary>
		public abstract string GARRETRACode();

		/// <summary>
		/// Whether the program can run: each role has as many variables as it needs and no more,
		/// the task has the data it needs, and each number and item list in force is within its
		/// bounds. The reason says what is wrong.
		/// </summary>
		public virtual void GARRETRACodeValidity(out bool isValid, out string reason)
		{
			isValid = true;
			reason = string.Empty;
			if (_RequiresData && (m_ActiveData == null || m_ActiveData.Member.Length == 0) && !m_bPre3Migration)
			{
				isValid = false;
				reason = TaskString("GARRETRACodeInvalid_NoData", TaskStringClass.Scope.Framework);
				return;
			}
			if (_NumericColsRequired > 0 && m_ActiveData != null && !(m_ActiveData.Columns is AnyColumnCollection))
			{
				int numeric = 0;
				foreach (Variable v in m_ActiveData.Columns)
					if (!v.IsCharacter)
						numeric++;
				if (numeric < _NumericColsRequired)
				{
					isValid = false;
					reason = string.Format(TaskString("GARRETRACodeInvalid_NumericColumns", TaskStringClass.Scope.Framework), _NumericColsRequired);
					return;
				}
			}
			foreach (Role r in m_State.Roles)
			{
				if (r.Variables.Count < r.MinNumVars || (r.MaxNumVars > 0 && r.Variables.Count > r.MaxNumVars))
				{
					isValid = false;
					string key = r.Variables.Count < r.MinNumVars ? "GARRETRACodeInvalid_RoleMinimum" : "GARRETRACodeInvalid_RoleMaximum";
					reason = string.Format(TaskString(key, TaskStringClass.Scope.Framework), r.Label, r.Variables.Count < r.MinNumVars ? r.MinNumVars : r.MaxNumVars);
					return;
				}
			}
			Property bad = FindInvalidProperty(m_State.Properties);
			if (bad != null)
			{
				isValid = false;
				reason = string.Format(TaskString("GARRETRACodeInvalid_PropertyValue", TaskStringClass.Scope.Framework), bad.Description.Length > 0 ? bad.Description : bad.Name);
			}
		}

		private static Property FindInvalidProperty(PropertyCollection properties)
		{
			foreach (Property p in properties)
			{
				if (!p.Condition.Value)
					continue;
				if (p is PropertyNumericBase && !((PropertyNumericBase)p).IsValid)
					return p;
				if (p is PropertyUserItemList && !((PropertyUserItemList)p).IsValid)
					return p;
				if (p is PropertyGroup)
				{
					Property inner = FindInvalidProperty(((PropertyGroup)p).Properties);
					if (inner != null)
						return inner;
				}
			}
			return null;
		}

		/// <summary>
		/// What every task's program starts with: the user's code before the housekeeping, and
		/// the option that lets the program name columns with any characters.
		/// </summary>
		public string TaskCodeStart()
		{
			return m_State.CustomCode["Framework_BeforeTaskHousekeepingCode"].Code
				+ "OPTIONS VALIDVARNAME=ANY;\r\n\r\n";
		}

		/// <summary>
		/// What every task's program ends with: titles and footnotes cleared, and the user's code
		/// after the task.
		/// </summary>
		public string TaskCodeEnd()
		{
			return "\r\nTITLE;\r\nFOOTNOTE;\r\n" + m_State.CustomCode["Framework_AfterTaskCode"].Code;
		}

		/// <summary>
		/// A sort of the input into the output by the variables of RoleBY. Without BY variables
		/// there is no sort, and the output is not made, so the slot that holds it falls back.
		/// </summary>
		public string SortByVariables(Dataset input, Dataset output)
		{
			Role by = m_State.Roles["RoleBY"];
			if (by == null || by.Variables.Count == 0 || input == null || output == null)
			{
				if (output != null)
					output.Produced = false;
				return string.Empty;
			}
			output.Produced = true;
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("PROC SORT DATA={0} OUT={1};\r\n", input.Options.Length > 0 ? input.ShortName + "(" + input.Options + ")" : input.ShortName, output.ShortName);
			sb.AppendFormat("\tBY {0};\r\nRUN;\r\n\r\n", by.Variables.GetVars());
			return sb.ToString();
		}

		#endregion

		/// <summary>
		/// Called after a state has been loaded; raises XmlStateChanged.
		/// </summary>
		protected virtual void OnXmlStateChanged(EventArgs e)
		{
			if (XmlStateChanged != null)
				XmlStateChanged(this, e);
		}
	}
}
