/*
 * Scripting collection exposed as ISASEGStoredProcessParameterList; storage, lookup by position or
 * name, and enumeration come from Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class StoredProcessParameterList : Collection, ISASEGStoredProcessParameterList, IEnumerable
	{
		public StoredProcessParameterList(object parent) : base(parent)
		{
		}
	}
}
