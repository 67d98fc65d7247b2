/*
 * Draws a small ellipse that fills the rectangle given by X, Y, Width and Height, optionally
 * rotated about Center, and answers whether a point falls on it. The constructors fix position,
 * size and rotation through the base class setters and tag the object as GraphicType.Node. Any
 * constructor given a size or a rotation also turns AutoSize off. RectangleGraphic and TaskGraphic
 * hold 4×4 instances as handles and markers and call HitTest and Draw on them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace GARRETRA.EG.Controls.GraphicObjects
{
	/// <summary>
	/// Summary description for NodeGraphic.
	/// </summary>
	[Serializable]
	public class NodeGraphic : GraphicObject
	{

		#region Consts and Constructors
		public const string NODE_TAG="NodeGraphic";

		public NodeGraphic():base()
		{
			m_Type = GraphicType.Node;
		}

		/// <summary>
		/// Leaves m_Type as base(xNode) sets it, while the other constructors assign
		/// GraphicType.Node.
		/// </summary>
		protected NodeGraphic(XmlNode xNode):base(xNode)
		{
		}

		public NodeGraphic(Point graphicPosition):base()
		{
			SetPosition(graphicPosition);
			m_Type = GraphicType.Node;
		}
		public NodeGraphic(int posX, int posY):base()
		{
			SetPosition(new Point(posX, posY));
			m_Type = GraphicType.Node;
		}


		public NodeGraphic(Point graphicPosition, Size graphicSize):base()
		{
			SetPosition(graphicPosition);
			SetSize(graphicSize);
			AutoSize = false;
			m_Type = GraphicType.Node;
		}
		public NodeGraphic(int posX, int posY, Size graphicSize):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			AutoSize = false;
			m_Type = GraphicType.Node;
		}
		public NodeGraphic(int posX, int posY, int width, int height):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			AutoSize = false;
			m_Type = GraphicType.Node;
		}


		public NodeGraphic(Point graphicPosition, float Rotation):base()
		{
			SetPosition(graphicPosition);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Node;
		}
		public NodeGraphic(int posX, int posY, float Rotation):base()
		{
			SetPosition(new Point(posX, posY));
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Node;
		}


		public NodeGraphic(Point graphicPosition, Size graphicSize, float Rotation):base()
		{
			SetPosition(graphicPosition);
			SetSize(graphicSize);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Node;
		}
		public NodeGraphic(int posX, int posY, Size graphicSize, float Rotation):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Node;
		}
		public NodeGraphic(int posX, int posY, int width, int height, float Rotation):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Node;
		}
		#endregion

		#region methods

		/// <summary>
		/// Builds the bounding rectangle as a path and rotates it about Center with a fresh
		/// identity matrix when Rotation is non-zero. It then tests pt against the result, so the
		/// hit area is the whole rotated rectangle, corners included, rather than the drawn
		/// ellipse. With Rotation 0 the identity matrix leaves the path unchanged.
		/// </summary>
		public override bool HitTest(Point pt)
		{
			bool bReturn = false;
			using (GraphicsPath graphicsPath = new GraphicsPath())
			{
				using (Matrix rotMatrix = new Matrix())
				{
					graphicsPath.AddRectangle(new Rectangle(X, Y, Width, Height));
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
				// The container saves the graphics state and EndContainer below restores it, so
				// the rotation written into g.Transform does not carry over to whatever is drawn
				// next.
				GraphicsContainer container = g.BeginContainer();
				Matrix rotMatrix = g.Transform;
				if(m_Rotation != 0)
				{
					rotMatrix.RotateAt(Rotation, this.Center, MatrixOrder.Prepend);
					g.Transform = rotMatrix;
				}

				Rectangle rec = new Rectangle(X, Y, Width, Height);
				// The fill is painted before the outline so the pen stroke stays visible on top of
				// it.
				if(Fill)
				{
					using (SolidBrush fillBrush = new SolidBrush(this.FillColor))
					{
						g.FillEllipse(fillBrush, rec);
					}
				}
				using (Pen pen = new Pen(this.LineColor, this.LineWidth))
				{
					g.DrawEllipse(pen, rec);
				}
				g.EndContainer(container); 
			}
		}
		#endregion
	}
}
