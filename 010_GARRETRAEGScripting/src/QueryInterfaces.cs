/*
 * Declares the COM contract for a query item and for its read-only collection. Besides the members
 * it shares with tasks, a query has a parameter list that can be prompted for, reset or validated.
 * It also has input and output flag-and-count settings and an output table type and name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("0DC158D3-2D9F-46ea-9502-9F0824777FFD")]
	public interface ISASEGQuery
	{
		string Name { get; set; }
		
		int Type { get; }
		
		ISASEGNotes Notes { get; }
		
		ISASEGTasks Tasks { get; }
		
		ISASEGOutputDatasets OutputDatasets { get; }
		
		ISASEGLog Log { get; }

		ISASEGTaskCode TaskCode { get; }

		ISASEGQueryParameterList Parameters { get; }

		ISASEGPublishActions PublishActions { get; }

		bool QueryInObsEnabled { get; set; }

		int QueryInObs { get; set; }

		bool QueryOutObsEnabled { get; set; }

		int QueryOutObs { get; set; }

		string QueryOutputTableType { get; set; }

		string QueryOutputTableName { get; set; }

		void PromptForParameters();

		void ResetParameters();

		/// <summary>
		/// Validate returns success as a bool and passes a log string back through the out
		/// parameter, so a COM caller gets both from one call.
		/// </summary>
		bool Validate(out string log);

		void Run();

	}
		
	[GuidAttribute("276FA9C6-AC7A-4f68-B8F3-9C0A888FF719")]
	public interface ISASEGQueryCollection : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
