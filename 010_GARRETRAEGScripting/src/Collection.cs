/*
 * Base for the scripting collections: an ArrayList of wrappers plus the owning object,
 * enumeration, count, lookup by position or by name, and add, remove and rename.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{

	[ComVisible(false)]
	public class Collection
	{
		protected object parent = null;
		protected ArrayList list = new ArrayList();

		public Collection(object parent)
		{
			this.parent = parent;
		}
		public Collection(int initialCapacity)
		{
			list.Capacity = initialCapacity;
		}
		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		public int Count
		{
			get { return list.Count; }
		}

		public object this[object index]
		{
			get
			{
				object ret=null;
				try
				{
					// Any argument that Convert.ToInt32 can convert is treated as a position, so
					// the numeric string "2" selects the third item rather than an item named "2".
					int i = Convert.ToInt32(index);

					// With three items, valid positions are 0 to 2; 3 or -1 raises
					// EG_E_INVALIDINDEX.
					if (i < 0 || i > list.Count - 1)
					{
						string message = string.Format(Application.GetErrorString("EG_E_INVALIDINDEX"),index.ToString());
						throw new ScriptingException(SASEGReturnCodes.EG_E_INVALIDINDEX, message);
					}
					ret = list[i];
				}
				catch (FormatException)
				{
					// Only a FormatException falls back to this name search; the first element
					// whose Name compares equal to the string is returned, and no match raises the
					// same invalid index error.
					bool elementFound = false;
					foreach (object o in list)
					{
						Element element = o as Element;
						if (element != null && element.Name.CompareTo(index.ToString()) == 0)
						{
							ret = o;
							elementFound = true;
							break;
						}
					}
					if (!elementFound)
					{
						string message = string.Format(Application.GetErrorString("EG_E_INVALIDINDEX"),index.ToString());
						throw new ScriptingException(SASEGReturnCodes.EG_E_INVALIDINDEX, message);
					}
				}
				return ret;
			}
		}

		public void RemoveAll()
		{
			list.Clear();
		}

		public void RenameElement(GARRETRA.EG.ProjectElements.Element item, string name)
		{
			int index = list.IndexOf(item);
			if (index >= 0)
			{
				Element temp = list[index] as Element;
				if (temp != null)
				{
					temp.Name = name;
				}
			}
		}
		
		public void RemoveElement(GARRETRA.EG.ProjectElements.Element item)
		{
			list.Remove(item);
		}
		
		public void AddElement(Element item)
		{
			list.Add(item);
		}
	}
}
