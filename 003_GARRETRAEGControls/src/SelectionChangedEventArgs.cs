using System;
using System.Drawing.Drawing2D;

using GARRETRA.EG.Controls.GraphicObjects;

namespace GARRETRA.EG.Controls
{
	/// <summary>
	/// Event arguments for when the selection changes in the editor.  Users should construct
	/// a <c>SelectionChangedEventHandler</c> method and assign it to the editor's 
	/// <c>SelectionChanged</c> event. 
	/// </summary>
	public class SelectionChangedEventArgs:EventArgs
	{
		/// <summary>
		/// Held by reference: handlers see the live object, so edits made through it show on the
		/// canvas.
		/// </summary>
		private GraphicObject m_SelectedObject;

		/// <summary>
		/// SelectionChangedEventArgs constructor.  
		/// </summary>
		/// <param name="selectedObject">The object that was selected</param>
		public SelectionChangedEventArgs(GraphicObject selectedObject)
		{
			// Stored as given; the constructor does no null check, so handlers should allow for a
			// null selection.
			m_SelectedObject = selectedObject;
		}

		/// <summary>
		/// A reference to the graphic object which was selected. This is passed in by
		/// the editor when the event handler is called.
		/// </summary>
		public GraphicObject SelectedObject
		{
			get
			{
				return(m_SelectedObject);
			}
		}
	}
	/// <summary>
	/// Event arguments for when two graphic objects are connected in the editor via an
	/// <c>ArrowGraphic</c> object. Users should construct a <c>ConnectEventHandler</c>
	/// event and assign it to the editor's <c>Connect</c> event.
	/// </summary>
	public class ConnectEventArgs:EventArgs
	{
		/// <summary>
		/// Both ends are held as given, with no check that they differ or that an arrow between
		/// them exists yet.
		/// </summary>
		private GraphicObject m_GraphicFrom;
		private GraphicObject m_GraphicTo;

		/// <summary>
		/// ConnectEventArgs constructor. 
		/// </summary>
		/// <param name="GraphicFrom">Graphic object the arrow is being drawn from</param>
		/// <param name="GraphicTo">Graphic object the arrow is being drawn to</param>
		public ConnectEventArgs(GraphicObject GraphicFrom, GraphicObject GraphicTo)
		{
			// The order of the two arguments sets the direction: GraphicFrom becomes the parent
			// and GraphicTo the child.
			m_GraphicFrom = GraphicFrom;
			m_GraphicTo = GraphicTo;
		}

		/// <summary>
		/// Read-Only reference to the graphic object the arrow is being connected from. 
		/// This value is passed in by the editor when the event handler is called.
		/// </summary>
		public GraphicObject GraphicFrom
		{
			get
			{
				return(m_GraphicFrom);
			}
		}

		/// <summary>
		/// Read-Only reference to the graphic object the arrow is being connected to.  
		/// This value is passed in by the editor when the event handler is called.
		/// </summary>
		public GraphicObject GraphicTo
		{
			get
			{
				return(m_GraphicTo);
			}		
		}	
	}
	/// <summary>
	/// Event arguments for when the editor has a status update.  This would typically include
	/// mouse coordinates ot the pointer, and the graphical object that was selected.  This is 
	/// useful when implementing a status bar. User should construct a <c>StatusUpdateEventHandler</c> 
	/// event and assign it to the editor's <c>StatusUpdate</c> event.
	/// </summary>
	public class StatusUpdateEventArgs:EventArgs
	{
		/// <summary>
		/// Every value is fixed at construction; there are only getters, so one instance always
		/// describes a single moment.
		/// </summary>
		private StatusUpdateType m_UpdateType;
		private GraphicObject m_SelectedObject;
		private string m_Message;
		/// <summary>
		/// Client pointer position as the editor passes it; no zoom is applied here.
		/// </summary>
		private System.Drawing.Point m_Coord;
		/// <summary>
		/// Zoom amount as a float, meaningful mainly when the update type reports zooming.
		/// </summary>
		private float m_Amount;
		
		/// <summary>
		/// StatusUpdateEventArgs constructor.  
		/// </summary>
		/// <param name="UpdateType">The update type that caused the event to fire.</param>
		/// <param name="Selection">The graphic object that is selected by the user.</param>
		/// <param name="StatusMessage">A status message indicating the current action.</param>
		/// <param name="Coord">The current pointer coordinates.</param>
		/// <param name="Amt">The amount by which the Viewer was zoomed.</param>
		public StatusUpdateEventArgs(StatusUpdateType UpdateType,
			GraphicObject Selection, string StatusMessage, System.Drawing.Point Coord,
			float Amt)
		{
			// No field is checked, so the selection and the message may be null depending on the
			// update type.
			m_UpdateType = UpdateType;
			m_SelectedObject = Selection;
			m_Message = StatusMessage;
			m_Coord = Coord;
			m_Amount = Amt;
		}

		/// <summary>
		/// Read-Only update type that indicates why the status update was fired.
		///  This value is passed in by the editor when the event handler is called.
		/// </summary>
		public StatusUpdateType Type
		{
			get
			{
				return(m_UpdateType);
			}
		}

		/// <summary>
		/// Read-Only reference to the graphic object that is currently selected. This value is
		/// passed in by the editor when the event handler is called.
		/// </summary>
		public GraphicObject SelectedObject 
		{
			get
			{
				return(m_SelectedObject);
			}
		}

		/// <summary>
		/// Read-Only message indicating the current action. This value is passed in by 
		/// the editor when the event handler is called. This value is passed in by the 
		/// editor when the event handler is called.
		/// </summary>
		public string Message
		{
			get
			{
				return(m_Message);
			}
		}
		/// <summary>
		/// Read-Only coordinates of the pointer within the editor. This value is passed in by 
		/// the editor when the event handler is called. This value is passed in by the 
		/// editor when the event handler is called.
		/// </summary>
		public System.Drawing.Point Coordinates
		{
			get
			{
				return(m_Coord);
			}			
		}
        	
		/// <summary>
		/// Read-Only value that indicates the amount by which the editor was zoomed. This value is 
		/// passed in by the editor when the event handler is called.
		/// </summary>
		public float Amount
		{
			get
			{
				return(m_Amount);
			}	
		}
    }
}
