/*
 * Declares the COM contract for a project, the root from which a script reaches items. It exposes
 * a collection for each kind of item, the full ProjectItems list, tasks and notes. The project
 * reports its path and a read-only Modified flag, and it can be run, saved, saved under a new
 * name, mailed or closed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("8056E048-3295-41f7-8E83-FA3CD1239A96")]
	public interface ISASEGProject
	{
		ISASEGTasks Tasks { get; }
		
		ISASEGDataCollection DataCollection { get; }
		
		ISASEGCubeCollection CubeCollection { get; }
		
		ISASEGQueryCollection QueryCollection { get; }

		ISASEGCodeCollection CodeCollection { get; }
		
		ISASEGProcessFlowCollection ProcessFlowCollection { get; }

		ISASEGStoredProcessCollection StoredProcessCollection { get; }
		
		ISASEGDocumentBuilderCollection DocumentBuilderCollection { get; }
		
		ISASEGNotes Notes { get; }

		ISASEGProjectItems ProjectItems { get; }

		string Path { get; }

		bool Modified { get; }

		string Name { get; set; }
		
		void Close();

		void Run();

		void Save();
		
		void SaveAs(string fileName);

		void SendMail(string profile, string password, object[] toList, object[] copyList, string subject, string text);
	}
	
	[GuidAttribute("FE11B141-5481-45b3-9632-DFEC8D5963A9")]
	public interface ISASEGProjectItems : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
