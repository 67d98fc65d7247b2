/*
 * Wraps a submittable project element as a scripting task for COM clients. The notes, results,
 * output datasets, publish actions, log and task code it returns are fields inherited from
 * SubmitableElement. Run passes the underlying element to Application.
 */
using System;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("27C65849-49A9-4c9e-A1E4-FE76E12805AF")]
	[ProgId("")]
	public class Task : SubmitableElement, ISASEGTask
	{
		public Task(object parent, GARRETRA.EG.ProjectElements.SubmitableElement element)
			: base(parent, element)
		{
			type = SASEGItemType.egTask;
		}

		protected internal GARRETRA.EG.ProjectElements.SubmitableElement Element
		{
			get
			{
				return (GARRETRA.EG.ProjectElements.SubmitableElement)this.element;
			}
			set
			{
				this.element = value;
			}
		}

		protected internal override void Init(ProjectCollection pc)
		{
			base.Init(pc);
		}

		public ISASEGNotes Notes
		{
			get
			{
				return this.notes;
			}
		}

		public ISASEGResults Results
		{
			get
			{
				return this._results;
			}
		}

		public ISASEGOutputDatasets OutputDatasets
		{
			get
			{
				return this._outputDatasets;
			}
		}

		public ISASEGPublishActions PublishActions
		{
			get
			{
				return this._publishActions;
			}
		}

		public ISASEGLog Log
		{
			get
			{
				return this._log;
			}
		}

		public ISASEGTaskCode TaskCode
		{
			get
			{
				return this._taskCode;
			}
		}

		public void Run()
		{
			// Run uses the typed Element property, so the object passed on is the
			// SubmitableElement given to the constructor or to the setter.
			Application.RunElement(this.Element);
		}
	}
}
