/*
 * Holds OutputData wrappers for a submitable element; Update rebuilds them from the project's
 * output data ids after each submission.
 */
using System.Collections;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public  class OutputDatasets : Collection, ISASEGOutputDatasets, IEnumerable
	{
		public OutputDatasets(object parent) : base(parent)
		{
		}
		#region Public Methods

		[ComVisible(false)]
		public void Update(ArrayList dataList)
		{
			list.Clear();
			foreach (string id in dataList)
			{
				
				// Ids that resolve to nothing, or to another element type, are skipped without
				// error.
				GARRETRA.EG.ProjectElements.OutputData outputData = Project.EGProject.GetElement(id) as GARRETRA.EG.ProjectElements.OutputData;
				if (outputData != null)
				{
					list.Add(new OutputData(this, outputData));
				}
			}
		}
		
		#endregion

	}
}
