/*
 * Declares the COM contract for a publish action and for the publish-actions collection. That
 * collection is exposed by data, result, task and several other item contracts. A publish action
 * holds a channel, a server, a title, an abstract and an expiration date, exposes its own log, and
 * starts with Run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting 
{	
	[GuidAttribute("439E8A6B-41D7-4e45-90E9-FE4CF055237A")]
	public interface ISASEGPublishAction
	{
		string Name { get; set; }

		int Type { get; }

		ISASEGLog Log { get; }

		string Channel { get; set; }

		string GARRETRAServer { get; set; }

		string Title { get; set; }

		string Abstract { get; set; }

		DateTime ExpirationDate { get; set; }

		void Run();
	}
	
	[GuidAttribute("74208636-AC3E-4c54-A3F2-CFD738B290A7")]
	public interface ISASEGPublishActions : IEnumerable
	{
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		
		[DispId(1)]
		int Count { get; } 

		[DispId(0)]
		object this[object lIndex] { get; }
	}
}
