/*
 * Holds the Task wrappers that data and cube children add during Init; behaviour comes from
 * Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class Tasks : Collection, ISASEGTasks, IEnumerable
	{
		public Tasks(object parent) : base(parent)
		{
		}
	}
}
