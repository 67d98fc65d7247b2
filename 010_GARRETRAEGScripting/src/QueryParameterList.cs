/*
 * Scripting collection exposed as ISASEGQueryParameterList; storage, lookup and enumeration come
 * from Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class QueryParameterList : Collection, ISASEGQueryParameterList, IEnumerable
	{
		public QueryParameterList(object parent) : base(parent)
		{
		}
	}
}
