/*
 * Scripting collection exposed as ISASEGProjectItems; storage, lookup and enumeration come from
 * Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class ProjectItems : Collection, ISASEGProjectItems, IEnumerable
	{
		public ProjectItems(object parent) : base(parent)
		{
		}
	}
}
