/*
 * A typed list of DirectoryWrapper objects built on CollectionBase, with a nested enumerator so
 * foreach yields DirectoryWrapper without casts. The enumerator walks the collection by index
 * through Item, and Remove reports bad indexes with a translated message.
 */
using System;

using System.Windows.Forms ;
using System.Xml.XPath;

namespace GARRETRA.EG.StoredProcesses.Model {
	public class DirectoryWrapperCollection : System.Collections.CollectionBase, System.Collections.IEnumerable {
		#region Translatable Strings

		private  System.Resources.ResourceManager					m_rm ;

		/// <summary>
		/// Built on first use from the Translate resources in this class's assembly.
		/// </summary>
		private  System.Resources.ResourceManager					RM {
			get {
				if ( m_rm == null )
					m_rm  = new System.Resources.ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", GetType().Assembly);
				return m_rm;
			}
		}

		private string r(string key) {
			return RM.GetString(key);
		}
		

		#endregion
		
		public void		Add(DirectoryWrapper dw) {
			List.Add(dw);
		}

		public void		Remove(int index) {
			// With Count 3, valid indexes are 0 to 2, so index 3 fails because 3 > 2.
			if ( index > Count - 1 || index < 0 ) {
				throw new Exception(r("Index out of bounds")) ;
			}
			List.RemoveAt(index);
		}

		public DirectoryWrapper		Item(int Index)	{
			return (DirectoryWrapper) List[Index];
		}


		// For foreach purposes
		public DirectoryWrapperEnumerator GetEnumerator() {
			return new DirectoryWrapperEnumerator(this);
		}

		// Implement IEnumerable's GetEnumerator method.
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public class DirectoryWrapperEnumerator : System.Collections.IEnumerator {
			private int						m_nIndex;
			private DirectoryWrapperCollection m_collection;

			public DirectoryWrapperEnumerator (DirectoryWrapperCollection collection) {
				m_collection = collection;
				// Starts before the first item, so the first MoveNext lands on index 0.
				m_nIndex = -1;
			}
		
			public void Reset() {
				m_nIndex = -1;
			}
		
			public bool MoveNext() {
				m_nIndex++;
				// Reads Count on every call, so it follows the collection's current size.
				return (m_nIndex < m_collection.Count);
			}
		
			public DirectoryWrapper Current {
				get {
					return (m_collection.Item(m_nIndex));
				}
			}

			object System.Collections.IEnumerator.Current {
				get {
					return (Current);
				}
			}

		}
	}


}
