/*
 * Scripting wrapper for a cube detail, tagged egCubeDetail; notes, tasks, MDX, mail and saving
 * come from CubeChild.
 */
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	[GuidAttribute("FA985CBB-7754-4834-8AE4-933798F0B4DC"), ClassInterface(ClassInterfaceType.None), ProgId("")]
	public  class CubeDetail : CubeChild, ISASEGCubeDetail
	{
		public CubeDetail(object parent, GARRETRA.EG.ProjectElements.CubeDetail element) : base(parent, element)
		{
			type = SASEGItemType.egCubeDetail;
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the underlying element
		/// </summary>
		public new GARRETRA.EG.ProjectElements.CubeDetail Element
		{
			// The cast holds for the element passed to the constructor, whose parameter is typed
			// as the project CubeDetail.
			get { return (GARRETRA.EG.ProjectElements.CubeDetail)element; }
			set { element = value; }
		}
		#endregion
	}
}
