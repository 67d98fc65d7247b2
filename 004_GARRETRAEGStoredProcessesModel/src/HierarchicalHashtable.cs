using System;
using System.Collections;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;

namespace GARRETRA.EG.StoredProcesses.Model
{
	//-----------------------[ Document Begin ] ------------------------
	//-------------------------------------------------------------------
	/// <summary>
	/// This class builds a hashtable that is both hierarchical and actually
	/// contains the objects.
	/// </summary>
	public class HierarchicalHashtable : System.Collections.Hashtable
	{
		#region Plumbing

		/// <summary>
		/// This member creates a resource manager.
		/// </summary>
		private ResourceManager m_rm;

		/// <summary>
		/// This method gets a resource manager
		/// </summary>
		private ResourceManager RM
		{
			get
			{
				if (m_rm == null)
				{
					// Resources are looked up from the assembly of the runtime type, which for a
					// subclass defined elsewhere may be a different assembly.
					m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", this.GetType().Assembly);
				}
				return m_rm;
			}
		}

		/// <summary>
		/// This method translates the string
		/// </summary>
		private string r(string key)
		{
			return RM.GetString(key);
		}
                                
                #endregion

		/// <summary>
		/// This member holds the root element of the hashtable.
		/// </summary>
		private HierarchicalHashtableElement m_root;

		//-------------------------------------------------------------------
		/// <summary>
		/// This is the basic constructor.
		/// </summary>
		public HierarchicalHashtable()
			: base()
		{
			// The root is stored in the base table like any other entry, so its key is taken and
			// Count subtracts it.
			m_root = new HierarchicalHashtableElement(@"~~Root~~", @"~~Root~~");
			base.Add(m_root.Key, m_root);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This constructor gives the root a name.
		/// </summary>
		public HierarchicalHashtable(string rootName)
			: base()
		{
			m_root = new HierarchicalHashtableElement(rootName, rootName);
			base.Add(m_root.Key, m_root);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the root node for the tree.
		/// </summary>
		public HierarchicalHashtableElement Root
		{
			get
			{
				return m_root;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the count of the hashtableequivalent to Count
		/// </summary>
		public override int Count
		{
			get
			{
				int val = base.Count;
				// The root is always present in the base table, so subtracting one gives the
				// number of user elements; an empty tree reports 0.
				return val - 1; // don't count the root element
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method is necessary to restart the root node.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			// The base table is emptied first, then the root's children are dropped and the root
			// re-added, so the root object and key stay the same.
			m_root.Children.Clear();
			base.Add(m_root.Key, m_root);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method adds a new element to the tree.  It is analogous to
		/// the System.Collections.Hashtable.Add() method.  This Add method just
		/// needs a key and a value.
		/// </summary>
		public override void Add(object key, object value)
		{
			// Non-string keys are rejected with an assertion and silently ignored in release
			// builds, since element keys are strings.
			if (!(key is string))
			{
				Trace.Assert(false, @"You must pass strings as keys to a hierarchical hashtable");
				return;
			}
			HierarchicalHashtableElement element = new HierarchicalHashtableElement((string) key, value);
			this.Add(element);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method adds a new HierarchicalHashtableElement to the collection.
		/// </summary>
		public void Add(HierarchicalHashtableElement h)
		{
			this.Add(h, m_root, HierarchicalHashtableElement.EInsertLocation.EndOfList);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method adds a new HierarchicalHashtableElement to the collection.  If parentKey is null
		/// then the element is added to the root node, otherwise the parentkey specifies what node
		/// should contain this element as a child
		/// </summary>
		public void Add(HierarchicalHashtableElement h, string parentKey)
		{
			HierarchicalHashtableElement parent = null;
			// if you pass a parentKey then we try to add it to
			// the parent specified. 
			if (parentKey != null)
			{
				// An unknown parentKey gives a null parent, and the later AddChild call then
				// throws NullReferenceException after the element is already in the table.
				parent = (HierarchicalHashtableElement) this[parentKey];
			}
			else
			{
				parent = this.Root;
			}
			this.Add(h, parent, HierarchicalHashtableElement.EInsertLocation.EndOfList);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method adds a new HierarchicalHashtableElement to the collection as a child of
		/// the parent specified.
		/// </summary>
		public void Add(HierarchicalHashtableElement h, HierarchicalHashtableElement parent)
		{
			this.Add(h, parent, HierarchicalHashtableElement.EInsertLocation.EndOfList);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method adds a child element to the parent specified in the location specified.
		/// </summary>
		public void Add(HierarchicalHashtableElement h, HierarchicalHashtableElement parent, HierarchicalHashtableElement.EInsertLocation location)
		{
			// The element enters the key table before it is linked into the tree; a duplicate key
			// throws, and the element is not attached under the parent.
			AddToBase(h.Key, h);
			parent.AddChild(h, this, location);
		}

		//-------------------------------------------------------------------
		public void AddToBase(string Key, object val)
		{
			try
			{
				// Duplicate keys make Hashtable.Add throw ArgumentException, which is asserted
				// and then passed on to the caller.
				base.Add(Key, val);
			}
			catch (System.ArgumentException ex)
			{
				Trace.Assert(false, ex.Message, ex.StackTrace);
				throw;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method removes the hashtable element that represents the node and all of
		/// its children from the collection.
		/// </summary>
		public void Remove(HierarchicalHashtableElement element)
		{
			HierarchicalHashtableElement parent = element.Parent;
			if (parent == null)
			{
				throw new System.ArgumentException(r("You cannot remove the root node"));
			}
			// Detaching from the parent first keeps the tree and the table consistent after the
			// recursive removal below.
			int index = parent.Children.IndexOf(element);
			if (index >= 0)
			{
				parent.Children.RemoveAt(index);
			}
			// The element's own parent link is left set, so it still reports its old parent after
			// removal.
			HierarchicalRemove(element);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method recursive navigates the tree and removes
		/// the specified element and all of its children from the hashtable.
		/// </summary>
		public void HierarchicalRemove(HierarchicalHashtableElement element)
		{
			if (element.HasChildren)
			{
				// Children lists are not modified during this walk, only table entries, so the
				// foreach enumeration stays valid.
				foreach (HierarchicalHashtableElement child in element.Children)
				{
					HierarchicalRemove(child);
				}
			}
			base.Remove(element.Key);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This is a debugging method that shows the entire tree structure.
		/// </summary>
		public void RenderTree()
		{
			HierarchicalHashtableElement root = this.Root;
			RenderBranch(root, 0);
			Trace.WriteLine(@"");
			Trace.WriteLine(@"Total element count = " + this.Count.ToString());
			Trace.WriteLine(@"===================================================");
			Trace.WriteLine(@"");
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method shows a branch in the tree.
		/// </summary>
		public void RenderBranch(HierarchicalHashtableElement branch, int level)
		{
			string prefix = string.Empty;
			// Each level adds one '+' to the prefix, so a grandchild of the root prints as
			// "++key".
			prefix = prefix.PadRight(level, '+');
			Trace.WriteLine(prefix + branch.Key);
			foreach (HierarchicalHashtableElement child in branch.Children)
			{
				RenderBranch(child, level + 1);
			}
		}

	} // end of class
	//---------------------------------------------------------------------
} // end of namespace
