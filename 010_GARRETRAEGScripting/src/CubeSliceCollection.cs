/*
 * Holds the CubeSlice wrappers that Cube.Init adds; all behaviour comes from the Collection base.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class CubeSliceCollection : Collection, ISASEGCubeSliceCollection, IEnumerable
	{
		public CubeSliceCollection(object parent) : base(parent)
		{
		}
	}
}
