/*
 * Scripting collection exposed as ISASEGDocumentBuilderCollection; storage, lookup by position or
 * name, and enumeration come from Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class DocumentBuilderCollection : Collection, ISASEGDocumentBuilderCollection, IEnumerable
	{
		public DocumentBuilderCollection(object parent) : base(parent)
		{
		}
	}
}
