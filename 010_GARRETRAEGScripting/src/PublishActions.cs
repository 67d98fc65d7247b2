/*
 * Scripting collection exposed as ISASEGPublishActions; storage, lookup and enumeration come from
 * Collection.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class PublishActions : Collection, ISASEGPublishActions, IEnumerable
	{
		public PublishActions(object parent) : base(parent)
		{
		}
	}
}
