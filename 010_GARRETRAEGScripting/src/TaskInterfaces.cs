/*
 * Declares the COM contracts for a task, its task code and the tasks collection. ISASEGTask shares
 * the output switches and ODS style settings of ISASEGCode and adds publish actions. It has no
 * Text, Server, SaveAs or SendMail. ISASEGTaskCode gives read-only text that can be saved or
 * mailed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("17B5D227-556E-46ef-802B-95E496E4FBAE")]
	public interface ISASEGTask
	{
		string Name { get; set; }
		
		int Type { get; }
		
		ISASEGNotes Notes { get; }
		
		ISASEGResults Results { get; }
		
		ISASEGOutputDatasets OutputDatasets { get; }
		
		ISASEGPublishActions PublishActions { get; }

		ISASEGLog Log { get; }

		ISASEGTaskCode TaskCode { get; }

		bool UseApplicationOptions { get; set; }
		
		bool GenHTML { get; set; }
		
		bool GenRTF { get; set; }
		
		bool GenPDF { get; set; }
		
		bool GenListing { get; set; }
		
		string GraphImageFormat { get; set; }

		string PDFODSStyle { get; set; }

		string RTFODSStyle { get; set; }

		string HTMLODSStyle { get; set; }
		
		void Run();
	}
	
	[GuidAttribute("F0EFF562-4634-46a5-8B34-A3FD537458C7")]
	public interface ISASEGTaskCode
	{
		string Name { get; }
		
		int Type { get; }
		
		string Text { get; }
		
		void SaveAs(string fileName);

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);
		
	}
		
	[GuidAttribute("DE4698E8-3937-4723-A819-1DDC93C5E127")]
	public interface ISASEGTasks : IEnumerable
	{
		/// <summary>
		/// DispId -4 and DispId 0 follow the COM enumerator and default-member conventions, so
		/// scripts can loop over tasks and index them directly.
		/// </summary>
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
