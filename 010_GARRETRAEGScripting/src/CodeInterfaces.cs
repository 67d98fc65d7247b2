/*
 * Declares the COM contract for a code item and for the collection that holds such items.
 * ISASEGCode exposes the item's text, its target server, output-format switches and ODS styles,
 * and its child notes, results, output datasets, log and task code. It can be run, saved or
 * mailed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("DEC5DFAC-F2A2-4fcb-B30A-1C7DB5D13EE2")]
	public interface ISASEGCode
	{
		string Name { get; set; }
		
		int Type { get; }

		ISASEGNotes Notes { get; }
		
		ISASEGResults Results { get; }
		
		ISASEGOutputDatasets OutputDatasets { get; }

		ISASEGLog Log { get; }

		ISASEGTaskCode TaskCode { get; }

		string Server { get; set; }

		string Text { get; set; }
		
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
		
		void SaveAs(string fileName);

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);
		
	}
		
	[GuidAttribute("2509BB92-F07F-4d45-987A-F292FBA894A7")]
	public interface ISASEGCodeCollection : IEnumerable
	{
		/// <summary>
		/// DispId -4 is the COM new-enum member, so scripting clients can loop over the collection
		/// with for-each.
		/// </summary>
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		/// <summary>
		/// DispId 0 makes the indexer the default member. The index is typed object, so the
		/// implementation decides which keys it accepts.
		/// </summary>
		[DispId(0)]
		object this[object lIndex] { get; }
		
		[DispId(3)]
		ISASEGCode Add();
	}
}
