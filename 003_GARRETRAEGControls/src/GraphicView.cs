/*
 * A Windows Forms control that draws a collection of graphic objects on a paged, zoomable,
 * scrollable surface, and lets the user select, drag, rotate, rename and auto-arrange them.
 * Surface, page and margin sizes are kept in hundredths of an inch and turned into pixels with the
 * DPI that OnPaint reads each time it paints; object coordinates are those unzoomed pixels, scaled
 * by Zoom and shifted by ScrollPosition, which holds the negated scroll bar values. A mouse press
 * sets one of the mode flags (dragging, rotating, resizing, selectionDragging), moves act on
 * whichever flag is set, and release clears them all. Each paint first grows or shrinks the
 * surface by whole pages and recomputes the scroll bars, then draws grid, objects, margins and the
 * rubber band. Label editing overlays a TextBox between BeginEdit and EndEdit, and AutoArrange
 * lays objects out along their parent and child links, snapping through SNAP2GRIDX and SNAP2GRIDY.
 */
namespace GARRETRA.EG.Controls
{
	using System;
	using System.ComponentModel;	
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using System.Collections;

	using GARRETRA.EG.Controls.GraphicObjects;
	
	//	GraphicView
	/// <summary>
	/// The GARRETRA GraphicView custom control allows users to create flow diagrams.
	/// </summary>
	public class GraphicView : Control
	{
		//constants
		private const float MinimumGridSize = 10;
		#region GraphicView Members
		
		/// <summary>
		/// Owns the tooltip and the drag-scroll timer, so disposing it in Dispose releases both.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#region Event Declarations
		/// <summary>
		/// Backing delegate for the public SelectionChanged event; stays null until a handler is
		/// added.
		/// </summary>
		private SelectionChangedEventHandler SelectionChangedEvent;
		private StatusUpdateEventHandler StatusUpdateEvent;
		#endregion
		private TextBox EditBox;
		private HScrollBar HScrollBar;
		private VScrollBar VScrollBar;
		/// <summary>
		/// Offset from the pointer to the primary object's position at the press, in graphic
		/// coordinates, added back on every move so the object keeps the point where it was
		/// grabbed.
		/// </summary>
		private Point dragOffset;
		/// <summary>
		/// Per-move change in the primary object's position; the same delta is applied to every
		/// selected object.
		/// </summary>
		private Point diffOffset;
		/// <summary>
		/// Handle of the selected object found under the pointer by SetCursor; OnMouseMove reads it
		/// while resizing.
		/// </summary>
		private NodeType selectionNode;
		private bool selectionDragging = false;
		/// <summary>
		/// Client point where the rubber band started; moves that stay within the 5-pixel dead zone
		/// around it leave the band unchanged.
		/// </summary>
		private Point prevMousePT;
		/// <summary>
		/// Angle from the object's position to the pointer at the press; OnMouseMove subtracts it
		/// so rotation follows the change in angle, not the absolute angle.
		/// </summary>
		private float startingRotation;
		/// <summary>
		/// The object's Rotation at the press, added back so a rotation continues from where it
		/// was.
		/// </summary>
		private float originalRotation;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Timer scrollTimer;
		/// <summary></summary>
		protected bool CanScroll;
		/// <summary>
		/// Cleared on drag enter, leave, drop and on each timer tick; OnDragOver starts the timer
		/// only while it is false.
		/// </summary>
		private bool ScrollTimerActive;

		/// <summary></summary>
		protected Point ScrollPosition;
		/// <summary></summary>
		protected bool DisplayingContextMenu = false;
		/// <summary></summary>
		protected bool Busy = false;

		#region local members

		//local members
		private bool dragging = false;
		private bool rotating = false;
		private bool resizing = false;
		private bool mAllowDragging = false;
		private bool mAllowMouseClickEdit = false;
		private bool mLabelEdit = false;
		
		/// <summary>
		/// The rubber band in zoomed surface pixels (client point minus ScrollPosition). Width and
		/// height go negative when the pointer moves up or left of the start, so users normalise a
		/// copy.
		/// </summary>
		private Rectangle selectionRect;
		/// <summary>
		/// Whole drawing surface in hundredths of an inch; ResizeSurfaceBounds changes it one page
		/// width or height at a time.
		/// </summary>
		private Rectangle m_SurfaceBounds;
		/// <summary>
		/// X and Y are the offset of the printable area inside each page, Width and Height its
		/// size, all in hundredths of an inch.
		/// </summary>
		private Rectangle m_SurfaceMargins;
		private Rectangle m_PageSize;
		/// <summary>
		/// DPI copied from the Graphics in OnPaint. It is zero until the first paint, so every
		/// pixel conversion before then yields zero.
		/// </summary>
		private int m_HorizRes;
		private int m_VertRes;
		private bool m_ShowGrid;
		private bool m_ShowMargins;
		private bool m_EditMode;
		private bool m_Mirrored;
		private bool m_bSnapToGrid;
		/// <summary>
		/// Object whose tooltip is showing; while set, hovering other objects does not replace the
		/// tip.
		/// </summary>
		private GraphicObject m_LastToolTipGraphic;

		//grid properties
		private Color m_NonPrintingAreaColor;
		private Color m_GridColor;
		/// <summary>
		/// Grid spacing in hundredths of an inch; the GridOffset setter keeps it at or above
		/// MinimumGridSize.
		/// </summary>
		private float m_GridSize;
		private int m_GridLineWidth;
		private int m_MarginLineWidth;
		private Color m_MarginColor;
		/// <summary>
		/// Primary selection. Dragging, rotating, resizing and label editing all act through it,
		/// while m_SelectedObjects holds the whole group.
		/// </summary>
		private GraphicObject m_SelectedObject;
		private GraphicObject m_PreviousObject;
		private GraphicObject m_FocusedObject;
		/// <summary>
		/// Time of the last left press on an object, used to tell a slow second click (begin edit)
		/// from a double-click.
		/// </summary>
		private DateTime m_LastClickDateTime;
		/// <summary>
		/// Object whose label the EditBox is editing; set by BeginEdit and read by EndEdit and the
		/// text-changed handler.
		/// </summary>
		private RectangleGraphic m_EditingObject;
		/// <summary>
		/// The label text when the edit began. The label follows each keystroke, so a cancel puts
		/// this back.
		/// </summary>
		private string m_EditingLabelText;
		/// <summary>
		/// Scale from graphic coordinates to screen pixels; the Zoom setter keeps it at 0.05 or
		/// more.
		/// </summary>
		private float m_Zoom;
		private bool m_ShowScrollBars;
		#endregion

		#region AutoScrollMIN properties
		/// <summary>
		/// Every currently selected object, including the primary; objects a drag moves come from
		/// here.
		/// </summary>
		private GraphicObjectCollection m_SelectedObjects;
		/// <summary>
		/// Objects drawn and hit-tested; SetDrawingObjects can replace it and the auto-arrange code
		/// clears and refills it.
		/// </summary>
		private GraphicObjectCollection m_DrawingObjects;
		/// <summary>
		/// Objects the current rubber band has toggled, so each one flips Selected once on entering
		/// the band and flips back on leaving it.
		/// </summary>
		private GraphicObjectCollection m_SelectionObjects;
		#endregion

		/// <summary>
		/// Chooses between full tree layout and overlap removal in AutoArrange.
		/// </summary>
		private AutoAlignType AutoAlignValue;

		#region Class constructor
		/// <summary>
		/// Creates the scroll bars, the tooltip, the drag-scroll timer and the three object
		/// collections. The surface starts as one letter page (8.5 by 11 inches, in hundredths of
		/// an inch) with half-inch margins, the smallest grid and a zoom of 1.
		/// </summary>
		public GraphicView()
		{
			components = new System.ComponentModel.Container();
			HScrollBar = new HScrollBar();
			VScrollBar = new VScrollBar();
			// Bars stay hidden until AdjustScrollBars finds the surface larger than the client
			// area.
			HScrollBar.Visible = false;
			VScrollBar.Visible = false;
			HScrollBar.Scroll += new ScrollEventHandler(HScrollBar_Scroll);
			VScrollBar.Scroll += new ScrollEventHandler(VScrollBar_Scroll);
			toolTip = new ToolTip(components);
			scrollTimer = new System.Windows.Forms.Timer(components);
			scrollTimer.Tick += new EventHandler(OnDragScrollTimerElapsed);

			m_SelectedObjects = new GraphicObjectCollection();
			m_DrawingObjects = new GraphicObjectCollection();
			m_SelectionObjects = new GraphicObjectCollection();

			InitializeComponent();
			Controls.Add(HScrollBar);
			Controls.Add(VScrollBar);
			// Double-buffered user painting avoids flicker on the frequent Invalidate calls, and
			// Selectable lets the control take focus so F2 and arrow keys reach it.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer | ControlStyles.Selectable, true);

			m_Zoom = 1;
			m_PageSize = new Rectangle(0, 0, 850, 1100);
			m_SurfaceBounds = new Rectangle(0, 0, 850, 1100);
			m_SurfaceMargins = new Rectangle(50, 50, 750, 1000);
			m_GridSize = MinimumGridSize;
			m_GridLineWidth = 1;
			m_MarginLineWidth = 1;
			m_GridColor = SystemColors.ControlLight;
			m_MarginColor = SystemColors.ControlDark;
			m_NonPrintingAreaColor = SystemColors.AppWorkspace;
			BackColor = SystemColors.Window;
			m_ShowScrollBars = true;
		}
		#endregion
		
		#region Class destructor
		/// <summary>IDisposable implementation</summary>
		protected override void Dispose( bool disposing )
		{
			//dereference objects
			if( disposing )
			{
				// Disposing the container releases the tooltip and timer; the scroll bars and
				// EditBox are child controls and are disposed by the base Control.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region GraphicView events
		/// <summary>Fires when the selected object changes</summary>
		public event SelectionChangedEventHandler SelectionChanged
		{
			// The public event adds to and removes from a private delegate field, so
			// OnSelectionChanged can test it for null before invoking.
			add { SelectionChangedEvent += value; }
			remove { SelectionChangedEvent -= value; }
		}

		/// <summary>Fires when an object is moved, rotated or renamed</summary>
		public event StatusUpdateEventHandler StatusUpdate
		{
			add { StatusUpdateEvent += value; }
			remove { StatusUpdateEvent -= value; }
		}

		/// <summary>Handler called when the SelectionChanged event fires</summary>
		protected virtual void OnSelectionChanged( SelectionChangedEventArgs e )
		{
			// With no handlers the delegate is null and invoking it would throw, hence the check.
			if(SelectionChangedEvent != null)
			{
				SelectionChangedEvent( this,e );
			}
		}

		/// <summary>
		/// Creates the EditBox hidden and zero-sized; BeginEdit sizes and places it over the label.
		/// Enter and Escape arrive through KeyDown, and TextChanged resizes it while typing.
		/// </summary>
		private void InitializeComponent()
		{
			EditBox = new TextBox();
			this.SuspendLayout();
			// 
			// GraphicView
			//
			this.Name = "TalmeVik";
			this.Size = new Size(0, 0);
			// 
			// EditBox
			// 
			EditBox.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			EditBox.AutoSize = false;
			EditBox.Multiline = true;
			EditBox.TextAlign = HorizontalAlignment.Center;
			EditBox.BorderStyle = BorderStyle.FixedSingle;
			EditBox.Location = new Point(140, 139);
			EditBox.Name = "EditBox";
			EditBox.Size = new Size(0, 0);
			EditBox.TabIndex = 1;
			EditBox.Text = "";
			EditBox.Visible = false;
			EditBox.WordWrap = false;
			EditBox.KeyDown += new KeyEventHandler(OnEditBoxKeyDown);
			EditBox.TextChanged += new EventHandler(OnEditBoxTextChanged);
			this.Controls.Add(EditBox);
			this.ResumeLayout(false);
		}


		/// <summary>Handler called when the StatusUpdate event fires</summary>
		protected virtual void OnStatusUpdate( StatusUpdateEventArgs e )
		{
			// Same null guard as OnSelectionChanged.
			if(StatusUpdateEvent != null)
			{
				StatusUpdateEvent( this,e );
			}
		}
		#endregion
		#region Class Properties
		/// <summary></summary>
		public bool AllowDragging
		{
			get{ return mAllowDragging; }
			set{ mAllowDragging = value; }
		}

		/// <summary></summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool AllowMouseClickEdit
		{
			get{ return mAllowMouseClickEdit; }
			set{ mAllowMouseClickEdit = value; }
		}

		/// <summary></summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]		
		public bool LabelEdit
		{
			get{ return mLabelEdit; }
			set{ mLabelEdit = value; }
		}
		#endregion
		#region Helper methods
		/// <summary>
		/// Takes a screen point, unlike gscTogoc which takes client points: converts to client,
		/// removes the scroll offset, then divides by zoom. At zoom 2 with ScrollPosition (-100,0),
		/// client point (300,50) gives (200,25).
		/// </summary>
		public Point PointToZoom(Point pt)
		{
			Point clientPoint = PointToClient(new Point(pt.X,pt.Y));
			Point Result = new Point(
				(int)((clientPoint.X - ScrollPosition.X) / Zoom),					
				(int)((clientPoint.Y - ScrollPosition.Y) / Zoom)); 
			return Result;
		}

		/// <summary></summary>
		protected void ResizeSurfaceBounds()
		{
			SuspendLayout();
			Rectangle pageBounds = new Rectangle(SurfaceBounds.Location,SurfaceBounds.Size);
			
			// Starting at zero means an empty surface shrinks to one page.
			int maxRight = 0;
			int maxBottom = 0;

			//check for objects on the drawing surface
			foreach(GraphicObject go in DrawingObjects)
			{
				Rectangle rect = OutsideGraphicBounds(go);
				maxRight = System.Math.Max(rect.Right,maxRight);
				maxBottom = System.Math.Max(rect.Bottom,maxBottom);		
			}

			//change the SurfaceBounds if need to
			Rectangle srf = ConvertToPixels(SurfaceBounds);
			Rectangle pg = ConvertToPixels(PageSize);

			//remove/add pages to the right
			
			if(maxRight > srf.Right)
			{
				// Grows by one page per call. The SurfaceBounds setter invalidates, so the next
				// paint calls this again and growth continues page by page until the content fits.
				SurfaceBounds = new Rectangle(SurfaceBounds.X,
					SurfaceBounds.Y,
					SurfaceBounds.Width + PageSize.Width,
					SurfaceBounds.Height);
			}
			else
			{
				// Number of whole pages across, by integer division.
				int widthCount = SurfaceBounds.Width / PageSize.Width;
				
				// Counts down from one page fewer than the current width to 1, dropping a page for
				// each boundary that lies to the right of the content. With three pages across and
				// content inside the first, i=2 and i=1 both drop a page, leaving one. Because i
				// stops above zero, at least one page remains.
				for(int i = widthCount - 1; i > 0; i--)
				{
					// The i-page boundary is converted from hundredths of an inch to pixels so it
					// can be compared with the object edges.
					if(maxRight < (int)ConvertToHPixels((((i * PageSize.Width)/100f))))
					{
						SurfaceBounds = new Rectangle(SurfaceBounds.X,
							SurfaceBounds.Y,
							SurfaceBounds.Width - PageSize.Width,
							SurfaceBounds.Height);
					}
				}
			}
			
			//remove/add pages to the bottom
			if(maxBottom > srf.Bottom)
			{
				SurfaceBounds = new Rectangle(SurfaceBounds.X,
					SurfaceBounds.Y,
					SurfaceBounds.Width,
					SurfaceBounds.Height + PageSize.Height);
			}
			else
			{
				int heightCount = SurfaceBounds.Height / PageSize.Height;

				// Same page-dropping loop as for width, applied to height.
				for(int i = heightCount - 1; i > 0; i--)
				{
					if(maxBottom < (int)ConvertToVPixels((((i * PageSize.Height)/100f))))
					{
						SurfaceBounds = new Rectangle(SurfaceBounds.X,
							SurfaceBounds.Y,
							SurfaceBounds.Width,
							SurfaceBounds.Height - PageSize.Height);
					}
				}
			}

			ResumeLayout(false);
		}

		/// <summary>
		/// Acts only when the pointer is over a handle of the primary selection: it sets resizing,
		/// records the handle, and picks a matching cursor. Any handle sets resizing, and
		/// OnMouseDown returns early when it is set.
		/// </summary>
		private void SetCursor(Point pt)
		{
			// While Busy no resize can start.
			if(Busy)
				return;

			if (SelectedObject != null && SelectedObject.HitNode(pt))
			{
				resizing = true;
				selectionNode = SelectedObject.NodeAt(pt);
				switch(selectionNode)
				{
					case NodeType.TopRight:
					case NodeType.BottomLeft:
					{
						Cursor.Current = Cursors.SizeNESW;
						break;
					}
					case NodeType.TopCenter:
					case NodeType.BottomCenter:
					{
						Cursor.Current = Cursors.SizeNS;
						break;
					}
					case NodeType.TopLeft:
					case NodeType.BottomRight:
					{
						Cursor.Current = Cursors.SizeNWSE;
						break;
					}
					case NodeType.LeftCenter:
					case NodeType.RightCenter:
					{
						Cursor.Current = Cursors.SizeWE;
						break;
					}
					default:
					{
						Cursor.Current = Cursors.Cross;
						break;
					}
				}
			}
		}
		#endregion
		#region GraphicView keyboard event handlers
		/// <summary></summary>
		protected override void OnKeyDown( KeyEventArgs e )
		{
			// F2 starts a label edit unless one is already open; every key is still passed to the
			// base.
			Keys keyCode = e.KeyCode;
			switch (keyCode)
			{
				case Keys.F2:
					if(!IsEditMode)
						BeginEdit();
					break;
			}
			base.OnKeyDown (e);
		}

		#endregion

		#region GraphicView Mouse Movement Event Handlers
		/// <summary>
		/// A left press picks the object under the pointer; Ctrl adds it to the selection. A
		/// second press on the selected object's label, slower than a double-click, begins a label
		/// edit when AllowMouseClickEdit is set. Otherwise, with AllowDragging, the press starts
		/// dragging the selection, or rotating the selected object with Shift. A press on an end
		/// handle of the selected arrow moves that end. A press on empty space clears the
		/// selection, unless Ctrl is held, and starts a rubber band.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// While Busy the press is ignored completely, including focus.
			if(Busy)
				return;

			base.OnMouseDown (e);
			// Commits any open label edit before the press changes the selection.
			EndEdit(false);
			Focus();

			// Right-button presses and presses while a context menu is shown still take focus and
			// commit the edit, but select nothing.
			if(DisplayingContextMenu || e.Button != MouseButtons.Left)
				return;

			Point graphicPoint = gscTogoc(e.X, e.Y);
			bool addToSelection = (ModifierKeys & Keys.Control) == Keys.Control;

			// A press on a resize handle only sets resizing; selection and drag setup are skipped
			// so the handle press does not also move the object.
			SetCursor(graphicPoint);
			if(resizing)
				return;

			GraphicObject hitTestObject = DrawingObjects.FindObjectAtPoint(graphicPoint);
			if(hitTestObject == null)
			{
				if(!addToSelection)
					SelectedObject = null;

				// The band starts in zoomed surface pixels, as OnMouseMove sizes it.
				selectionDragging = true;
				prevMousePT = new Point(e.X, e.Y);
				// Band start is stored in zoomed surface pixels so it stays anchored to the
				// surface when auto-scrolling moves the view.
				selectionRect = new Rectangle(e.X - ScrollPosition.X, e.Y - ScrollPosition.Y, 0, 0);
				m_SelectionObjects.Clear();
				// Capture keeps mouse moves coming while the pointer leaves the control.
				Capture = true;
				return;
			}

			// Computed before the selection is touched, because the SelectedObject setter below
			// replaces m_SelectedObject.
			bool clickedAgain = !addToSelection && hitTestObject == m_SelectedObject;
			// Ctrl adds to the group without changing the primary. With no primary yet, Ctrl falls
			// through to the next branch and the object becomes primary.
			if(addToSelection && m_SelectedObject != null)
			{
				hitTestObject.Selected = true;
				if(!m_SelectedObjects.Contains(hitTestObject))
					m_SelectedObjects.Add(hitTestObject);
				OnSelectionChanged(new SelectionChangedEventArgs(hitTestObject));
			}
			else if(!hitTestObject.Selected)
			{
				SelectedObject = hitTestObject;
			}
			Invalidate();

			// The previous press time is kept before storing the new one. A second press on the
			// primary's label slower than the system double-click time begins an edit, so a
			// double-click does not.
			DateTime lastClick = m_LastClickDateTime;
			m_LastClickDateTime = DateTime.Now;
			if(clickedAgain && AllowMouseClickEdit && hitTestObject.Label != null &&
				hitTestObject.Label.HitTest(graphicPoint) &&
				(m_LastClickDateTime - lastClick).TotalMilliseconds > SystemInformation.DoubleClickTime)
			{
				BeginEdit();
				return;
			}

			if(AllowDragging)
			{
				// Shift rotates the primary, not necessarily the object under the pointer.
				if((ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					rotating = true;
					startingRotation = AngleToPoint(m_SelectedObject.GetPosition(), graphicPoint);
					originalRotation = m_SelectedObject.Rotation;
				}
				else
				{
					dragging = true;
					// Object at (100,40) pressed at (110,55) gives an offset of (-10,-15); when
					// the pointer reaches (130,60) the object is moved toward (120,45).
					dragOffset = new Point(m_SelectedObject.X - graphicPoint.X, m_SelectedObject.Y - graphicPoint.Y);
				}
				Capture = true;
			}
		}

		/// <summary>
		/// Ends a drag, rotation, arrow-end move or rubber band. Objects the band left selected
		/// join the selection, and dragged objects snap to the grid.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if(selectionDragging)
			{
				// Band objects that ended selected join the group, those that ended unselected
				// leave it. Because the band toggles Selected, a Ctrl band over already-selected
				// objects deselects them.
				foreach(GraphicObject go in m_SelectionObjects)
				{
					if(!go.Selected)
						m_SelectedObjects.Remove(go);
					else if(!m_SelectedObjects.Contains(go))
						m_SelectedObjects.Add(go);
				}

				// If the primary was cleared or deselected by the band, the first selected object
				// becomes primary, or none when the group is empty.
				if(m_SelectedObject == null || !m_SelectedObject.Selected)
				{
					m_PreviousObject = m_SelectedObject;
					m_SelectedObject = m_SelectedObjects.Count > 0 ? m_SelectedObjects[0] : null;
					m_FocusedObject = m_SelectedObject;
				}

				// The event is raised only when the band touched at least one object.
				if(m_SelectionObjects.Count > 0)
					OnSelectionChanged(new SelectionChangedEventArgs(m_SelectedObject));
				m_SelectionObjects.Clear();
			}

			if(dragging)
			{
				// Snapping happens once on release; during the drag positions follow the pointer
				// freely. Without snapping enabled SNAP2GRID returns the position unchanged.
				foreach(GraphicObject go in m_SelectedObjects)
				{
					go.SetPosition(SNAP2GRID(go.GetPosition()));
				}
			}

			// Every mode flag is cleared here whichever one was active, and capture is released.
			dragging = false;
			rotating = false;
			resizing = false;
			selectionDragging = false;
			Capture = false;
			Invalidate();
		}

		/// <summary></summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Shows the wait cursor while Busy and skips all handling.
			if(Busy)
			{
				Cursor.Current = Cursors.WaitCursor;
				return;
			}

			base.OnMouseMove (e);

			if(DisplayingContextMenu)
				return;

			//descent selection
			if(selectionDragging && e.Button == MouseButtons.Left)
			{
				// Inequalities are strict, so moves within 4 pixels of the start on both axes do
				// not resize the band.
				if(e.X < prevMousePT.X+5 && e.X > prevMousePT.X-5	&& 
					e.Y < prevMousePT.Y+5 && e.Y > prevMousePT.Y-5)
				{
					//Do nothing
				}
				else
				{
					Point sp = this.ScrollPosition;
					// Current point in zoomed surface pixels minus the band origin; negative when
					// the pointer is up or left of the start.
					selectionRect.Width = e.X - sp.X - selectionRect.X;
					selectionRect.Height = e.Y - sp.Y - selectionRect.Y;			

					// Hit-testing uses graphic coordinates, so the band is de-zoomed and
					// normalised on a copy.
					Rectangle tRect = DeZoomRectangle(selectionRect);
					NormalizeRect(ref tRect);

					// An object entering the band flips Selected and is recorded; one leaving it
					// flips back and is forgotten, so each object changes at most once however
					// long the band is dragged.
					foreach ( GraphicObject graphic in DrawingObjects )
					{											
						Rectangle bounds = graphic.Bounds;
						if( bounds.IntersectsWith(tRect) )
						{
							if(!m_SelectionObjects.Contains(graphic))
							{
								m_SelectionObjects.Add(graphic);
								graphic.Selected = !graphic.Selected;
							}
						}
						else if(m_SelectionObjects.Contains(graphic))
						{
							m_SelectionObjects.Remove(graphic);
							graphic.Selected = !graphic.Selected;
						}			
					}
				}

				//check whether we're within auto scroll distance
				if(e.Y >= ClientRectangle.Height - (HScrollBar.Visible?HScrollBar.Height:0) - 10)
				{
					ScrollVertical(-(int)(m_GridSize/2f));
				}
				if(e.X >= ClientRectangle.Width - (VScrollBar.Visible?VScrollBar.Width:0) - 10)
				{
					ScrollHorizontal(-(int)(m_GridSize/2f));
				}
				if(e.Y <= 10)
				{
					ScrollVertical((int)(m_GridSize/2f));
				}
				if(e.X <= 10)
				{
					ScrollHorizontal((int)(m_GridSize/2f));
				}

				//force redraw
				Invalidate();

				return;
			}

			//get graphic point
			Point graphicPoint = gscTogoc(e.X, e.Y);
			SetToolTipText(graphicPoint);

			//hit-test
			GraphicObject hitTestObject = DrawingObjects.FindObjectAtPoint(graphicPoint);
			
			// Hovering any object captures the mouse and shows the move cursor; capture is
			// released over empty space only when no drag or resize is running.
			if(hitTestObject != null)
			{
				Capture = true;
				Cursor.Current = Cursors.SizeAll;
			}
			else
			{
				if(!dragging && !resizing)
				{
					Cursor.Current = Cursors.Default;
					Capture = false;	
				}
			}

			//sanity check
			if(m_SelectedObject == null || !m_SelectedObject.Selected || 
				!m_SelectedObject.Focus || m_EditMode)
				return;

			// From here on moves act only on a selected, focused primary while no label edit is
			// open.
			if(dragging)
			{
				// Turns the pointer into the proposed new position of the primary.
				graphicPoint.Offset(dragOffset.X, dragOffset.Y);

				diffOffset.X = graphicPoint.X - m_SelectedObject.X;
				diffOffset.Y = graphicPoint.Y - m_SelectedObject.Y;

				if(diffOffset.X != 0 || diffOffset.Y != 0)
				{
					//work out the current available boundaried
					int scrollBarWidth = (VScrollBar.Visible?VScrollBar.Width:0);
					int scrollBarHeight = (HScrollBar.Visible?HScrollBar.Height:0);
					int objectBoundsWidth = Bounds.Width - scrollBarWidth;
					int objectBoundsHeight = Bounds.Height - scrollBarHeight;
					Rectangle drawBounds = new Rectangle(HScrollBar.Value,VScrollBar.Value,objectBoundsWidth,objectBoundsHeight);

					//move all objects around (shape and label)
					foreach(GraphicObject go in m_SelectedObjects)
					{
						if(go.Selected)
						{
							Rectangle outSize = OutsideGraphicBounds(go);
							//calculate the position within their bounds
							Point oldObjectPosition = go.GetPosition();
							Point newObjectPosition = go.GetPosition();					

							// Moving left is clamped so the object's outer bounds stay at or right
							// of 0: l is the gap from the position to the outer left edge. X=20
							// with OuterBounds.Left=12 gives l=8, so a proposed 3 becomes 8.
							if(diffOffset.X < 0)
							{
								int l = System.Math.Max(0,go.X - go.OuterBounds.Left);
								newObjectPosition.X = System.Math.Max(l,(go.Bounds.Left + diffOffset.X));
							}
							if(diffOffset.X > 0)
							{
								// Moving right is clamped against SurfaceBounds.Right less the
								// scroll bar and the object's outside width.
								newObjectPosition.X = System.Math.Min(SurfaceBounds.Right - scrollBarWidth - outSize.Width,(go.Bounds.Left + diffOffset.X));
							}

							if(diffOffset.Y < 0)
							{
								int t = System.Math.Max(0,go.Y - go.OuterBounds.Top);
								newObjectPosition.Y = System.Math.Max(t,(go.Bounds.Top + diffOffset.Y));
							}
							if(diffOffset.Y > 0)
							{
								newObjectPosition.Y = System.Math.Min(SurfaceBounds.Bottom + scrollBarHeight - (outSize.Height-30),(go.Bounds.Top + diffOffset.Y));
							}
							
							//Off by 30 addition is because there is an uncalculatable vertical 
							//bump when the object is focused

							if(oldObjectPosition.X != newObjectPosition.X || oldObjectPosition.Y != newObjectPosition.Y)
							{
								go.SetPosition(newObjectPosition);															
								OnStatusUpdate(new StatusUpdateEventArgs(StatusUpdateType.GraphicMoved, go, 
									String.Format("Object Moved to {0}, {1}", newObjectPosition.X, newObjectPosition.Y),
									newObjectPosition, 0f));
							}
						}
					}	
				}

				//check whether we're within auto scroll distance
				if(e.Y >= ClientRectangle.Height - (HScrollBar.Visible?HScrollBar.Height:0) - 10)
				{
					ScrollVertical(-(int)(m_GridSize/2f));
				}
				if(e.X >= ClientRectangle.Width - (VScrollBar.Visible?VScrollBar.Width:0) - 10)
				{
					ScrollHorizontal(-(int)(m_GridSize/2f));
				}
				if(e.Y <= 10)
				{
					ScrollVertical((int)(m_GridSize/2f));
				}
				if(e.X <= 10)
				{
					ScrollHorizontal((int)(m_GridSize/2f));
				}

				//force redraw
				Invalidate();

				return;
			}

			if(rotating)
			{
				// Angle from the primary's position to the pointer, in degrees.
				float tempRotation = AngleToPoint( m_SelectedObject.GetPosition(), graphicPoint );
				// IEEERemainder folds the sum into -180..180 and the cast drops fractions.
				// Original 30, starting angle 10, current 200: 220 becomes -140.
				tempRotation = (int)Math.IEEERemainder(tempRotation - startingRotation + originalRotation, 360.0F);
				m_SelectedObject.Rotation = tempRotation;
				OnStatusUpdate(new StatusUpdateEventArgs(StatusUpdateType.GraphicRotated, m_SelectedObject, 
					String.Format("Object Rotated to {0} degrees",tempRotation), new Point(0,0), tempRotation));
				Invalidate();
				return;
			}

			// Only an arrow's head or tail handle changes the object; other handles and other
			// object types only repaint.
			if(resizing)
			{
				if( selectionNode == NodeType.Head && 
					m_SelectedObject.Type == GraphicType.Arrow)
				{
					ArrowGraphic arrow = (ArrowGraphic)m_SelectedObject;
					// Moving the head keeps the tail where it was and sets the end to the pointer.
					Point tailPosition = arrow.GetStartPosition();
					arrow.SetStartPosition(tailPosition);
					arrow.SetEndPosition(graphicPoint);
				}

				if( selectionNode == NodeType.Tail && 
					m_SelectedObject.Type == GraphicType.Arrow)
				{
					// Moving the tail keeps the head and sets the start to the pointer.
					ArrowGraphic arrow = (ArrowGraphic)m_SelectedObject;
					Point headPosition = arrow.GetEndPosition();
					arrow.SetStartPosition(graphicPoint);
					arrow.SetEndPosition(headPosition);
				}

				//force redraw
				Invalidate();
			}

		}
		#endregion
		#region GraphicView ScrollTimer event handler
		/// <summary>
		/// One timer tick after OnDragOver first sees the pointer near an edge, this decides from
		/// the pointer's current position whether drag scrolling may begin, then stops the timer;
		/// this delays scrolling by one tick.
		/// </summary>
		private void OnDragScrollTimerElapsed(object sender, EventArgs e)
		{
			Point mousePos = Control.MousePosition;
			Point clientPoint = PointToClient(new Point(mousePos.X,mousePos.Y));

			//check whether we're within auto scroll distance
			if(clientPoint.Y > ClientRectangle.Height - (HScrollBar.Visible?HScrollBar.Height:0) - 10 || 
				clientPoint.X > ClientRectangle.Width - (VScrollBar.Visible?VScrollBar.Width:0) - 10 ||
				clientPoint.Y < 10 ||
				clientPoint.X < 10)
			{
				//can use autoscroll
				CanScroll = true;
			}
			else
			{
				CanScroll = false;
			}

			scrollTimer.Stop();
			ScrollTimerActive = false;
		}
		#endregion
		#region GraphicView Drag Event Handlers
		/// <summary></summary>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			// Drag event coordinates are screen coordinates, so they are converted to client
			// coordinates.
			Point clientPoint = PointToClient(new Point(drgevent.X,drgevent.Y));

			//start timer and scroll enable
			if(clientPoint.Y > ClientRectangle.Height - (HScrollBar.Visible?HScrollBar.Height:0) - 10 || 
				clientPoint.X > ClientRectangle.Width - (VScrollBar.Visible?VScrollBar.Width:0) - 10 ||
				clientPoint.Y < 10 ||
				clientPoint.X < 10)
			{
				//can use autoscroll
				if(CanScroll)
				{
					//check whether we're within auto scroll distance
					if(clientPoint.Y >= ClientRectangle.Height - (HScrollBar.Visible?HScrollBar.Height:0) - 10)
					{
						ScrollVertical(-(int)(m_GridSize/2f));
					}
					if(clientPoint.X >= ClientRectangle.Width - (VScrollBar.Visible?VScrollBar.Width:0) - 10)
					{
						ScrollHorizontal(-(int)(m_GridSize/2f));
					}
					if(clientPoint.Y <= 10)
					{
						ScrollVertical((int)(m_GridSize/2f));
					}
					if(clientPoint.X <= 10)
					{
						ScrollHorizontal((int)(m_GridSize/2f));
					}
				}
				else
				{
					if(!ScrollTimerActive)
						scrollTimer.Start();
				}
			}
			else
			{
				// Leaving the edge zone resets, so the next approach waits for the timer again.
				CanScroll = false;
				scrollTimer.Stop();
			}

			base.OnDragOver (drgevent);
		}
		
		/// <summary></summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			//reset our values
			CanScroll = false;
			ScrollTimerActive = false;
			base.OnDragEnter (drgevent);
		}

		/// <summary></summary>
		protected override void OnDragLeave(EventArgs drgevent)
		{
			scrollTimer.Stop();
			CanScroll = false;
			ScrollTimerActive = false;
			base.OnDragLeave (drgevent);
		}

		/// <summary></summary>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			scrollTimer.Stop();
			CanScroll = false;
			ScrollTimerActive = false;
			base.OnDragDrop (drgevent);
		}
		#endregion
		#region HScrollBar and VScrollBar Mouse Movement Event Handlers
		private void VScrollBar_Scroll(object sender, ScrollEventArgs e)
		{		
			// EndScroll is skipped so the final notification does not move the view again.
			if(e.Type == ScrollEventType.EndScroll)
				return;
						
			EndEdit(false);
			// ScrollPosition is the negated bar value, capped at Maximum - client height + 1, the
			// highest value a bar with LargeChange equal to the client height reaches. Maximum
			// 1500 and client 600 give at most 901.
			ScrollPosition.Y = -Math.Min( VScrollBar.Maximum - this.ClientRectangle.Height + 1, e.NewValue);
			Invalidate();
		}

		private void HScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			if(e.Type == ScrollEventType.EndScroll)
				return;
						
			EndEdit(false);
			ScrollPosition.X = -Math.Min( HScrollBar.Maximum - this.ClientRectangle.Width + 1, e.NewValue);
			Invalidate();
		}
		#endregion
		#region Local Class Properties

		/// <summary></summary>
		public virtual Rectangle PageSize
		{
			get{ return m_PageSize; }
			set{ m_PageSize = value; }		
		}

		/// <summary></summary>
		protected virtual string GetToolTipText(GraphicObject Graphic)
		{
			// Label text or null; a subclass can override it, and null or empty shows no tip.
			if(Graphic.Label != null)
				return Graphic.Label.Text;
			else
				return null;
		}

		/// <summary>
		/// A tip appears only when the pointer comes from empty space onto an object. Moving
		/// straight from one object to another keeps the first tip, because m_LastToolTipGraphic is
		/// reset only over empty space.
		/// </summary>
		private void SetToolTipText(Point MousePoint)
		{
			GraphicObject Graphic = DrawingObjects.FindObjectAtPoint(MousePoint);
			
			if(Graphic != null)
			{
				//check last tool tip graphic
				if(m_LastToolTipGraphic == null)
				{

					string tipText = GetToolTipText(Graphic);

					if(tipText != null && tipText != String.Empty)
					{
						m_LastToolTipGraphic = Graphic;

						//temporarily disable the control
						if(toolTip.Active)
						{
							// Deactivating before SetToolTip and reactivating after makes the new
							// text show for the current hover.
							toolTip.Active = false;
						}
						toolTip.SetToolTip(this, tipText);
						toolTip.Active = true;
						
					}
				}
			}
			else
			{
				//clear the m_LastToolTipGraphic and tooltip text
				m_LastToolTipGraphic = null;
				if(toolTip.Active)
				{
					toolTip.Active = false;
				}
			}
		}

		/// <summary></summary>
		public virtual Rectangle SurfaceBounds
		{
			// Setting invalidates, and the next paint recalculates the scroll bars from the new
			// bounds.
			get{ return m_SurfaceBounds; }
			set
			{
				m_SurfaceBounds = value;
				//recalc scroll bars
				Invalidate();
			}		
		}

		/// <summary></summary>
		protected bool ShowScrollBars
		{
			get{ return m_ShowScrollBars; }
			set{ m_ShowScrollBars = value; }
		}

		/// <summary></summary>
		public void AdjustScrollBars()
		{
			// Sizes the bars from the zoomed surface against the client area, decides which bars
			// show, and pins ScrollPosition so the view stays inside the range. OnPaint calls it
			// each paint and the Zoom setter calls it directly.
			SuspendLayout();
			Rectangle pageBounds = ConvertToPixels(SurfaceBounds);
			// Positive range means content is larger than the client. 850 hundredths at 96 DPI is
			// 816 pixels; with zoom 1 and a 600-pixel client the horizontal range is 216.
			int vertRange = (int)((pageBounds.Height * Zoom) - ClientRectangle.Height );
			int horzRange = (int)((pageBounds.Width * Zoom) - ClientRectangle.Width );
			
			// Grid spacing in zoomed pixels becomes the small-change step.
			int horzSpacing = (int)(ConvertToHPixels(GridOffset / 100f) * Zoom);
			int vertSpacing = (int)(ConvertToVPixels(GridOffset / 100f) * Zoom);

			bool canScrollVert = false;
			bool canScrollHoriz = false;

			if(vertRange > 0)
			{
				//vert scrollbar
				canScrollVert = true;
			}

			if(horzRange > 0)
			{
				//horz scrollbar
				canScrollHoriz = true;
			}

			//no scrolling without a client area
			if(ClientRectangle.Height <= 0 || ClientRectangle.Width <= 0)
			{
				canScrollVert = false;
				canScrollHoriz = false;
			}

			//adjust based upon thickness of bars
			if(canScrollHoriz)
				canScrollVert = vertRange + 16 > 0 ? true:false;

			if(canScrollVert)
				canScrollHoriz = horzRange + 16 > 0 ? true:false;

			int canScrollHorizAdjust = canScrollHoriz ? 16 : 0;
			int canScrollVertAdjust = canScrollVert ? 16 : 0;

			vertRange = (int)((pageBounds.Height * Zoom) - ClientRectangle.Height );
			horzRange = (int)((pageBounds.Width * Zoom) - ClientRectangle.Width );

			//set scrollbar values
			int vertSmallChange = Math.Max( (int)(vertSpacing * 1f), 0);
			int horzSmallChange = Math.Max( (int)(horzSpacing * 1f), 0);
			int vertLargeChange = Math.Max( ClientRectangle.Height, 0);
			int horzLargeChange = Math.Max( ClientRectangle.Width, 0);

			// Maximum is range plus LargeChange plus the other bar's thickness, so the highest
			// reachable value, Maximum - LargeChange + 1, is range + adjust + 1.
			int maxVert = Math.Max(vertRange + vertLargeChange + canScrollHorizAdjust,0);
			int maxHorz = Math.Max(horzRange + horzLargeChange + canScrollVertAdjust,0);
			
			VScrollBar.Minimum = 0;
			VScrollBar.SmallChange = vertSmallChange;
			VScrollBar.LargeChange = vertLargeChange;
			VScrollBar.Maximum = maxVert;

			HScrollBar.Minimum = 0;
			HScrollBar.SmallChange = horzSmallChange;
			HScrollBar.LargeChange = horzLargeChange;
			HScrollBar.Maximum = maxHorz;
		
			//change our scroll position accordingly
			int sx = this.ScrollPosition.X;
			int sy = this.ScrollPosition.Y;

			// When the current bar value is at or past the end of the new range, the view is
			// pinned to that end; otherwise ScrollPosition keeps its value.
			if(vertRange + canScrollHorizAdjust - VScrollBar.Value <= 0)
			{
				//move the drawing surface slightly so we can see the object
				sy = -(vertRange + canScrollHorizAdjust + 1);					
			}

			// Without a vertical bar the view resets to the top.
			if(!canScrollVert)
			{
				sy = 0;
					
				if(canScrollHoriz && horzRange - HScrollBar.Value <= 0)
				{
					//move the drawing surface slightly so we can see the object
					sx = -horzRange;
				}				
			}

			if(horzRange + canScrollVertAdjust - HScrollBar.Value <= 0)
			{
				//move the drawing surface slightly so we can see the object
				sx = -(horzRange + canScrollVertAdjust + 1);
			}

			if(!canScrollHoriz)
			{
				sx = 0;

				if(canScrollVert && vertRange - VScrollBar.Value <= 0)
				{
					//move the drawing surface slightly so we can see the object
					sy = -vertRange;
				}
			}					

			ScrollPosition.X = sx;
			ScrollPosition.Y = sy;

			// Bars sit along the right and bottom edges and are shortened by 16 when both show,
			// leaving the corner square that OnPaint fills.
			VScrollBar.Location = new Point(ClientRectangle.Right - 16, ClientRectangle.Top);
			VScrollBar.Size = new Size( 16, canScrollHoriz ? Math.Abs(ClientRectangle.Height) - 16 : Math.Abs(ClientRectangle.Height));

			HScrollBar.Location = new Point(ClientRectangle.Left, Math.Abs(ClientRectangle.Height) - 16);			
			HScrollBar.Size = new Size(canScrollVert ? Math.Abs(ClientRectangle.Width) - 16 : Math.Abs(ClientRectangle.Width), 16); 

			// With ShowScrollBars off the ranges are still computed but both bars stay hidden.
			if(m_ShowScrollBars)
			{
				VScrollBar.Visible = canScrollVert;
				HScrollBar.Visible = canScrollHoriz; 
			}
			else
			{
				VScrollBar.Visible = false;
				HScrollBar.Visible = false;
			}
			ResumeLayout(false);
			VScrollBar.Refresh();
			HScrollBar.Refresh();
		}

		/// <summary></summary>
		public virtual Rectangle SurfaceMargins
		{
			get{ return m_SurfaceMargins; }
			set
			{
				m_SurfaceMargins = value;
				Invalidate();
			}		
		}

		/// <summary></summary>
		public float Zoom
		{
			get{ return m_Zoom; }			
			set
			{
				// Values at or below 0.05 become 0.05, so 0.01 gives 0.05; scroll bars are
				// recomputed immediately rather than at the next paint.
				if(value > 0.05)
				{
					m_Zoom = value;
				}
				else
				{
					m_Zoom = (float)0.05;
				}

				AdjustScrollBars();
				Invalidate();
			}		
		}

		/// <summary></summary>
		public void SetDrawingObjects(GraphicObjectCollection GraphicObjects) 
		{
			// Null is ignored. Replacing the collection leaves m_SelectedObjects and the primary
			// selection unchanged.
			if(GraphicObjects != null)
				m_DrawingObjects = GraphicObjects;		
		}

		/// <summary></summary>
		public GraphicObjectCollection DrawingObjects
		{
			get{ return m_DrawingObjects; }
		}
	
		/// <summary></summary>
		public virtual Color MarginColor
		{
			get{ return m_MarginColor; }
			set
			{
				m_MarginColor = value;
				Invalidate();
			}
		}
		
		/// <summary></summary>
		public virtual int MarginLineWidth
		{
			get{ return m_MarginLineWidth; }
			set
			{
				// Zero and negative widths throw instead of being stored.
				if(value > 0)
				{
					m_MarginLineWidth = value;
					Invalidate();
				}
				else
				{
					throw new ArgumentOutOfRangeException("MarginLineWidth","MarginLineWidth must be greater than zero");
				}
			}
		}

		/// <summary></summary>
		public virtual Boolean ShowMargins
		{
			get{ return m_ShowMargins; }
			set
			{
				m_ShowMargins = value;
				Invalidate();
			}		
		}

		/// <summary></summary>
		public virtual Boolean ShowGrid
		{
			get{ return m_ShowGrid; }
			set
			{
				m_ShowGrid = value;
				Invalidate();
			}		
		}

		/// <summary></summary>
		public virtual Color GridColor
		{
			get{ return m_GridColor; }
			set
			{
				m_GridColor = value;
				Invalidate();
			}
		}
		
		/// <summary></summary>
		public virtual Color NonPrintingAreaColor
		{
			get{ return m_NonPrintingAreaColor; }
			set
			{
				m_NonPrintingAreaColor = value;
				Invalidate();
			}
		}
		
		/// <summary></summary>
		public virtual int GridLineWidth
		{
			get{ return m_GridLineWidth; }
			set
			{
				if(value > 0)
				{
					m_GridLineWidth = value;
					Invalidate();
				}
				else
				{
					throw new ArgumentOutOfRangeException("GridLineWidth","GridLineWidth must be greater than zero");
				}
			}
		}
		
		/// <summary></summary>
		public virtual float GridOffset
		{
			get{ return m_GridSize; }
			set
			{
				// Value is in hundredths of an inch; anything below MinimumGridSize throws.
				if(value >= MinimumGridSize)
				{
					m_GridSize = value;
					Invalidate();
				}
				else
				{
					throw new ArgumentOutOfRangeException("GridSize",String.Format("Grid Size must be greater than {0}",MinimumGridSize));
				}
			}
		}
		#endregion
		#region Local Helper methods
		/// <summary></summary>
		protected float ConvertToHPixels(float Value) 
		{			
			// Value is in inches and the result in pixels: 0.1 inch at 96 DPI is 9.6.
			return Value * m_HorizRes;
		}

		/// <summary></summary>
		protected float ConvertToVPixels(float Value) 
		{			
			return Value * m_VertRes;
		}

		/// <summary></summary>
		protected Rectangle ConvertToPixels(Rectangle rect)
		{
			// Each component is converted from hundredths of an inch to pixels and truncated;
			// (0,0,850,1100) at 96 DPI becomes (0,0,816,1056).
			Rectangle result = new Rectangle(
				(int)ConvertToHPixels((rect.X/100f)),
				(int)ConvertToVPixels(rect.Y/100f),
				(int)ConvertToHPixels(rect.Width/100f),
				(int)ConvertToVPixels(rect.Height/100f));

			return result;
		}
		
		/// <summary></summary>
		protected Rectangle ZoomRectangle(Rectangle originalRect)
		{
			// Scales every component by zoom and truncates; with DeZoomRectangle a round trip can
			// lose a pixel.
			Rectangle result = new Rectangle(
				(int)(originalRect.X * Zoom),
				(int)(originalRect.Y * Zoom),
				(int)(originalRect.Width * Zoom),
				(int)(originalRect.Height * Zoom));

			return result;
		}

		/// <summary></summary>
		protected Rectangle DeZoomRectangle(Rectangle originalRect)
		{
			Rectangle result = new Rectangle(
				(int)(originalRect.X / Zoom),
				(int)(originalRect.Y / Zoom),
				(int)(originalRect.Width / Zoom),
				(int)(originalRect.Height / Zoom));

			return result;
		}

		/// <summary></summary>
		virtual protected void DrawGrid(Graphics g)
		{			
			// Grid spacing in zoomed pixels; 10 hundredths at 96 DPI and zoom 1 gives 9 after
			// truncation.
			int horzSpacing = (int)(ConvertToHPixels(GridOffset / 100f) * Zoom);
			int vertSpacing = (int)(ConvertToVPixels(GridOffset / 100f) * Zoom);

			Rectangle pageBounds = ConvertToPixels(this.SurfaceBounds);
			pageBounds = ZoomRectangle(pageBounds);

			// The whole client is cleared to the non-printing colour and then only the page area
			// is filled with BackColor. The translate transform makes the page origin follow the
			// scroll.
			g.Clear(m_NonPrintingAreaColor);

			using(SolidBrush backBrush = new SolidBrush(BackColor))
				g.FillRectangle(backBrush,pageBounds);

			using ( Pen gridPen = new Pen(GridColor, m_GridLineWidth))
			{
				// Spacing can be 0 before the first DPI read or at very small zoom; the guard
				// avoids a loop that would never advance. Lines start one step in, so none is
				// drawn on the page edge.
				if(vertSpacing > 0)
					for ( int i = vertSpacing; i < pageBounds.Height; i += vertSpacing )
						g.DrawLine( gridPen, 0, i, pageBounds.Width, i );

				if(horzSpacing > 0)
					for ( int j = horzSpacing; j < pageBounds.Width; j += horzSpacing )
						g.DrawLine( gridPen, j, 0, j, pageBounds.Height );
			}
		}

		/// <summary></summary>
		virtual protected void DrawMargins(Graphics g)
		{
			using(Pen marginPen = new Pen(m_MarginColor))
			{
				marginPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				marginPen.Width = (float)m_MarginLineWidth;

				// The number of pages across and down is found by integer division. Zero page
				// sizes throw.
				int tempPhysCol = m_SurfaceBounds.Width / m_PageSize.Width;
				int tempPhysRow = m_SurfaceBounds.Height / m_PageSize.Height;

				// Margin offset within a page in zoomed pixels.
				int tempLeftMargin = (int)((this.Zoom * ConvertToHPixels(m_SurfaceMargins.X))/100f);
				int tempTopMargin = (int)((this.Zoom * ConvertToVPixels(m_SurfaceMargins.Y))/100f);
				
				//Add page margin
				Rectangle rect = ZoomRectangle(ConvertToPixels(m_PageSize));
				Rectangle marginRect = ZoomRectangle(ConvertToPixels(m_SurfaceMargins));
				
				// One dotted rectangle per page, each shifted by whole page sizes. Two pages
				// across at 96 DPI and zoom 1 with a 50-hundredths margin put rectangles at x=48
				// and x=864.
				for (int i = 0; i < tempPhysRow; i++)
				{
					//created for the Printing margin
					marginRect.Y  = ((rect.Height) * i) + tempTopMargin;
					for (int j = 0; j < tempPhysCol; j++)
					{
						//created for taking the pageheight and Page width.
						marginRect.X  = ((rect.Width)  * j ) + tempLeftMargin;
						g.DrawRectangle(marginPen,marginRect); 
					}
				}
			}
		}

		/// <summary>
		/// Repeats the bar decision from AdjustScrollBars, without the client-size check, and
		/// reports whether both bars are needed.
		/// </summary>
		private bool RequiresBothScrollBars()
		{
			Rectangle pageBounds = ConvertToPixels(SurfaceBounds);
			int vertRange = (int)((pageBounds.Height * Zoom) - ClientRectangle.Height );
			int horzRange = (int)((pageBounds.Width * Zoom) - ClientRectangle.Width );
			int horzSpacing = (int)(ConvertToHPixels(GridOffset / 100f) * Zoom);
			int vertSpacing = (int)(ConvertToVPixels(GridOffset / 100f) * Zoom);
			
			bool canScrollVert = false;
			bool canScrollHoriz = false;

			if(vertRange > 0)
			{
				//vert scrollbar
				canScrollVert = true;
			}

			if(horzRange > 0)
			{
				//horz scrollbar
				canScrollHoriz = true;
			}

			//adjust based upon thickness of bars
			if(canScrollHoriz)
				canScrollVert = vertRange + 16 > 0 ? true:false;

			if(canScrollVert)
				canScrollHoriz = horzRange + 16 > 0 ? true:false;

			if(canScrollVert && canScrollHoriz)
				return true;
			else 
				return false;
		}
		#endregion
		#region Drawing Methods
		/// <summary></summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Render Background

			Graphics g = e.Graphics;			
			// Every pixel conversion in the class uses these values, so they must be read before
			// the surface and bars are recomputed below.
			m_HorizRes = (int)g.DpiX;
			m_VertRes = (int)g.DpiY;

			Point scrollOffset = ScrollPosition;					
			// Everything drawn afterward is in scrolled coordinates; the corner rectangle below
			// adds the absolute scroll back to land in client space.
			g.TranslateTransform(scrollOffset.X, scrollOffset.Y);

			// Surface is fitted to content before the bars are sized so both reflect the same
			// surface in this paint.
			ResizeSurfaceBounds();
			AdjustScrollBars();

			//draw non-printing area
			if(m_ShowGrid)
				DrawGrid(g);
			
			this.DrawingObjects.HorizontalResolution = (int)g.DpiX;
			this.DrawingObjects.VerticalResolution = (int)g.DpiY;
			// The focus outline is drawn only while the control itself has keyboard focus.
			this.DrawingObjects.DrawObjects(g, Zoom, this.Focused ? m_FocusedObject : null);
	
			//draw margins
			if(m_ShowMargins)
				DrawMargins(g);

			// Band is drawn after the objects so it lies over them.
			if(selectionDragging)
				DrawSelectionRectangle(g, selectionRect);

			//draw the corner section if autoscroll bar is visible
			if(VScrollBar.Visible && HScrollBar.Visible && ShowScrollBars)
			{
				Rectangle cornerRect = new Rectangle( HScrollBar.Right -1 + Math.Abs(scrollOffset.X), 
					VScrollBar.Bottom - 1+ Math.Abs(scrollOffset.Y),
					VScrollBar.Width+1,HScrollBar.Height+1);
				
				using(SolidBrush br = new SolidBrush(SystemColors.Control))
					g.FillRectangle(br,cornerRect);
				
			}
		}
		#region Mouse Clicking and Dragging Methods
		/// <summary>
		/// Moves the origin to the opposite corner when a side is negative: (50,50,-20,-30) becomes
		/// (30,20,20,30).
		/// </summary>
		private void NormalizeRect(ref Rectangle Rect)
		{
			if (Rect.Width < 0)
			{
				Rect.X = Rect.X + Rect.Width;
				Rect.Width = Rect.Width * -1;
			}
			if (Rect.Height < 0)
			{
				Rect.Y = Rect.Y + Rect.Height;
				Rect.Height = Rect.Height * -1;
			}
		}

		/// <summary>
		/// Union of shape and label. Focus is forced on during Calculate so the label is measured
		/// in its focused layout, then restored. Height runs from the shape's top to the label's
		/// bottom.
		/// </summary>
		private Rectangle OutsideGraphicBounds(GraphicObject graphic)
		{
			if(graphic.Label != null)
			{
				bool focused = graphic.Focus;
				graphic.Focus = true;
				using(Graphics g = CreateGraphics())
				{
					graphic.Calculate(g);
				}				
				graphic.Focus = focused;

				int xT = Math.Min(graphic.X,graphic.Label.X);
				int yT = Math.Min(graphic.Y,graphic.Label.Y);
				int widthT = Math.Max(graphic.Width,graphic.Label.Width);
				int heightT = graphic.Label.Bounds.Bottom - graphic.Y ;	

				Rectangle rectT = new Rectangle(xT,yT,widthT,heightT);
				return rectT;
			}
			else
				return graphic.Bounds;					
		}

		/// <summary>
		/// Outside bounds scaled by zoom, for comparison with scroll bar values.
		/// </summary>
		private Rectangle ZoomedOutsideGraphicBounds(GraphicObject graphic)
		{
			Rectangle tempT = OutsideGraphicBounds(graphic);
			Rectangle rectT = new Rectangle((int)(tempT.X * this.Zoom), 
				(int)(tempT.Y * this.Zoom),
				(int)(tempT.Width * this.Zoom),
				(int)(tempT.Height * this.Zoom));
			return rectT;
		}

		/// <summary></summary>
		public bool IsVisibleInRegion(GraphicObject graphic)
		{
			// True only when the object is visible and its zoomed outside bounds fit wholly inside
			// the window whose origin is the scroll bar values and whose size is the control less
			// any visible bars.
			if(graphic != null && graphic.Visible == true)
			{
				Rectangle rect = ZoomedOutsideGraphicBounds(graphic);

				//work out the current available boundaried
				int scrollBarWidth = (VScrollBar.Visible?VScrollBar.Width:0);
				int scrollBarHeight = (HScrollBar.Visible?HScrollBar.Height:0);
				int objectBoundsWidth = Bounds.Width - scrollBarWidth;
				int objectBoundsHeight = Bounds.Height - scrollBarHeight;
				Rectangle drawBounds = new Rectangle(HScrollBar.Value,VScrollBar.Value,objectBoundsWidth,objectBoundsHeight);
			
				if( rect.Top >= drawBounds.Top && 
					rect.Bottom <= drawBounds.Bottom && 
					rect.Left >= drawBounds.Left && 
					rect.Right <= drawBounds.Right)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary></summary>
		public void EnsureVisible(GraphicObject graphic)
		{			
			if(graphic != null)
			{
				Rectangle rect = ZoomedOutsideGraphicBounds(graphic);
			
				// Outer bounds at negative coordinates are fixed by moving the object by the
				// overshoot, without scrolling. A label at X=-12 moves the object 12 to the right.
				if(rect.X < 0 || rect.Y < 0)
				{
					//need to move the the graphic object in the outside bounds
					//position to accomodate the negative bumps
					Rectangle preRect = OutsideGraphicBounds(graphic);
					
					int moveX= 0;
					if(preRect.X < 0)
					{
						moveX = System.Math.Abs(preRect.X);
					}

					int moveY = 0;
					if(preRect.Y < 0)
					{
						moveY = System.Math.Abs(preRect.Y);
					}

					Point newOuterPoint = new Point(graphic.X + moveX, 
						graphic.Y + moveY);

					graphic.SetPosition(newOuterPoint);

					return;
				}

				//work out the current available boundaried
				int scrollBarWidth = (VScrollBar.Visible?VScrollBar.Width:0);
				int scrollBarHeight = (HScrollBar.Visible?HScrollBar.Height:0);
				int objectBoundsWidth = Bounds.Width - scrollBarWidth;
				int objectBoundsHeight = Bounds.Height - scrollBarHeight;
				Rectangle drawBounds = new Rectangle(HScrollBar.Value,VScrollBar.Value,objectBoundsWidth,objectBoundsHeight);
			
				bool fitsVert = false;
				if( rect.Top >= drawBounds.Top && rect.Bottom <= drawBounds.Bottom)
				{
					fitsVert = true;
				}

				if(!fitsVert)
				{
					int scrollAmt = 0;
					if(rect.Top < drawBounds.Top)
					{
						// Positive amount scrolls up so the top ends 2 pixels inside: window top
						// 200 and object top 150 give 52.
						scrollAmt = drawBounds.Top - (rect.Top - 2);
					}
					// When the object is taller than the window the bottom test wins, since it
					// assigns last.
					if(rect.Bottom > drawBounds.Bottom)
					{
						scrollAmt = drawBounds.Bottom - (rect.Bottom + 2);
					}
					ScrollVertical(scrollAmt);
				}

				bool fitsHoriz = false;
				if(rect.Left >= drawBounds.Left && rect.Right <= drawBounds.Right)
				{
					fitsHoriz = true;
				}

				if(!fitsHoriz)
				{
					int scrollAmt = 0;
					if(rect.Left < drawBounds.Left)
					{
						scrollAmt = drawBounds.Left - (rect.Left - 2);
					}
					if(rect.Right > drawBounds.Right)
					{
						scrollAmt = drawBounds.Right - (rect.Right + 2);
					}
					ScrollHorizontal(scrollAmt);	
				}
			}
		}
		#endregion
		#region GraphicView generic events
		/// <summary></summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			// Scrolls the primary selection into view whenever the control gains focus.
			EnsureVisible(SelectedObject);
			Invalidate();
		}

		/// <summary></summary>
		protected override void OnLostFocus(EventArgs e)
		{			
			base.OnLostFocus (e);			
			// Repaint removes the focus outline drawn only while focused.
			Invalidate();
		}
		#endregion
		#region Editing Label Control Methods
		/// <summary></summary>
		public virtual void BeginEdit()
		{
			// Needs LabelEdit and a primary selection that is a RectangleGraphic; anything else
			// returns without editing.
			if(LabelEdit!= true)
				return;

			if ( m_SelectedObject == null )
				return;

			RectangleGraphic tempObject = m_SelectedObject as RectangleGraphic;
			if( tempObject != null )
			{
				m_EditMode = true;
				m_EditingObject = tempObject;					
				// Saved so EndEdit can restore it, since typing changes the label live.
				m_EditingLabelText = m_EditingObject.Label.Text;
				// Label is hidden so only the edit box shows over it.
				m_EditingObject.Label.Visible = false;
				Invalidate();

				EditBox.Text = m_EditingObject.Label.Text;
				// Font grows with zoom above 1 but is not shrunk below; the font name and style
				// come from the EditBox itself.
				float fontSize = Zoom > 1 ?
					m_EditingObject.Label.Font.Size * Zoom : m_EditingObject.Label.Font.Size;
				EditBox.Font = new Font(EditBox.Font.Name,fontSize,EditBox.Font.Style);

				SizeF size;
				using(Graphics g = CreateGraphics())
				{
					// calculate the size of the text
					size = g.MeasureString(EditBox.Text, EditBox.Font);
				}

				// Text width plus 8, at least 40, then capped at the label width.
				int EditBoxWidth = (int)size.Width + 8;
				if(EditBoxWidth <= 40)
					EditBoxWidth = 40;

				int labelWidth = 80;
				if( m_EditingObject != null)
				{
					labelWidth = Zoom > 1 ? 
						(int)(m_EditingObject.Label.Width * Zoom) : 
						m_EditingObject.Label.Width;
				}
			
				if(EditBoxWidth >= labelWidth)
					EditBoxWidth = labelWidth;
			
				// One line plus 4. Text wider than the label is estimated to wrap into width / box
				// width + 1 lines: text 150 wide and label 60 give 3 lines.
				int EditBoxHeight = (int)size.Height + 4;
				if((int)size.Width > labelWidth)
				{
					EditBoxHeight = (int)size.Height *
						((int)size.Width / EditBoxWidth + 1) + 4;
				}

				Point sp = this.ScrollPosition;

				// Label centre in client pixels (centre times zoom plus scroll offset) minus half
				// the box width; the top aligns with the label.
				int tempX = (int)((m_EditingObject.Label.Center.X + sp.X/Zoom)*Zoom) - EditBoxWidth/2;
				int tempY = (int)((m_EditingObject.Label.Y - 1 + sp.Y/Zoom) * Zoom);					
				
				EditBox.Location = new Point(tempX, tempY - 1);
				EditBox.Size = new Size(EditBoxWidth + 1, EditBoxHeight);
				EditBox.Show();
				// Selecting all lets typing replace the label text.
				EditBox.SelectAll();
				EditBox.Focus();
			}
		}

		/// <summary></summary>
		public virtual void EndEdit(bool cancel)
		{
			// Does nothing when no edit is open, so callers such as mouse press, scroll and resize
			// can call it freely; any of them commits the edit.
			if(m_EditMode)
			{
				m_EditMode = false;
				EditBox.Hide();
				if(m_EditingObject != null)
				{
					// Empty text or cancel puts back the text the label had when the edit began.
					// Only a non-empty commit raises the rename event.
					if(!cancel && EditBox.Text.Length > 0)
					{
						m_EditingObject.Label.Text = EditBox.Text;
						OnStatusUpdate(new StatusUpdateEventArgs(StatusUpdateType.GraphicRenamed, m_EditingObject, 
							String.Format("Object Renamed to {0}",EditBox.Text), new Point(0,0), 0f));
					}
					else
					{
						m_EditingObject.Label.Text = m_EditingLabelText;
					}
					m_EditingObject.Label.Visible = true;

				}
				// Returns keyboard focus from the EditBox to the control.
				Focus();
			}
		}

		/// <summary></summary>
		public bool IsEditMode { get{ return m_EditMode; } }
		#endregion
		#region GraphicView Right-To-Left Methods
		/// <summary></summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Mirrored
		{
			get {return m_Mirrored;}
			set
			{
				m_Mirrored = value;
				// Applies the same reading direction to the control and the EditBox.
				RightToLeft = m_Mirrored?RightToLeft.Yes:RightToLeft.No;
				if(EditBox != null)
				{
					EditBox.RightToLeft = m_Mirrored?RightToLeft.Yes:RightToLeft.No;
				}
			}
		}
		#endregion

		#region New Funtionality for 9.3
		/// <summary></summary>
		public bool SnapToGrid
		{
			// Takes effect only while ShowGrid is also on; see SNAP2GRIDX.
			get{ return m_bSnapToGrid; }
			set{ m_bSnapToGrid = value; }
		}
		#endregion

		#region New Functionality for 9.2
		private void DrawSelectionRectangle(Graphics g,Rectangle selectionRect)
		{
			//select each control within the graphic
			NormalizeRect(ref selectionRect);
			// Translucent highlight fill with alpha 25 inside a black outline.
			using(SolidBrush br = new SolidBrush(Color.FromArgb(25,SystemColors.Highlight)))
			{
				using( Pen p=new Pen( Color.Black, 1 ) )
				{
					g.DrawRectangle( p, selectionRect );
					g.FillRectangle(br,selectionRect);
				}
			}			
		}

		private Point gscTogoc(Point gsPT)
		{
			// Client point to graphic coordinates: remove the scroll offset, then divide by zoom.
			// At zoom 0.5 with ScrollPosition (-40,0), client (60,30) gives (200,60).
			Point Result = new Point((int)((gsPT.X - this.ScrollPosition.X) / this.Zoom),
				(int)((gsPT.Y - this.ScrollPosition.Y) / this.Zoom));	
			return Result;
		}

		private Point gscTogoc(int X, int Y)
		{
			Point Result = new Point((int)((X - this.ScrollPosition.X) / this.Zoom),
				(int)((Y - this.ScrollPosition.Y) / this.Zoom));	
			return Result;
		}

		private Point gocTogsc(Point goPT)
		{
			// Only multiplies by zoom, with no scroll offset, so the result is in zoomed surface
			// pixels rather than client pixels.
			Point Result = new Point((int)(goPT.X * this.Zoom),
				(int)(goPT.Y * this.Zoom));
			return Result;
		}

		private Point gocTogsc(int X, int Y)
		{
			Point Result = new Point((int)(X * this.Zoom),
				(int)(Y * this.Zoom));
			return Result;
		}
		#endregion

		#region New Funtionality for eg 9.2
		/// <summary></summary>
		protected virtual void ScrollVertical(int amount)
		{
			// Positive amounts scroll up by lowering the bar value, negative ones scroll down; the
			// value stays within 0 and Maximum - client height + 1. Value 100 with amount -5
			// becomes 105.
			if(ClientRectangle.Height <= 0)
				return;

			// Edit is closed first because the EditBox is placed in client pixels and would no
			// longer sit over its label.
			EndEdit(false);

			if(amount > 0)
			{
				VScrollBar.Value = Math.Max(0,VScrollBar.Value - amount);
				ScrollPosition.Y = -VScrollBar.Value;
			}
			else
			{
				int val = Math.Min( VScrollBar.Maximum - this.ClientRectangle.Height + 1,VScrollBar.Value - amount);
				VScrollBar.Value = Math.Max(0,val);
				ScrollPosition.Y = -VScrollBar.Value;
			}
			Invalidate();
		}

		/// <summary></summary>
		protected virtual void ScrollHorizontal(int amount)
		{
			if(ClientRectangle.Width <= 0)
				return;

			EndEdit(false);

			if(amount > 0)
			{
				HScrollBar.Value = Math.Max(0,HScrollBar.Value - amount);
				ScrollPosition.X = -HScrollBar.Value;
			}
			else
			{
				int val = Math.Min( HScrollBar.Maximum - this.ClientRectangle.Width + 1,HScrollBar.Value - amount);
				HScrollBar.Value = Math.Max(0,val);
				ScrollPosition.X = -HScrollBar.Value;
			}
			Invalidate();
		}

		/// <summary></summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if(Visible && e.Delta != 0)
			{
				int vertSpacing = (int)(ConvertToVPixels(GridOffset / 100f) * Zoom);
				
				// Each 120 of wheel delta is one notch, scrolling twice the zoomed grid step, at
				// least 1 pixel. One notch with a 9-pixel grid scrolls 18 pixels up. Deltas under
				// 120 become 0 by integer division.
				int distup = e.Delta / 120 * Math.Max(1,vertSpacing*2);

				ScrollVertical(distup);
			}
		}
		#endregion

		#region New Functionality for 9.3
		/// <summary></summary>
		public GARRETRA.EG.Controls.GraphicObjects.GraphicObject SelectedObject 
		{
			get{ return m_SelectedObject; }
			set
			{
				// Setting the same non-null object does nothing. Setting null always runs, so
				// clearing deselects every drawing object and raises SelectionChanged even when
				// nothing was selected.
				if(value != m_SelectedObject || value == null)
				{
					m_PreviousObject = m_SelectedObject;
					m_SelectedObject = value;
					m_FocusedObject = m_SelectedObject;

					m_SelectedObjects.Clear();
					// All objects are deselected before the new primary is marked, so the group
					// shrinks to one object.
					DrawingObjects.SelectObjects(false);

					if(m_SelectedObject != null)
					{
						m_SelectedObject.Selected = true;  
					
						if(!m_SelectedObjects.Contains(m_SelectedObject))
							m_SelectedObjects.Add(m_SelectedObject);
					}

					//force a status bar update
					OnSelectionChanged(new SelectionChangedEventArgs(value));
				}
			}
		}

		private float AngleToPoint( Point Origin, Point Target )
		{
			Target.X = Target.X - Origin.X;
			Target.Y = Target.Y - Origin.Y;
			// Atan2 gives radians; dividing by pi/180 turns them into degrees in -180..180. With y
			// growing downward, a target straight below the origin gives 90.
			float Result = (float) (System.Math.Atan2((double)Target.Y, (double)Target.X) / 0.017453292519943295);
			return Result;
		}

		private void OnEditBoxTextChanged(object sender, EventArgs e)
		{
			// Runs only while the box is visible and focused, so setting Text in BeginEdit before
			// Show does not trigger it.
			if(EditBox.Visible && EditBox.Focused)
			{
				// Moving and resizing the box disturbs the caret, so its position is saved here
				// and restored at the end.
				int ss = EditBox.SelectionStart;
				int EditBoxWidth = EditBox.Width;
				int currentWidth = 0;
				SizeF size;
				SizeF blankSize = System.Drawing.SizeF.Empty;
				using(Graphics g = CreateGraphics())
				{
					// calculate the size of the text
					size = g.MeasureString(EditBox.Text, EditBox.Font);
					if(m_EditingObject != null)
					{
						// Label text follows each keystroke so Calculate measures the new text; a
						// cancel restores the saved text.
						m_EditingObject.Label.Text = EditBox.Text;
						m_EditingObject.Calculate(g);
						currentWidth = Zoom > 1 ?
							(int)(m_EditingObject.Label.Width * Zoom) : m_EditingObject.Label.Width;
					}

					// When the measured height is zero, a sample string supplies a line height so
					// the box keeps one line.
					if((int)size.Height <= 0)
					{
						blankSize = g.MeasureString("ABC", EditBox.Font);
					}
				}				
				
				// Box width follows the recalculated label width, at least 40.
				EditBoxWidth = currentWidth;

				if(EditBoxWidth <= 40)
					EditBoxWidth = 40;
			
				int EditBoxHeight = (int)size.Height + 4;
				if((int)size.Width > EditBoxWidth)
				{
					EditBoxHeight = (int)size.Height *
						((int)size.Width/EditBoxWidth + 1) + 4;
				}

				if((int)size.Height <= 0)
				{
					EditBoxHeight = (int)blankSize.Height + 4;
				}

				Point sp = this.ScrollPosition;

				int tempX = (int)((m_EditingObject.Label.Center.X + sp.X/Zoom)*Zoom) - EditBoxWidth/2;
				int tempY = (int)((m_EditingObject.Label.Y - 1 + sp.Y/Zoom) * Zoom);					
				EditBox.SelectionStart = 0;
				EditBox.Location = new Point(tempX, tempY - 1);
				EditBox.Size = new Size(EditBoxWidth + 1, EditBoxHeight);
				EditBox.SelectionStart = ss;
			}
		}

		private void OnEditBoxKeyDown( object sender, KeyEventArgs e )
		{
			// Enter commits and Escape cancels; both repaint so the label shows again.
			if(e.KeyCode == Keys.Enter)
			{
				EndEdit(false);
				Invalidate();
				return;
			}

			if(e.KeyCode == Keys.Escape)
			{
				EndEdit(true);
				Invalidate();
				return;
			}
		}

		/// <summary></summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			// Commits any edit, since the box position would go stale, then keeps the primary
			// selection visible in the new size.
			EndEdit(false);
			EnsureVisible(this.SelectedObject);
			Invalidate();
			
			base.OnSizeChanged (e);
		}

		/// <summary></summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if(this.Focused)
			{
				// Arrow keys count as input while focused, so they reach key handlers instead of
				// moving focus to another control.
				if(keyData == Keys.Down || keyData == Keys.Up ||
					keyData == Keys.Right || keyData == Keys.Left)
				{
					return true;
				}
			}
			return base.IsInputKey (keyData);
		}

		/// <summary></summary>
		public GraphicObject GetNextGraphicObject(GraphicObject Graphic, Keys KeyCode)
		{
			// Returns the object to select for an arrow key, or the given object when no move
			// applies; null stays null and keys other than the arrows return the input.
			GraphicObject currentSelection = Graphic;
			if(Graphic != null)
			{
				switch(KeyCode)
				{
					case Keys.Right:
					{
						// Right goes to the first child in the children's own sort order.
						ArrayList childrenlist = Graphic.GetChildren();
						childrenlist.Sort();
						if( childrenlist.Count > 0 )
						{
							currentSelection = childrenlist[0] as GraphicObject;
						}
						break;
					}
					case Keys.Left:
					{
						// Left goes to the first parent in the parents' sort order.
						ArrayList parentslist = Graphic.GetParents();
						parentslist.Sort();
						if( parentslist.Count > 0 )
						{
							currentSelection = parentslist[0] as GraphicObject;
						}
						break;
					}
					case Keys.Down:
					{
						// Down goes to the next sibling under the first parent. For [A,B,C] and B,
						// C is chosen; for the last sibling the count check stops it and the
						// object itself is returned.
						ArrayList parentslist = Graphic.GetParents();
						if( parentslist.Count > 0 )
						{
							GraphicObject parent = parentslist[0] as GraphicObject;
							ArrayList children = parent.GetChildren();
							children.Sort();
							bool selectNext = false;
							int count = 0;
							foreach(GraphicObject child in children )
							{
								if(selectNext)
								{
									currentSelection = child;
									break;
								}
								count++;

								if(child.ID == Graphic.ID && count != children.Count)
								{
									selectNext = true;
								}
							}

							if(!selectNext)
								currentSelection = Graphic;							
						}
						else
						{
							// Without parents, Down steps through parentless TaskGraphic objects
							// in sorted order; an object not in that list jumps to the first, and
							// the last stays put.
							ArrayList tasklist = new ArrayList();
							foreach(GraphicObject go in DrawingObjects)
							{
								if(go is TaskGraphic && !go.HasParents())
								{
									tasklist.Add(go);
								}
							}
							tasklist.Sort();

							int index = tasklist.IndexOf(Graphic);
							if(index < 0)
							{
								if( tasklist.Count > 0 )
									currentSelection = tasklist[0] as GraphicObject;
							}
							else
							{							
								if((index + 1) < tasklist.Count)
									currentSelection = tasklist[index+1] as GraphicObject;
							}

						}
						break;
					}
					case Keys.Up:
					{
						// Up picks the sibling just before this one: for [A,B,C] and B the loop
						// leaves A; the first sibling returns itself.
						ArrayList parentslist = Graphic.GetParents();
						if( parentslist.Count > 0 )
						{
							GraphicObject parent = parentslist[0] as GraphicObject;
							ArrayList children = parent.GetChildren();
							children.Sort();
							bool selectNext = false;							
							int count = 0;
							foreach(GraphicObject child in children )
							{
								if(child.ID == Graphic.ID && count != 0)
								{
									selectNext = true;
									break;
								}

								currentSelection = child;
								count++;
							}

							if(!selectNext)
								currentSelection = Graphic;							
						}
						else
						{
							ArrayList tasklist = new ArrayList();
							foreach(GraphicObject go in DrawingObjects)
							{
								if(go is TaskGraphic && !go.HasParents())
								{
									tasklist.Add(go);
								}
							}
							tasklist.Sort();
							// Reversing the list makes index + 1 the previous parentless task in
							// sorted order, and an object not in the list jumps to the last one.
							tasklist.Reverse();

							int index = tasklist.IndexOf(Graphic);
							if(index < 0)
							{
								if( tasklist.Count > 0 )
									currentSelection = tasklist[0] as GraphicObject;							
							}
							else
							{
								if((index + 1) < tasklist.Count)
									currentSelection = tasklist[index+1] as GraphicObject;															
							}

						}
						break;
					}
				}
			}
			return currentSelection;
		}
		#endregion

		#region New Functionality for 9.3
		/// <summary></summary>
		public AutoAlignType AutoAlign
		{
			get { return this.AutoAlignValue; }
			set { this.AutoAlignValue = value; }
		}

		/// <summary></summary>
		public void AutoArrange()
		{
			// Disabled only moves objects off one another; any other setting rebuilds the whole
			// layout. The surface and bars are refitted afterward either way.
			if(this.AutoAlign == AutoAlignType.Disabled)			
				AutoPositionCollection();
			else
				AutoArrangeCollection();

			this.ResizeSurfaceBounds();
			this.AdjustScrollBars();
		}

		/// <summary>
		/// Lays out each parentless object down the left side, arranges its descendants to the
		/// right, then pulls each root toward its leftmost child. Arrows are not positioned and are
		/// appended back at the end.
		/// </summary>
		private void AutoArrangeCollection()
		{
			//find the graphics without parents and arrange them first down the left side

			int startX = 15;
			int startY = 15;

			ArrayList arrowItems = new ArrayList();
			ArrayList orderedItems = new ArrayList();

			// Arrows are put aside and only parentless objects become roots.
			foreach(GraphicObject go in m_DrawingObjects)
			{
				if(go is ArrowGraphic)
				{
					arrowItems.Add(go);
				}
				else if(!go.HasParents() && !orderedItems.Contains(go))
				{
					orderedItems.Add(go);
				}
			}

			// Objects return to the collection only as AutoArrange places them, so Contains tells
			// whether an object is placed yet.
			m_DrawingObjects.Clear();

			orderedItems.Sort();
			foreach(GraphicObject go in orderedItems)
			{
				if(m_DrawingObjects.Contains(go))
					continue;

				// A root without children goes below the lowest placed object by that object's
				// height: Bottom 200 and Height 40 give Y 240.
				if(!go.HasChildren())
				{
					foreach(GraphicObject itemCheck in m_DrawingObjects)
					{
						startY = System.Math.Max(itemCheck.Bounds.Bottom + itemCheck.Height, startY);
					}

					go.SetPosition(new Point(SNAP2GRIDX(startX),SNAP2GRIDY(startY)));
				}
				else
				{
					GraphicObject itemFound = null;
					ArrayList deps = new ArrayList();
					// Dependencies are the root and all its descendants; if one is already placed,
					// the subtree shares a child with an earlier root.
					GetDependencies(go,ref deps);
					foreach(GraphicObject itemTest in deps)
					{
						if(m_DrawingObjects.Contains(itemTest))
						{
							itemFound = itemTest;
							break;
						}
					}

					//hasn't been found yet, push this item below all the others and all its children
					if(itemFound == null)
					{
						foreach(GraphicObject itemCheck in m_DrawingObjects)
						{
							startY = System.Math.Max(itemCheck.Bounds.Bottom + itemCheck.Height, startY);
						}
						go.SetPosition(new Point(SNAP2GRIDX(startX),SNAP2GRIDY(startY)));				
					}
					else
					{	
						// A shared subtree sits 75 below the previous start and AutoPosition
						// separates any overlap.
						startY += 75;
						go.SetPosition(new Point(SNAP2GRIDX(startX),SNAP2GRIDY(startY)));
						AutoPosition(go);
					}
				}
				
				AutoArrange(go);
			}

			Point mp;
			foreach(GraphicObject go in orderedItems)
			{
				//some are used as child filler
				mp = this.GetMinChildPosition(go);
				// Each root is moved to 90 left of its leftmost placed child, at least 15, keeping
				// its Y: a child at X 300 puts the root at 210.
				go.SetPosition(new Point(SNAP2GRIDX(System.Math.Max(15,mp.X-90)),SNAP2GRIDY(go.Y)));
				AutoPosition(go);
			}

			foreach(GraphicObject go in arrowItems)
			{
				m_DrawingObjects.Add(go);
			}
		}

		/// <summary>
		/// Moves every object that sits exactly on another's snapped position by half a grid step
		/// plus one, then rebuilds the collection with sorted shapes first and arrows last.
		/// </summary>
		private void AutoPositionCollection()
		{
			GraphicObject selection = this.SelectedObject;
			
			if(this.AutoAlign == AutoAlignType.Disabled)
			{
				ArrayList items = new ArrayList();
				ArrayList arrows = new ArrayList();
				foreach(GraphicObject go in m_DrawingObjects)
				{
					if(go is ArrowGraphic)
					{
						arrows.Add(go);
					}
					else if(!items.Contains(go))
					{
						items.Add(go);
					}
				}
				items.Sort();

				foreach(GraphicObject go in items)
				{
					foreach(GraphicObject go2 in items)
					{
						if(go2 != go)
						{
							if(go.X == SNAP2GRIDX(go2.X) && go.Y == SNAP2GRIDY(go2.Y))
							{
								// With grid 10 the step is 6; an object on (100,100) moves to
								// (106,106), snapped to (110,110) when snapping is on.
								int moveNum = (int)(this.GridOffset / 2.0f) + 1;
								go.SetPosition(new Point(
									SNAP2GRIDX(go2.X + moveNum),
									SNAP2GRIDY(go2.Y + moveNum)));
								break;
							}
						}
					}
				}

				//readd items to drawing layers
				m_DrawingObjects.Clear();
				items.Sort();
				foreach(GraphicObject go in items)
				{
					m_DrawingObjects.Add(go);
				}
				foreach(GraphicObject go in arrows)
				{
					m_DrawingObjects.Add(go);
				}

				//reset selection
				this.SelectedObject = selection;
			}
		}

		/// <summary>
		/// Starts the recursive layout at the object's current position.
		/// </summary>
		private void AutoArrange(GraphicObject graphic)
		{
			int startXP = graphic.X;
			int startYP = graphic.Y;

			AutoArrange(graphic,ref startXP,ref startYP);
		}

		/// <summary>
		/// Places the object if not yet placed, then each child to its right, passing startY by
		/// reference so each subtree continues below the last and the caller sees where the subtree
		/// ended.
		/// </summary>
		private void AutoArrange(GraphicObject graphic, ref Int32 startX, ref Int32 startY)
		{			
			// Sibling spacing of 75 and column gap of 65, snapped when snapping is on.
			int siblingStep = this.SNAP2GRIDX(75);
			int levelGap = this.SNAP2GRIDY(65);

			ArrayList childrenList = graphic.GetChildren();
			childrenList.Sort();												

			// A first visit places the object at the start point; a placed object keeps its Y and
			// only takes the new X.
			if(!m_DrawingObjects.Contains(graphic))
			{
				m_DrawingObjects.Add(graphic);
				graphic.SetPosition(this.SNAP2GRID(startX,startY));
			}
			else
			{
				graphic.SetPosition(this.SNAP2GRID(startX,graphic.Y));
			}

			for(int i=0;i < childrenList.Count;i++)
			{
				GraphicObject obj = childrenList[i] as GraphicObject;
				// Children for which IsDescendent(graphic) holds are skipped.
				if(obj.IsDescendent(graphic))
					continue;

				//find the min parent position for the first child
				if(i == 0)
				{					
					Point mp2 = this.GetMinParentPosition(obj);
					startY = this.SNAP2GRIDY(System.Math.Max(graphic.Y,mp2.Y));
				}
				else
				{
					//find the max dependencey bounds
					int newY = SNAP2GRIDY(graphic.Y);
					// Later children go 75 below the previous start when the placed dependencies
					// reach the parent's Y or lower; otherwise they take the parent's Y.
					Point mp = GetMaxDependencyPosition(graphic);
					if(mp.Y >= graphic.Y)
					{
						newY = SNAP2GRIDY(System.Math.Max(graphic.Y,startY+siblingStep));
					
					}
					startY = newY;
				}
			
				//find the maximum parent position
				Point mp3 = this.GetMaxParentPosition(obj);
				// Column X is the rightmost parent's X plus this object's width plus 65: parent X
				// 15 and width 100 give 180 before snapping.
				startX = SNAP2GRIDX((mp3.X + graphic.Width) + levelGap);
				AutoArrange(obj,ref startX,ref startY);

				//if this is the last child then reset the start position
				if(i == (childrenList.Count -1))
				{
					// After the last child, X returns to the parent's column and Y to the lowest
					// placed dependency, which the caller receives through the ref arguments.
					startX = SNAP2GRIDX(graphic.X);
					Point mp = this.GetMaxDependencyPosition(graphic);
					startY = SNAP2GRIDY(mp.Y);
				}				
			}

			//force a check
			AutoPosition(graphic);
		}

		/// <summary>
		/// Looks at the column below the object, from its top down to the surface height and as
		/// wide as the object, for other shapes. If any overlaps the object's unfocused outside
		/// bounds, restacks those shapes and the object in that column, 75 apart.
		/// </summary>
		private void AutoPosition(GraphicObject graphic)
		{
			ArrayList items = new ArrayList();
			foreach(GraphicObject go in m_DrawingObjects)
			{
				if(go.Type != GraphicType.Arrow && !items.Contains(go))
				{
					items.Add(go);					
				}
			}
			items.Sort();

			//parameters
			Rectangle checkArea = new Rectangle(graphic.X,graphic.Y,graphic.Width,SurfaceBounds.Height - graphic.Y);	
			bool shiftRight = false;
			Point minShiftPoint = graphic.GetPosition();
			Point maxShiftPoint = graphic.GetPosition();
			ArrayList movedObjects = new ArrayList();

			Rectangle detectedBounds;
			Rectangle testOutsideBounds = OutsideGraphicBounds(graphic,false);

			foreach(GraphicObject go in items)
			{
				//don't test on these
				if(go == graphic)
					continue;

				// Unfocused outside bounds are used so the focus layout does not cause false
				// overlaps.
				detectedBounds = OutsideGraphicBounds(go,false);
				//have to test the graphic object up against the
				//non focused bounds of the calculated tests
				if(checkArea.IntersectsWith(detectedBounds))
				{					
					if(!movedObjects.Contains(go))
						movedObjects.Add(go);

					// Min and max track the extent of all shapes found in the column.
					minShiftPoint.X = System.Math.Min(go.Bounds.Left,minShiftPoint.X);
					minShiftPoint.Y = System.Math.Min(go.Bounds.Top,minShiftPoint.Y);
					maxShiftPoint.X = System.Math.Max(go.Bounds.Right,maxShiftPoint.X);
					maxShiftPoint.Y = System.Math.Max(go.Bounds.Bottom,maxShiftPoint.Y);
				}

				if(detectedBounds.IntersectsWith(testOutsideBounds))
				{
					shiftRight = true;
				}
			}

			if(movedObjects.Count <= 0)
				return;

			//determine which direction and how many spaces to shift
			//only if the outsize of our current graphic fell within a bounds
			if(shiftRight)
			{
				movedObjects.Add(graphic);
				// Restacking follows the collection's sort order, the first at the top and each
				// next one 75 lower.
				movedObjects.Sort();
				Rectangle current = new Rectangle(minShiftPoint.X,minShiftPoint.Y,maxShiftPoint.X,maxShiftPoint.Y);
				if(current.IntersectsWith(graphic.Bounds))
				{
					for(int i=0;i < movedObjects.Count;i++)
					{
						GraphicObject go = movedObjects[i] as GraphicObject;
						if(i > 0)
							go.SetPosition(SNAP2GRID(minShiftPoint.X,minShiftPoint.Y + 75*i));
						else
							go.SetPosition(SNAP2GRID(minShiftPoint.X,minShiftPoint.Y));
					}
				}
			}
		}

		/// <summary>
		/// Largest X and largest Y, taken separately, over the object and its placed descendants,
		/// then snapped. The two maxima can come from different objects.
		/// </summary>
		private Point GetMaxDependencyPosition(GraphicObject graphic)
		{
			ArrayList items = new ArrayList();
			// GetDependencies adds the object first, so items[0] is the object itself.
			GetDependencies(graphic,ref items);

			Point ret = graphic.GetPosition();
			if(items.Count > 0)
			{
				GraphicObject go = items[0] as GraphicObject;
				Point maxValue = new Point(go.X,go.Y);
				foreach(GraphicObject go2 in items)
				{
					if(m_DrawingObjects.Contains(go2))
					{
						maxValue.X = System.Math.Max(go2.X,maxValue.X);
						maxValue.Y = System.Math.Max(go2.Y,maxValue.Y);
					}
				}

				ret.X = SNAP2GRIDX(maxValue.X);
				ret.Y = SNAP2GRIDY(maxValue.Y);
			}

			return ret;
		}

		/// <summary>
		/// Max over children that are placed, seeded from the first child; with no children the
		/// object's own position is returned.
		/// </summary>
		private Point GetMaxChildPosition(GraphicObject graphic)
		{
			Point ret = graphic.GetPosition();
			ArrayList items = graphic.GetChildren();
			if(items.Count > 0)
			{
				GraphicObject go = items[0] as GraphicObject;
				Point maxValue = new Point(go.X,go.Y);
				foreach(GraphicObject go2 in items)
				{
					if(m_DrawingObjects.Contains(go2))
					{
						maxValue.X = System.Math.Max(go2.X,maxValue.X);
						maxValue.Y = System.Math.Max(go2.Y,maxValue.Y);
					}
				}

				ret.X = SNAP2GRIDX(maxValue.X);
				ret.Y = SNAP2GRIDY(maxValue.Y);
			}

			return ret;
		}

		/// <summary>
		/// Like GetMaxChildPosition but taking minima.
		/// </summary>
		private Point GetMinChildPosition(GraphicObject graphic)
		{
			Point ret = graphic.GetPosition();
			ArrayList items = graphic.GetChildren();
			if(items.Count > 0)
			{
				GraphicObject go = items[0] as GraphicObject;
				Point minValue = new Point(go.X,go.Y);
				foreach(GraphicObject go2 in items)
				{
					if(m_DrawingObjects.Contains(go2))
					{
						minValue.X = System.Math.Min(go2.X,minValue.X);
						minValue.Y = System.Math.Min(go2.Y,minValue.Y);
					}
				}

				ret.X = SNAP2GRIDX(minValue.X);
				ret.Y = SNAP2GRIDY(minValue.Y);
			}

			return ret;
		}

		/// <summary>
		/// Max over placed parents, seeded from the first parent; no parents returns the object's
		/// position.
		/// </summary>
		private Point GetMaxParentPosition(GraphicObject graphic)
		{
			Point ret = graphic.GetPosition();
			ArrayList items = graphic.GetParents();
			if(items.Count > 0)
			{
				GraphicObject go = items[0] as GraphicObject;
				Point maxValue = new Point(go.X,go.Y);
				foreach(GraphicObject go2 in items)
				{
					if(m_DrawingObjects.Contains(go2))
					{
						maxValue.X = System.Math.Max(go2.X,maxValue.X);
						maxValue.Y = System.Math.Max(go2.Y,maxValue.Y);
					}
				}

				ret.X = SNAP2GRIDX(maxValue.X);
				ret.Y = SNAP2GRIDY(maxValue.Y);
			}

			return ret;
		}

		/// <summary>
		/// Min over placed parents, seeded from the first parent; AutoArrange uses its Y to place a
		/// first child.
		/// </summary>
		private Point GetMinParentPosition(GraphicObject graphic)
		{
			Point ret = graphic.GetPosition();
			ArrayList items = graphic.GetParents();
			if(items.Count > 0)
			{
				GraphicObject go = items[0] as GraphicObject;
				Point minValue = new Point(go.X,go.Y);
				foreach(GraphicObject go2 in items)
				{
					if(m_DrawingObjects.Contains(go2))
					{
						minValue.X = System.Math.Min(go2.X,minValue.X);
						minValue.Y = System.Math.Min(go2.Y,minValue.Y);
					}
				}

				ret.X = SNAP2GRIDX(minValue.X);
				ret.Y = SNAP2GRIDY(minValue.Y);
			}

			return ret;
		}

		/// <summary>
		/// Only Y changes: the largest child Y, counting all children whether placed or not.
		/// </summary>
		private Point GetAutoBottomPosition(GraphicObject graphic)
		{
			Point ret = graphic.GetPosition();
			ArrayList items = graphic.GetChildren();
			if(items.Count > 0)
			{
				GraphicObject go = items[0] as GraphicObject;
				Point minValue = new Point(go.X,go.Y);
				Point maxValue = new Point(go.X,go.Y);
				foreach(GraphicObject go2 in items)
				{
					minValue.X = System.Math.Min(go2.X,minValue.X);
					minValue.Y = System.Math.Min(go2.Y,minValue.Y);
					maxValue.X = System.Math.Max(go2.X,maxValue.X);
					maxValue.Y = System.Math.Max(go2.Y,maxValue.Y);
				}
				ret.Y = SNAP2GRIDY(maxValue.Y);
			}

			return ret;
		}

		/// <summary>
		/// Only Y changes: the midpoint of the children's Y range, snapped; children at 100 and 300
		/// give 200.
		/// </summary>
		private Point GetAutoCenterPosition(GraphicObject graphic)
		{
			Point ret = graphic.GetPosition();
			ArrayList items = graphic.GetChildren();
			if(items.Count > 0)
			{
				GraphicObject go = items[0] as GraphicObject;
				Point minValue = new Point(go.X,go.Y);
				Point maxValue = new Point(go.X,go.Y);
				foreach(GraphicObject go2 in items)
				{
					minValue.X = System.Math.Min(go2.X,minValue.X);
					minValue.Y = System.Math.Min(go2.Y,minValue.Y);
					maxValue.X = System.Math.Max(go2.X,maxValue.X);
					maxValue.Y = System.Math.Max(go2.Y,maxValue.Y);
				}

				int midY = (maxValue.Y - minValue.Y)/2 + minValue.Y;
				ret.Y = SNAP2GRIDY(midY);
			}

			return ret;
		}

		/// <summary>
		/// Depth-first, the object before its children; the Contains check visits shared or looping
		/// links only once.
		/// </summary>
		private void GetDependencies(GraphicObject graphic, ref ArrayList items)
		{
			if(!items.Contains(graphic))
			{
				items.Add(graphic);

				ArrayList children = graphic.GetChildren();
				foreach(GraphicObject go in children)
				{
					this.GetDependencies(go,ref items);
				}
			}
		}

		/// <summary></summary>
		public Point SNAP2GRID(int x, int y)
		{
			// Snaps only when the grid step is positive, ShowGrid is on and SnapToGrid is on;
			// otherwise the point is returned as is.
			if(this.GridOffset > 0 && this.ShowGrid && m_bSnapToGrid)
			{
				return new Point(SNAP2GRIDX(x),SNAP2GRIDY(y));
			}

			return new Point(x,y);
		}

		/// <summary></summary>
		public Point SNAP2GRID(Point pt)
		{
			return this.SNAP2GRID(pt.X,pt.Y);
		}

		/// <summary></summary>
		public int SNAP2GRIDX(int x)
		{
			if(this.GridOffset > 0 && this.ShowGrid && m_bSnapToGrid)
			{
				// Rounds to the nearest multiple of the grid, with exact halves rounding down.
				// With grid 10, 14 gives 10, 15 gives 10, 16 gives 20. Integer division truncates
				// toward zero, so -16 gives -10.
				int calx = x / (int)this.GridOffset;
				int retx = calx * (int)this.GridOffset;

				//check rounding
				float diffx = ((float)x / this.GridOffset) - (float)calx;
				if(diffx > 0.5f)
				{
					retx = retx + (int)this.GridOffset;
				}

				return retx;
			}

			return x;
		}


		/// <summary></summary>
		public int SNAP2GRIDY(int y)
		{
			if(this.GridOffset > 0 && this.ShowGrid && m_bSnapToGrid)
			{
				// Same rounding as SNAP2GRIDX, applied to Y.
				int caly = y / (int)this.GridOffset;
				int rety = caly * (int)this.GridOffset;

				//check rounding
				float diffy = ((float)y / this.GridOffset) - (float)caly;
				if(diffy > 0.5f)
				{
					rety = rety + (int)this.GridOffset;
				}

				return rety;
			}

			return y;
		}

		/// <summary>
		/// Like the one-argument overload, but the label is counted only when visible, the caller
		/// chooses focused or unfocused layout, and the height is one pixel larger.
		/// </summary>
		private Rectangle OutsideGraphicBounds(GraphicObject graphic, bool calculatefocused)
		{
			if(graphic.Label != null && graphic.Label.Visible)
			{
				bool focused = graphic.Focus;

				if(calculatefocused)
					graphic.Focus = true;
				else
					graphic.Focus = false;

				using(Graphics g = CreateGraphics())
				{
					graphic.Calculate(g);
				}				
				graphic.Focus = focused;

				int xT = Math.Min(graphic.X,graphic.Label.X);
				int yT = Math.Min(graphic.Y,graphic.Label.Y);
				int widthT = Math.Max(graphic.Width,graphic.Label.Width);
				int heightT = graphic.Label.Bounds.Bottom - graphic.Y + 1;	

				Rectangle rectT = new Rectangle(xT,yT,widthT,heightT);
				return rectT;
			}
			else
				return graphic.Bounds;					
		}

		#endregion
		#endregion

		#region GraphicView delegates
		/// <summary></summary>
		public delegate void SelectionChangedEventHandler(
			object sender,
			SelectionChangedEventArgs e);
		/// <summary></summary>
		public delegate void StatusUpdateEventHandler(
			object sender,
			StatusUpdateEventArgs e);
		#endregion
	}
	#endregion //end class GraphicView
}
