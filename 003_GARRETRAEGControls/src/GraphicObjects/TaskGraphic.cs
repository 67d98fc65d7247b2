/*
 * Draws a task box: a RectangleGraphic with an optional border, two stacked 32×32 images in its
 * top-left corner, the inherited bottom label and input marker, and the arrows that lead into it
 * from other graphics. SetImage and SetOverlayImage load the two images, and Code and Log hold two
 * strings returned unchanged. Draw paints selection and focus first, then fill, border, images,
 * label and marker inside a rotated graphics container. The incoming arrows are drawn after the
 * container closes. WriteSerializationString saves the shape's settings, label text and string tag
 * as one XML element.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace GARRETRA.EG.Controls.GraphicObjects
{
	/// <summary>
	/// Summary description for TaskGraphic.
	/// </summary>
	[Serializable]
	public class TaskGraphic : RectangleGraphic
	{

		#region Consts and Constructors
		public const string TASK_TAG = "TaskGraphic";
		/// <summary>
		/// The overlay is drawn after the main image at the same spot, so its opaque pixels cover
		/// it.
		/// </summary>
		protected EmbeddedImageGraphic				m_ImageGraphic = new EmbeddedImageGraphic(0, 0, 32, 32);
		protected EmbeddedImageGraphic				m_ImageOverlayGraphic = new EmbeddedImageGraphic(0, 0, 32, 32);

		protected int m_jobID = 0;
		protected string m_logID = string.Empty;
		protected string m_codeID = string.Empty;
		public TaskGraphic():base()
		{
			m_Type = GraphicType.Task;
		}

		public TaskGraphic(XmlNode xNode):base(xNode)
		{
		}

		public TaskGraphic(Point graphicPosition):base()
		{
			SetPosition(graphicPosition);
			m_Type = GraphicType.Task;
		}
		public TaskGraphic(int posX, int posY):base()
		{
			SetPosition(new Point(posX, posY));
			m_Type = GraphicType.Task;
		}


		public TaskGraphic(Point graphicPosition, Size graphicSize):base()
		{
			SetPosition(graphicPosition);
			SetSize(graphicSize);
			AutoSize = false;
			m_Type = GraphicType.Task;
		}
		public TaskGraphic(int posX, int posY, Size graphicSize):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			AutoSize = false;
			m_Type = GraphicType.Task;
		}
		public TaskGraphic(int posX, int posY, int width, int height):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			AutoSize = false;
			m_Type = GraphicType.Task;
		}


		public TaskGraphic(Point graphicPosition, float Rotation):base()
		{
			SetPosition(graphicPosition);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Task;
		}
		public TaskGraphic(int posX, int posY, float Rotation):base()
		{
			SetPosition(new Point(posX, posY));
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Task;
		}


		public TaskGraphic(Point graphicPosition, Size graphicSize, float Rotation):base()
		{
			SetPosition(graphicPosition);
			SetSize(graphicSize);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Task;
		}
		public TaskGraphic(int posX, int posY, Size graphicSize, float Rotation):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Task;
		}
		public TaskGraphic(int posX, int posY, int width, int height, float Rotation):base()
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			AutoSize = false;
			this.Rotation = Rotation;
			m_Type = GraphicType.Task;
		}
		#endregion

		/// <summary>
		/// Code element guid (if this node is associated with an actual code node)
		/// </summary>
		public string Code
		{
			get
			{
				return this.m_codeID;
			}
			// Stored as given, null included; the field starts as string.Empty.
			set
			{
				this.m_codeID = value;
			}
		}

		public string Log
		{
			get
			{
				return this.m_logID;
			}
			set
			{
				this.m_logID = value;
			}
		}


		///<summary>
		///Must call this public method to set the Image on the graphic. 
		///</summary>
		public virtual void SetImage(Image image)
		{
			m_ImageGraphic.DefaultImage = image;
		}
		/// <summary>
		/// The icon is converted at whatever size it carries, whereas SetOverlayImage first asks
		/// for the 32×32 version.
		/// </summary>
		public virtual void SetImage(Icon icon)
		{
			m_ImageGraphic.DefaultImage = icon.ToBitmap();
		}
		public virtual void SetOverlayImage(Image image)
		{
			m_ImageOverlayGraphic.DefaultImage = image;
		}
		public virtual void SetOverlayImage(Icon icon)
		{
			// new Icon(icon, 32, 32) picks the icon image closest to 32×32, matching the 32×32
			// overlay box, before converting it to a bitmap.
			Icon temp = new Icon(icon,32,32);
			m_ImageOverlayGraphic.DefaultImage = temp.ToBitmap();
		}

		#region methods

		public override void Draw(Graphics g)
		{
			if(Visible)
			{
				GraphicsContainer container = g.BeginContainer();
				Matrix rotMatrix = g.Transform;
				if(m_Rotation != 0)
				{
					rotMatrix.RotateAt(Rotation, this.Center, MatrixOrder.Prepend);
					g.Transform = rotMatrix;
				}
				// Selection and focus drawing come before the fill, so the box is painted over
				// whatever they draw inside its bounds.
				DrawSelected(g);
				DrawFocused(g);

				Rectangle rec = new Rectangle(X, Y, Width, Height);
				if(Fill)
				{
					using (SolidBrush fillBrush = new SolidBrush(this.FillColor))
					{
						g.FillRectangle(fillBrush, rec);
					}
				}
				// Unlike RectangleGraphic, the outline is drawn only when Border is set.
				if(Border)
				{
					using (Pen pen = new Pen(this.LineColor, this.LineWidth))
					{
						g.DrawRectangle(pen, rec);
					}
				}
				// Both images sit 2 pixels in from the top-left corner, so a box at (100, 50)
				// places them at (102, 52).
				m_ImageGraphic.X = X + 2;
				m_ImageGraphic.Y = Y + 2;
				m_ImageGraphic.Selected = this.Selected;
				m_ImageGraphic.Draw(g);
				m_ImageOverlayGraphic.X = X + 2;
				m_ImageOverlayGraphic.Y = Y + 2;
				m_ImageOverlayGraphic.Selected = this.Selected;
				m_ImageOverlayGraphic.Draw(g);
				m_Label.Selected = this.Selected; 
				m_Label.Focus = this.Focus;
				m_Label.Calculate(g, this, LabelPosition.Bottom);
				m_Label.Draw(g);

				if(!HasParents() && this.Child)
				{
					m_nodeInput.X = this.X - 3;
					m_nodeInput.Y = this.Y + this.Height/2 - 3;
					m_nodeInput.Draw(g);
					m_Input.Calculate(g, this, LabelPosition.Left);
					m_Input.Draw(g);					
				}
				// The container closes before the arrows are drawn, so the box's rotation does not
				// apply to them; their ends are mapped through TransformPoint instead.
				g.EndContainer(container);
 
				foreach(ArrowGraphic arrow in this.Arrows)
				{
					// Draws only arrows coming in from another graphic, running from that
					// graphic's RightCenter to this box's LeftCenter. Arrows with no source or
					// starting at this box are skipped.
					if(arrow.ConnectFrom != null && arrow.ConnectFrom != this)
					{
						arrow.SetStartPosition(arrow.ConnectFrom.TransformPoint(g, arrow.ConnectFrom.RightCenter));
						arrow.SetEndPosition(this.TransformPoint(g, this.LeftCenter));
						arrow.Draw(g);
					}
				}
			}
		}

	public override void WriteSerializationString(XmlTextWriter xWriter)
		{
			xWriter.WriteStartElement(TaskGraphic.TASK_TAG);
			xWriter.WriteElementString(TYPE_TAG, this.m_Type.ToString());
			xWriter.WriteElementString(ID_TAG, this.m_GUID.ToString());
			// Colours are saved by known colour name, and a colour that is not a known colour by its
			// components.
			xWriter.WriteElementString(LINECOLOR_TAG, new ColorConverter().ConvertToInvariantString(this.m_lineColor));
			xWriter.WriteElementString(FILLCOLOR_TAG, new ColorConverter().ConvertToInvariantString(this.m_fillColor));
			// XmlConvert writes numbers and booleans in culture-invariant form, so a rotation of
			// 12.5 is saved as 12.5 whatever the machine's locale.
			xWriter.WriteElementString(LINEWIDTH_TAG, XmlConvert.ToString(this.m_lineWidth));
			xWriter.WriteElementString(FILL_TAG,XmlConvert.ToString(this.m_fill));
			xWriter.WriteElementString(POSX_TAG, XmlConvert.ToString(this.m_Position.X));
			xWriter.WriteElementString(POSY_TAG, XmlConvert.ToString(this.m_Position.Y));
			xWriter.WriteElementString(WIDTH_TAG, XmlConvert.ToString(this.m_Size.Width));
			xWriter.WriteElementString(HEIGHT_TAG, XmlConvert.ToString(this.m_Size.Height));
			xWriter.WriteElementString(ROTATION_TAG, XmlConvert.ToString(this.m_Rotation));
			xWriter.WriteElementString(VISIBLE_TAG, XmlConvert.ToString(this.m_Visible));
			xWriter.WriteElementString(BORDER_TAG, XmlConvert.ToString(this.m_Border));
			xWriter.WriteElementString(AUTOSIZE_TAG, XmlConvert.ToString(this.m_AutoSize));
			xWriter.WriteElementString(REMOVABLE_TAG, XmlConvert.ToString(this.m_Removable));
			xWriter.WriteElementString(CHILD_TAG, XmlConvert.ToString(this.m_Child));
			xWriter.WriteElementString(SELECTED_TAG, XmlConvert.ToString(this.m_Selected));
			
			// Only the label's text is saved, not the TextGraphic itself.
			xWriter.WriteElementString(LABEL_TAG, this.m_Label.Text);
			string str = string.Empty;
			// m_Tag is written only when it is a string. A tag of 42 makes the as-cast yield null,
			// and an empty element is written, just as for a null tag.
			if(this.m_Tag!=null)
				str = this.m_Tag as string;
			xWriter.WriteElementString(ELEMENT_TAG, str!=null?str:string.Empty);
			xWriter.WriteEndElement();
		}
		#endregion
	}
}
