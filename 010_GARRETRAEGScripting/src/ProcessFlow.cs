/*
 * Wraps a process-flow diagram of the project as a scripting object tagged egProcessFlow. Run
 * hands the diagram to Application.RunElement, and Notes exposes the notes collection kept by the
 * base class.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for ProcessFlow.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ProgId(""), Guid("1D65840B-EA77-401a-B16C-E68F8992705E")]
	public class ProcessFlow : Element, ISASEGProcessFlow
	{

		public ProcessFlow(object parent, GARRETRA.EG.ProjectElements.PFD element) : base(parent, element)
		{
			type = SASEGItemType.egProcessFlow;
		}

		protected internal GARRETRA.EG.ProjectElements.PFD Element
		{
			get
			{
				return (GARRETRA.EG.ProjectElements.PFD)element;
			}
			set
			{
				element = value;
			}
		}

		protected internal override void Init(GARRETRA.EG.ProjectElements.ProjectCollection pc)
		{
			// Adds nothing to the base initialisation and only passes the project collection on.
			base.Init (pc);
		}

		#region ISASEGProcessFlow Members

		public void Run()
		{
			// Runs the whole diagram through the shared Application runner, the same path used for
			// projects, queries and publish actions.
			Application.RunElement(this.Element);
		}

		public ISASEGNotes Notes
		{
			get
			{
				// Returns the notes collection kept in the base class field.
				return notes;
			}
		}


		#endregion
	}
}
