/*
 * Declares the kinds a query parameter can have, the COM contract for a single query parameter,
 * and the list that ISASEGQuery exposes as Parameters. A parameter reports its kind, prompt,
 * default and flags, and lets a script set Value. It can also be reset and can return its choices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{
	[GuidAttribute("7216EB33-BE23-421e-B995-42F4E33FFA44")]
	public enum QueryParameterType
	{
		QueryParmTypeString         = 0,
		
		QueryParmTypeNumber         = 1,
		
		QueryParmTypeDisplay        = 2,
		
		QueryParmTypePickList       = 3,
		
		QueryParmTypeOpenList       = 4,
		
		QueryParmTypeDate           = 5,
		
		QueryParmTypeTime           = 6,
		
		QueryParmTypeDateTime       = 7,
		
		QueryParmTypeComment        = 8,
		
		QueryParmTypeGARRETRAExpression  = 9,
		
		QueryParmTypeGARRETRAMultiList   = 10
	}
	
	[GuidAttribute("2A83A4C3-2ADB-406a-870A-070D092E88E5")]
	public interface ISASEGQueryParameter
	{
		/// <summary>
		/// Unlike most item contracts, Type here is the QueryParameterType enum rather than an int.
		/// </summary>
		QueryParameterType Type { get; }

		string DefaultValue { get; }

		bool Disabled { get; }

		string Name { get; }

		bool NewPage { get; }

		bool Password { get; }

		string Prompt { get; }

		long PromptWidth { get; }

		string Value { get; set; }

		bool Required { get; }
		
		void ResetParameter();
		
		/// <summary>
		/// The choices come back through an out array rather than as a return value.
		/// </summary>
		void GetChoices(out string[] choices);
	
	
	}
		
	[GuidAttribute("19D9229E-2E5C-44e0-93F7-7FDA5984CDAC")]
	public interface ISASEGQueryParameterList : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
