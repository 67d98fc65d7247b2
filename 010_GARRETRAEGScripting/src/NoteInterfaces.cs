/*
 * Declares the COM contract for a note, whose name and text are both settable. It also declares
 * the notes collection that other item contracts return from their Notes property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{	
	[GuidAttribute("7AF7E3E2-719E-42cb-B2FA-A138F7B87889")]
	public interface ISASEGNote
	{
		string Name { get; set; }
		
		int Type { get; }

		string Text { get; set; }
		
	}
		
	[GuidAttribute("482E07EC-9CEC-45f1-8A5C-BC189ADD6779")]
	public interface ISASEGNotes : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
