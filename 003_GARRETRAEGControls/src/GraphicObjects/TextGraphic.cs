/*
 * Draws a text label that can sit beside another graphic and show its text in one of three
 * layouts. Setting Text builds two wrappings with a ten-character line limit. The first is a
 * two-line preview with ellipsis flags. The second is a list of chunks of up to ten characters,
 * broken at spaces. Calculate measures the layout that matches the current AutoSize and Focus
 * state and, when given an owner, moves and resizes the label beside it; Draw then centres each
 * line within that width. The selection highlight and the dotted focus frame are painted before
 * the text, so they lie under it.
 */
#region Using Directives
using System;
using System.Collections;
using System.Drawing;
using System.Xml;
using System.Drawing.Drawing2D;
#endregion

namespace GARRETRA.EG.Controls.GraphicObjects
{
  #region TextGraphic class
  /// <summary>
  /// Text Graphic created by default.
  /// You can inherit from this one for your own graphics.
  /// Overide the methods you need for your graphic. 
  /// Always call in the very first line the base class method.
  /// </summary>
  /// <example>
  /// Example:
  /// <code>
  /// public override void Draw(Graphics graphics)
  /// {
  ///   base.Draw(graphics);
  /// }
  /// </code>
  /// </example>
  public class TextGraphic : GraphicObject
  {
    /// <summary>
    /// Nine 4 by 4 node handles start at the origin; Construct later gives each one a fill colour.
    /// </summary>
    private NodeGraphic m_nodeInput = new NodeGraphic(0,0,4,4);
    private NodeGraphic m_nodeTopLeft = new NodeGraphic(0,0,4,4);
    private NodeGraphic m_nodeTopRight = new NodeGraphic(0,0,4,4);
    private NodeGraphic m_nodeBottomLeft = new NodeGraphic(0,0,4,4);
    private NodeGraphic m_nodeBottomRight = new NodeGraphic(0,0,4,4);
    private NodeGraphic m_nodeTopCenter = new NodeGraphic(0,0,4,4);
    private NodeGraphic m_nodeLeftCenter = new NodeGraphic(0,0,4,4);
    private NodeGraphic m_nodeRightCenter = new NodeGraphic(0,0,4,4);
    private NodeGraphic m_nodeBottomCenter = new NodeGraphic(0,0,4,4);

    public const string TEXT_TAG = "TextGraphic";
    protected Font m_Font;
    protected string m_Text = string.Empty;
    /// <summary>
    /// The full wrapping shown while focused: one string per chunk of at most ten characters,
    /// rebuilt by the Text setter.
    /// </summary>
    protected ArrayList m_DisplayText = new ArrayList();
    /// <summary>
    /// The first and second preview lines, shown when AutoSize is on and the label is not focused;
    /// the second stays empty when everything fits on one line.
    /// </summary>
    protected string m_DisplayText1 = string.Empty;
    protected string m_DisplayText2 = string.Empty;
    /// <summary>
    /// Set when the matching preview line was cut short, so Draw replaces its last character with
    /// "...".
    /// </summary>
    protected bool m_DisplayEllipse1 = false;
    protected bool m_DisplayEllipse2 = false;
    protected Color m_Color = Color.Black;
    

    public TextGraphic()
      : base()
    {
      m_Type = GraphicType.Text;
    }
    public TextGraphic(XmlNode xNode)
      : base(xNode)
    { }
    public TextGraphic(Point graphicPosition, string text, Font textFont, Color textColor)
      : base()
    {
      SetPosition(graphicPosition);
      Font = textFont;
      Text = text;
      Color = textColor;
      m_Type = GraphicType.Text;
    }
    public TextGraphic(int posX, int posY, string text, Font textFont, Color textColor)
      : base()
    {
      SetPosition(new Point(posX, posY));
      Font = textFont;
      Text = text;
      Color = textColor;
      m_Type = GraphicType.Text;
    }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="graphicPosition">Position of the graphic</param>
    /// <param name="text">Text to display in the graphic</param>
    /// <param name="textFont">Text's font to use</param>
    /// <param name="textColor">Color of the text displayed</param>
    public TextGraphic(Point graphicPosition, string text, Font textFont, Color textColor, float Rotation)
      : base()
    {
      SetPosition(graphicPosition);
      Font = textFont;
      Text = text;
      Color = textColor;
      // The parameter shadows the property, so the property must be named through this to be
      // assigned.
      this.Rotation = Rotation;
      m_Type = GraphicType.Text;
    }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="posX">X Position of the graphic</param>
    /// <param name="posY">Y position of the graphic</param>
    /// <param name="text">Text to display in the graphic</param>
    /// <param name="textFont">Text's font to use</param>
    /// <param name="textColor">Color of the text displayed</param>
    public TextGraphic(int posX, int posY, string text, Font textFont, Color textColor, float Rotation)
      : base()
    {
      SetPosition(new Point(posX, posY));
      Font = textFont;
      Text = text;
      Color = textColor;
      this.Rotation = Rotation;
      m_Type = GraphicType.Text;
    }
    /// <summary>
    /// Perform all the initializations in this method
    /// </summary>
    protected override void Construct()
    {
      base.Construct();
      // Fill Color
      m_nodeInput.FillColor = Color.AliceBlue;
      m_nodeTopLeft.FillColor = Color.GreenYellow;
      m_nodeTopRight.FillColor = Color.GreenYellow;
      m_nodeBottomLeft.FillColor = Color.GreenYellow;
      m_nodeBottomRight.FillColor = Color.GreenYellow;
      m_nodeTopCenter.FillColor = Color.GreenYellow;
      m_nodeLeftCenter.FillColor = Color.GreenYellow;
      m_nodeRightCenter.FillColor = Color.GreenYellow;
      m_nodeBottomCenter.FillColor = Color.GreenYellow;


      m_nodeInput.Fill = true;
      m_nodeTopLeft.Fill = true;
      m_nodeTopRight.Fill = true;
      m_nodeBottomLeft.Fill = true;
      m_nodeBottomRight.Fill = true;
      m_nodeTopCenter.Fill = true;
      m_nodeLeftCenter.Fill = true;
      m_nodeRightCenter.Fill = true;
      m_nodeBottomCenter.Fill = true;

      // m_fillColor is the selection highlight that DrawSelected paints, and m_Color is the colour
      // for both the text and the focus frame.
      m_fillColor = SystemColors.Highlight;
      m_Color= SystemColors.WindowText;
    }
    /// <summary>
    /// Draw the graphics associated with this object
    /// </summary>
    /// <param name="graphics">The graphics object associated with the visual surface</param>
    public override void Draw(Graphics g)
    {
      if (this.Visible)
      {
        GraphicsContainer gContainer = g.BeginContainer();
        Matrix mRotation = g.Transform;
        // Rotation turns about Center and is applied before the current transform, so before
        // the zoom scale. The container restores the original transform at EndContainer.
        if (m_Rotation != 0)
        {
          mRotation.RotateAt(m_Rotation, Center, MatrixOrder.Prepend);
          g.Transform = mRotation;
        }
        DrawSelected(g);
        DrawFocused(g);

        Color c = m_Color;

        // Three layouts: a focused AutoSize label shows every chunk, an unfocused one shows the
        // two-line preview, and a label without AutoSize shows the whole text wrapped inside its
        // bounds.
        if (this.AutoSize)
        {
          if (this.Focus)
          {
            int y = this.Y;
            foreach (string t in m_DisplayText)
            {
              SizeF size = g.MeasureString(t, m_Font);

              int j = 0;
              // Each line is centred within Width using half the spare space; for a Width of 80
              // and a line measuring 50, j is 15. A line wider than Width starts at X.
              if ((int)size.Width < this.Width)
              {
                j = (this.Width - (int)size.Width) / 2;
              }
              using (SolidBrush b = new SolidBrush(c))
              {
                g.DrawString(t, m_Font, b, this.X + j, y);
              }
              // Lines stack by their own measured heights, truncated to whole pixels.
              y += (int)size.Height;
            }
          }
          else
          {
            int j = 0;
            SizeF size = g.MeasureString(m_DisplayText1, m_Font);
            if ((int)size.Width < this.Width)
            {
              j = (this.Width - (int)size.Width) / 2;
            }
            string t = m_DisplayText1;
            // The last kept character is dropped before "..." is added, so a preview line "brave
            // new" is drawn as "brave ne...".
            if (m_DisplayEllipse1)
            {
              t = m_DisplayText1.Substring(0, m_DisplayText1.Length - 1);
              t += "...";
            }
            using (SolidBrush b = new SolidBrush(c))
            {
              g.DrawString(t, m_Font, b, this.X + j, this.Y);
            }
            if (m_DisplayText2 != string.Empty)
            {
              j = 0;
              SizeF size2 = g.MeasureString(m_DisplayText2, m_Font);
              if ((int)size2.Width < this.Width)
              {
                j = (this.Width - (int)size2.Width) / 2;
              }
              t = m_DisplayText2;
              if (m_DisplayEllipse2)
              {
                t = m_DisplayText2.Substring(0, m_DisplayText2.Length - 1);
                t += "...";
              }
              using (SolidBrush b = new SolidBrush(c))
              {
                // The second line starts one line height below Y, using the height measured for
                // the first line.
                g.DrawString(t, m_Font, b, this.X + j, this.Y + size.Height);
              }
            }
          }
        }
        else
        {
          // Without AutoSize, DrawString wraps the untouched text to the graphic's current
          // rectangle.
          RectangleF r = new RectangleF(this.X, this.Y, this.Width, this.Height);
          using (SolidBrush b = new SolidBrush(c))
          {
            g.DrawString(m_Text, m_Font, b, r);
          }
        }
        g.EndContainer(gContainer);
      }
    }
    protected override void DrawSelected(Graphics g)
    {
      if (Selected == true)
      {
        using (SolidBrush bHighlight = new SolidBrush(m_fillColor))
        {
          // The highlight reaches 2 pixels above and 2 pixels below the bounds, and 1 pixel past
          // the right edge.
          Rectangle highlightRect = new Rectangle(X, Y - 2, Width + 1, Height + 4);
          g.FillRectangle(bHighlight, highlightRect);
        }
      }
    }
    protected override void DrawFocused(Graphics g)
    {
      if (Focus)
      {
        using (Brush bp = new SolidBrush(m_Color))
        {
          using (Pen p = new Pen(bp, 1))
          {
            p.DashStyle = DashStyle.Dot;
            p.DashOffset = 1;
            p.LineJoin = LineJoin.Miter;
            // The dotted frame runs from 2 pixels above Y to 1 pixel below the bottom, so it stays
            // inside the highlight area.
            Rectangle r = new Rectangle(X, Y - 2, Width, Height + 3);
            g.DrawRectangle(p, r);
          }
        }
      }
    }
    /// <summary>
    /// Measures the layout that Draw uses for the AutoSize and Focus state at the time of the call,
    /// truncating sizes to whole pixels. Position and size change only when an owner is given; with
    /// a null owner the measurements are discarded.
    /// </summary>
    internal void Calculate(Graphics g, GraphicObject owner, LabelPosition position)
    {
      int maxWidth = 0;
      int totalHeight = 0;

      if (this.AutoSize)
      {
        if (this.Focus)
        {
          foreach (string t in m_DisplayText)
          {
            SizeF size = g.MeasureString(t, m_Font);
            maxWidth = maxWidth > (int)size.Width ? maxWidth : (int)size.Width;
            totalHeight += (int)size.Height;
          }
        }
        else
        {
          SizeF size1 = g.MeasureString(m_DisplayText1, m_Font);
          SizeF size2 = g.MeasureString(m_DisplayText2, m_Font);
          // In the preview layout the width is the wider of the two lines and the height is their
          // sum; the second line is measured even when it is empty.
          maxWidth = (int)size1.Width > (int)size2.Width ? (int)size1.Width : (int)size2.Width;
          totalHeight = (int)(size1.Height + size2.Height);
        }
      }
      else
      {
        SizeF size = g.MeasureString(m_Text, m_Font);
        maxWidth = (int)size.Width;
        totalHeight = (int)size.Height;
      }
      if (owner != null)
      {

        // A position outside the four enum values leaves x and y at 0, which moves the label to
        // the origin.
        int x = 0;
        int y = 0;

        // Each position places the label beside the owner.
        switch (position)
        {
          // Centred above the owner with a 3 pixel gap.
          case LabelPosition.Top:
            // For an owner with Y 50 and Center.X 120 and a label 60 by 28, x is 90 and y is 50 -
            // 28 - 3 = 19.
            x = owner.Center.X - (maxWidth / 2);
            y = owner.Y - totalHeight - 3;
            break;
          // To the right with a 3 pixel gap, centred vertically on the owner.
          case LabelPosition.Right:
            x = owner.X + owner.Width + 3;
            y = owner.Y + owner.Height / 2 - totalHeight / 2;
            break;
          // Centred below the owner with a 3 pixel gap.
          case LabelPosition.Bottom:
            x = owner.Center.X - (maxWidth / 2);
            y = owner.Y + owner.Height + 3;
            break;
          // To the left, ending 3 pixels before the owner, centred vertically on it.
          case LabelPosition.Left:
            x = owner.X - maxWidth - 3;
            y = owner.Y + owner.Height / 2 - totalHeight / 2;
            break;
        }
        this.SetPosition(new Point(x, y));
        this.SetSize(new Size(maxWidth, totalHeight));
      }
      m_Type = GraphicType.Text;
    }
    /// <summary>
    /// Text Font
    /// </summary>
    public Font Font
    {
      get { return m_Font; }
      set { m_Font = value; }
    }
    /// <summary>
    /// Text displayed
    /// </summary>
    public string Text
    {
      get { return m_Text; }
      // The value must not be null, because it is trimmed. Every set clears the preview state and
      // rebuilds both wrappings, with c as the line limit of ten characters.
      set 
      { 
        m_Text = value;
        m_DisplayText1 = string.Empty;
        m_DisplayText2 = string.Empty;
        m_DisplayEllipse1 = false;
        m_DisplayEllipse2 = false;

        string t = m_Text;
        t = t.Trim();
        // The scan leaves i at the last space at index 10 or less. If the first space lies beyond
        // index 10, i stays at that first space; with no space at all it is -1. For "Hello brave
        // new world" the spaces are at 5, 11 and 15, so i is 5.
        int j = -1;
        int c = 10;
        int i = t.IndexOf(" ", 0);
        while (true)
        {
          j = t.IndexOf(" ", j + 1);
          if (j > c || j == -1)
          {
            break;
          }
          i = j;
        }
        if (i >= 0)
        {
          // A first word longer than ten characters is cut at ten and flagged for an ellipsis; the
          // text after that first space still goes to line two.
          if (i > c)
          {
            m_DisplayText1 = t.Substring(0, c);
            m_DisplayText1 = m_DisplayText1.Trim();
            m_DisplayEllipse1 = true;
          }
          else
          {
            // When the whole trimmed text is under ten characters it all goes on line one, and
            // since i then equals t.Length, no second line is made.
            if (t.Length < c)
            {
              i = t.Length;
            }
            m_DisplayText1 = t.Substring(0, i);
            m_DisplayText1 = m_DisplayText1.Trim();
          }
          // Continuing the example, line one is "Hello" and the remainder "brave new world" has 15
          // characters, so line two becomes "brave new" with its ellipsis flag set.
          if (i < t.Length)
          {
            t = t.Substring(i + 1);
            t = t.Trim();
            if (t.Length > c)
            {
              m_DisplayText2 += t.Substring(0, c);
              m_DisplayText2 = m_DisplayText2.Trim();
              m_DisplayEllipse2 = true;
            }
            else if (t.Length > 0)
            {
              m_DisplayText2 += t;
              m_DisplayText2 = m_DisplayText2.Trim();
            }
          }
        }
        else if (t.Length > c)
        {
          m_DisplayText1 = t.Substring(0, c);
          m_DisplayText1 = m_DisplayText1.Trim();
          m_DisplayEllipse1 = true;
        }
        else
        {
          m_DisplayText1 = t;
          m_DisplayText1 = m_DisplayText1.Trim();
        }
        // The full wrapping starts from the untrimmed text, and startPos stays 0, so each pass
        // takes a chunk from the front of what remains.
        t = m_Text;
        int startPos = 0;
        int j2 = 0;
        m_DisplayText.Clear();
        while (t.Length > 0)
        {
          j = -1;
          j2 = t.IndexOf(" ", 0);
          while (true)
          {
            j = t.IndexOf(" ", j + 1);
            if (j > c || j == -1)
            {
              break;
            }
            j2 = j;
          }
          // The break point is the last space at index 10 or less, capped at ten characters. With
          // no space, the chunk is the first ten characters or the whole remainder.
          if (j2 > c)
          {
            j2 = c;
          }
          if (j2 > t.Length || j2 == -1)
          {
            j2 = Math.Min(c, t.Length);
          }
          // A leading space in the raw text gives an empty first chunk, since j2 is then 0; the
          // remainder is trimmed each pass, so later chunks never start with a space.
          string t2 = t.Substring(startPos, j2);
          t2 = t2.Trim();
          m_DisplayText.Add(t2);

          // "Hello brave new world" gives the chunks "Hello", "brave new" and "world"; the last
          // one ends the loop because j2 reaches the remainder's length.
          if (j2 >= t.Length)
          {
            t = string.Empty;
          }
          else
          {
            t = t.Substring(j2);
            t = t.Trim();
          }
        }
      }
    }
    /// <summary>
    /// Color of the text
    /// </summary>
    public Color Color
    {
      get { return m_Color; }
      set { m_Color = value; }
    }
  }
  #endregion
}
