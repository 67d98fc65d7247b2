/*
 * Holds the CubeDetail wrappers that Cube.Init adds; all behaviour comes from the Collection base.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class CubeDetailCollection : Collection, ISASEGCubeDetailCollection, IEnumerable
	{
		public CubeDetailCollection(object parent) : base(parent)
		{
		}
	}
}
