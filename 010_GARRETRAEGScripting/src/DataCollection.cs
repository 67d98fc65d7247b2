/*
 * Scripting collection exposed as ISASEGDataCollection; storage, lookup and enumeration come from
 * Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class DataCollection : Collection, ISASEGDataCollection, IEnumerable
	{
		public DataCollection(object parent) : base(parent)
		{
		}
	}
}
