/*
 * Declares the COM contract for a cube and for the read-only collection of cubes. A cube groups
 * its slices and its details in two child collections and reports a read-only server. Unlike the
 * slice and detail contracts, it has no save, mail or run members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("6C944BC3-B8FB-4213-A09D-46BDBF129337")]
	public interface ISASEGCube
	{
		string Name { get; set; }

		int Type { get; }
		
		ISASEGNotes Notes { get; }

		ISASEGCubeSliceCollection CubeSliceCollection { get; }

		ISASEGCubeDetailCollection CubeDetailCollection { get; }

		string Server { get; }
		
	}
	
	[GuidAttribute("6E51BF40-35CB-4aad-A14E-B3FBD0058BE7")]
	public interface ISASEGCubeCollection: IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
