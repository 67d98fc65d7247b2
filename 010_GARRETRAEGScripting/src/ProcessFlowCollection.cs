/*
 * Scripting collection exposed as ISASEGProcessFlowCollection; storage, lookup and enumeration all
 * come from Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class ProcessFlowCollection : Collection, ISASEGProcessFlowCollection, IEnumerable
	{
		public ProcessFlowCollection(object parent) : base(parent)
		{		
		}
	}
}
