/*
 * Declares the output formats a result can have, the COM contract for a single result, and the
 * results collection that code items, tasks and stored processes expose. A result has a settable
 * Style and publish actions, and it can be saved or mailed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("0F40BCF9-023D-467a-8DCC-13D83F1F94F7")]
	public enum SASEGResultFormat
	{
		egHTMLResult = 0,
		
		egRTFResult  = 1,
		
		egPDFResult  = 2,
		
		egTextResult = 3,

		egXMLResult = 4
	}
	
	[GuidAttribute("AEC4AD2E-634C-401d-B45B-55F8B480CE11")]
	public interface ISASEGResult
	{
		string Name { get; }
		
		int Type { get; }

		string Style { get; set; }

		/// <summary>
		/// Format is declared as int, not SASEGResultFormat, so a caller that reads 2 must map it
		/// to egPDFResult itself.
		/// </summary>
		int Format { get; }

		ISASEGPublishActions PublishActions { get; }

		void SaveAs(string fileName);

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);
		
	}
		
	[GuidAttribute("C1E422CE-D443-4a40-8E75-CCDEE9456129")]
	public interface ISASEGResults : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
