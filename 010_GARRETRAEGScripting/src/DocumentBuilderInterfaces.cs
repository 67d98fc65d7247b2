/*
 * Declares the COM contract for a document builder item and for the read-only collection of such
 * items. A document builder has a settable Style, notes and publish actions, and it can be saved
 * or mailed. It has no server, tasks or run member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("35DDD5C4-AFE5-4162-9ADA-CCA141C42B26")]
	public interface ISASEGDocumentBuilder
	{
		string Name { get; set; }
		
		int Type { get; }
		
		string Style { get; set; }

		ISASEGNotes Notes { get; }
		
		ISASEGPublishActions PublishActions { get; }

		void SaveAs(string fileName);

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);
	}
		
	[GuidAttribute("34423D41-6DB7-4d65-8DAB-A1F090F8BF7D")]
	public interface ISASEGDocumentBuilderCollection : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
