/*
 * Scripting wrapper for a cube slice, tagged egCubeSlice; notes, tasks, MDX, mail and saving come
 * from CubeChild.
 */
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	[GuidAttribute("F9AD832A-F391-492c-A31B-99616A07530E"), ClassInterface(ClassInterfaceType.None), ProgId("")]
	public  class CubeSlice : CubeChild, ISASEGCubeSlice
	{
		public CubeSlice(object parent, GARRETRA.EG.ProjectElements.CubeChild element) : base(parent, element)
		{
			type = SASEGItemType.egCubeSlice;
		}		
	
		#region Public Properties

		/// <summary>
		/// Gets or sets the underlying element
		/// </summary>
		public new GARRETRA.EG.ProjectElements.CubeSlice Element
		{
			// The constructor accepts any project CubeChild, so this cast succeeds only when the
			// wrapped element is a CubeSlice, as Cube.Init passes.
			get { return (GARRETRA.EG.ProjectElements.CubeSlice)element; }
			set { element = value; }
		}
		#endregion	
	}
}
