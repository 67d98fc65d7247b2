/*
 * Notes collection exposed as ISASEGNotes; storage, lookup and enumeration all come from the
 * Collection base.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class Notes : Collection, ISASEGNotes, IEnumerable
	{
		#region Constructors	
		public Notes(object parent) : base(parent)
		{
		}

		#endregion
	}
}
