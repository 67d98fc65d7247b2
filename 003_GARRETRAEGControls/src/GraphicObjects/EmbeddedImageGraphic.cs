/*
 * An image graphic that keeps a default image plus a darkened copy shown while selected, and draws
 * whichever matches the selection state. Assigning DefaultImage also builds SelectedImage, so
 * every constructor that receives a non-null image ends up with both. Draw rotates the surface
 * about Center inside a graphics container, takes the image from GetImage, and in AutoSize mode
 * first resizes the graphic to the image's physical size at the container's resolution.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Drawing.Drawing2D;

namespace GARRETRA.EG.Controls.GraphicObjects
{
	[Serializable]
	public class EmbeddedImageGraphic : ImageGraphic
	{
		public const string	EMBEDDEDIMAGE_TAG = "EmbeddedImageGraphic";

		protected Image		m_DefaultImage;
		/// <summary>
		/// Normally produced by the DefaultImage setter; it can be replaced through SelectedImage,
		/// and it is not rebuilt unless DefaultImage is assigned again.
		/// </summary>
		protected Image		m_SelectedImage;


		public EmbeddedImageGraphic()
		{
			m_Type = GraphicType.EmbeddedImage;
		}

		public EmbeddedImageGraphic(XmlNode xNode)
			: base(xNode)
		{
		}

		public EmbeddedImageGraphic(Point graphicPosition, Image startingImage)
		{
			SetPosition(graphicPosition);
			// Assigning through the DefaultImage setter also builds SelectedImage.
			if (startingImage != null) DefaultImage = startingImage;
			m_Type = GraphicType.EmbeddedImage;
		}

		public EmbeddedImageGraphic(int posX, int posY, Image startingImage)
		{
			SetPosition(new Point(posX, posY));
			if (startingImage != null) DefaultImage = startingImage;
			m_Type = GraphicType.EmbeddedImage;
		}

		public EmbeddedImageGraphic(Point graphicPosition, Size graphicSize, Image startingImage)
		{
			SetPosition(graphicPosition);
			SetSize(graphicSize);
			if (startingImage != null) DefaultImage = startingImage;
			// Turning AutoSize off keeps the size given here; otherwise Draw would overwrite Width
			// and Height from the image.
			AutoSize = false;
			m_Type = GraphicType.EmbeddedImage;
		}

		public EmbeddedImageGraphic(int posX, int posY, Size graphicSize, Image startingImage)
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			if (startingImage != null) DefaultImage = startingImage;
			AutoSize = false;
			m_Type = GraphicType.EmbeddedImage;
		}

		/// <summary>
		/// With a null image, DefaultImage stays unset, so GetImage returns null and Draw renders
		/// nothing until an image is assigned.
		/// </summary>
		public EmbeddedImageGraphic(int posX, int posY, int width, int height)
			: this(posX, posY, width, height, null)
		{
		}

		public EmbeddedImageGraphic(int posX, int posY, int width, int height, Image startingImage)
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			if (startingImage != null) DefaultImage = startingImage;
			AutoSize = false;
			m_Type = GraphicType.EmbeddedImage;
		}
		public EmbeddedImageGraphic(Point grahicPosition, float Rotation, Image startingImage)
		{
			SetPosition(grahicPosition);
			// The parameter shadows the property, so this.Rotation is needed to reach the
			// property.
			this.Rotation = Rotation;
			if (startingImage != null) DefaultImage = startingImage;
			AutoSize = false;
			m_Type = GraphicType.EmbeddedImage;

		}

		public EmbeddedImageGraphic(int posX, int posY, float Rotation, Image startingImage)
		{
			SetPosition(new Point(posX, posY));
			this.Rotation = Rotation;
			if (startingImage != null) DefaultImage = startingImage;
			AutoSize = false;
			m_Type = GraphicType.EmbeddedImage;

		}
		public EmbeddedImageGraphic(Point grahicPosition, Size graphicSize, float Rotation,  Image startingImage)
		{
			SetPosition(grahicPosition);
			SetSize(graphicSize);
			this.Rotation = Rotation;
			if (startingImage != null) DefaultImage = startingImage;
			AutoSize = false;
			m_Type = GraphicType.EmbeddedImage;
		}

		public EmbeddedImageGraphic(int posX, int posY, Size graphicSize, float Rotation, Image startingImage)
		{
			SetPosition(new Point(posX, posY));
			SetSize(graphicSize);
			this.Rotation = Rotation;
			if (startingImage != null) DefaultImage = startingImage;
			AutoSize = false;
			m_Type = GraphicType.EmbeddedImage;
		}

		public EmbeddedImageGraphic(int posX, int posY, int width, int height, float Rotation,  Image startingImage)
		{
			SetPosition(new Point(posX, posY));
			SetSize(new Size(width, height));
			this.Rotation = Rotation;
			if (startingImage != null) DefaultImage = startingImage;
			AutoSize = false;
			m_Type = GraphicType.EmbeddedImage;
		}
		public Image DefaultImage
		{
			get { return m_DefaultImage; }
			set
			{
				// The constructors skip this setter when the image is null, since the Bitmap copy
				// below needs a source image.
				m_DefaultImage = value;
				// auto-create the "selected" version
				// by darkening the original
				Bitmap	b = new Bitmap(m_DefaultImage);
				for (int i = 0; i < b.Width; i++)
				{
					for (int j = 0; j < b.Height; j++)
					{
						Color c = b.GetPixel(i, j);
						b.SetPixel(i, j, Color.FromArgb(c.A, Math.Max(c.R-64, 0), Math.Max(c.G-64, 0), Math.Max(c.B-64, 0)));
					}
				}
				SelectedImage = b;
			}
		}

		public Image SelectedImage
		{
			get { return m_SelectedImage; }
			set { m_SelectedImage = value; }
		}

		public override Image GetImage()
		{
			// The selection state alone decides which of the two images is drawn.
			if (!Selected)
			{
				return DefaultImage;
			}
			else
			{
				return SelectedImage;
			}
		}

		public override void Draw(Graphics g)
		{
			//	don't draw this element if not visible:
			if (Visible)
			{
				// The rotation set below is undone by EndContainer, so later drawing on g is not
				// rotated.
				GraphicsContainer contImage = g.BeginContainer(); 
				Matrix imageTransform = g.Transform;
				if (m_Rotation!= 0)
				{
					// Rotation is prepended about Center, so it applies before any transform already
					// on the surface.
					imageTransform.RotateAt(m_Rotation , Center, MatrixOrder.Prepend);
					g.Transform = imageTransform;
				}
				Image img = GetImage();
				if (img != null)
				{
					if (this.AutoSize)//this ignores the width and height properties defined in the inheritedcode
					{
						// Converts pixels to the container's resolution, e.g. a 300-pixel-wide
						// image at 300 dpi drawn on a 96 dpi container gets Width 96.
						int width = (int)((float)img.Width / img.HorizontalResolution * Container.HorizontalResolution);
						int height = (int)((float)img.Height / img.VerticalResolution * Container.VerticalResolution);
						this.Height = height;
						this.Width = width;
					}
					g.DrawImage(img, X, Y, Width, Height);
				}
				g.EndContainer(contImage);
			}
		}
	}
}
