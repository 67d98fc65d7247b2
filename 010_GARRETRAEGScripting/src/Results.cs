/*
 * Keeps one Result wrapper per result type and refreshes them from project result ids after a run.
 * Update first drops wrappers whose type is absent from the new ids. It then rebinds the surviving
 * wrapper of each type to the new result, or adds a wrapper for a type not yet held.
 */
using System.Collections;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class Results : Collection, ISASEGResults, IEnumerable
	{
		public Results(object parent) : base(parent)
		{
		}
		#region Public Methods
		[ComVisible(false)]
		public void Remove(ArrayList resultList)
		{
			// Removals are collected first because the list cannot change while it is being
			// enumerated.
			ArrayList removeList = new ArrayList();
			foreach (Result r in list)
			{
				bool isLatestResult = false;
				foreach (string id in resultList)
				{
					ODSResult result = Project.EGProject.GetElement(id) as ODSResult;
					if (result != null && r.Element.ResultType == result.ResultType)
					{
						isLatestResult = true;
						break;
					}
				}


				if (!isLatestResult)
				{
					removeList.Add(r);
				}
			}
			if (removeList.Count > 0)
			{
				foreach (Result r in removeList)
				{
					list.Remove(r);
				}

			}
		}
		[ComVisible(false)]
		public void Update(ArrayList resultList)
		{
			// Example: with wrappers of types A and B and new ids of types A and C, B is dropped,
			// A's wrapper is rebound and a C wrapper is added.
			Remove(resultList);
			foreach (string id in resultList)
			{				
				ODSResult result = Project.EGProject.GetElement(id) as ODSResult;
				if (result != null)
				{
					UpdateResult(result);
				}			
			}
		}
		[ComVisible(false)]
		public void Update(ODSResult result)
		{
			UpdateResult(result);
		}

		[ComVisible(false)]
		protected void UpdateResult(ODSResult result)
		{
			Result r = GetResult(result.ResultType);
			if (r != null)
			{
				r.Element = result;
			}
			else
			{
				list.Add(new Result(this, result));
			}
		}
		[ComVisible(false)]
		protected Result GetResult(ODSResult.ODSResultTypes type)
		{
			foreach ( Result r in list)
			{
				if (r.Element.ResultType == type)
				{
					return r;
				}
			}
			return null;
		}
		#endregion

	}
}
