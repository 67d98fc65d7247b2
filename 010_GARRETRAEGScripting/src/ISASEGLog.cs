/*
 * Declares the read-only COM contract for a log. Its name, type and text can be read, and it can
 * be saved to a file or mailed.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("A1599D90-203D-4953-987B-15F8D3CA11EB")]
	public interface ISASEGLog
	{
		string Name { get; }
		
		int Type { get; }

		string Text { get; }

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);

		void SaveAs(string fileName);
		
	}
}
