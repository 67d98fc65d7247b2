/*
 * Declares the COM contract for the items returned by the OutputDatasets property of the code,
 * query and task contracts, and for that collection. Unlike ISASEGData, Name is read-only and
 * there are no notes, tasks or password. Saving to a file, saving into a library member and
 * mailing remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("FD17455F-13E8-4b66-B08A-0264B1F73D85")]
	public interface ISASEGOutputData
	{
		string Name { get; }
		
		int Type { get; }

		string Server { get; }

		string FileName { get; }

		ISASEGPublishActions PublishActions { get; }

		void SaveAs(string fileName);

		void SaveAsDataset(string server, string libref, string member);

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);
		
	}
		
	[GuidAttribute("B0962E30-E3FD-402f-811C-0F5CE29B9D9E")]
	public interface ISASEGOutputDatasets : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
