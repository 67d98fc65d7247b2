using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The task's saved state (XmlState) and the helpers that convert state saved before
	/// version 3.
	/// </summary>
	public abstract partial class TaskModel
	{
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
