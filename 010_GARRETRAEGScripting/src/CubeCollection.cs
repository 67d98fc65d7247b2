/*
 * Scripting collection exposed as ISASEGCubeCollection; storage, indexing by position or name, and
 * enumeration come from Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class CubeCollection : Collection, ISASEGCubeCollection, IEnumerable
	{
		public CubeCollection(object parent) : base(parent)
		{
		}
	}
}
