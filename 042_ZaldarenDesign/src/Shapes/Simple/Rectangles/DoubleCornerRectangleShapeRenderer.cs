/*
 * Draws a rectangle with two corner handles on its top edge. Each handle is stored as a fraction
 * of the shorter side of the bounds and kept between 0 and 0.5. A drag goes through
 * HandleContains, which picks the handle, and SetHandlePos, which feeds the LeftCorner and
 * RightCorner setters. The fractions then pass through GetLeftCornerInPixels and
 * GetRightCornerInPixels into AddToPath, which hands the pixel widths to the overridable
 * AddPolygon. The same two fields are written to XML attributes, to binary serialization and to
 * undo restore states, and subclasses change the outline by overriding AddPolygon and the default
 * corner values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System.Xml.Linq;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
public class DoubleCornerRectangleShapeRenderer :
  DrawingShapeRenderer,
  IDoubleCornerRectangleShapeRenderer
{
  public const string LocalName = "dblCorner";

  /// <summary>
  /// State identifiers passed to SetState and GetState; HandleContains sets them and SetHandlePos
  /// reads them to decide which corner a drag moves.
  /// </summary>
  private const int STATE_DRAGGINGLEFTCORNER = 1;
  private const int STATE_DRAGGINGRIGHTCORNER = 2;

  /// <summary>
  /// Corner positions are fractions of the shorter side, not pixels; 1/6 of a 120-pixel side gives
  /// a 20-pixel corner. The XElement and SerializationInfo constructors do not assign these fields,
  /// so these initializers are their starting values there.
  /// </summary>
  private float leftcorner = 1.0f / 6;
  private float rightcorner = 1.0f / 6;

  /// <summary>
  /// A non-null group lets successive setter calls append to one undo step; Commit clears both, so
  /// the next edit opens a new group.
  /// </summary>
  private IUndoGroup? leftcornerhistory;
  private IUndoGroup? rightcornerhistory;

  protected override XName XName
  {
    get
    {
      return LocalName;
    }
  }

  /// <summary>
  /// Takes the starting corners from the virtual defaults, so a subclass that overrides
  /// DefaultRightCorner begins with its own value.
  /// </summary>
  public DoubleCornerRectangleShapeRenderer(
    IShape shape
    )
    : base(shape)
  {
    leftcorner = DefaultLeftCorner;
    rightcorner = DefaultRightCorner;
  }

  public DoubleCornerRectangleShapeRenderer(
    DoubleCornerRectangleShapeRenderer other,
    CopyOptions copyOptions
    )
    : base(other, copyOptions)
  {
    // Copies the raw stored fractions, not the placeholder-adjusted values the getters return.
    leftcorner = other.leftcorner;
    rightcorner = other.rightcorner;
  }

  public DoubleCornerRectangleShapeRenderer(
    XElement xelement,
    IXContext context
    )
    : base(xelement, context)
  {
  }

  protected DoubleCornerRectangleShapeRenderer(
    SerializationInfo info,
    StreamingContext context
    )
    : base(info, context)
  {
  }

  public override XElement CreateXElement(IXWriter writer)
  {
    XElement xelement = base.CreateXElement(writer);
    // The attribute names l and r must match the ones ReadXElement reads back.
    xelement.Add(
      new XAttribute("l", leftcorner),
      new XAttribute("r", rightcorner));
    return xelement;
  }

  public override void ReadXElement(XElement xelement, IXContext context)
  {
    base.ReadXElement(xelement, context);
    // The explicit XAttribute-to-float cast throws when the attribute is absent, so an element
    // without l or r cannot be read here.
    leftcorner = (float)xelement.Attribute("l");
    rightcorner = (float)xelement.Attribute("r");
  }

  public override void GetObjectData(SerializationInfo info, StreamingContext context)
  {
    base.GetObjectData(info, context);
    info.AddValue("leftcorner", leftcorner);
    info.AddValue("rightcorner", rightcorner);
  }

  /// <summary>
  /// Each entry is offered first to the base class, then matched against the two names
  /// GetObjectData writes; true marks the entry as consumed, false leaves it unrecognized.
  /// </summary>
  protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
  {
    if (base.SetObjectData(entry, c, context))
    {
      return true;
    }
    if (Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "leftcorner", ref leftcorner))
    {
      return true;
    }
    if (Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "rightcorner", ref rightcorner))
    {
      return true;
    }
    return false;
  }

  protected override ShapeRendererRestoreState GetRestoreState()
  {
    return new DoubleCornerShapeRendererRestoreState();
  }

  protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
  {
    // Captures both corners alongside the base state so OnRestored can compare them later.
    base.SaveRestorePoint(rstate);
    var state = rstate as DoubleCornerShapeRendererRestoreState;
    if (state != null)
    {
      state.LeftCorner = leftcorner;
      state.RightCorner = rightcorner;
    }
  }

  protected override void OnRestored(ShapeRendererRestoreState rstate)
  {
    base.OnRestored(rstate);
    var state = rstate as DoubleCornerShapeRendererRestoreState;
    if (state != null)
    {
      // This renderer marks the shape dirty only when a saved corner differs from the current
      // field.
      if (state.LeftCorner != leftcorner || state.RightCorner != rightcorner)
      {
        MakeDirty(true);
      }
    }
  }

  public override void Commit()
  {
    base.Commit();

    leftcornerhistory = null;
    rightcornerhistory = null;
  }

  protected virtual float DefaultLeftCorner
  {
    get
    {
      return 1.0f / 6;
    }
  }

  public float LeftCorner
  {
    get
    {
      return GetLeftCorner(Bounds);
    }
    set
    {
      // Clamping happens before the comparison, so a drag past the midpoint stores 0.5 and a drag
      // past the edge stores 0. A value equal to the current one adds no undo entry. Setting
      // VertexSet makes the getter stop following the placeholder.
      MathEx.Constrain(ref value, 0, GetMaximumRelativeLeftCorner(Bounds));
      if (leftcorner != value)
      {
        leftcornerhistory =
          BeginOrAppendToUndoGrouping(leftcornerhistory,
            Zaldaren.Design.Properties.Resources.ResizeObject);
        leftcorner = value;
        VertexSet = true;
        MakeDirty(true);
      }
    }
  }

  protected virtual float GetMaximumRelativeLeftCorner(RectangleF bounds)
  {
    return 0.5f;
  }

  /// <summary>
  /// Produces the fraction that all drawing and handle code uses; the placeholder fallback applies
  /// only until this shape's own corner has been set through the property.
  /// </summary>
  public float GetLeftCorner(RectangleF bounds)
  {
    float leftcorner = this.leftcorner;
    if (!VertexSet)
    {
      // Get the placeholder corner, but
      // consider the floater's constraints, for a max corner
      // The floater (or any shape) may be sized
      // larger or smaller.

      var rendr = PlaceholderRenderer as DoubleCornerRectangleShapeRenderer;
      if (rendr != null)
      {
        leftcorner = rendr.leftcorner;
      }
    }
    leftcorner = Math.Min(leftcorner, GetMaximumRelativeLeftCorner(bounds));
    return leftcorner;
  }

  protected virtual float DefaultRightCorner
  {
    get
    {
      return 1.0f / 6;
    }
  }

  public float RightCorner
  {
    get
    {
      return GetRightCorner(Bounds);
    }
    set
    {
      MathEx.Constrain(ref value, 0, GetMaximumRelativeRightCorner(Bounds));
      if (rightcorner != value)
      {
        rightcornerhistory =
          BeginOrAppendToUndoGrouping(rightcornerhistory,
            Zaldaren.Design.Properties.Resources.ResizeObject);
        rightcorner = value;
        VertexSet = true;
        MakeDirty(true);
      }
    }
  }

  protected static float GetMaximumRelativeRightCorner(RectangleF bounds)
  {
    return 0.5f;
  }

  /// <summary>
  /// Mirrors GetLeftCorner for the right corner, with the same placeholder fallback and cap.
  /// </summary>
  public float GetRightCorner(RectangleF bounds)
  {
    float rightcorner = this.rightcorner;
    if (!VertexSet)
    {
      var rendr = PlaceholderRenderer as DoubleCornerRectangleShapeRenderer;
      if (rendr != null)
      {
        rightcorner = rendr.rightcorner;
      }
    }
    rightcorner = Math.Min(rightcorner, GetMaximumRelativeRightCorner(bounds));
    return rightcorner;
  }

  /// <summary>
  /// Gives the pixel length that corner fractions are multiplied by: the shorter side, negated when
  /// the bounds have negative width. For bounds 200 wide and 100 high it is 100; for width -200 it
  /// is -100, which moves the handle offsets toward the other edge.
  /// </summary>
  protected virtual float GetRelativeDimension(RectangleF bounds)
  {
    RectangleF r = bounds.NormalizeRectangle();

    float dimension;
    dimension = Math.Min(r.Width, r.Height);

    return GetFlippedRelativeDimension(dimension, bounds);
  }

  protected virtual float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
  {
    float dimension = relativeDimension;
    if (bounds.Width < 0)
    {
      dimension *= -1;
    }
    return dimension;
  }

  PointF LeftCornerCore
  {
    get
    {
      return GetLeftCornerCore(this.Layer.DrawLocation);
    }
  }

  /// <summary>
  /// A left fraction of 0.25 with a dimension of 100 gives 25 pixels.
  /// </summary>
  protected virtual float GetLeftCornerInPixels(RectangleF bounds)
  {
    float value = GetLeftCorner(bounds);
    float dimension = GetRelativeDimension(bounds);
    return dimension * value;
  }

  /// <summary>
  /// Handle points sit on the top edge, offset inward from the left edge by the pixel width.
  /// </summary>
  protected virtual PointF GetLeftCornerCore(RectangleF bounds)
  {
    float offset = GetLeftCornerInPixels(bounds);
    return new PointF(bounds.Left + offset, bounds.Top);
  }

  Rectangle LeftCornerRectangle
  {
    get
    {
      Point p = Point.Round(LeftCornerCore);
      // A 12x12 hit box centred on the rounded handle point, in the layer's draw coordinates.
      return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
    }
  }

  PointF RightCornerCore
  {
    get
    {
      return GetRightCornerCore(this.Layer.DrawLocation);
    }
  }

  protected virtual float GetRightCornerInPixels(RectangleF bounds)
  {
    float value = GetRightCorner(bounds);
    float dimension = GetRelativeDimension(bounds);
    return dimension * value;
  }

  protected virtual PointF GetRightCornerCore(RectangleF bounds)
  {
    float offset = GetRightCornerInPixels(bounds);
    // The offset is subtracted from the right edge, so the right handle moves inward as its
    // fraction grows.
    return new PointF(bounds.Right - offset, bounds.Top);
  }

  Rectangle RightCornerRectangle
  {
    get
    {
      Point p = Point.Round(RightCornerCore);
      return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
    }
  }

  public override PointF[] GetHandlePoints(RectangleF r)
  {
    return new[] { GetLeftCornerCore(r), GetRightCornerCore(r) };
  }

  protected override bool HandleContains(int x, int y)
  {
    // Both boxes are tested. When the handles overlap, both states can be set and one drag moves
    // both corners.
    bool left = LeftCornerRectangle.Contains(x, y);
    bool right = RightCornerRectangle.Contains(x, y);
    if (left || right)
    {
      // Drag states change only while a vertex drag is under way; otherwise this is a plain hit
      // test.
      if (IsDraggingVertex)
      {
        SetState(STATE_DRAGGINGLEFTCORNER, left);
        SetState(STATE_DRAGGINGRIGHTCORNER, right);
      }
      return true;
    }

    return false;
  }

  protected override void SetHandlePos(RectangleF r, PointF p)
  {
    if (GetState(STATE_DRAGGINGLEFTCORNER))
    {
      // Inverts GetLeftCornerCore. With r.Left 100, a 300x200 rectangle (dimension 200) and p.X
      // 150, the fraction is 50 / 200 = 0.25, which the setter then clamps.
      LeftCorner = (p.X - r.Left) / GetRelativeDimension(r);
    }

    if (GetState(STATE_DRAGGINGRIGHTCORNER))
    {
      // Measured from the right edge: p.X 350 with a right edge of 400 and a dimension of 200
      // gives 0.25.
      RightCorner = (r.Right - p.X) / GetRelativeDimension(r);
    }
  }

  /// <summary>
  /// The base outline ignores the corner widths; subclasses override this to shape the corners.
  /// </summary>
  protected virtual void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
  {
    path.AddRectangle(r);
  }

  public override void AddToPath(GraphicsPath path, RectangleF bounds)
  {
    RectangleF r = bounds.NormalizeRectangle();
    // The widths come from the normalized rectangle, so the negation in
    // GetFlippedRelativeDimension does not apply here.
    float lw = GetLeftCornerInPixels(r);
    float rw = GetRightCornerInPixels(r);

    // Margin for pixel precision
    if (lw <= 0f && rw <= 0f)
    {
      RectangleF r2 = r;
      r2.Width++;
      r2.Height++;
      path.AddRectangle(r2);
    }
    else
    {
      AddPolygon(path, r, lw, rw);
    }

    // Warp receives both the raw bounds and the normalized rectangle the path was built in.
    Warp(path, bounds, r);
  }

  public override void OnPaintAppearance(PaintLayerEventArgs e)
  {

    GraphicsPath path = new GraphicsPath();
    AddToPath(path, e.Bounds);


    RectangleF r = e.Bounds.NormalizeRectangle();

    // Fill and outline use the path before TransformPath runs; SetPath receives it after that
    // call.
    FillAndOutlinePath(e, path, r);

    TransformPath(path, e.Bounds);

    SetPath(path);
  }

  /// <summary>
  /// Snapshot of the two stored fractions, filled by SaveRestorePoint and compared by OnRestored.
  /// </summary>
  private sealed class DoubleCornerShapeRendererRestoreState : ShapeRendererRestoreState
  {
    public float LeftCorner { get; set; }

    public float RightCorner { get; set; }
  }
}
