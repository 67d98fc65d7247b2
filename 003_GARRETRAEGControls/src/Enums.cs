namespace GARRETRA.EG.Controls
{
  /// <summary>
  /// Kinds of change reported by the editing surface.
  /// </summary>
  public enum StatusUpdateType
  {
    GraphicRotated,
    GraphicMoved,
    GraphicDeleted,
    GraphicActivate,
    GraphicRenamed,
    SurfaceZoomChanged,
    SurfaceClickChanged,
  };
  /// <summary>
  /// Vertical alignment choices when graphics are aligned automatically.
  /// </summary>
  public enum AutoAlignType
  {
    AlignNone,
    /// <summary>
    /// Same value as AlignNone: auto-arrange then only nudges shapes apart.
    /// </summary>
    Disabled = AlignNone,
    AlignTop,
    AlignCenter,
    AlignBottom
  };
}

namespace GARRETRA.EG.Controls.GraphicObjects
{
  public enum GraphicType
  {
    Unknown,
    Line,
    Ellipse,
    EmbeddedImage,
    LinkedImage,
    Rectangle,
    Arrow,
    Node,
    Text,
    Task
  };
  /// <summary>
  /// Provide type of node for the line graphic.
  /// </summary>
  public enum NodeType
  {
    None,
    /// <summary>
    /// Node is the tail of the arrow, the start point of the line
    /// </summary>
    Tail,
    /// <summary>
    /// Node is the head of the arrow, the end point of the line
    /// </summary>
    Head,
    /// <summary>
    /// Handle positions on a shape's bounding box, named after the corner or edge they sit on.
    /// </summary>
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    LeftCenter,
    TopCenter,
    RightCenter,
    BottomCenter
  };
  /// <summary>
  /// Explicit values start at 1, so a default 0 matches no named position.
  /// </summary>
  public enum LabelPosition
  {
    Top = 1, Bottom = 2, Left = 3, Right = 4
  };
}
