/*
 * Keeps the ordered child properties of a group and finds them by name with a linear search.
 * Insert, Remove and RemoveAt report each change to the owning group as a PropertyAdded or
 * PropertyDeleted state change. A collection built with a null owner reports nothing and leaves
 * the owner of added properties as it was.
 */
using System.Collections;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The properties of a task or of a group, in order and by name. A name that is missing, or
	/// that names a property of another kind, gives null.
	/// </summary>
	public class PropertyCollection : IEnumerable
	{
		private PropertyGroup m_Owner;
		private ArrayList m_lstProperties = new ArrayList();

		public PropertyCollection(PropertyGroup owner)
		{
			m_Owner = owner;
		}

		public int Count
		{
			get { return m_lstProperties.Count; }
		}

		public Property this[int index]
		{
			get { return (Property)m_lstProperties[index]; }
		}

		public Property this[string name]
		{
			get
			{
				// Exact, case-sensitive match on the name; with duplicate names the first one in
				// order is returned.
				foreach (Property p in m_lstProperties)
					if (p.Name == name)
						return p;
				return null;
			}
		}

		public void Add(Property p)
		{
			Insert(m_lstProperties.Count, p);
		}

		public void Insert(int index, Property p)
		{
			// The property is moved under this collection's group before it is inserted, so it
			// already has its new owner when the change is reported.
			if (m_Owner != null)
				p.Owner = m_Owner;
			m_lstProperties.Insert(index, p);
			Changed(StateChangedEventType.PropertyAdded);
		}

		public void Remove(Property p)
		{
			// ArrayList.Remove does nothing when p is absent, and PropertyDeleted is reported
			// either way.
			m_lstProperties.Remove(p);
			Changed(StateChangedEventType.PropertyDeleted);
		}

		public void Remove(string name)
		{
			// Only the first property with this name is removed.
			Property p = this[name];
			if (p != null)
				Remove(p);
		}

		public void RemoveAt(int index)
		{
			m_lstProperties.RemoveAt(index);
			Changed(StateChangedEventType.PropertyDeleted);
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}

		private void Changed(StateChangedEventType type)
		{
			if (m_Owner != null)
				m_Owner.OnStateChanged(new StateChangedEventArgs(type));
		}

		/// <summary>
		/// Each typed getter uses as, so a missing name and a property of another kind both give
		/// null, and callers must check for it.
		/// </summary>
		public PropertyBool GetPropertyBool(string name) { return this[name] as PropertyBool; }
		public PropertyCodeFragment GetPropertyCodeFragment(string name) { return this[name] as PropertyCodeFragment; }
		public PropertyConfidenceLevel GetPropertyConfidenceLevel(string name) { return this[name] as PropertyConfidenceLevel; }
		public PropertyDouble GetPropertyDouble(string name) { return this[name] as PropertyDouble; }
		public PropertyGLMEffects GetPropertyGLMEffects(string name) { return this[name] as PropertyGLMEffects; }
		public PropertyGroup GetPropertyGroup(string name) { return this[name] as PropertyGroup; }
		public PropertyOptionList GetPropertyOptionList(string name) { return this[name] as PropertyOptionList; }
		public PropertyString GetPropertyString(string name) { return this[name] as PropertyString; }

		public IEnumerator GetEnumerator()
		{
			return m_lstProperties.GetEnumerator();
		}
	}
}
