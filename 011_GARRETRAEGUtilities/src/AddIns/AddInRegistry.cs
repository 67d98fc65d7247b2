using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace GARRETRA.EG.AddIns.Management
{
	/// <summary>
	/// The task add-ins installed: the assemblies (*.dll) of the shared folder of add-ins.
	/// </summary>
	public class AddInRegistry
	{
		private static string s_strSharedLocation = string.Empty;
		private Registry m_Location = Registry.EnterpriseOnly;
		private ArrayList m_lstAddIns = new ArrayList();

		/// <summary>
		/// The folder of the add-ins installed for every user.
		/// </summary>
		public static string SharedLocation
		{
			get { return s_strSharedLocation; }
			set { s_strSharedLocation = value; }
		}

		public Registry Location
		{
			set { m_Location = value; }
		}

		/// <summary>
		/// Reads which add-ins are installed; none when the folder doesn't exist.
		/// </summary>
		public void Read()
		{
			m_lstAddIns.Clear();
			if (m_Location == Registry.EnterpriseOnly && Directory.Exists(s_strSharedLocation))
			{
				m_lstAddIns.AddRange(Directory.GetFiles(s_strSharedLocation, "*.dll"));
			}
		}

		/// <summary>
		/// The class of the task plug-in, among the add-ins read, whose model (a class of the task
		/// framework's TaskModel) has this class id; null when none has.
		/// </summary>
		public Type FindTaskType(string strClassID)
		{
			foreach (string strFile in m_lstAddIns)
			{
				Type[] types;
				try
				{
					types = Assembly.LoadFrom(strFile).GetExportedTypes();
				}
				catch (Exception e)
				{
					if (e is BadImageFormatException || e is FileLoadException || e is FileNotFoundException || e is ReflectionTypeLoadException)
					{
						continue;
					}
					throw;
				}
				foreach (Type t in types)
				{
					if (!t.IsAbstract && IsTaskModel(t) && null != t.GetConstructor(Type.EmptyTypes))
					{
						object task = Activator.CreateInstance(t);
						object id = t.GetProperty("CLSID").GetValue(task, null);
						if (string.Compare(id as string, strClassID, StringComparison.OrdinalIgnoreCase) == 0)
						{
							return t;
						}
					}
				}
			}
			return null;
		}

		private static bool IsTaskModel(Type t)
		{
			for (; null != t; t = t.BaseType)
			{
				if (t.FullName == "GARRETRA.EG.Tasks.Framework.TaskModel")
				{
					return true;
				}
			}
			return false;
		}
	}
}
