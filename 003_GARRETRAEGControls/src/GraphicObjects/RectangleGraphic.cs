/*
 * Draws a rectangular graphic with a text label beneath it and, when it is a child with no
 * parents, an input marker and caption on its left edge. Nine 4×4 NodeGraphic instances serve as
 * the input marker and eight handles. Construct colours and fills them, NodeAt reports which
 * handle a point hits, and HitNode tests the handles as one rotated path. Draw rotates the canvas
 * about Center inside a graphics container and paints fill and outline. It then places and draws
 * the label and input parts, which share that transform and so turn with the shape.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace GARRETRA.EG.Controls.GraphicObjects
{
	[Serializable]
	public class RectangleGraphic : GraphicObject
	{

		#region Consts and Constructors
		/// <summary>
		/// Element names for XML output; TaskGraphic writes its label text under LABEL_TAG.
		/// </summary>
		public const string RECTANGLE_TAG="RectangleGraphic";
		public const string LABEL_TAG="Label";

		public RectangleGraphic()
		{
			m_Type = GraphicType.Rectangle;
		}

		/// <summary>
		/// Leaves m_Type as base(xNode) sets it, while the other constructors assign
		/// GraphicType.Rectangle.
		/// </summary>
		public RectangleGraphic(XmlNode xNode):base(xNode)
		{
		}

		public RectangleGraphic(Point graphicPosition):base()
		{
			SetPosition(graphicPosition);
			m_Type = GraphicType.Rectangle;
		}
		public RectangleGraphic(int posX, int posY):base()
		{
			SetPosition(new Point(posX, posY));
			m_Type = GraphicType.Rectangle;
		}


		public RectangleGraphic(Point graphicPosition, Size graphicSize):base()
		{
			SetPosition(graphicPosition);
			SetSize(graphicSize);
			AutoSize = false;
			m_Type = GraphicType.Rectangle;
		}
		public RectangleGraphic(int posX, int posY, Size graphicSize):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			AutoSize = false;
			m_Type = GraphicType.Rectangle;
		}
		public RectangleGraphic(int posX, int posY, int width, int height):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			AutoSize = false;
				m_Type = GraphicType.Rectangle;
		}


		public RectangleGraphic(Point graphicPosition, float Rotation):base()
		{
			SetPosition(graphicPosition);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Rectangle;
		}
		public RectangleGraphic(int posX, int posY, float Rotation):base()
		{
			SetPosition(new Point(posX, posY));
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Rectangle;
		}


		public RectangleGraphic(Point graphicPosition, Size graphicSize, float Rotation):base()
		{
			SetPosition(graphicPosition);
			SetSize(graphicSize);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Rectangle;
		}
		public RectangleGraphic(int posX, int posY, Size graphicSize, float Rotation):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Rectangle;
		}
		public RectangleGraphic(int posX, int posY, int width, int height, float Rotation):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Rectangle;
		}
		#endregion

		#region members
		/// <summary>
		/// Static, so one font object is shared by the label and input caption of every instance.
		/// </summary>
		private static Font genericSansSerif8Font = new Font( FontFamily.GenericSansSerif, 8 );
		/// <summary>
		/// Instance field initializers run before the base constructor, so these nine handles exist
		/// before any base constructor code runs. Each starts as a 4×4 node at the origin.
		/// </summary>
		protected NodeGraphic m_nodeInput = new NodeGraphic(0, 0, 4, 4);
		protected NodeGraphic m_nodeTopLeft = new NodeGraphic(0, 0, 4, 4);
		protected NodeGraphic m_nodeTopRight = new NodeGraphic(0, 0, 4, 4);
		protected NodeGraphic m_nodeBottomLeft = new NodeGraphic(0, 0, 4, 4);
		protected NodeGraphic m_nodeBottomRight = new NodeGraphic(0, 0, 4, 4);
		protected NodeGraphic m_nodeTopCenter = new NodeGraphic(0, 0, 4, 4);
		protected NodeGraphic m_nodeLeftCenter = new NodeGraphic(0, 0, 4, 4);
		protected NodeGraphic m_nodeRightCenter = new NodeGraphic(0, 0, 4, 4);
		protected NodeGraphic m_nodeBottomCenter = new NodeGraphic(0, 0, 4, 4);
		
		protected TextGraphic	m_Label = new TextGraphic(0, 0, "", genericSansSerif8Font, SystemColors.WindowText);

		/// <summary>
		/// Caption drawn beside the input marker; the \r\n splits it over two lines.
		/// </summary>
		protected TextGraphic m_Input = new TextGraphic(0, 0, "Requires\r\n    Input", genericSansSerif8Font, SystemColors.WindowText);

		#endregion

		#region methods


		/// <summary>
		/// Calls base.Construct first. It then gives the input marker an AliceBlue fill and the
		/// eight handles a LightGray fill, and switches filling on for all nine, so each draws as a
		/// solid dot rather than an outline only.
		/// </summary>
		protected override void Construct()
		{
			base.Construct();
			this.m_nodeInput.FillColor = Color.AliceBlue;

			this.m_nodeTopLeft.FillColor = 
				this.m_nodeTopRight.FillColor = 
				this.m_nodeBottomLeft.FillColor = 
				this.m_nodeBottomRight.FillColor = 
				this.m_nodeTopCenter.FillColor = 
				this.m_nodeLeftCenter.FillColor = 
				this.m_nodeRightCenter.FillColor = 
				this.m_nodeBottomCenter.FillColor = Color.LightGray;

			m_nodeInput.Fill = 
				m_nodeTopLeft.Fill = 
				m_nodeTopRight.Fill = 
				m_nodeBottomLeft.Fill =
				m_nodeBottomRight.Fill =
				m_nodeTopCenter.Fill =
				m_nodeLeftCenter.Fill =
				m_nodeRightCenter.Fill =
				m_nodeBottomCenter.Fill =
				true;
		}

		/// <summary>
		/// Tests the handles one at a time with their own HitTest and returns the first match,
		/// corners before edge centres. Where a small shape makes two handles overlap, the corner
		/// wins. The handles are tested at their stored positions without this shape's rotation,
		/// and a miss on all eight gives NodeType.None.
		/// </summary>
		public override NodeType NodeAt(Point pt)
		{
			if(m_nodeTopLeft.HitTest(pt))
				return NodeType.TopLeft;
			if(m_nodeBottomLeft.HitTest(pt))
				return NodeType.BottomLeft;
			if(m_nodeTopRight.HitTest(pt))
				return NodeType.TopRight;
			if(m_nodeBottomRight.HitTest(pt))
				return NodeType.BottomRight;
			if(m_nodeRightCenter.HitTest(pt))
				return NodeType.RightCenter;
			if(m_nodeLeftCenter.HitTest(pt))
				return NodeType.LeftCenter;
			if(m_nodeBottomCenter.HitTest(pt))
				return NodeType.BottomCenter;
			if(m_nodeTopCenter.HitTest(pt))
				return NodeType.TopCenter;

			return NodeType.None;
		}

		/// <summary>
		/// A null assignment is ignored, so the getter keeps returning the last non-null caption.
		/// </summary>
		public override TextGraphic Input
		{
			get
			{
				return m_Input;
			}

			set
			{
				if(value!=null)
					m_Input = value;
			}
		}

		/// <summary>
		/// Same null guard as Input: m_Label starts non-null and can only be replaced by another
		/// non-null TextGraphic.
		/// </summary>
		public override TextGraphic Label
		{
			get
			{
				return m_Label;
			}

			set
			{
				if(value!=null)
					m_Label = value;
			}
		}

		/// <summary>
		/// Adds the eight handle squares, but not the input marker, as figures of one path. It
		/// rotates the path about this shape's Center when Rotation is non-zero and tests pt
		/// against it, so the point is matched in the same rotated frame that Draw uses.
		/// </summary>
		public override bool HitNode(Point pt)
		{
			bool bReturn = false;
			using (GraphicsPath graphicsPath = new GraphicsPath())
			{
				using (Matrix rotMatrix = new Matrix())
				{
					graphicsPath.AddRectangle(new Rectangle(m_nodeTopLeft.GetPosition(), m_nodeTopLeft.GetSize()));//set nodes
					graphicsPath.AddRectangle(new Rectangle(m_nodeTopRight.GetPosition(), m_nodeTopRight.GetSize()));
					graphicsPath.AddRectangle(new Rectangle(m_nodeBottomLeft.GetPosition(), m_nodeBottomLeft.GetSize()));
					graphicsPath.AddRectangle(new Rectangle(m_nodeBottomRight.GetPosition(), m_nodeBottomRight.GetSize()));
					graphicsPath.AddRectangle(new Rectangle(m_nodeTopCenter.GetPosition(), m_nodeTopCenter.GetSize()));
					graphicsPath.AddRectangle(new Rectangle(m_nodeLeftCenter.GetPosition(), m_nodeLeftCenter.GetSize()));
					graphicsPath.AddRectangle(new Rectangle(m_nodeRightCenter.GetPosition(), m_nodeRightCenter.GetSize()));
					graphicsPath.AddRectangle(new Rectangle(m_nodeBottomCenter.GetPosition(), m_nodeBottomCenter.GetSize()));

					if(this.Rotation != 0)
						rotMatrix.RotateAt(Rotation, this.Center, MatrixOrder.Append);
					
					graphicsPath.Transform(rotMatrix);
					bReturn = graphicsPath.IsVisible(pt);
				}
			}
			return bReturn;
		}

		public override void Draw(Graphics g)
		{
			if(Visible)
			{
				GraphicsContainer container = g.BeginContainer();
				// Rotation is prepended to the current transform, so it turns the shape about its
				// centre before any existing scroll or zoom applies.
				Matrix rotMatrix = g.Transform;
				if(m_Rotation != 0)
				{
					rotMatrix.RotateAt(Rotation, this.Center, MatrixOrder.Prepend);
					g.Transform = rotMatrix;
				}

				Rectangle rec = new Rectangle(X, Y, Width, Height);
				if(Fill)
				{
					using (SolidBrush fillBrush = new SolidBrush(this.FillColor))
					{
						g.FillRectangle(fillBrush, rec);
					}
				}
				using (Pen pen = new Pen(this.LineColor, this.LineWidth))
				{
					g.DrawRectangle(pen, rec);
				}
				m_Label.Selected = this.Selected; 
				m_Label.Focus = this.Focus;
				// Recomputed on each draw so the label follows the shape's current position and
				// size. It is drawn after the fill and outline so it stays on top.
				m_Label.Calculate(g, this, LabelPosition.Bottom);
				m_Label.Draw(g);

				// The input marker and caption appear only for a child with no parents. The marker
				// sits over the middle of the left edge: X=100, Y=50, Height=40 puts its corner at
				// (97, 67). An odd Height such as 41 has Height/2 rounded down to 20.
				if(!HasParents() && this.Child)
				{
					m_nodeInput.X = this.X - 3;
					m_nodeInput.Y = this.Y + this.Height/2 - 3;
					m_nodeInput.Draw(g);
					m_Input.Calculate(g, this, LabelPosition.Left);
					m_Input.Draw(g);					
				}
				// Called before EndContainer so any selection drawing uses the rotated canvas.
				DrawSelected(g);

				g.EndContainer(container); 
			}
		}


		/// <summary>
		/// The base selection drawing runs only when Label returns null; otherwise Draw passes
		/// Selected and Focus to the label, which shows the state itself.
		/// </summary>
		protected override void DrawSelected(Graphics g)
		{
			if(Label==null)
			{
				base.DrawSelected(g);
			}
		}

		protected override void DrawFocused(Graphics g)
		{
			if(Label==null)
			{
				base.DrawFocused(g);
			}
		}

		protected override void ReadSerializationString(XmlNode xNode)
		{
		}
		public override void WriteSerializationString(XmlTextWriter xWriter)
		{
		}
		#endregion
	}
}
