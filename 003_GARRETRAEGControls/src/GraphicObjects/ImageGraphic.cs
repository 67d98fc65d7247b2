using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace GARRETRA.EG.Controls.GraphicObjects
{
	/// <summary>
	/// Provides the interface for extracting an image from a graphic object, based on whether it
	/// stores a URL or encapsulates an image.
	/// </summary>
	[Serializable]
	public abstract class ImageGraphic:GraphicObject
	{
		/// <summary>
		/// XML Tag.
		/// </summary>
		public const string IMAGE_TAG = "ImageGraphic";
		/// <summary>
		/// Retrieves the current image, based on whether the image is a link or an embedded
		/// image object. (This function is for internal use.)
		/// </summary>
		/// <returns>
		/// An image object.
		/// </returns>
		public abstract Image GetImage();


		/// <summary>
		/// Default Constructor.
		/// </summary>
		public ImageGraphic():base()
		{
		}

		/// <summary>
		/// Constructs an image graphic from an existing XML file/URL.
		/// </summary>
		/// <param name="xNode">
		/// An XML root node pointed to a supported image.
		/// </param>
		protected ImageGraphic(XmlNode xNode):base()
		{
			// A virtual call from a constructor: a derived override runs before the derived
			// constructor body, and m_Type stays unset since this path never sets it.
			ReadSerializationString(xNode);
		}
	}


	/// <summary>
	/// Implements a GraphicObject that represents an image stored externally from the
	/// client or server application. This object only stores a reference to the image,
	/// the operating system will perform the retrieval process. The image retrievel process is
	/// fully cached. (Saves the image to a local temporary directory.)
	/// </summary>
	[Serializable]
	public class LinkedImageGraphic:ImageGraphic
	{
		#region Data and Construction

		/// <summary>
		/// XML image tag.
		/// </summary>
		public const string LINKEDIMAGE_TAG = "LinkedImageGraphic";
		/// <summary>
		/// The image path to load the image from.
		/// </summary>
		protected string m_ImagePath;
		/// <summary>
		/// A field that is not serialized that hold the image in a local temporary location.
		/// </summary>
		[NonSerialized]
		protected Image m_DefaultImage;
		/// <summary>
		/// Default Constructor.
		/// </summary>
		public LinkedImageGraphic():base()
		{
			// Size, position and path stay at their defaults until set.
			m_Type=GraphicType.LinkedImage;
		}
		/// <summary>
		/// Constructs an image graphic from an existing XML file/URL 
		/// </summary>
		/// <param name="xNode">
		/// An XML root node file that has in-valid formatting in XML text.
		/// </param>
		public LinkedImageGraphic(XmlNode xNode):base(xNode)
		{
		}
		/// <summary>
		/// Constructs a image graphic based on a point value (upper-left point of the graphic object).
		/// </summary>
		/// <param name="graphicPosition">
		/// A point containing the x and y coordinates (translated to the respective values.
		/// </param>
		/// <param name="ImagePath"></param>
		public LinkedImageGraphic(Point graphicPosition, string ImagePath):base()
		{

			this.SetPosition(graphicPosition);
			this.ImagePath = ImagePath;
			m_Type = GraphicType.LinkedImage;
		}
		/// <summary>
		/// Constructs a image graphic based on point values (upper-left point of the graphic object).
		/// </summary>
		/// <param name="posX">
		/// An x-coordinate.
		/// </param>
		/// <param name="posY">
		/// A y-coordinate.
		/// </param>
		/// <param name="ImagePath">
		/// The location of the external image.
		/// </param>
		public LinkedImageGraphic(int posX, int posY, string ImagePath):base()
		{
			this.SetPosition(new Point(posX, posY));
			this.ImagePath = ImagePath;
			m_Type = GraphicType.LinkedImage;

		}
		/// <summary>
		/// Constructs an image graphic based on a point value (upper-left point of the graphic
		/// object, and Size value. 
		/// </summary>
		/// <param name="graphicPosition">
		/// A point containing the x and y coordinates.
		/// </param>
		/// <param name="graphicSize">
		/// A Size object containing the width and height coordinates.
		/// </param>
		/// <param name="ImagePath">
		/// The location of the external image.
		/// </param>
		public LinkedImageGraphic(Point graphicPosition, Size graphicSize, string ImagePath):base()
		{

			this.SetPosition(graphicPosition);
			this.SetSize(graphicSize);
			this.ImagePath = ImagePath;
			// A given size is kept; AutoSize off stops Draw from resizing to the image.
			this.AutoSize = false;
			m_Type = GraphicType.LinkedImage;
		}
		/// <summary>
		/// Constructs an image graphic based on a point value (upper-left point of the graphic object, and
		/// Size value. 
		/// </summary>
		/// <param name="posX">
		/// An x-coordinate.
		/// </param>
		/// <param name="posY">
		/// A y-coordinate.
		/// </param>
		/// <param name="graphicSize">
		/// A Size object containing the width and height coordinates.
		/// </param>
		/// <param name="ImagePath">
		/// The location of the external image.
		/// </param>
		public LinkedImageGraphic(int posX, int posY, Size graphicSize, string ImagePath):base()
		{
			this.SetPosition(new Point(posX, posY));
			this.SetSize(graphicSize);
			this.ImagePath = ImagePath;
			this.AutoSize = false;
			m_Type = GraphicType.LinkedImage;
		}
		/// <summary>
		/// Constructs an image graphic based on four values which refer to the upper-left point in the
		/// graphic, and height and width values.
		/// </summary>
		/// <param name="posX">
		/// An x-coordinate.
		/// </param>
		/// <param name="posY">
		/// A y-coordinate.
		/// </param>
		/// <param name="width">
		/// Horizontal size in pixels.
		/// </param>
		/// <param name="height">
		/// Vertical size in pixels.
		/// </param>
		/// <param name="ImagePath">
		/// Path to the image file.
		/// </param>
		public LinkedImageGraphic(int posX, int posY, int width, int height, string ImagePath):base()
		{
			this.SetPosition(new Point(posX, posY));	 
			this.SetSize(new Size(width, height));
			this.ImagePath = ImagePath;
			this.AutoSize = false;
			m_Type = GraphicType.LinkedImage;
		}
		/// <summary>
		/// Constructs an image graphic based a point value (upper-left point of the graphic object), and a
		/// rotation value. The default image size is used.
		/// </summary>
		/// <param name="grahicPosition">
		/// A point containing the x and y coordinates.
		/// </param>
		/// <param name="Rotation">
		/// A rotation value in degrees.
		/// </param>
		/// <param name="ImagePath">
		/// The location of the external image.
		/// </param>
		public LinkedImageGraphic(Point grahicPosition, float Rotation, string ImagePath):base()
		{
			this.SetPosition(grahicPosition);
			// The Rotation setter throws for values of 360 or more before the path is stored.
			this.Rotation = Rotation;
			this.ImagePath = ImagePath;
			this.AutoSize = false;	
			m_Type = GraphicType.LinkedImage;
		}
		/// <summary>
		/// Constructs an image graphic based on point value (upper-left point of the graphic
		/// object), and a rotation value. The default image size is used.
		/// </summary>
		/// <param name="posX">
		/// An x-coordinate.
		/// </param>
		/// <param name="posY">
		/// A y-coordinate.
		/// </param>
		/// <param name="Rotation">
		/// A rotation value in degreees.
		/// </param>
		/// <param name="ImagePath">
		/// The location of the external image.
		/// </param>
		public LinkedImageGraphic(int posX, int posY, float Rotation, string ImagePath):base()
		{
			this.SetPosition(new Point(posX, posY));
			this.Rotation = Rotation;
			this.ImagePath = ImagePath;
			this.AutoSize = false;
			m_Type = GraphicType.LinkedImage;
		}
		/// <summary>
		/// Constructs an image graphic based on a point value (upper-left point of the graphic object), 
		/// Size value, and a rotation value.
		/// </summary>
		/// <param name="grahicPosition">
		/// A point containing the x and y coordinates.
		/// </param>
		/// <param name="graphicSize">
		/// A Size object containing the width and height coordinates.
		/// </param>
		/// <param name="Rotation">
		/// A rotation value in degrees.
		/// </param>
		/// <param name="ImagePath">
		/// The location of the external image.
		/// </param>
		public LinkedImageGraphic(Point grahicPosition, Size graphicSize, float Rotation, string ImagePath):base()
		{
			this.SetPosition(grahicPosition);
			this.SetSize(graphicSize);
			// Set before Rotation, unlike the other overloads, so the type is set even if the
			// Rotation setter throws.
			m_Type = GraphicType.LinkedImage;
			this.Rotation = Rotation;
			this.ImagePath = ImagePath;
			this.AutoSize = false;
		}
		/// <summary>
		/// Constructs an image graphic based on a point value (upper-left point of the graphic object), 
		/// Size value, and a rotation value. 
		/// </summary>
		/// <param name="posX">
		/// An x-coordinate.
		/// </param>
		/// <param name="posY">
		/// A y-coordinate.
		/// </param>
		/// <param name="graphicSize">
		/// A Size object containing the width and height coordinates.
		/// </param>
		/// <param name="Rotation">
		/// A rotation value in degrees.
		/// </param>
		/// <param name="ImagePath">
		/// The location of the external image.
		/// </param>
		public LinkedImageGraphic(int posX, int posY, Size graphicSize, float Rotation, string ImagePath):base()
		{
			this.SetPosition(new Point(posX, posY));
			this.SetSize(graphicSize);
			this.Rotation = Rotation;
			this.ImagePath = ImagePath;
			this.AutoSize = false;
			m_Type = GraphicType.LinkedImage;
		}
		/// <summary>
		/// Constructs an image graphic based on four values which refer to the upper-left point in the
		/// graphic, height, width value, and rotation value.
		/// </summary>
		/// <param name="posX">
		/// An x-coordinate.
		/// </param>
		/// <param name="posY">
		/// A y-coordinate.
		/// </param>
		/// <param name="width">
		/// Horizontal size in pixesl.
		/// </param>
		/// <param name="height">
		/// Vertical size in pixels.
		/// </param>
		/// <param name="Rotation">
		/// Rotation in degrees.
		/// </param>
		/// <param name="ImagePath">
		/// Path to the image file.
		/// </param>
		public LinkedImageGraphic(int posX, int posY, int width, int height, float Rotation, string ImagePath):base()
		{
			this.SetPosition(new Point(posX, posY));	 
			this.SetSize(new Size(width, height));
			this.Rotation = Rotation;
			this.ImagePath = ImagePath;
			this.AutoSize = false;
			m_Type = GraphicType.LinkedImage;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Returns an image from from either a local directory or via a URL. This method attempts
		/// to cache the image locally.
		/// </summary>
		/// <returns>
		/// A cached image.
		/// </returns>
		public override Image GetImage()
		{		
			try
			{
				// The bitmap is loaded only once per path; a failed load leaves the field null, so
				// each draw tries again.
				if(m_DefaultImage == null)				
					m_DefaultImage = new Bitmap(m_ImagePath);				
				return(m_DefaultImage);
			}
			catch(Exception e)
			{
				// A bad path or unreadable file gives null instead of an exception; Draw then
				// skips the image.
				System.Diagnostics.Trace.WriteLine(e.Message);
				return(null);
			}
		}

		#endregion

		#region Properties
		/// <value>
		/// Sets or gets the Image Path. 
		/// </value>
		public string ImagePath
		{
			set
			{
				// Setting a new path drops the cached image, so the next GetImage reads the new
				// file.
				if(value != m_ImagePath)
				{
					m_ImagePath = value;
					m_DefaultImage = null;
				}
			}
			get
			{
				return(m_ImagePath);
			}
		}

		#endregion
		/// <summary>
		/// Draws the image on the graphics object.
		/// </summary>
		/// <param name="g">
		/// Graphics object reverence.
		/// </param>
		public override void Draw(Graphics g)
		{
			if(Visible)
			{
				// The container removes the rotation after drawing so other objects are not
				// rotated.
				GraphicsContainer state = g.BeginContainer();

					
				
				// This copy of the transform has the collection's zoom scale in it, so the
				// rotation is prepended and applied before the scale.
				Matrix mat = g.Transform;
				if(m_Rotation != 0)
				{					
					mat.RotateAt(m_Rotation, Center, MatrixOrder.Prepend);			
					g.Transform = mat;
				}

				Image i = GetImage();
				if(i != null)
				{
					if(this.AutoSize)
					{
						// Pixels over the image's dpi gives inches, times the collection's dpi:
						// 144 px at 96 dpi on a 72 dpi canvas gives 108; Container must not be
						// null.
						int newWidth = (int)(((double)i.Width / (double)i.HorizontalResolution) * (double)Container.HorizontalResolution);
						int newHeight = (int)(((double)i.Height / (double)i.VerticalResolution) * (double)Container.VerticalResolution);
						Height = newHeight;
						Width = newWidth;
					}
					// One pixel is added each way, so the image fills to the edges of its bounds.
					g.DrawImage(i, this.X, this.Y, Width + 1, Height + 1);
				}
				// Drawn inside the rotated container, so the selection outline turns with the
				// image.
				DrawSelected(g);

				g.EndContainer(state);
			}			
		}
	}
}
