/*
 * Declares the COM contract for a data item and for its read-only collection. SaveAs copies the
 * item to a file, and SaveAsDataset copies it into a library member on a named server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("5EFA175F-C625-46bd-B4CE-74F66169E7DE")]
	public interface ISASEGData
	{
		string Name { get; set; }
		
		int Type { get; }
		
		ISASEGNotes Notes { get; }

		ISASEGTasks Tasks { get; }

		string Server { get; }

		string FileName { get; }

		ISASEGPublishActions PublishActions { get; }

		/// <summary>
		/// Password is write-only, so a script can supply it but cannot read it back.
		/// </summary>
		string Password { set; }

		void SaveAs(string fileName);

		void SaveAsDataset(string server, string libref, string member);

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);
		
	}
		
	[GuidAttribute("F43C5F75-B2CC-4169-8EE4-71C66E351D61")]
	public interface ISASEGDataCollection : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
