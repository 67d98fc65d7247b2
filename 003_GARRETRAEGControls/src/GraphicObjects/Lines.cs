/*
 * Defines two line shapes that store their start point as the position and their end point as a
 * signed size offset from it. LineGraphic draws a plain line and hit-tests a point against its pen
 * stroke. ArrowGraphic adds a filled triangular head turned to the line's direction, tail and head
 * handles shown while selected, and links to the shapes it connects from and to. Those links are
 * kept both as object references and as ID strings, and only the ID strings pass through the XML
 * read and write methods.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GARRETRA.EG.Controls.GraphicObjects
{
	[Serializable]
	public class LineGraphic : GraphicObject
	{
		public const String	LINE_TAG	= "LineGraphic";

		public LineGraphic() {
			m_Type = GraphicType.Line;
		}

		/// <summary>
		/// The XML constructor leaves all setup to the base constructor.
		/// </summary>
		public LineGraphic(XmlNode xNode) 
			: base( xNode ){ 
		}

		public LineGraphic(Point startPosition) {
			SetStartPosition(startPosition);
			m_Type = GraphicType.Line;
		}

		public LineGraphic(int posX, int posY) {
			SetStartPosition(new Point(posX, posY));
			m_Type = GraphicType.Line;
		}

		/// <summary>
		/// Constructors that take an end point turn AutoSize off; they set the start first because
		/// SetEndPosition measures from m_Position.
		/// </summary>
		public LineGraphic(Point startPosition, Point endPosition) {
			SetStartPosition(startPosition);
			SetEndPosition(endPosition);
			AutoSize = false;
			m_Type = GraphicType.Line;
		}

		public LineGraphic(int startX, int startY, Point endPosition) {
			SetStartPosition(new Point(startX, startY));
			SetEndPosition(endPosition);
			AutoSize = false;
			m_Type = GraphicType.Line;
		}

		public LineGraphic(int startX, int startY, int endX, int endY) {
			SetStartPosition(new Point(startX, startY));
			SetEndPosition(new Point(endX, endY));
			AutoSize = false;
			m_Type = GraphicType.Line;
		}

		public LineGraphic(Point startPosition, Point endPosition, float lineWidth, Color lineColor) {
			SetStartPosition(startPosition);
			SetEndPosition(endPosition);
			LineWidth = lineWidth;
			LineColor = lineColor;
			AutoSize = false;
			m_Type = GraphicType.Line;
		}

		public LineGraphic(int startX, int startY, int endX, int endY, float lineWidth, Color lineColor) {
			SetStartPosition(new Point(startX, startY));
			SetEndPosition(new Point(endX, endY));
			LineWidth = lineWidth;
			LineColor = lineColor;
			AutoSize = false;
			m_Type = GraphicType.Line;
		}

		public Point	GetStartPosition() {
			return GetPosition();
		}

		public void		SetStartPosition(Point Value) {
			SetPosition(Value);
		}

		/// <summary>
		/// The end point is the position plus the size; Width and Height can be negative, so the
		/// end may lie above or to the left of the start.
		/// </summary>
		public Point	GetEndPosition() {
			Point	position;
			position = new Point(m_Position.X, m_Position.Y);
			position.X += m_Size.Width;
			position.Y += m_Size.Height;

			return position;
		}

		/// <summary>
		/// Stores the end as an offset from the current position; for example, start (10, 10) and
		/// end (4, 30) give Width -6 and Height 20, and GetEndPosition returns (4, 30) again.
		/// </summary>
		public void		SetEndPosition(Point Value) {
			m_Size.Width = Value.X - m_Position.X;
			m_Size.Height = Value.Y - m_Position.Y;
		}

		public override void Draw(Graphics g) {
			if (Visible) {
				GraphicsContainer	grfxState;
				Matrix				transform;

				grfxState = g.BeginContainer();
				transform = g.Transform;
	
				using (Pen p = new Pen(LineColor, LineWidth))
				g.DrawLine(p, X, Y, X + Width, Y + Height);

				DrawSelected(g);

				g.EndContainer(grfxState);
			}
		}

		/// <summary>
		/// A point counts as a hit when it falls within the LineWidth pen stroke along the line,
		/// not only exactly on it; the path and matrix are disposed by hand at the end.
		/// </summary>
		public override	bool	HitTest(Point pt) {
			bool			result;
			GraphicsPath	path;
			Matrix			transform;

			result = false;
			path = new GraphicsPath();
			transform = new Matrix();

			using (Pen pen = new Pen(LineColor, LineWidth))
			{
				path.AddLine(X, Y, X + Width, Y + Height);
				path.Transform(transform);
	
				result = path.IsOutlineVisible( pt, pen);
			}
			path.Dispose();
			transform.Dispose();

			return result;
		}

	}

	#region  Arrow Graphic

	[Serializable]
	public class ArrowGraphic : GraphicObject
    {
        public const String ARROW_TAG = "ArrowGraphic";
        /// <summary>
        /// These element names hold the parent and child IDs in the XML written and read below.
        /// </summary>
        public const String CONNECTFROM_TAG = "ConnectFrom";
        public const String CONNECTTO_TAG = "ConnectTo";

        /// <summary>
        /// The shapes at the tail and head of the arrow, set through ConnectFrom and ConnectTo,
        /// which also copy their IDs.
        /// </summary>
        private GraphicObject m_GraphicTail = null;
        private GraphicObject m_GraphicHead = null;

        /// <summary>
        /// IDs of the connected shapes; these are what get serialized, and they can be set directly
        /// without an object reference.
        /// </summary>
        private String m_ParentID = String.Empty;
        private String m_ChildID = String.Empty;

        /// <summary>
        /// Tail and head handles, positioned in DrawSelected and read by HitNode and NodeAt.
        /// </summary>
        private NodeGraphic m_nodeTail = new NodeGraphic(0, 0, 4, 4);
        private NodeGraphic m_nodeHead = new NodeGraphic(0, 0, 4, 4);
 
        public ArrowGraphic()
        {
            m_Type = GraphicType.Arrow;
        }

        public ArrowGraphic(XmlNode xNode) : base(xNode)
        { 
        }

        public ArrowGraphic(Point startPosition)
        {
            SetStartPosition(startPosition);
            m_Type = GraphicType.Arrow;
        }

        public ArrowGraphic(int posX, int posY)
        {
            SetStartPosition(new Point(posX, posY));
            m_Type = GraphicType.Arrow;
        }

        public ArrowGraphic(Point startPosition, Point endPosition)
        {
            SetStartPosition(startPosition);
            SetEndPosition(endPosition);
            AutoSize = false;
            m_Type = GraphicType.Arrow;
        }

        public ArrowGraphic(int startX, int startY, Point endPosition)
        {
            SetStartPosition(new Point(startX, startY));
            SetEndPosition(endPosition);
            AutoSize = false;
            m_Type = GraphicType.Arrow;
        }

        public ArrowGraphic(int startX, int startY, int endX, int endY)
        {
            SetStartPosition(new Point(startX, startY));
            SetEndPosition(new Point(endX, endY));
            AutoSize = false;
            m_Type = GraphicType.Arrow;
        }

        public ArrowGraphic(Point startPosition, Point endPosition, float lineWidth, Color lineColor)
        {
            SetStartPosition(startPosition);
            SetEndPosition(endPosition);
            LineWidth = lineWidth;
            LineColor = lineColor;
            AutoSize = false;
            m_Type = GraphicType.Arrow;
        }

        public ArrowGraphic(int startX, int startY, int endX, int endY, float lineWidth, Color lineColor)
        {
            SetStartPosition(new Point(startX, startY));
            SetEndPosition(new Point(endX, endY));
            LineWidth = lineWidth;
            LineColor = lineColor;
            AutoSize = false;
            m_Type = GraphicType.Arrow;
        }

        public Point GetStartPosition()
        {
            return GetPosition();
        }

        public void SetStartPosition(Point Value)
        {
            SetPosition(Value);
        }

        public Point GetEndPosition()
        {
            Point position;

            position = new Point(m_Position.X, m_Position.Y);
            position.X += m_Size.Width;
            position.Y += m_Size.Height;

            return position;
        }

        public void SetEndPosition(Point Value)
        {
            m_Size.Width = Value.X - m_Position.X;
            m_Size.Height = Value.Y - m_Position.Y;
        }

        /// <summary>
        /// Both handles get the Highlight system color here, but DrawSelected replaces it with
        /// LightYellow on every selected draw.
        /// </summary>
        protected override void Construct()
        {
            base.Construct();

            m_nodeTail.FillColor = SystemColors.Highlight;
            m_nodeHead.FillColor = SystemColors.Highlight;
            m_nodeTail.Fill = true;
            m_nodeHead.Fill = true;
        }      

        public override void Draw(Graphics g)
        {
            if (Visible)
            {
                GraphicsContainer grfxState;
                Matrix transform;

                grfxState = g.BeginContainer();
                transform = g.Transform;

                using (Pen p = new Pen(LineColor, LineWidth)) 
                {
                    // The shaft stops at X + Width - 1, the same point used as the arrowhead tip
                    // below.
                    g.DrawLine( p, X, Y, X + Width - 1, Y + Height);
                }
                DrawSelected(g);

                Point pt = new Point(X + Width - 1, Y + Height);

                // The shaft angle in degrees, computed from the same shortened width; for example,
                // Width 101 and Height 100 give Atan2(100, 100) = 45 degrees.
                float fAngle = (float)(Math.Atan2(Height, Width-1) * 180 / Math.PI);
                // The rotation is prepended to the current transform and pivots on the tip, so the
                // head turns to follow the line direction before the zoom scale applies.
                transform.RotateAt(fAngle, pt, MatrixOrder.Prepend);
                g.Transform = transform;

                // The triangle is defined pointing along +x from the tip, with its base 7.5 pixels
                // back and 3.75 pixels to either side; the rotation above turns it onto the shaft.
                PointF p1 = new PointF(X + Width - 1 , Y + Height);
                PointF p2 = new PointF(X + Width - 1 - 7.5F, Y + Height - 3.75F);
                PointF p3 = new PointF(X + Width - 1 - 7.5F, Y + Height + 3.75F);
                
                PointF[] pts = { p1, p2, p3 };

                // The head is filled in the line color and has no separate outline.
                using (SolidBrush sb = new SolidBrush(LineColor))
                    g.FillPolygon( sb, pts);

                // Ending the container drops the head rotation before anything else is drawn on g.
                g.EndContainer(grfxState);
            }
        }

        /// <summary>
        /// Each 4-pixel handle is placed 2 pixels up and to the left of its endpoint so it is
        /// centered on it; for example, X=10, Y=20, Width=50 and Height=0 put the tail at (8, 18)
        /// and the head at (58, 18).
        /// </summary>
        protected override void DrawSelected(Graphics g)
        {
            if (Selected)
            {
                //	Tail Connection
                m_nodeTail.X = X + 2 - 4;
                m_nodeTail.Y = Y - 2;
                m_nodeTail.FillColor = Color.LightYellow;
                m_nodeTail.Draw(g);

                //	Head Connection
                m_nodeHead.X = X + Width + 2 - 4;
                m_nodeHead.Y = Y + Height - 2;
                m_nodeHead.FillColor = Color.LightYellow;
                m_nodeHead.Draw(g);
            }
        }

        /// <summary>
        /// Uses the same pen-width outline test as LineGraphic; the transform is a fresh identity
        /// matrix, so it leaves the path unchanged.
        /// </summary>
        public override bool HitTest(Point pt)
        {
            bool result;

            result = false;
            using (GraphicsPath path = new GraphicsPath())
            using (Matrix transform = new Matrix())
            using (Pen pen = new Pen(LineColor, LineWidth)) 
            {
                path.AddLine(X, Y, X + Width, Y + Height);
                path.Transform(transform);

                result = path.IsOutlineVisible(pt, pen);
            }
            return result;
        }

        /// <summary>
        /// Returns true when the point lies inside either handle rectangle as DrawSelected last
        /// placed it.
        /// </summary>
        public override bool HitNode(Point pt)
        {
            bool result;

            result = false;
            using (GraphicsPath path = new GraphicsPath())
            using (Matrix transform = new Matrix())
            {
                path.AddRectangle(new Rectangle(m_nodeTail.GetPosition(), m_nodeTail.GetSize()));
                path.AddRectangle(new Rectangle(m_nodeHead.GetPosition(), m_nodeHead.GetSize()));

                path.Transform(transform);

                result = path.IsVisible( pt);
            }

            return result;
        }

        /// <summary>
        /// Tests a 3 by 3 square centered on the point against each handle; the tail is checked
        /// first, so it wins where both overlap.
        /// </summary>
        public override NodeType NodeAt(Point pt)
        {
            Rectangle r = new Rectangle(pt.X - 1, pt.Y - 1, 3, 3);
            if (m_nodeTail.Bounds.IntersectsWith(r)) return NodeType.Tail;
            if (m_nodeHead.Bounds.IntersectsWith(r)) return NodeType.Head;

            return NodeType.None;
        }

        /// <summary>
        /// The setter stores the shape and copies its ID into ParentID, so the value must not be
        /// null.
        /// </summary>
        public GraphicObject ConnectFrom
        {
            get { return m_GraphicTail; }
            set
            {
                m_GraphicTail = value;
                m_ParentID = m_GraphicTail.ID;
            }
        }

        /// <summary>
        /// The setter stores the shape and copies its ID into ChildID, so the value must not be
        /// null.
        /// </summary>
        public GraphicObject ConnectTo
        {
            get { return m_GraphicHead; }
            set
            {
                m_GraphicHead = value;
                m_ChildID = m_GraphicHead.ID;
            }
        }

        /// <summary>
        /// ParentID can be set without a connected shape, for example when reading XML, and doing
        /// so leaves ConnectFrom unchanged.
        /// </summary>
        public String ParentID
        {
            get { return m_ParentID; }
            set { m_ParentID = value; }
        }

        public String ChildID
        {
            get { return m_ChildID; }
            set { m_ChildID = value; }
        }

        /// <summary>
        /// Reads the type, parent ID and child ID from child elements, and a missing element leaves
        /// its field as it was; a type name that is not a GraphicType makes Enum.Parse throw, and
        /// only the IDs come back, not the connected objects.
        /// </summary>
        protected override void ReadSerializationString(XmlNode xNode)
        {
            XmlElement xType = xNode[TYPE_TAG];
            if (xType != null) m_Type = (GraphicType)Enum.Parse(typeof(GraphicType), xType.InnerText);

            XmlElement xParentID = xNode[CONNECTFROM_TAG];
            if (xParentID != null) m_ParentID = xParentID.InnerText;

            XmlElement xChildID = xNode[CONNECTTO_TAG];
            if (xChildID != null) m_ChildID = xChildID.InnerText;
        }

        /// <summary>
        /// Writes one ArrowGraphic element holding only Type, ConnectFrom and ConnectTo, under the
        /// names that ReadSerializationString looks for.
        /// </summary>
        public override void WriteSerializationString(XmlTextWriter xWriter)
        {
            xWriter.WriteStartElement(ARROW_TAG);
            xWriter.WriteElementString(TYPE_TAG, m_Type.ToString());
            xWriter.WriteElementString(CONNECTFROM_TAG, m_ParentID);
            xWriter.WriteElementString(CONNECTTO_TAG, m_ChildID);

            xWriter.WriteEndElement();
        }
	}
	#endregion
}
