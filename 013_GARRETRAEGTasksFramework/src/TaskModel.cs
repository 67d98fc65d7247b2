using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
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
	public abstract class TaskModel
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

		#region State XML

		/// <summary>
		/// The task's state as XML (see README, File formats): the variables of the roles with
		/// their settings, the task's labels and formats, every property (groups added since the
		/// state was built by their class), the custom code, the titles the user changed and the
		/// datasets chosen. Setting it loads such a state and calls OnXmlStateChanged.
		/// </summary>
		public string XmlState
		{
			get
			{
				XmlDocument doc = new XmlDocument();
				XmlElement root = doc.CreateElement("TaskState");
				root.SetAttribute("Task", _CLSID);
				root.SetAttribute("Version", Version);
				doc.AppendChild(root);
				XmlElement roles = Append(root, "Roles");
				foreach (Role r in m_State.Roles)
				{
					XmlElement role = Append(roles, "Role");
					role.SetAttribute("Name", r.Name);
					for (int i = 0; i < r.Variables.Count; i++)
					{
						XmlElement v = Append(role, "Variable");
						v.SetAttribute("Name", r.Variables[i].Name);
						if (i < r.VariableProperties.Count)
							SaveProperties(v, r.VariableProperties[i].Properties);
					}
				}
				SaveMap(Append(root, "Labels"), m_State.Roles.TaskLabels);
				SaveMap(Append(root, "Formats"), m_State.Roles.TaskFormats);
				SaveProperties(root, m_State.Properties);
				XmlElement custom = Append(root, "CustomCode");
				foreach (CustomCodePiece c in m_State.CustomCode)
					if (c.UserCode.Length > 0)
						Append(custom, "Piece", c.Name).InnerText = c.UserCode;
				XmlElement titles = Append(root, "Titles");
				foreach (TitleSection t in m_State.Titles)
					if (t.HasUserText)
						Append(titles, "Title", t.Name).InnerText = t.Text;
				SaveDatasets(Append(root, "InputData"), m_State.InputData);
				SaveDatasets(Append(root, "OutputData"), m_State.OutputData);
				return doc.OuterXml;
			}
			set
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(value);
				XmlElement root = doc.DocumentElement;
				foreach (XmlElement role in root.SelectNodes("Roles/Role"))
				{
					Role r = m_State.Roles[role.GetAttribute("Name")];
					if (r == null)
						continue;
					r.Variables.Clear();
					foreach (XmlElement v in role.SelectNodes("Variable"))
					{
						r.Variables.Add(Column(v.GetAttribute("Name")));
						if (r.VariableProperties.Count == r.Variables.Count)
							LoadProperties(v, r.VariableProperties[r.Variables.Count - 1].Properties, r.VariableProperties[r.Variables.Count - 1]);
					}
				}
				LoadMap(root.SelectSingleNode("Labels"), m_State.Roles.TaskLabels);
				LoadMap(root.SelectSingleNode("Formats"), m_State.Roles.TaskFormats);
				LoadProperties(root, m_State.Properties, null);
				foreach (XmlElement c in root.SelectNodes("CustomCode/Piece"))
					if (m_State.CustomCode[c.GetAttribute("Name")] != null)
						m_State.CustomCode[c.GetAttribute("Name")].UserCode = c.InnerText;
				foreach (XmlElement t in root.SelectNodes("Titles/Title"))
					if (m_State.Titles[t.GetAttribute("Name")] != null)
						m_State.Titles[t.GetAttribute("Name")].Text = t.InnerText;
				LoadDatasets(root.SelectSingleNode("InputData"), m_State.InputData);
				LoadDatasets(root.SelectSingleNode("OutputData"), m_State.OutputData);
				OnXmlStateChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Loads a saved state as the host does: a state of the form before version 3 (its root
		/// is not TaskState) is first converted by the task's ProcessPre3TaskStateXML, on a new
		/// model of the task so that this one keeps its data, and the state it returns is loaded.
		/// </summary>
		public void LoadXmlState(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			MethodInfo convert = GetType().GetMethod("ProcessPre3TaskStateXML");
			if (doc.DocumentElement.Name != "TaskState" && convert != null)
			{
				object[] args = new object[] { xml, null, null };
				convert.Invoke(Activator.CreateInstance(GetType()), args);
				xml = (string)args[2];
			}
			XmlState = xml;
		}

		private static XmlElement Append(XmlElement parent, string name)
		{
			return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
		}

		private static XmlElement Append(XmlElement parent, string name, string nameAttribute)
		{
			XmlElement e = Append(parent, name);
			e.SetAttribute("Name", nameAttribute);
			return e;
		}

		private static void SaveProperties(XmlElement parent, PropertyCollection properties)
		{
			foreach (Property p in properties)
			{
				XmlElement e = Append(parent, "Property", p.Name);
				e.SetAttribute("Type", p.GetType().FullName + ", " + p.GetType().Assembly.GetName().Name);
				p.SaveState(e);
				if (p is PropertyGroup)
					SaveProperties(e, ((PropertyGroup)p).Properties);
			}
		}

		/// <summary>
		/// Loads the properties saved under parent into a collection; one that the collection
		/// lacks (a group added by the user) is made from its class first.
		/// </summary>
		private void LoadProperties(XmlElement parent, PropertyCollection properties, PropertyGroup owner)
		{
			foreach (XmlElement e in parent.SelectNodes("Property"))
			{
				string name = e.GetAttribute("Name");
				Property p = properties[name];
				if (p == null)
				{
					p = MakeProperty(e.GetAttribute("Type"), name, owner);
					if (p == null)
						continue;
					properties.Add(p);
				}
				p.LoadState(e);
				if (p is PropertyGroup)
					LoadProperties(e, ((PropertyGroup)p).Properties, (PropertyGroup)p);
			}
		}

		private Property MakeProperty(string typeName, string name, PropertyGroup owner)
		{
			int comma = typeName.IndexOf(',');
			if (comma < 0)
				return null;
			string assemblyName = typeName.Substring(comma + 1).Trim();
			Type type = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if (a.GetName().Name == assemblyName)
					type = a.GetType(typeName.Substring(0, comma));
			if (type == null)
				return null;
			ConstructorInfo ci = type.GetConstructor(new Type[] { typeof(string), typeof(TaskModel) });
			if (ci != null)
				return (Property)ci.Invoke(new object[] { name, this });
			ci = type.GetConstructor(new Type[] { typeof(string), typeof(PropertyGroup) });
			if (ci != null)
				return (Property)ci.Invoke(new object[] { name, owner });
			Property p = (Property)Activator.CreateInstance(type, new object[] { this });
			p.Name = name;
			return p;
		}

		private static void SaveMap(XmlElement parent, IDictionary map)
		{
			foreach (DictionaryEntry entry in map)
				Append(parent, "Variable", (string)entry.Key).InnerText = (string)entry.Value;
		}

		private static void LoadMap(XmlNode parent, IDictionary map)
		{
			map.Clear();
			if (parent != null)
				foreach (XmlElement e in parent.SelectNodes("Variable"))
					map[e.GetAttribute("Name")] = e.InnerText;
		}

		private static void SaveDatasets(XmlElement parent, DatasetCollection datasets)
		{
			foreach (Dataset d in datasets)
			{
				if (d.Member.Length == 0 && d.Options.Length == 0)
					continue;
				XmlElement e = Append(parent, "Dataset", d.Name);
				e.SetAttribute("Server", d.Server);
				e.SetAttribute("Libref", d.Libref);
				e.SetAttribute("Member", d.Member);
				e.SetAttribute("Options", d.Options);
			}
		}

		private static void LoadDatasets(XmlNode parent, DatasetCollection datasets)
		{
			if (parent == null)
				return;
			foreach (XmlElement e in parent.SelectNodes("Dataset"))
			{
				Dataset d = datasets[e.GetAttribute("Name")];
				if (d == null)
					continue;
				d.Server = e.GetAttribute("Server");
				d.Libref = e.GetAttribute("Libref");
				d.Member = e.GetAttribute("Member");
				d.Options = e.GetAttribute("Options");
			}
		}

		/// <summary>
		/// The column of the active data of that name; a variable of that name when the data
		/// has none, so state is not lost.
		/// </summary>
		private Variable Column(string name)
		{
			Variable v = m_ActiveData == null ? null : m_ActiveData.Columns[name];
			return v != null ? v : new Variable(name, m_ActiveData, this);
		}

		#endregion

		#region Conversion of state saved before version 3

		// The old state is a root whose children are m_* elements with a Value attribute; a list
		// is an element whose children each hold one item in their Value attribute.

		private static string ValueOf(XmlNode n)
		{
			XmlNode value = n.Attributes == null ? null : n.Attributes.GetNamedItem("Value");
			return value == null ? string.Empty : value.Value;
		}

		/// <summary>
		/// A property by name: at the top of the state, or else the first found in its groups.
		/// </summary>
		/// <exception cref="ArgumentException">There is no such property.</exception>
		private Property FindProperty(PropertyCollection properties, string name)
		{
			Property p = properties[name];
			if (p != null)
				return p;
			foreach (Property child in properties)
				if (child is PropertyGroup && (p = FindPropertyOrNull(((PropertyGroup)child).Properties, name)) != null)
					return p;
			throw new ArgumentException("The task has no property " + name, "name");
		}

		private Property FindPropertyOrNull(PropertyCollection properties, string name)
		{
			try
			{
				return FindProperty(properties, name);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		private PropertyBool FindBool(PropertyGroup g, string name)
		{
			PropertyBool p = FindProperty(g == null ? m_State.Properties : g.Properties, name) as PropertyBool;
			if (p == null)
				throw new ArgumentException("The property " + name + " is not an on/off setting", "name");
			return p;
		}

		private PropertyDouble FindDouble(PropertyGroup g, string name)
		{
			PropertyDouble p = FindProperty(g == null ? m_State.Properties : g.Properties, name) as PropertyDouble;
			if (p == null)
				throw new ArgumentException("The property " + name + " is not a number", "name");
			return p;
		}

		/// <summary>
		/// The bool is on when the old value is not "0".
		/// </summary>
		public void XmlNodeValueToPropertyBool(string prop, XmlNode n)
		{
			XmlNodeValueToPropertyBool(null, prop, n);
		}

		public void XmlNodeValueToPropertyBool(PropertyGroup g, string prop, XmlNode n)
		{
			FindBool(g, prop).Value = ValueOf(n) != "0";
		}

		/// <summary>
		/// The bool is on when the old value has the bit of flag set.
		/// </summary>
		public void XmlNodeValueFromFlagToPropertyBool(string prop, XmlNode n, int flag)
		{
			XmlNodeValueFromFlagToPropertyBool(null, prop, n, flag);
		}

		public void XmlNodeValueFromFlagToPropertyBool(PropertyGroup g, string prop, XmlNode n, int flag)
		{
			FindBool(g, prop).Value = (int.Parse(ValueOf(n), CultureInfo.InvariantCulture) & flag) != 0;
		}

		public void XmlNodeValueToPropertyDouble(string prop, XmlNode n)
		{
			XmlNodeValueToPropertyDouble(null, prop, n);
		}

		public void XmlNodeValueToPropertyDouble(PropertyGroup g, string prop, XmlNode n)
		{
			FindDouble(g, prop).Value = double.Parse(ValueOf(n), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Adds the variables of an old list to a role.
		/// </summary>
		public void XmlNodeToByRole(XmlNode n, string role)
		{
			Role r = m_State.Roles[role];
			if (r == null)
				throw new ArgumentException("The task has no role " + role, "role");
			foreach (XmlNode item in n.ChildNodes)
			{
				string name = ValueOf(item);
				if (name.Length > 0 && !r.Variables.Contains(name))
					r.Variables.Add(Column(name));
			}
		}

		public void XmlNodeToClassRole(XmlNode n, string role)
		{
			XmlNodeToByRole(n, role);
		}

		public void XmlNodeToVarRole(XmlNode n, string role)
		{
			XmlNodeToByRole(n, role);
		}

		/// <summary>
		/// Sets a dataset the task reads from an old LIBREF.MEMBER name on a server.
		/// </summary>
		public void XmlNodeValueToInputDataSetName(string ds, XmlNode n, string server)
		{
			SetDatasetName(m_State.InputData[ds], ds, n, server);
		}

		public void XmlNodeValueToOutputDataSetName(string ds, XmlNode n, string server)
		{
			SetDatasetName(m_State.OutputData[ds], ds, n, server);
		}

		private static void SetDatasetName(Dataset d, string ds, XmlNode n, string server)
		{
			if (d == null)
				throw new ArgumentException("The task has no dataset " + ds, "ds");
			string name = ValueOf(n);
			int dot = name.IndexOf('.');
			if (name.Length == 0)
				return;
			d.Server = server;
			d.Libref = dot < 0 ? "WORK" : name.Substring(0, dot);
			d.Member = dot < 0 ? name : name.Substring(dot + 1);
		}

		/// <summary>
		/// Copies the text of old title sections to the titles that map names for their ids:
		/// each section holds its id in an element whose name ends in ResID and its text in one
		/// whose name ends in Text.
		/// </summary>
		public void XmlNodeToTitles(XmlNode n, string[,] map)
		{
			foreach (XmlNode section in n.ChildNodes)
			{
				string id = null;
				string text = null;
				foreach (XmlNode child in section.ChildNodes)
				{
					if (child.Name.EndsWith("ResID"))
						id = ValueOf(child);
					else if (child.Name.EndsWith("Text"))
						text = ValueOf(child);
				}
				for (int i = 0; id != null && text != null && i < map.GetLength(0); i++)
					if (map[i, 0] == id && m_State.Titles[map[i, 1]] != null)
						m_State.Titles[map[i, 1]].Text = text.Replace("\r\n", "\n").Replace("\r", "\n");
			}
		}

		/// <summary>
		/// Takes the labels the old task gave variables: each entry holds the variable's name
		/// in an element whose name ends in Key and the text in one whose name ends in Value.
		/// </summary>
		public void XmlNodeToTaskVarLabel(XmlNode n)
		{
			ReadOldMap(n, m_State.Roles.TaskLabels);
		}

		public void XmlNodeToTaskVarFormat(XmlNode n)
		{
			ReadOldMap(n, m_State.Roles.TaskFormats);
		}

		private static void ReadOldMap(XmlNode n, IDictionary map)
		{
			foreach (XmlNode entry in n.ChildNodes)
			{
				string key = null;
				string value = null;
				foreach (XmlNode child in entry.ChildNodes)
				{
					if (child.Name.EndsWith("Key"))
						key = ValueOf(child);
					else if (child.Name.EndsWith("Value"))
						value = ValueOf(child);
				}
				if (key != null && key.Length > 0 && value != null)
					map[key] = value;
			}
		}

		#endregion
	}
}
