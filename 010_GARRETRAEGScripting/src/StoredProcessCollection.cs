/*
 * Scripting collection exposed as ISASEGStoredProcessCollection; storage, lookup and enumeration
 * come from Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class StoredProcessCollection : Collection, ISASEGStoredProcessCollection, IEnumerable
	{
		public StoredProcessCollection(object parent) : base(parent)
		{
		}
	}
}
