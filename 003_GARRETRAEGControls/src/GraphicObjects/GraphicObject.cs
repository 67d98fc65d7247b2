using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Xml;

namespace GARRETRA.EG.Controls.GraphicObjects
{
	/// <summary>
	/// Base class for all graphic objects.  Derived form <see cref="IComparable"/> to facilitate object
	/// sorting in the <see cref="GraphicObjectCollection"/>.  All Graphic objects define a series of tag values 
	/// for serialization purposes.
	/// </summary>
	[Serializable]
	public abstract class GraphicObject:IComparable
	{
		/// <summary>
		/// XML arrow tag.
		/// </summary>
		public const string ARROWS_TAG = "Arrows";
		/// <summary>
		/// XML graphic tag.
		/// </summary>
		public const string GRAPHIC_TAG = "GraphicObject";
		/// <summary>
		/// XML line color tag.
		/// </summary>
		public const string LINECOLOR_TAG = "LineColor";
		/// <summary>
		/// XML line width tag.
		/// </summary>
		public const string LINEWIDTH_TAG = "LineWidth";
		/// <summary>
		/// XML fill color tag.
		/// </summary>
		public const string FILLCOLOR_TAG  = "FillColor";
		/// <summary>
		/// XML fill tag.
		/// </summary>
		public const string FILL_TAG = "Fill";
		/// <summary>
		/// XML X-Coordinate tag.
		/// </summary>
		public const string POSX_TAG = "PosX";
		/// <summary>
		/// XML Y-Coordinate tag.
		/// </summary>
		public const string POSY_TAG = "PosY";
		/// <summary>
		/// XML width tag.
		/// </summary>
		public const string WIDTH_TAG = "Width";
		/// <summary>
		/// XML height tag.
		/// </summary>
		public const string HEIGHT_TAG = "Height";
		/// <summary>
		/// XML rotation tag.
		/// </summary>
		public const string ROTATION_TAG = "Rotation";
		/// <summary>
		/// XML visible tag.
		/// </summary>
		public const string VISIBLE_TAG = "Visible";
		/// <summary>
		/// XML border tag.
		/// </summary>
		public const string BORDER_TAG = "Border";
		/// <summary>
		/// XML auto size tag.
		/// </summary>
		public const string AUTOSIZE_TAG  = "AutoSize";
		/// <summary>
		/// XML removable tag.
		/// </summary>
		public const string REMOVABLE_TAG = "Removable";
		/// <summary>
		/// XML child tag [Obsolete].
		/// </summary>
		public const string CHILD_TAG = "Child";
		/// <summary>
		/// XML selected tag.
		/// </summary>
		public const string SELECTED_TAG = "Selected";
		/// <summary>
		/// XML id tag.
		/// </summary>
		public const string ID_TAG = "Id";
		/// <summary>
		/// XML element tag.
		/// </summary>
		public const string ELEMENT_TAG = "Element";
		/// <summary>
		/// XML type tag.
		/// </summary>
		public const string TYPE_TAG="Type";

		/// <summary>
		/// Line width attribute.
		/// </summary>
		protected float m_lineWidth;
		/// <summary>
		/// Line color attribute.
		/// </summary>
		protected Color m_lineColor;
		/// <summary>
		/// Fill color attribute.
		/// </summary>
		protected Color m_fillColor;
		/// <summary>
		/// Fill attribute.
		/// </summary>
		protected bool m_fill;
		/// <summary>
		/// Position attribute.
		/// </summary>
		protected Point m_Position;
		/// <summary>
		/// Size attribute.
		/// </summary>
		protected Size m_Size;
		/// <summary>
		/// Rotation attribute.
		/// </summary>
		protected float m_Rotation;
		/// <summary>
		/// Visibile attribute.
		/// </summary>
		protected bool m_Visible;
		/// <summary>
		/// Border attribute.
		/// </summary>
		protected bool m_Border;
		/// <summary>
		/// AutoSize attribute.
		/// </summary>
		protected bool m_AutoSize;
		/// <summary>
		/// Removeable attribute.
		/// </summary>
		protected bool m_Removable;
		/// <summary>
		/// Child attribute.
		/// </summary>
		protected bool m_Child;
		/// <summary>
		/// Selected attribute.
		/// </summary>
		protected bool m_Selected;
		/// <summary>
		/// Focus attribute.
		/// </summary>
		protected bool m_Focus;
		/// <summary>
		/// Tag attribute. Used for information not presented as a graphic.
		/// </summary>
		protected object m_Tag;
		/// <summary>
		/// GUID (Globaly Unique Identifier). All graphic objects should support a GUID.
		/// </summary>
		protected Guid m_GUID;
		/// <summary>
		/// Containter for classification. Programmatic access only.
		/// </summary>
		protected GraphicType m_Type;
		/// <summary>
		/// Container to store the graphic object is a part of.
		/// </summary>
		protected GraphicObjectCollection m_Container;
		/// <summary>
		/// Arrow collection. Stores graphic objects that attach to the object at hand. This support
		/// implements a one-to-one and one-to-many relationship.
		/// </summary>
		protected GraphicObjectCollection m_Arrows;

		/// <summary>
		/// Sets up the arrow collection, the default attributes and a new GUID.
		/// </summary>
		protected GraphicObject()
		{
			m_Arrows = new GraphicObjectCollection();
			m_lineWidth = 1;
			m_lineColor = Color.Black;
			m_fillColor = Color.White;
			m_Visible = true;
			m_AutoSize = true;
			m_Removable = true;
			Construct();
		}

		/// <summary>
		/// Sets up the object as the default constructor does, then reads the common tags in the
		/// form <see cref="TaskGraphic.WriteSerializationString"/> writes them, and last the tags of
		/// the derived class through <see cref="ReadSerializationString"/>.
		/// </summary>
		/// <param name="xNode">
		/// The XML Node containing the file information. The node is the root node for the object.
		/// </param>
		protected GraphicObject(XmlNode xNode):this()
		{
			XmlElement x;
			if((x = xNode[TYPE_TAG]) != null) m_Type = (GraphicType)Enum.Parse(typeof(GraphicType), x.InnerText);
			if((x = xNode[ID_TAG]) != null) m_GUID = new Guid(x.InnerText);
			if((x = xNode[LINECOLOR_TAG]) != null) m_lineColor = (Color)new ColorConverter().ConvertFromInvariantString(x.InnerText);
			if((x = xNode[FILLCOLOR_TAG]) != null) m_fillColor = (Color)new ColorConverter().ConvertFromInvariantString(x.InnerText);
			if((x = xNode[LINEWIDTH_TAG]) != null) m_lineWidth = XmlConvert.ToSingle(x.InnerText);
			if((x = xNode[FILL_TAG]) != null) m_fill = XmlConvert.ToBoolean(x.InnerText);
			if((x = xNode[POSX_TAG]) != null) m_Position.X = XmlConvert.ToInt32(x.InnerText);
			if((x = xNode[POSY_TAG]) != null) m_Position.Y = XmlConvert.ToInt32(x.InnerText);
			if((x = xNode[WIDTH_TAG]) != null) m_Size.Width = XmlConvert.ToInt32(x.InnerText);
			if((x = xNode[HEIGHT_TAG]) != null) m_Size.Height = XmlConvert.ToInt32(x.InnerText);
			if((x = xNode[ROTATION_TAG]) != null) m_Rotation = XmlConvert.ToSingle(x.InnerText);
			if((x = xNode[VISIBLE_TAG]) != null) m_Visible = XmlConvert.ToBoolean(x.InnerText);
			if((x = xNode[BORDER_TAG]) != null) m_Border = XmlConvert.ToBoolean(x.InnerText);
			if((x = xNode[AUTOSIZE_TAG]) != null) m_AutoSize = XmlConvert.ToBoolean(x.InnerText);
			if((x = xNode[REMOVABLE_TAG]) != null) m_Removable = XmlConvert.ToBoolean(x.InnerText);
			if((x = xNode[CHILD_TAG]) != null) m_Child = XmlConvert.ToBoolean(x.InnerText);
			if((x = xNode[SELECTED_TAG]) != null) m_Selected = XmlConvert.ToBoolean(x.InnerText);
			if((x = xNode[ELEMENT_TAG]) != null) m_Tag = x.InnerText;
			if((x = xNode[RectangleGraphic.LABEL_TAG]) != null && Label != null) Label.Text = x.InnerText;
			ReadSerializationString(xNode);
		}

		/// <summary>
		/// Abstract method that should draw the graphic object.
		/// </summary>
		/// <param name="g">
		/// The graphics device to use as a drawing surface.
		/// </param>
		public abstract void Draw(Graphics g);

		/// <summary>
		/// Reads the graphic object information from the specified XML node and 
		/// initializes the internals of the object.
		/// </summary>
		/// <param name="xNode">
		/// The XML Node containing the file information. The node is the root node for the object.
		/// </param>
		protected virtual void ReadSerializationString(XmlNode xNode)
		{

		}

		/// <summary>
		/// Creates the graphics object <see cref="XmlNode"/> from the internal state of the object.
		/// </summary>
		public virtual void WriteSerializationString(XmlTextWriter xWriter)
		{

		}

		/// <summary>
		/// Constructs the graphic object by generating a Globaly Unique Identifier (GUID).
		/// </summary>
		protected virtual void Construct()
		{
			// A fresh GUID per call, so calling Construct twice changes ID and breaks the lookup
			// key already held in a collection's GraphicMap.
			m_GUID = Guid.NewGuid();
		}

		/// <value>
		/// Sets or gets the line width of the graphic object.
		/// </value>
		public virtual float LineWidth
		{
			set
			{
				// Zero and negative widths are refused, so m_lineWidth only ever changes to a
				// positive value through this setter.
				if (value > 0)
				{
					m_lineWidth = value;
				}
				else
				{
					throw(new ArgumentOutOfRangeException("LineWidth", "Line Width must be > 0"));
				}
			}
			get
			{
				return(m_lineWidth);
			}
		}
		/// <value>
		/// Sets or gets the line color of the graphic object.
		/// </value>
		public virtual Color LineColor
		{
			set
			{
				m_lineColor = value;
			}
			get
			{
				return(m_lineColor);
			}
		}

		/// <value>
		/// Sets or gets the fill attribute of the graphic object.
		/// </value>
		public  virtual bool Fill
		{
			set
			{
				m_fill = value;
			}
			get
			{
				return(m_fill);
			}
		}
		/// <value>
		/// Sets or gets the fill color attribute of the graphic object.
		/// </value>
		public virtual Color FillColor
		{
			set
			{
				m_fillColor = value;
			}
			get
			{
				return(m_fillColor);
			}
		}

		/// <value>
		/// Sets or gets the graphic object input. This is for objects that have an input (e.g. Transform and Stat),
		/// this property is overidden in those classes.
		/// </value>
		public virtual TextGraphic Input
		{
			set
			{

			}
			get
			{
				// The base class has no input; the setter drops the value, so only an override can
				// store one.
				return(null);
			}
		}

		/// <value>
		/// Sets or gets the graphic object label.
		/// </value>
		public virtual TextGraphic Label
		{
			set
			{
				
			}
			get
			{
				// Null here means no label, which OuterBounds, Calculate and the collection's hit
				// test and drawing check before use.
				return(null);
			}
		}

		/// <value>
		/// Returns the arrow collection associated with the object. This provides read-only access to the collection.
		/// </value>
		public GraphicObjectCollection Arrows
		{
			get
			{
				// The collection itself is returned, so callers can still add or remove arrows
				// through it.
				return(m_Arrows);
			}
		}

		/// <value>
		/// Sets or gets the collection that the graphic object is apart of.
		/// </value>
		public GraphicObjectCollection Container
		{
			set
			{
				m_Container = value;
			}
			get
			{
				return(m_Container);
			}
		}

		/// <value>
		/// Sets or gets the visibility of the graphic.
		/// </value>
		public bool Visible
		{
			set
			{
				m_Visible = value;
			}
			get
			{
				return(m_Visible);
			}
		}

		/// <value>
		/// Sets or gets whether the graphic can be removed by the user. Internally this can still be
		/// removed. Arrows that are associated with graphic objects between them are an example of
		/// graphic objects that are not removable.  Gets the value of the m_Removable attribute.
		/// </value>
		public bool Removable
		{
			get
			{
				return(m_Removable);
			}
			set
			{
				m_Removable = value;
			}
		}

		/// <value> 
		/// Gets the GUID/Unique ID of the graphic object. Database Id will be one of these.
		/// </value>
		public string ID
		{
			get
			{
				// Formatted fresh on each read; the collection uses this string as its hash key,
				// so it must not change while the object is in one.
				return(m_GUID.ToString());
			}
		}
		/// <value>
		/// Sets or gets whether the graphic will draw a border around it.
		/// </value>
		public bool Border
		{
			set
			{
				m_Border = value;
			}
			get
			{
				return(m_Border);
			}
		}

		/// <value>
		/// Sets or gets the child attribute. Provided for backwards compatibility. Use arrow 
		/// collections instead of this attribute.
		/// </value>
		public bool Child
		{
			get
			{
				return(m_Child);
			}
			set
			{
				m_Child = value;
			}
		}

		/// <value>
		/// Sets or gets the selected attribute of the graphic object.
		/// </value>
		public  bool Selected
		{
			set
			{
				m_Selected = value;
			}
			get
			{
				return(m_Selected);
			}
		}

		/// <value>
		/// Sets or gets the focus attribute of the graphic object. Don't use.
		/// </value>
		public bool Focus
		{
			set
			{
				m_Focus = value;
			}
			get
			{
				return(m_Focus);
			}
		}

		/// <value>
		/// Sets or gets the tag attribute. Used for storing information that is not visible.
		/// </value>
		public object Tag
		{
			set
			{
				m_Tag = value;
			}
			get
			{
				return(m_Tag);
			}
		}
		/// <value>
		/// Sets or gets the AutoSize attribute for the graphic object.  This attribute is
		/// primarily used by image graphics, and is only considered when drawing an image.
		/// </value>
		public bool AutoSize
		{
			set
			{
				// Compared first so an unchanged value is not written again.
				if (value != m_AutoSize)
				{
					m_AutoSize = value;
				}
			}
			get
			{
				return(m_AutoSize);
			}
		}

		/// <value>
		/// Sets/Gets the horizontal coordinate of the upper-left point of the graphic.
		/// </value>
		public int X
		{
			set
			{
				m_Position.X = value;
			}
			get
			{
				return(m_Position.X);
			}
		}
		/// <value>
		/// Sets/Gets the vertical coordinate of the upper-left point of the graphic.
		/// </value>
		public int Y
		{
			set
			{
				m_Position.Y = value;
			}
			get
			{
				return(m_Position.Y);
			}
		}
		/// <summary>
		/// Returns the position of the graphic object. This is the upper left point of the graphic object.
		/// </summary>
		/// <returns>
		/// A Point value.
		/// </returns>
		public Point GetPosition()
		{

			Point retVal = new Point(m_Position.X, m_Position.Y);
			return(retVal);
		}
		/// <summary>
		/// Sets the position of the graphic.
		/// </summary>
		/// <param name="Value">
		/// Pass a Point value to set the position of the object.
		/// </param>
		public void SetPosition(Point Value)
		{
			m_Position = Value;
		}

		/// <value> 
		/// Gets the type of the graphic. Graphic type uses the enumerated type GraphicType.
		/// </value>
		public GraphicType Type
		{
			get
			{
				return(m_Type);
			}
		}

		/// <value>
		/// Sets or gets the height of the graphic.
		/// </value>
		public int Height
		{
			set
			{
				m_Size.Height = value;
			}
			get
			{
				return(m_Size.Height);
			}
		}

		/// <value>
		/// Sets or gets the width of the graphic.
		/// </value>
		public int Width
		{
			set
			{
				m_Size.Width = value;
			}
			get
			{
				return(m_Size.Width);
			}
		}

		/// <value>
		/// Returns the position of the center of the graphic.
		/// </value>
		public Point Center
		{
			get
			{
				// Integer division rounds down: X=10, Width=25 gives a centre X of 22, not 22.5.
				int newX = X + Width / 2 ;
				int newY = Y + Height / 2 ;
				Point newCenter = new Point(newX , newY);
				return(newCenter);
			}
		}

		/// <value>
		/// Returns the position of the left-center of the graphic. This point is used for 
		/// connecting arrows.
		/// </value>
		public Point LeftCenter
		{
			get
			{
				int newX = X;
				int newY = Y + Height / 2;
				Point newLeftCenter = new Point(newX , newY);
				return(newLeftCenter);
			}
		}

		/// <value>
		/// Returns the position of the top-center of the graphic. This point is used for 
		/// connecting arrows.
		/// </value>
		public Point TopCenter
		{
			get
			{
				int newX = X + Width / 2;
				int newY = Y;
				Point newTopCenter = new Point(newX , newY);
				return(newTopCenter);
			}
		}
		/// <value>
		/// Returns the position of the bottom-center of the graphic. This point is used for 
		/// connecting arrows.
		/// </value>
		public Point BottomCenter
		{
			get
			{
				int newX = X + Width / 2;
				int newY = Y + Height;
				Point newBottomCenter = new Point(newX , newY);
				return(newBottomCenter);
			}
		}
		/// <value>
		/// Returns the position of the right-center of the graphic. This point is used for 
		/// connecting arrows.
		/// </value>
		public Point RightCenter
		{
			get
			{
				int newX = X + Width;
				int newY = Y + Height / 2;
				Point newRightCenter = new Point(newX ,newY);
				return(newRightCenter);
			}
		}
		/// <value>
		/// Returns the position of the upper-left point of the graphic. This 
		/// point is also used for positioning the graphic object. 
		/// </value>
		public Point TopLeft
		{
			get
			{

				Point	newTopLeft = new Point(X,Y);
				return(newTopLeft);
			}
		}
		/// <value>
		/// Returns the position of the upper-right point of the graphic. This 
		/// point is used for connecting arrows as well.
		/// </value>
		public Point TopRight
		{
			get
			{
				int newX = X + Width;
				int newY = Y;
				Point newTopRight = new Point(newX,newY);
				return(newTopRight);
			}
		}
		/// <value>
		/// Returns the position of the bottom-right point of the graphic. This
		/// point is used for connecting arrows as well. 
		/// </value>
		public Point BottomRight
		{
			get
			{
				int newX = X + Width;
				int newY = Y + Height;
				Point newBottomRight = new Point(newX,newY);
				return(newBottomRight);
			}
		}
		/// <value>
		/// Returns the position of the bottom-left point of the graphic. This 
		/// point is used for connecting arrows as well.
		/// </value>
		public Point BottomLeft
		{
			get
			{
				int newX = X;
				int newY = Y + Height;
				Point newBottomLeft = new Point(newX , newY);
				return(newBottomLeft);
			}
		}

		/// <value> 
		/// Returns a rectangle representing the bounds of the graphic. The value represents
		/// all the points available in the graphic.
		/// </value>
		public Rectangle Bounds
		{
			get
			{
				return(new Rectangle(X, Y, Width, Height));
			}
		}

		/// <value>
		/// Returns the bounds of the graphic+label. That is, the entire area covered by 
		/// the graphic object.
		/// </value>
		public Rectangle OuterBounds
		{
			// Union of the graphic and its label, assuming the label sits below the graphic.
			get
			{
				int x = X;
				int y = Y;
				int width = Width;
				int height = Height;

				if(Label != null)
				{
					x = Math.Min(X, Label.X);
					y = Math.Min(Y, Label.Y);
					width = Math.Max(Width, Label.Width);
					// The height runs from the graphic's top to the label's bottom: Y=100 with a
					// label bottom at 160 gives 60.
					height = Label.Bounds.Bottom - Y;
				}

				return(new Rectangle(x,y,width,height));
			}
		}

		/// <summary>
		/// Sets the size of the graphic object.
		/// </summary>
		/// <param name="Value">
		/// Pass a size value to set the size of teh graphic object.
		/// </param>
		public void SetSize(Size Value)
		{
			m_Size = Value;
		}
		/// <summary>
		/// Returns the size of the graphic object.
		/// </summary>
		/// <returns>
		/// A size value.
		/// </returns>
		public Size GetSize()
		{
			Size retVal = new Size(m_Size.Width,m_Size.Height);
			return(retVal);
		}
		/// <summary>
		/// Transforms the specified point within the given graphics objects surface. This
		/// accounts for rotations.
		/// </summary>
		/// <param name="g">
		/// Graphic surface to transform point in.
		/// </param>
		/// <param name="point">
		/// The point of the graphics object to transform.
		/// </param>
		/// <returns>
		/// A <see cref="Point"/> value for the transformed point in the grahics surface.
		/// </returns>
		public Point TransformPoint(Graphics g, Point point)
		{
			// With no rotation the point comes back unchanged and the Graphics state is untouched.
			if(m_Rotation != 0)
			{

				// The container saves the state so the transform change is undone by EndContainer.
				GraphicsContainer state = g.BeginContainer();
				Matrix mat = g.Transform;
				mat.RotateAt(Rotation, Center, MatrixOrder.Append);
				g.Transform = mat;
				Point[] p = { point };
				g.EndContainer(state);
				// The local matrix still holds the rotation after the container closes, so the
				// point is mapped with it.
				mat.TransformPoints(p);

				return(p[0]);
			}
			else
				return(point);
		}

		/// <summary>
		/// Transforms the specfied <see cref="Point">points</see> within the given graphics
		/// objects surface. This accounts for rotations.
		/// </summary>
		/// <param name="g">
		/// Graphics surface to transform point in.
		/// </param>
		/// <param name="points">
		/// An array of <see cref="Point">points</see> to transform.
		/// </param>
		public void TransformPoints(Graphics g, Point[] points)
		{
			// With no rotation the array is left as it is.
			if(m_Rotation != 0)
			{				
				GraphicsContainer state = g.BeginContainer();
				Matrix mat = g.Transform;
				mat.RotateAt(Rotation, Center, MatrixOrder.Append);
				g.Transform = mat;	
				g.EndContainer(state);
				// The array passed in is changed in place.
				mat.TransformPoints(points);
			}
		}

		/// <value>
		/// Sets or gets the rotation value of the graphic object. Positive values are in a counter-clockwise direction, 
		/// negative values in the clock-wise direction in degrees. Ranges from -359degs to +359degs.
		/// </value>
		public float Rotation
		{
			set
			{
				// Full turns and beyond are refused: 359.5 is accepted, while 360 and -360 throw.
				if (Math.Abs(value) < 360)
				{
					m_Rotation = value;
				}
				else
				{
					throw(new ArgumentOutOfRangeException(ROTATION_TAG, "Rotation must be between -360.0 and 360.0"));
				}
			}
			get
			{
				return(m_Rotation);
			}
		}
		/// <summary>
		/// Connects the graphic object to another graphic object via a <see cref="ArrowGraphic"/>.
		/// This connects the center part of the current graphic to the target with an arrow - using
		/// default colors. This method only connects in a one-to-one relationship. This sets up
		/// a parent/child relationship.
		/// </summary>
		/// <param name="Target">
		/// A graphic object for the arrow to point to.
		/// </param>
		/// <returns>
		/// An arrow graphic.
		/// </returns>
		public ArrowGraphic ConnectTo(GraphicObject Target)
		{
			// Self-links are refused and give null; a null Target throws, since its Type is read.
			if(Target != this)
			{
				// Arrows and lines can be neither parent nor child; such pairs give null.
				if(Target.Type == GraphicType.Arrow || Target.Type == GraphicType.Line || Type == GraphicType.Arrow || Type == GraphicType.Line)
				{
					// arrow to arrow or some other combination is currently not supported.
					return(null);
				}

				// Only a direct arrow from this object to Target counts as a duplicate; a reverse
				// arrow is still allowed.
				if(IsChild(Target))
				{
					// already connected to object, ignore.
					return(null);
				}
			
				ArrowGraphic graphicArrow = null;

				// Runs from this object's right-centre to the target's left-centre, reading left
				// to right.
				graphicArrow = new ArrowGraphic(this.RightCenter, Target.LeftCenter);
				// Non-removable, so the user cannot delete a connecting arrow by itself.
				graphicArrow.Removable = false;
				graphicArrow.Selected = false;
				graphicArrow.ConnectFrom = this;
				graphicArrow.ConnectTo = Target;
				graphicArrow.LineColor = SystemColors.WindowText;

				// The same arrow goes into both Arrows collections so each end can find the link;
				// each Add sets the arrow's Container to the collection it joins, so only the last
				// one stays.
				this.Arrows.Add(graphicArrow);

				// Adding to the second collection throws ArgumentException if it already holds
				// this arrow's ID.
				Target.Arrows.Add(graphicArrow);
				return(graphicArrow);
			}				
			else
				return(null);
		}
		/// <summary>
		/// Draws a focus boundary indicating the current selection.
		/// </summary>
		/// <param name="g">
		/// Graphics surface to draw in.
		/// </param>
		protected virtual void DrawFocused(Graphics g)
		{
			// The outline is drawn 2 pixels outside the bounds with a 4-pixel pen, so it does not
			// cover the graphic itself.
			using(
				HatchBrush b = new HatchBrush(HatchStyle.LightDownwardDiagonal, 
				SystemColors.Window, SystemColors.Control))
			{
				// create a pen for drawings the selected region.
				using(Pen p = new Pen(b, 4))
				{
					// draw the registration to indicated a region where
					// the object is as say selected.
					g.DrawRectangle(p, X - 2, Y - 2 , Width + 5, Height + 5 );
				}
			}
		}
		/// <summary>
		/// Draws a select boundary indicating the current selection.
		/// </summary>
		/// <param name="g">
		/// Graphics surface to draw in.
		/// </param>
		protected virtual void DrawSelected(Graphics g)
		{
			// Nothing is drawn unless Selected is set; DrawFocused has no such check.
			if(Selected)
			{
				// create a pen for drawings the selected region.
				using(
					HatchBrush b = new HatchBrush(HatchStyle.LightDownwardDiagonal, 
					SystemColors.Window, SystemColors.ControlDark))
				{
					using(Pen p = new Pen(b, 4))
					{
						// draw the registration to indicated a region where
						// the object is as say selected.
						g.DrawRectangle(p, X - 2, Y - 2 , Width + 5, Height + 5 );
					}
				}
			}

		}
		/// <summary>
		/// Returns a value that indicates whether the point provided is within a node region or not. Used with <see cref="Line"/>
		/// to determine line re-sizing and moving.
		/// </summary>
		/// <param name="pt">
		/// A <see cref="Point"/> value which tests that point against nodes associated with the line. <see cref="NodeType"/>
		/// </param>
		/// <returns>
		/// A <see cref="NodeType"/> value indicating the node region, or <c>NodeType.None</c> if that point is not in any node region.
		/// </returns>
		public virtual NodeType NodeAt(Point pt)
		{
			return(NodeType.None);
		}
		/// <summary>
		/// Returns a value indicating whether a node is located at the point or not.
		/// </summary>
		/// <param name="pt">
		/// </param>
		/// <returns>
		/// </returns>
		public virtual bool HitNode(Point pt)
		{
			return(false);
		}
		/// <summary>
		/// Returns a value indicating whether a parent/child relationship exists. This test is conducted
		/// from the perspective of the <paramref name="Source"/> object.
		/// </summary>
		/// <param name="Graphic">
		/// A <see cref="GraphicObject"/> value to check if <c>Source</c> has child relationship with
		/// <c>Target</c>.
		/// </param>
		/// <returns>
		/// True if a parent/child relationship exists false otherwise.
		/// </returns>
		public bool IsCircular(GraphicObject Graphic)
		{
			// Stays false unless a parent chain of Graphic leads back to this object.
			bool Result=false;
			
			// find if Graphic is in the parent chain of the current object
			//  if it is then we have a circular graph, and some warning should be
			//  displayed.
			
			InCircularGraph(this,Graphic,ref Result);
			
			return(Result);
		}
		/// <summary>
		/// This helper method is used to recursively determine a circular graph situation. Used by
		/// the public method <c>IsCircular(GraphicObject Graphic)</c>.
		/// </summary>
		/// <param name="Source">
		/// A <see cref="GraphicObject"/> value to check if Target has child relationship with
		/// <c>Source</c>.
		/// </param>
		/// <param name="Target">
		/// A <see cref="GraphicObject"/> value to check if Source has child relationship with
		/// <c>Target</c>.
		/// </param>
		/// <param name="Result">
		/// A value indicating the whether the Source has a parent/child relationship with the
		/// Target.
		/// </param>
		internal void InCircularGraph(GraphicObject Source, GraphicObject Target, ref bool Result)
		{
			InCircularGraph(Source, Target, ref Result, new Hashtable());
		}

		private void InCircularGraph(GraphicObject Source, GraphicObject Target, ref bool Result, Hashtable visited)
		{
			if(visited.Contains(Target))
				return;
			visited.Add(Target, null);
			// get all parents of the startNode - not only the direct parents
			// but all parents up the chain...
			GraphicObject parenter;
			// Direct parents of Target only; the method recurses to reach ancestors further up.
			ArrayList parents = Target.GetParents();
			
			// check to see if any of the parents are Source object
			for(int i=0;i<parents.Count;i++)
			{
				parenter = parents[i] as GraphicObject;
				
				if(Source == parenter)
				{
					Result = true;
					// Returning on a match stops this level, but sibling calls higher up keep
					// running; Result stays true.
					return;
				}
				
				// Each ancestor is searched once, so a parent chain that loops still ends.
				if(parenter.HasParents())
					InCircularGraph(Source, parenter, ref Result, visited);
			}
		}
		/// <summary>
		/// Returns a value indicating whether the <paramref name="Graphic"/> is an imediate or 
		/// non-imediate descendent of the current object. This checks child relationships using a
		/// depth first operation.
		/// </summary>
		/// <param name="Graphic">
		/// A graphic to check for child relationship.
		/// </param>
		/// <returns>
		/// True if a descendent relationship exists, false otherwise.
		/// </returns>
		public bool IsDescendent(GraphicObject Graphic)
		{
			return(IsDescendent(Graphic, new Hashtable()));
		}

		private bool IsDescendent(GraphicObject Graphic, Hashtable visited)
		{
			if(Graphic != null && !visited.Contains(this))
			{
				visited.Add(this, null);
				ArrayList children = GetChildren();
				// Depth first: the grandchildren are searched before each direct child is
				// compared.
				foreach(GraphicObject child in children)
				{
					if(child.HasChildren())
						if(child.IsDescendent(Graphic, visited))
							return(true);

					if(child == Graphic)
					{
						return(true);
					}					
				}
			}
			return(false);
		}
		/// <summary>
		/// Returns a value indicating the an arrow exists that has the <paramref name="Graphic"/> as 
		/// a child.
		/// </summary>
		/// <param name="Graphic">
		/// A graphic that should be checked for being a child.
		/// </param>
		/// <returns>
		/// True if <paramref name="Graphic"/> is a child, false otherwise.
		/// </returns>
		public bool IsChild(GraphicObject Graphic)
		{
			if(Arrows.Count > 0)			
			{
				int i=0;
				while(i<Arrows.Count)
				{
					// Anything that is not an ArrowGraphic gives null and is skipped.
					ArrowGraphic currentArrow = Arrows[i++] as ArrowGraphic;
					if(currentArrow != null)				
						if(currentArrow.ConnectTo == Graphic)
							return(true);
				}
			}
			return(false);	
		}

		/// <summary>
		/// Returns a collection of any arrows (as an array of <see cref="ArrowGraphic"/> objects) that has 
		/// this graphic object as the child.
		/// </summary>
		/// <returns>
		/// An ArrayList of <see cref="ArrowGraphic"/> objects.
		/// </returns>
		public ArrayList GetParentArrows()
		{
			ArrayList results = new ArrayList();
			if(Arrows.Count > 0)			
			{
				int i=0;
				while(i<Arrows.Count)
				{
					ArrowGraphic currentArrow = Arrows[i++] as ArrowGraphic;
					if(currentArrow != null)				
						if(currentArrow.ConnectTo == this && currentArrow.ConnectFrom != null)
						results.Add(currentArrow);
				}
			}
			return(results);	
		}
		/// <summary>
		/// Returns a collection of any arrows (as an array of <see cref="ArrowGraphic"/> objects) that has
		/// this graphic object as the parent.
		/// </summary>
		/// <returns>
		/// An ArrayList of <see cref="ArrowGraphic"/> objects.
		/// </returns>
		public ArrayList GetChildArrows()
		{
			ArrayList results = new ArrayList();
			if(Arrows.Count > 0)			
			{
				int i=0;
				while(i<Arrows.Count)
				{
					ArrowGraphic currentArrow = Arrows[i++] as ArrowGraphic;
					if(currentArrow != null)				
						if(currentArrow.ConnectFrom == this && currentArrow.ConnectTo  != null)
						results.Add(currentArrow);
				}
			}
			return(results);	
		}
		/// <summary>
		/// Removes the arrow between the ConnectFrom and ConnectTo object.
		/// </summary>
		/// <param name="ConnectFrom">
		/// A graphic object that the arrow is attached to.
		/// </param>
		/// <param name="ConnectTo">
		/// A graphic object that the arrow is attached to.
		/// </param>
		public void RemoveArrow(GraphicObject ConnectFrom, GraphicObject ConnectTo)
		{
			int i=0;
			// Matches are collected first and removed afterwards, so removing does not shift the
			// indexes of the scan.
			ArrayList removable = new ArrayList();
			while(i<Arrows.Count)
			{
				ArrowGraphic currentArrow = Arrows[i++] as ArrowGraphic;
				if(currentArrow != null)				
					if(currentArrow.ConnectTo == ConnectTo && currentArrow.ConnectFrom == ConnectFrom)
					removable.Add(currentArrow);									
			}

			foreach(ArrowGraphic arrow in removable)
			{
				// Marked removable before removal; the arrow is taken only from this object's
				// collection, and the other end still holds it.
				arrow.Removable = true;
				Arrows.Remove(arrow);
			}
		}
		/// <summary>
		/// Returns a collection of <see cref="GraphicObject"/> objects that have arrows pointed towards the 
		/// current graphic object.
		/// </summary>
		/// <returns>
		/// An ArrayList of <see cref="GraphicObject"/> objects, or an empty ArrayList.
		/// </returns>
		public ArrayList GetParents()
		{						
			ArrayList results = new ArrayList();
			if(Arrows.Count > 0)			
			{
				int i=0;
				while(i<Arrows.Count)
				{
					ArrowGraphic currentArrow = Arrows[i++] as ArrowGraphic;
					if(currentArrow != null)				
						if(currentArrow.ConnectTo == this && currentArrow.ConnectFrom != null )
						results.Add(currentArrow.ConnectFrom);
				}
			}
			return(results);			
		}
		/// <summary>
		/// Returns a collection of <see cref="GraphicObject"/> objects that have arrows pointed from the
		/// current graphic object.
		/// </summary>
		/// <returns>
		/// An ArrayList of <see cref="GraphicObject"/> objects, or an empty ArrayList.
		/// </returns>
		public ArrayList GetChildren()
		{
			ArrayList results = new ArrayList();
			if(Arrows.Count > 0)			
			{
				int i=0;
				while(i<Arrows.Count)
				{
					ArrowGraphic currentArrow = Arrows[i++] as ArrowGraphic;
					if(currentArrow != null)				
						if(currentArrow.ConnectFrom == this && currentArrow.ConnectTo != null)
						results.Add(currentArrow.ConnectTo);
				}
			}
			return(results);
		}
		/// <summary>
		/// Returns a value indicating whether the graphic object has children. This checks
		/// for arrows attached to the graphic object originating from it.
		/// </summary>
		/// <returns>
		/// True if children exist, false otherwise.
		/// </returns>
		public bool HasChildren()
		{
			if(Arrows.Count > 0)			
			{
				int i=0;
				while(i<Arrows.Count)
				{
					ArrowGraphic currentArrow = Arrows[i++] as ArrowGraphic;
					if(currentArrow != null)				
						if(currentArrow.ConnectFrom == this  && currentArrow.ConnectTo != null )
							return(true);					
				}
			}
			return(false);			
		}
		/// <summary>
		/// Returns a value indicating whether the <paramref name="Graphic"/> is a parent.
		/// </summary>
		/// <param name="Graphic">
		/// A graphic object to test for being a parent of the current object.
		/// </param>
		/// <returns>
		/// True if <paramref name="Graphic"/> is a parent, false otherwise.
		/// </returns>
		public bool IsParent(GraphicObject Graphic)
		{
			if(Arrows.Count > 0)			
			{
				int i=0;
				while(i<Arrows.Count)
				{
					ArrowGraphic currentArrow = Arrows[i++] as ArrowGraphic;
					if(currentArrow != null)				
						if(currentArrow.ConnectFrom == Graphic)
							return(true);
				}
			}
			return(false);
		}

		
		/// <summary>
		/// Returns a value indicating whether the graphic object has parents. This checks
		/// for arrows ending at the graphic object.
		/// </summary>
		/// <returns>
		/// True if parents exist, false otherwise.
		/// </returns>
		public bool HasParents()
		{
			if(Arrows.Count > 0)			
			{
				int i=0;
				while(i<Arrows.Count)
				{
					ArrowGraphic currentArrow = Arrows[i++] as ArrowGraphic;
					if(currentArrow != null)				
						if(currentArrow.ConnectTo == this  && currentArrow.ConnectFrom != null )
							return(true);					
				}
			}
			return(false);
		}

		/// <summary>
		/// Calculates and performs any custom actions based on other graphic objects in the 
		/// <see cref="GraphicObjectCollection"/>. This attribute can be overriden to provide 
		/// specific actions on the <paramref name="g"/> designation.
		/// </summary>
		/// <param name="g">
		/// Graphics object.
		/// </param>
		public virtual void Calculate(Graphics g)
		{
			if(Label != null)
			{
				// The label is always placed below the graphic.
				Label.Calculate(g, this, LabelPosition.Bottom);
			}
		}
		/// <summary>
		/// Returns a value indicating whether <paramref name="pt"/> is within the bounds of the
		/// graphic object.
		/// </summary>
		/// <param name="pt">
		/// A point to teste for graphic bounds resident..
		/// </param>
		/// <returns>
		/// True if in the graphic bounds (including rotabilty), false otherwise.
		/// </returns>
		public virtual bool HitTest(Point pt)
		{
			bool bRetVal = false;
			using(GraphicsPath path = new GraphicsPath())
			{
				using(Matrix mat = new Matrix())
				{
					// The rectangle is built from the bounds and rotated about Center, matching
					// how Draw rotates.
					path.AddRectangle(new Rectangle(X,Y,Width,Height));
					if(Rotation != 0)
					{	
						mat.RotateAt(Rotation, Center, MatrixOrder.Append);
						
					}
					// With no rotation the matrix is the identity, so the path stays the plain
					// rectangle.
					path.Transform(mat);
					bRetVal = path.IsVisible(pt);
				}
			}
			return(bRetVal);
		}

		/// <summary>
		/// Returns a value indicating whether <paramref name="rect"/> contains the graphic object
		/// bounds.
		/// </summary>
		/// <param name="rect">
		/// A Rectangle to test for graphic bounds resident.
		/// </param>
		/// <returns>
		/// True if <paramref name="rect"/> contains graphic bounds, false otherwise.
		/// </returns>
		public virtual bool HitTest(Rectangle rect)
		{
			bool bRetVal = false;
			using(GraphicsPath path = new GraphicsPath())
			{
				using(Matrix mat = new Matrix())
				{
					path.AddRectangle(new Rectangle(X,Y,Width,Height));
					if(Rotation != 0)
					{	
						mat.RotateAt(Rotation, Center, MatrixOrder.Append);
						
					}
					path.Transform(mat);
					// The rotated shape's bounding box is rounded, so a 45-degree square counts as
					// larger than its unrotated bounds.
					Rectangle r = Rectangle.Round(path.GetBounds());
					// Full containment only: a graphic that only partly overlaps rect does not
					// hit.
					bRetVal = rect.Contains(r);
				}
			}
			return(bRetVal);
		}	

		/// <summary>
		/// <para>
		/// Compares two graphic objects for sortedness. This method is passively called
		/// when an ArrayList.Sort operation occurs. For all intents and purposes, users
		/// don't need to call this method; it is implemented to be provide easy sorting of
		/// graphic objects.
		/// </para>
		/// <para>
		/// When using a <see cref="GraphicObjectCollection"/> object, you must explicity
		/// call the <c>Sort</c> method of the base class to sort the items in the collection.
		/// </para>
		/// </summary>
		/// <param name="obj">
		/// Another <see cref="GraphicObject"/>.
		/// </param>
		/// <returns>
		/// An integer as follows:
		/// <list type="number">
		/// <item>
		/// <term>1</term>
		/// <description>the current object is greater than the paramater obj.</description>
		/// </item>
		/// <item>
		/// <term>-1</term>
		/// <description>the current object is less than the parameter obj.</description>
		/// </item>
		/// <item>
		/// <term>0</term>
		/// <description>the current object equals the the parameter obj.</description>
		/// </item>
		/// <item>
		/// <term>-2</term>
		/// <description>the object to be compared against is NULL.</description>
		/// </item>
		/// </list>
		/// </returns>
		public int CompareTo(object obj)
		{
			// objects get sorted according to their Y-Axis value.

			GraphicObject temp = obj as GraphicObject;
			// Sorted by Y, then X, which is top-to-bottom, left-to-right reading order.
			if(temp != null)
			{
				if(temp.Y > this.Y)
					return(-1);
				else if(temp.Y < this.Y)
					return(1);
				else if(temp.Y == this.Y)
				{
					if(temp.X > this.X)
						return(-1);
					else if(temp.X < this.X)
						return(1);
				}

				// Reached only when both coordinates are equal, so this returns 0.
				if(temp.Y == this.Y && temp.X == this.X)
					return(0);
			}
				// Only a null or non-GraphicObject argument reaches here; -2 breaks the CompareTo
				// sign rule, which Sort reads as 'less than'.
				return(-2);			
		}
	}
}
