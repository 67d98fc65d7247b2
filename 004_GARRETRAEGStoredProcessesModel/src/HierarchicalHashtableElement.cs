using System;
using System.Diagnostics;
using System.Collections;
using System.Resources;

namespace GARRETRA.EG.StoredProcesses.Model
{
	//-----------------------[ Document Begin ] ------------------------
	//-------------------------------------------------------------------
	/// <summary>
	/// <para>
	/// This class implements the hierarchical hashtable element which is
	/// how the runtime tree is built for showing the hierarchy of the
	/// project.
	/// </para>
	/// </summary>
	public class HierarchicalHashtableElement : IComparable
	{
		//-------------------------------------------------------------------
		/// <summary>
		/// Specifies where in the list to insert the child.
		/// </summary>
		public enum EInsertLocation
		{
			/// <summary>
			/// Insert the child to the front of the list.
			/// </summary>
			StartOfList,
			/// <summary>
			/// Insert the child to the end of the list.
			/// </summary>
			EndOfList,
			/// <summary>
			/// Insert the child before a specific element.
			/// </summary>
			BeforeElement,
			/// <summary>
			/// Insert the child after a specific element.
			/// </summary>
			AfterElement
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// This member holds the resource manager.
		/// </summary>
		private ResourceManager m_rm;

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the resource manager.
		/// </summary>
		private ResourceManager RM
		{
			get
			{
				if (m_rm == null)
				{
					m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", this.GetType().Assembly);
				}
				return m_rm;
			}
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// This method translates the string
		/// </summary>
		private string r(string key)
		{
			return RM.GetString(key);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This member holds the key for the element.
		/// </summary>
		private string m_key;

		//-------------------------------------------------------------------
		/// <summary>
		/// This member holds the object as the value for the tree.
		/// </summary>
		private object m_value;

		//-------------------------------------------------------------------
		/// <summary>
		/// This member holds the parent of this element.
		/// </summary>
		private HierarchicalHashtableElement m_parent;

		//-------------------------------------------------------------------
		/// <summary>
		/// This member holds a list of the children of this element.
		/// </summary>
		private ArrayList m_children;

                private object m_tag;


		//-------------------------------------------------------------------
		/// <summary>
		/// This is the most basic constructor for this class.
		/// </summary>
		public HierarchicalHashtableElement(string key, object value)
		{
			m_key = key;
			m_value = value;
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This constructor uses the element as its own value.
		/// </summary>
		public HierarchicalHashtableElement(string key)
		{
			m_key = key;
			// The element becomes its own value, so looking up its key in the table returns the
			// element itself.
			m_value = this;
		}
		
		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the key.
		/// </summary>
		public string Key
		{
			get
			{
				return m_key;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets the value.
		/// </summary>
		public object Value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the parent element.
		/// </summary>
		public HierarchicalHashtableElement Parent
		{
			get
			{
				return m_parent;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the first child in the list
		/// </summary>
		public HierarchicalHashtableElement FirstChild
		{
			get
			{
				HierarchicalHashtableElement val = null;
				if ((m_children != null) && (m_children.Count > 0))
				{
					val = (HierarchicalHashtableElement) m_children[0];
				}
				return val;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the last child in the list
		/// </summary>
		public HierarchicalHashtableElement LastChild
		{
			get
			{
				HierarchicalHashtableElement val = null;
				if ((m_children != null) && (m_children.Count > 0))
				{
					val = (HierarchicalHashtableElement) m_children[m_children.Count-1];
				}
				return val;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the sibling that is before this element in the list.
		/// </summary>
		public HierarchicalHashtableElement PreviousSibling
		{
			get
			{
				HierarchicalHashtableElement parent = this.Parent;
				if (parent == null)
				{
					return null;
				}
				// IndexOf returns -1 when this element is missing from its parent's list; index <
				// 1 covers both that and being first.
				int index = parent.Children.IndexOf(this);
				if (index < 1)
				{
					return null;
				}
				return (HierarchicalHashtableElement) parent.Children[index-1];
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the sibling that is after this element in the list.
		/// </summary>
		public HierarchicalHashtableElement NextSibling
		{
			get
			{
				HierarchicalHashtableElement parent = this.Parent;
				if (parent == null)
				{
					return null;
				}
				int index = parent.Children.IndexOf(this);
				// A missing element gives index -1, which passes this check and returns the
				// parent's first child.
				if (index >= (parent.Children.Count-1))
				{
					return null;
				}
				return (HierarchicalHashtableElement) parent.Children[index + 1];
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method determines whether this element is a root.
		/// </summary>
		public bool IsRoot
		{
			get
			{
				return (m_parent == null);
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the child collection.
		/// </summary>
		public ArrayList Children
		{
			get
			{
				// The list is created on first access, so reading Children never yields null;
				// HasChildren checks the field to avoid creating empty lists.
				if (m_children == null)
				{
					m_children = new ArrayList();
				}
				return m_children;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method determines whether there are children of this element.
		/// </summary>
		public bool HasChildren
		{
			get
			{
				if (m_children == null)
				{
					return false;
				}
				if (m_children.Count <= 0)
				{
					return false;
				}
				return true;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method moves this element before its former sibling in the
		/// child list.
		/// </summary>
		public bool PromoteMe()
		{
			HierarchicalHashtableElement parent = Parent;
			if (parent == null)
			{
				throw new ArgumentException(r("This element has no parent and can not be promoted"));
			}
			int index = parent.Children.IndexOf(this);
			if (index >= 1)
			{
				// Reversing the two-item range at index-1 swaps this element with the one before
				// it; for index 3 it swaps positions 2 and 3.
				parent.Children.Reverse(index-1, 2);
				return true;
			}
			else
			{
				return false;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method moves this element after its next sibling in the
		/// child list.
		/// </summary>
		public bool DemoteMe()
		{
			HierarchicalHashtableElement parent = Parent;
			if (parent == null)
			{
				throw new ArgumentException(r("This element has no parent and can not be demoted"));
			}
			int index = parent.Children.IndexOf(this);
			// An element missing from the list gives -1 here, and Reverse(-1, 2) then throws
			// ArgumentOutOfRangeException.
			if (index < (parent.Children.Count-1))
			{
				parent.Children.Reverse(index, 2);
				return true;
			}
			else
			{
				return false;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method adds a child to another node.
		/// </summary>
		public void AddChild(HierarchicalHashtableElement child, HierarchicalHashtable table)
		{
			AddChild(child, table, EInsertLocation.EndOfList);
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method adds a child to another node.
		/// </summary>
		public void AddChild(HierarchicalHashtableElement child, HierarchicalHashtable table, HierarchicalHashtableElement.EInsertLocation location)
		{

			// make sure that the child trying to be added is not an ancestor of
			// this element.  if it is an ancestor, we have to move the ancestor down
			// first and THEN move the child to new location
			if (child == this)
			{
				return;
			}
			HierarchicalHashtableElement parent = this;
			// Walking from this element up to the root finds whether the child is one of its
			// ancestors; moving an ancestor below its own descendant would make a cycle.
			while (parent != null)
			{
				if (child == parent)
				{
					// This element is first lifted to the end of the ancestor's parent list, which
					// breaks the ancestor chain before the child is moved below it.
					child.Parent.AddChild(this, table);
					break;
				}
				parent = parent.Parent;
			}

			// remove the child from its previous parent.
			parent = child.Parent;
			if (parent != null)
			{
				int index = parent.Children.IndexOf(child);
				// RemoveAt throws if the child is not in its parent's list, since IndexOf then
				// returns -1.
				parent.Children.RemoveAt(index);
			}

			// Elements moved within the same table are already keyed; only new or foreign elements
			// are added to its key table.
			if (!table.Contains(child.Key))
			{
				table.AddToBase(child.Key, child);
			}

			// Every location other than EndOfList, including BeforeElement and AfterElement,
			// inserts at the front.
			if (location == EInsertLocation.EndOfList)
			{
				this.Children.Add(child);
			}
			else
			{
				this.Children.Insert(0, child);
			}
			// The parent link is set last, after the child has left its old list and joined this
			// one.
			child.m_parent = this;
			
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This method adds a child before the reference element if location
		/// is BeforeElement, otherwise after it.  If the child is already
		/// somewhere in the list it is moved first.
		/// </summary>
		public void AddChild(HierarchicalHashtableElement child, 
			HierarchicalHashtable table, 
			HierarchicalHashtableElement referenceElement, HierarchicalHashtableElement.EInsertLocation location)
		{

			// make sure that the child trying to be added is not an ancestor of
			// this element.  if it is an ancestor, we have to move the ancestor down
			// first and THEN move the child to new location
			if (child == this)
			{
				return;
			}
			HierarchicalHashtableElement parent = this;
			while (parent != null)
			{
				if (child == parent)
				{
					// Here this element is placed relative to the ancestor itself, using the same
					// location, before the ancestor is moved.
					child.Parent.AddChild(this, table, child, location);
					break;
				}
				parent = parent.Parent;
			}

			// remove the child from its previous parent.
			parent = child.Parent;
			if (parent != null)
			{
				int index = parent.Children.IndexOf(child);
				parent.Children.RemoveAt(index);
			}

			if (!table.Contains(child.Key))
			{
				table.AddToBase(child.Key, child);
			}
            
			int newIndex = -1;
			if (referenceElement != null)
			{
				// A reference element that is not among these children, or a null one, places the
				// child at the start or end of the list according to the location.
				newIndex = this.Children.IndexOf(referenceElement);
			}
			if (newIndex < 0 && location != EInsertLocation.StartOfList)
			{
				newIndex = (location == EInsertLocation.BeforeElement) ? 0 : this.Children.Count - 1;
			}
            
            if (location == EInsertLocation.BeforeElement)
            {
                this.Children.Insert(newIndex, child);
 
            }
            else
            {
                // Any location other than BeforeElement inserts after the reference; with a
                // missing reference the child goes to the start or the end of the list.
                this.Children.Insert(newIndex + 1, child);
 
            }

            child.m_parent = this;
			
		}
		#region IComparable Members

		
		//-------------------------------------------------------------------
		/// <summary>
		/// This implementation of IComparable interface provides sorting
		/// for the list.  If you insert something into the tree and call Sort
		/// on this element, all the children will be re-ordered.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			// A null comparand sorts before every element, per IComparable convention.
			if (obj == null)
			{
				return 1;
			}
			if (!(obj is HierarchicalHashtableElement))
			{
				throw new System.ArgumentException(r("IComparable object type mismatch in HierarchicalHa"));
			}
			HierarchicalHashtableElement element = obj as HierarchicalHashtableElement;
			// Each comparison is traced, so sorting large child lists writes one trace line per
			// comparison.
			Trace.WriteLine(this.Key + " - " + element.Key + " = " +  
				(this.Key.CompareTo(element.Key)));  
			// Ordering uses culture-sensitive string comparison of keys, so sort order can vary
			// with the current culture.
			return this.Key.CompareTo(element.Key);
		}

		#endregion

#region Tag

        public object Tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                m_tag = value;
            }
        }

#endregion

	} // end of hierarchicalhashtableelement class
} // end of namespace
