/*
 * Wraps a project element for scripting and keeps its parent plus collections of notes and publish
 * actions. After construction, Init fills those collections from a project collection, and Name
 * reads the element's label or renames it through the open project.
 */
using GARRETRA.EG.ProjectElements;

using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	[ComVisible(false)]
	public class Element
	{
		protected SASEGItemType type;
		protected object parent = null;
		protected Notes notes = null;
		protected PublishActions _publishActions = null;
		protected GARRETRA.EG.ProjectElements.Element element = null;

		public Element(object parent, GARRETRA.EG.ProjectElements.Element element)
		{
			this.parent = parent;
			this.element = element;
			// Both collections start empty with this element as owner, so Init and AddNote can
			// append to them.
			this.notes = new Notes(this);
			this._publishActions = new PublishActions(this);
		}

		protected internal virtual void Init(GARRETRA.EG.ProjectElements.ProjectCollection pc)
		{
			//  Add notes and publish actions
			if (this.element != null)
			{
				//  Create all the note objects...
				Note note;
				// Each child is wrapped, given Init with the same collection, then added.
				foreach (GARRETRA.EG.ProjectElements.Note eronote in pc.GetElementNotes(this.element))
				{
					note = new Note(this, eronote);
					note.Init(pc);
					this.notes.AddElement(note);
				}

				// get publish children
				PublishAction action;
				foreach (GARRETRA.EG.ProjectElements.PublishAction eroAction in pc.GetPublishChildren(this.element))
				{
					action = new PublishAction(this, eroAction);
					action.Init(pc);
					this._publishActions.AddElement(action);
				}

			}
		}

		public void AddNote(Note note)
		{
			this.notes.AddElement(note);
		}
		
		public virtual string Name 
		{
			get { return this.element.Label;}
			set 
			{
				// With no open project the assignment is silently ignored.
				if(Project.EGProject != null)
                    Project.EGProject.RenameElement(this.element, value);
			}
		}

		public int Type
		{
			get { return (int)this.type;}
		}
	}
}
