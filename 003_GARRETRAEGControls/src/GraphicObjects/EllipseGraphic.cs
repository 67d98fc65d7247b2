/*
 * Draws an ellipse with an optional fill, a label below it and eight light-gray handle nodes
 * around its bounding box while it is selected. Draw opens a graphics container, prepends any
 * rotation about Center, and then draws the handles, the ellipse and the label before restoring
 * the state. DrawSelected lays out the handles from the current X, Y, Width and Height. HitNode
 * tests a point against those same handle rectangles, so handle hits reflect the layout from the
 * most recent selected draw. When the shape has no parents and Child is set, an input node and a
 * "Requires Input" prompt are drawn on its left side.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GARRETRA.EG.Controls.GraphicObjects
{
	[Serializable]
	public class EllipseGraphic : GraphicObject
	{
		public const String Ellipse_TAG = "EllipseGraphic";

		/// <summary>
		/// Input connector node, 4 by 4 pixels, which is positioned and drawn in Draw only for a
		/// child shape with no parents.
		/// </summary>
		private NodeGraphic	m_nodeInput = new NodeGraphic(0,0,4,4);
		/// <summary>
		/// The eight selection handles are each 4 by 4 and start at the origin; only DrawSelected
		/// moves them, and HitNode relies on those positions.
		/// </summary>
		private NodeGraphic	m_nodeTopLeft = new NodeGraphic(0, 0, 4, 4);
		private NodeGraphic	m_nodeTopRight = new NodeGraphic(0, 0, 4, 4);
		private NodeGraphic	m_nodeBottomLeft = new NodeGraphic(0, 0, 4, 4);
		private NodeGraphic	m_nodeBottomRight = new NodeGraphic(0, 0, 4, 4);
		private NodeGraphic	m_nodeTopCenter = new NodeGraphic(0, 0, 4, 4);
		private NodeGraphic	m_nodeLeftCenter = new NodeGraphic(0, 0, 4, 4);
		private NodeGraphic	m_nodeRightCenter = new NodeGraphic(0, 0, 4, 4);
		private NodeGraphic	m_nodeBottomCenter = new NodeGraphic(0, 0, 4, 4);

		protected TextGraphic	m_Label = new TextGraphic(0, 0, "", new Font( FontFamily.GenericSansSerif, 8.0f), SystemColors.WindowText );
		/// <summary>
		/// Prompt text shown beside the input node; the line break and leading spaces split it over
		/// two lines.
		/// </summary>
		protected TextGraphic	m_Input = new TextGraphic(0, 0, "Requires\r\n    Input", new Font( FontFamily.GenericSansSerif, 8.0f), SystemColors.WindowText );

		public EllipseGraphic()
		{
			m_Type = GraphicType.Ellipse;
		}

		/// <summary>
		/// Builds the shape from XML through the base constructor; unlike the other constructors,
		/// it does not set m_Type here.
		/// </summary>
		public EllipseGraphic(XmlNode xNode) : base(xNode)
		{ 
		}

		public EllipseGraphic(Point graphicPosition)
		{
			SetPosition(graphicPosition);
			m_Type = GraphicType.Ellipse;
		}

		public EllipseGraphic(int posX, int posY)
		{
			SetPosition(new Point(posX, posY));
			m_Type = GraphicType.Ellipse;
		}

		/// <summary>
		/// Every constructor that takes a size or a rotation sets AutoSize to false, while the
		/// position-only ones leave it as the base sets it.
		/// </summary>
		public EllipseGraphic(Point graphicPosition, Size graphicSize)
		{
			SetPosition(graphicPosition);
			SetSize(graphicSize);
			AutoSize = false;
			m_Type = GraphicType.Ellipse;
		}

		public EllipseGraphic(int posX, int posY, Size graphicSize)
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			AutoSize = false;
			m_Type = GraphicType.Ellipse;
		}

		public EllipseGraphic(int posX, int posY, int width, int height)
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			AutoSize = false;
			m_Type = GraphicType.Ellipse;
		}

		public EllipseGraphic(Point graphicPosition, float Rotation)
		{
			SetPosition(graphicPosition);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Ellipse;
		}

		public EllipseGraphic(int posX, int posY, float Rotation)
		{
			SetPosition(new Point(posX, posY));
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Ellipse;
		}

		public EllipseGraphic(Point graphicPosition, Size graphicSize, float Rotation)
		{
			SetPosition(graphicPosition);
			SetSize(graphicSize);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Ellipse;
		}

		public EllipseGraphic(int posX, int posY, Size graphicSize, float Rotation)
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Ellipse;
		}

		public EllipseGraphic(int posX, int posY, int width, int height, float Rotation)
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Ellipse;
		}

		/// <summary>
		/// After the base setup runs, the input node gets an AliceBlue fill and all eight handles
		/// get a LightGray fill.
		/// </summary>
		protected override void Construct()
		{
			base.Construct();
			m_nodeInput.FillColor = Color.AliceBlue;
			m_nodeTopLeft.FillColor = Color.LightGray;
			m_nodeTopRight.FillColor = Color.LightGray;
			m_nodeBottomLeft.FillColor = Color.LightGray;
			m_nodeBottomRight.FillColor = Color.LightGray;
			m_nodeTopCenter.FillColor = Color.LightGray;
			m_nodeLeftCenter.FillColor = Color.LightGray;
			m_nodeRightCenter.FillColor = Color.LightGray;
			m_nodeBottomCenter.FillColor = Color.LightGray;

			m_nodeInput.Fill = true;
			m_nodeTopLeft.Fill = true;
			m_nodeTopRight.Fill = true;
			m_nodeBottomLeft.Fill = true;
			m_nodeBottomRight.Fill = true;
			m_nodeTopCenter.Fill = true;
			m_nodeLeftCenter.Fill = true;
			m_nodeRightCenter.Fill = true;
			m_nodeBottomCenter.Fill = true;
		}

		/// <summary>
		/// Builds one path from the eight handle rectangles, rotates it about Center when Rotation
		/// is nonzero, and reports whether the point lies inside any of them; before the first
		/// selected draw, all the rectangles sit at the origin.
		/// </summary>
		public override bool HitNode(Point pt)
		{
			bool result;

			result = false;
			using (GraphicsPath path = new GraphicsPath())
			using (Matrix transform = new Matrix())
			{
				path.AddRectangle(new Rectangle(m_nodeTopLeft.GetPosition(), m_nodeTopLeft.GetSize()));
				path.AddRectangle(new Rectangle(m_nodeTopRight.GetPosition(), m_nodeTopRight.GetSize()));
				path.AddRectangle(new Rectangle(m_nodeBottomLeft.GetPosition(), m_nodeBottomLeft.GetSize()));
				path.AddRectangle(new Rectangle(m_nodeBottomRight.GetPosition(), m_nodeBottomRight.GetSize()));
				path.AddRectangle(new Rectangle(m_nodeTopCenter.GetPosition(), m_nodeTopCenter.GetSize()));
				path.AddRectangle(new Rectangle(m_nodeLeftCenter.GetPosition(), m_nodeLeftCenter.GetSize()));
				path.AddRectangle(new Rectangle(m_nodeRightCenter.GetPosition(), m_nodeRightCenter.GetSize()));
				path.AddRectangle(new Rectangle(m_nodeBottomCenter.GetPosition(), m_nodeBottomCenter.GetSize()));

				if (Rotation != 0.0F)
					transform.RotateAt( Rotation, Center, MatrixOrder.Append );

				path.Transform(transform);

				result = path.IsVisible( pt );
			}

			return result;
		}

		public override TextGraphic	Input{
			get { return m_Input; }
			// A null assignment is ignored, so the current text graphic is kept.
			set { if (value != null) m_Input = value; }
		}

		public override TextGraphic	Label{
			get { return m_Label; }
			set { if (value != null) m_Label = value; }
		}

		public override void Draw(Graphics g)
		{
			if (Visible)
			{
				GraphicsContainer grfxState;
				Matrix transform;

				// The container scopes the rotation set below, so EndContainer undoes it and later
				// shapes drawn on g are not rotated.
				grfxState = g.BeginContainer();
				transform = g.Transform;

				if (m_Rotation != 0.0F) 
				{
	                // Prepend applies the rotation in the shape's own coordinates before the
	                // existing transform, so it pivots on Center even when g is already scaled or
	                // translated.
	                transform.RotateAt(Rotation, Center, MatrixOrder.Prepend );
					g.Transform = transform;
				}
				// The handles are drawn before the ellipse, so the ellipse outline paints over
				// them.
				DrawSelected(g);

				DrawFocused(g);

				Rectangle r = new Rectangle(X, Y, Width, Height);
				if (Fill == true)
				{
					using (SolidBrush fb = new SolidBrush(FillColor))
					g.FillEllipse(fb, r);
				}

				using (Pen p = new Pen(LineColor, LineWidth))
					g.DrawEllipse(p, r);

				m_Label.Selected = Selected;
				m_Label.Focus = Focus;
				// The label mirrors the shape's selected and focused state and is placed beneath
				// the shape using the current graphics.
				m_Label.Calculate(g, this, LabelPosition.Bottom );
				m_Label.Draw(g);

				// Example: X=10, Y=20 and Height=30 place the 4-pixel input node at (7, 32), so it
				// straddles the left edge at mid-height.
				if (!HasParents() && Child) {
					m_nodeInput.X = X - 3;
					m_nodeInput.Y = Y + Height / 2 - 3;

					m_nodeInput.Draw(g);

					m_Input.Calculate(g, this, LabelPosition.Left );
					m_Input.Draw(g);
				}

				g.EndContainer(grfxState);

			}
		}

		/// <summary>
		/// Each 4-pixel handle is placed 2 pixels up and to the left of its anchor so it is
		/// centered on that anchor; for example, X=10, Y=20, Width=40 and Height=30 put the
		/// top-right handle at (48, 18) and the right-center handle at (48, 33), with Width/2 and
		/// Height/2 using integer division.
		/// </summary>
		protected override void DrawSelected(Graphics g)
		{
			if (Selected)
			{
				// Top Left Node
				m_nodeTopLeft.X = X - 2;
				m_nodeTopLeft.Y = Y - 2;
				m_nodeTopLeft.Draw(g);

				// Top Right Node
				m_nodeTopRight.X = X + Width - 2;
				m_nodeTopRight.Y = Y - 2;
				m_nodeTopRight.Draw(g);

				// Bottom Left Node
				m_nodeBottomLeft.X = X - 3;
				m_nodeBottomLeft.Y = Y + Height -2;
				m_nodeBottomLeft.Draw(g);

				// Bottom Right Node
				m_nodeBottomRight.X = X + Width - 2;
				m_nodeBottomRight.Y = Y + Height - 2;
				m_nodeBottomRight.Draw(g);

				// Top Center Node
				m_nodeTopCenter.X = X + Width /2 - 2;
				m_nodeTopCenter.Y = Y - 2;
				m_nodeTopCenter.Draw(g);

				// Left Center Node
				m_nodeLeftCenter.X = X - 2;
				m_nodeLeftCenter.Y = Y + Height /2 - 2;
				m_nodeLeftCenter.Draw(g);

				// Right Center Node
				m_nodeRightCenter.X = X + Width - 2;
				m_nodeRightCenter.Y = Y + Height /2 - 2;
				m_nodeRightCenter.Draw(g);

				// Bottom Center Node
				m_nodeBottomCenter.X = X + Width /2 - 2;
				m_nodeBottomCenter.Y = Y + Height - 2;
				m_nodeBottomCenter.Draw(g);
			}
		}
	}
}
