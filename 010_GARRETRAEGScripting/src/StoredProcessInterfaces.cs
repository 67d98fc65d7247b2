using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	/// <summary>
	/// Scripting view of a stored process. Log stays null until a log has been produced.
	/// </summary>
	[GuidAttribute("61DF6780-F151-4910-94A3-BD080745D3FB")]
	public interface ISASEGStoredProcess
	{
		string Name { get; set; }
		
		int Type { get; }
		
		ISASEGNotes Notes { get; }
		
		ISASEGResults Results { get; }
		
		ISASEGLog Log { get; }

		ISASEGStoredProcessParameterList Parameters { get; }
		
		void Run();
	}

	/// <summary>
	/// COM collection of stored processes, with enumerator -4 and default indexer 0.
	/// </summary>
	[GuidAttribute("BB1AE56A-C9FD-47e7-B3C8-3099E297953C")]
	public interface ISASEGStoredProcessCollection : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}

	/// <summary>
	/// Type is a string taken from the metadata property, not one of the enums declared here.
	/// </summary>
	[GuidAttribute("99FA3FF0-D936-4ef6-98F1-277CF8ACFF2B")]
	public interface ISASEGStoredProcessParameter
	{
		string Value { get; set; }

		string UserPrompt { get; }

		string DefaultValue { get; }

		string Description { get; }

		string Type { get; }

		bool Expert { get; }

		bool Required { get; }

		bool Modifiable { get; }

		bool Visible { get; }

		/// <summary>
		/// Holds the same value as the parameter name.
		/// </summary>
		string GARRETRAVariableName { get; }
	}
		
	/// <summary>
	/// Parameter list, filled once from the stored process parameters when the project is loaded.
	/// </summary>
	[GuidAttribute("FAEAD02E-FE32-4656-961A-9CA2D1D8F7A7")]
	public interface ISASEGStoredProcessParameterList : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
