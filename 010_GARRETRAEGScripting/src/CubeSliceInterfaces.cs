/*
 * Declares the COM contract for a cube slice and for its read-only collection. A slice has the
 * same members as the cube detail contract: notes, tasks, publish actions, a read-only server and
 * MDX text, file save and mail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("33ED55CE-FE29-4fe0-86F8-54186B542BD3")]
	public interface ISASEGCubeSlice
	{
		string Name { get; set; }
		
		int Type { get; }
		
		ISASEGNotes Notes { get; }

		ISASEGTasks Tasks { get; }

		string Server { get; }

		ISASEGPublishActions PublishActions { get; }

		void SaveAs(string fileName);

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);

		/// <summary>
		/// MDX has no setter, so a script cannot change a slice's query through this contract.
		/// </summary>
		string MDX { get; }
	}
	
	[GuidAttribute("59F29481-34AF-48fc-A3CB-B3990B63BDA1")]
	public interface ISASEGCubeSliceCollection : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
