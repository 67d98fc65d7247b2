/*
 * Scripting collection exposed as ISASEGQueryCollection; storage, lookup and enumeration come from
 * Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class QueryCollection : Collection, ISASEGQueryCollection, IEnumerable
	{
		public QueryCollection(object parent) : base(parent)
		{
		}
	}
}
