/*
 * Declares the COM contract for a cube detail item and for the read-only collection of such items.
 * A detail carries notes, child tasks, publish actions and a read-only MDX string, and it can be
 * saved to a file or mailed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("B9C24FC1-B378-4baf-80B6-C457D94BFF93")]
	public interface ISASEGCubeDetail
	{
		string Name { get; set; }

		int Type { get; }
		
		ISASEGNotes Notes { get; }

		ISASEGTasks Tasks { get; }

		string Server { get; }

		ISASEGPublishActions PublishActions { get; }

		void SaveAs(string fileName);

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);

		string MDX { get; }
	}
		
	[GuidAttribute("FD13AC98-1287-4d1a-8BA4-35546831DF87")]
	public interface ISASEGCubeDetailCollection : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
