using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The string table of an assembly: its resource &lt;assembly name&gt;.Strings.resources.
	/// A key that the table does not hold throws.
	/// </summary>
	public class TaskStringClass
	{
		/// <summary>
		/// Where a text is looked up: the tasks name the framework's own table under several
		/// names.
		/// </summary>
		public enum Scope
		{
			Task,
			Framework,
			RESULTS,
			CommonStrings,
			AddIn
		}

		// One resource manager for each assembly's table (null: the assembly has none).
		private static Hashtable s_Tables = Hashtable.Synchronized(new Hashtable());

		private Assembly m_Assembly;

		/// <summary>
		/// The table of the assembly that calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TaskStringClass()
			: this(Assembly.GetCallingAssembly())
		{
		}

		public TaskStringClass(Assembly resourceAssembly)
		{
			m_Assembly = resourceAssembly;
		}

		/// <summary>
		/// The text of a key.
		/// </summary>
		/// <exception cref="ArgumentException">The table does not hold the key.</exception>
		public string TaskString(string key)
		{
			string name = m_Assembly.GetName().Name + ".Strings";
			if (!s_Tables.ContainsKey(m_Assembly))
				s_Tables[m_Assembly] = m_Assembly.GetManifestResourceInfo(name + ".resources") == null ? null : new ResourceManager(name, m_Assembly);
			ResourceManager table = (ResourceManager)s_Tables[m_Assembly];
			string text = table == null ? null : table.GetString(key);
			if (text == null)
				throw new ArgumentException("No string " + key + " in " + name, "key");
			return text;
		}
	}
}
