/*
 * Declares the COM contract for a process flow and for the read-only collection of process flows
 * that ISASEGProject exposes. A process flow offers only its name, type, notes and a Run method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("113F71B9-FB44-4344-BA05-1312B00545F5")]
	public interface ISASEGProcessFlow
	{
		string Name { get; set; }
		
		int Type { get; }

		ISASEGNotes Notes { get; }

		void Run();
	}
		
	[GuidAttribute("DC3E8D79-8BD4-414a-A774-C2A642ABA819")]
	public interface ISASEGProcessFlowCollection : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
