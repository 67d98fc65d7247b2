/*
 * Wraps a project stored-process element for COM scripting clients. It exposes the element's log,
 * results, parameters and notes, and runs it through Application. The constructor creates empty
 * result and parameter lists and subscribes to the element's job-state event. Init then fills the
 * log, results and parameters from the project collection. When a job completes, OnStateChanged
 * walks the children again so that the log and results match the new run.
 */
using System;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.Scripting;
using GARRETRAMetadata;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("")]
	[Guid("E2AF41FD-6A7B-4903-B7AF-715726217A76")]
	public class StoredProcess:Element, ISASEGStoredProcess
	{
		/// <summary>
		/// _log stays null until Init or a completed job finds a Log child, so the Log property can
		/// return null.
		/// </summary>
		protected Log _log = null;
		protected Results _results = null;
		protected StoredProcessParameterList _parameterList = null;

		public StoredProcess(object parent, GARRETRA.EG.ProjectElements.StoredProcess element)
			: base(parent, element)
		{
			_results = new Results(this);
			_parameterList = new StoredProcessParameterList(this);
			this.type = SASEGItemType.egStoredProcess;

			element.JobStateChanged += new SubmitJobEventHandler(OnStateChanged);
		}

		protected internal GARRETRA.EG.ProjectElements.StoredProcess Element
		{
			get
			{
				return (GARRETRA.EG.ProjectElements.StoredProcess)element;
			}
			set
			{
				element = value;
			}
		}

		protected internal override void Init(ProjectCollection pc)
		{
			base.Init(pc);

			// Each child is tested first as a Log and then as an ODSResult, and children of any
			// other kind are skipped. If several Log children appear, the last one wins.
			foreach (GARRETRA.EG.ProjectElements.Element childElement in pc.GetStoredProcessChildren(this.Element))
			{
				GARRETRA.EG.ProjectElements.Log log = childElement as GARRETRA.EG.ProjectElements.Log;
				if (log != null)
				{
					this._log = new Log(this, log);
				}
				else
				{
					GARRETRA.EG.ProjectElements.ODSResult odsResult = childElement as GARRETRA.EG.ProjectElements.ODSResult;
					if (odsResult != null)
					{
						// Init runs before AddElement, so the result is set up before it becomes
						// reachable through the collection.
						Result result = new Result(this, odsResult);
						result.Init(pc);
						this._results.AddElement(result);
					}
				}
			}

			// parameters
			if(this.Element.Parameters != null)
			{
				// A null Parameters list leaves _parameterList empty. Each property becomes a
				// wrapper that reads and writes that same property object.
				foreach (IProperty p in this.Element.Parameters)
				{
					StoredProcessParameter newP = new StoredProcessParameter(this,p);
					newP.Init(pc);
					this._parameterList.AddElement(newP);
				}
			}

		}

		protected virtual void OnStateChanged(object sender, SubmitJobEventArgs args)
		{
			if (args.State == SubmitJobState.COMPLETED)
			{
				GARRETRA.EG.ProjectElements.StoredProcess element = this.element as GARRETRA.EG.ProjectElements.StoredProcess;

				foreach (GARRETRA.EG.ProjectElements.Element childElement in element.ProjectCollection.GetStoredProcessChildren(this.Element))
				{
					GARRETRA.EG.ProjectElements.Log log = childElement as GARRETRA.EG.ProjectElements.Log;
					if (log != null)
					{
						// An existing Log wrapper is pointed at the new element rather than
						// replaced, so a reference a script already holds sees the new log.
						if (this._log == null)
							this._log = new Log(this, log);
						else
							this._log.Element = log;
					}
					else
					{
						// Unlike Init, a completed job passes results to Update rather than
						// creating new Result wrappers.
						GARRETRA.EG.ProjectElements.ODSResult odsResult = childElement as GARRETRA.EG.ProjectElements.ODSResult;
						if (odsResult != null)
							this._results.Update(odsResult);
					}
				}
			}
		}
	
		#region ISASEGStoredProcess Members

		public void Run()
		{
			Application.RunElement(((GARRETRA.EG.ProjectElements.StoredProcess)this.element));
		}

		public ISASEGLog Log
		{
			get
			{
				return this._log;
			}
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

		public ISASEGStoredProcessParameterList Parameters
		{
			get
			{
				return this._parameterList;
			}
		}
		#endregion
	}
}
