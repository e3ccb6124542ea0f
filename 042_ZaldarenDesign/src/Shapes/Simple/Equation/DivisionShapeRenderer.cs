/*
 * Draws a division sign as a filled path: a horizontal bar centred in the bounds, with one round
 * dot above it and one below, all sized as fractions of the shape's height. Three fractions can be
 * dragged through handles: bar thickness, dot distance from the top and bottom edges, and dot
 * diameter. Each setter clamps its value, opens or extends an undo group and marks the shape
 * dirty. Until a fraction is set, VertexSet stays false and the getters read the fractions from a
 * placeholder division renderer when there is one. The fractions are saved as XML attributes,
 * through SerializationInfo and in undo restore states.
 */
using Zaldaren;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
namespace Zaldaren.Design.Shapes.Simple.Equation;

[Serializable]
public sealed class DivisionShapeRenderer : DrawingShapeRenderer, IDivisionShapeRenderer, IDrawingShapeRenderer, IShapeRenderer
{
  #region Private

  /// <summary>
  /// Fractions of the shape height, except that space height is measured against half the height.
  /// At 100 units tall these defaults give a 23.7-unit bar, dot centres 23.7 units in from the top
  /// and bottom edges, and dots 23.7 units across.
  /// </summary>
  internal float lineheight = .237f;
  internal float spaceheight = .474f;
  internal float circleradius = .237f;
  /// <summary>
  /// Flags passed to SetState and GetState to record which handle is being dragged; each handle has
  /// its own value, so one press can mark several.
  /// </summary>
  private const int StateDraggingLineHeight = 1;
  private const int StateDraggingSpaceHeight = 2;
  private const int StateDraggingCircleRadius = 4;

  #endregion

  #region Protected

  protected override XName XName => LocalName;

  #region Commit

  /// <summary>
  /// After the base commit, clearing the three history fields makes the next setter pass null to
  /// BeginOrAppendToUndoGrouping instead of the group kept from earlier changes.
  /// </summary>
  public override void Commit()
  {
    base.Commit();
    lineheighthistory = null;
    spaceheighthistory = null;
    circleradiushistory = null;
  }

  #endregion

  #region Pane

  #region Line Height

  public float LineHeight
  {
    get { return GetLineHeight(Bounds); }
    // Clamps to 0..0.37. When the result differs from the stored fraction, it records undo before
    // the write, sets VertexSet so the getters stop reading the placeholder, and marks the shape
    // dirty; an equal value does nothing.
    set
    {
      float maxlh = GetMinLineHeight();
      MathEx.Constrain(ref value, 0, maxlh);
      if (lineheight != value)
      {
        lineheighthistory = BeginOrAppendToUndoGrouping(lineheighthistory, Properties.Resources.ResizeObject);
        lineheight = value;
        VertexSet = true;
        MakeDirty();
      }
    }
  }

  private float GetMinLineHeight() => .37f;

  /// <summary>
  /// Returns the stored fraction, or the placeholder's while VertexSet is false and the placeholder
  /// is a DivisionShapeRenderer, capped at 0.37 either way; the bounds are not used.
  /// </summary>
  public float GetLineHeight(RectangleF bounds)
  {
    float maxlh = GetMinLineHeight();
    float lh = lineheight;
    if (!VertexSet)
    {
      var r = PlaceholderRenderer as DivisionShapeRenderer;
      if (r != null)
      {
        lh = r.lineheight;
      }
    }

    return Math.Min(lh, maxlh);
  }
  #endregion

  #region Space Height

  public float SpaceHeight
  {
    get { return GetSpaceHeight(Bounds); }
    set
    {
      // Unlike the other two fractions, this upper limit depends on the current bounds, so the
      // same value can be clamped differently at different sizes.
      float maxsh = GetMinSpaceHeight(Bounds);
      MathEx.Constrain(ref value, 0, maxsh);
      if (spaceheight != value)
      {
        spaceheighthistory = BeginOrAppendToUndoGrouping(spaceheighthistory, Properties.Resources.ResizeObject);
        spaceheight = value;
        VertexSet = true;
        MakeDirty();
      }
    }
  }

  /// <summary>
  /// Upper limit for the dot distance, from half the height h2: 1 - (h2*lineHeight + 3 +
  /// h2*circleRadius) / h2. At height 100 with both fractions at .237: h2 = 50, 11.85 + 3 + 11.85 =
  /// 26.7, 26.7 / 50 = .534, so the limit is .466 and the .474 default is cut to .466. The fixed 3
  /// weighs more as the height shrinks; at height 10 the limit is already below zero.
  /// </summary>
  private float GetMinSpaceHeight(RectangleF bounds)
  {
    float h2 = bounds.Height / 2;
    float h3 = h2 * GetLineHeight(bounds) + 3;
    float h4 = h2 * GetCircleRadius(bounds);
    return (1 - (h3 + h4) / h2);
  }

  /// <summary>
  /// Same placeholder fallback as GetLineHeight, then capped by the bounds-dependent limit.
  /// </summary>
  public float GetSpaceHeight(RectangleF bounds)
  {
    float maxsh = GetMinSpaceHeight(bounds);
    float sh = spaceheight;
    if (!VertexSet)
    {
      var r = PlaceholderRenderer as DivisionShapeRenderer;
      if (r != null)
      {
        sh = r.spaceheight;
      }
    }

    return (Math.Min(sh, maxsh));
  }

  #endregion

  #region Circle Radius

  public float CircleRadius
  {
    get { return GetCircleRadius(Bounds); }
    set
    {
      float maxcr = GetMinCircleRadius();
      MathEx.Constrain(ref value, 0, maxcr);
      if (circleradius != value)
      {
        circleradiushistory = BeginOrAppendToUndoGrouping(circleradiushistory, Properties.Resources.ResizeObject);
        circleradius = value;
        VertexSet = true;
        MakeDirty();
      }
    }
  }

  private float GetMinCircleRadius() => .5f;
  /// <summary>
  /// Same fallback as GetLineHeight, with a cap of 0.5, so a dot is at most half the height across.
  /// </summary>
  public float GetCircleRadius(RectangleF bounds)
  {
    float maxcr = GetMinCircleRadius();
    float cr = circleradius;
    if (!VertexSet)
    {
      var r = PlaceholderRenderer as DivisionShapeRenderer;
      if (r != null)
      {
        cr = r.circleradius;
      }
    }

    return (Math.Min(cr, maxcr));
  }
  #endregion

  #region PaneMap

  #region LineHeight

  private PointF LineHeightCore => GetLineHeightCore(Layer.DrawLocation);
  /// <summary>
  /// The line handle sits on the left edge at the top of the bar: the centre line minus half the
  /// bar thickness. At height 100 with .237, that is 50 - 11.85 = 38.15 below the top.
  /// </summary>
  private PointF GetLineHeightCore(RectangleF bounds)
  {
    RectangleF r = bounds;
    PointF Realigned = new(r.Left, r.Top + (r.Height / 2) - (r.Height * GetLineHeight(r) / 2));
    return (Realigned);
  }

  /// <summary>
  /// The hit area is a 12 by 12 square centred on the rounded handle point; the space and circle
  /// handles use the same size.
  /// </summary>
  private Rectangle LineHeightRectangle
  {
    get
    {
      Point r = Point.Round(LineHeightCore);
      return new Rectangle(r.X - 6, r.Y - 6, 12, 12);
    }
  }

  #endregion

  #region SpaceHeight

  private PointF SpaceHeightCore => GetSpaceHeightCore(Layer.DrawLocation);
  /// <summary>
  /// The space handle sits on the right edge at the height of the upper dot's centre, which is the
  /// fraction times half the height below the top.
  /// </summary>
  private PointF GetSpaceHeightCore(RectangleF bounds)
  {
    RectangleF r = bounds;
    float spaceHeight = GetSpaceHeight(r) * (r.Height / 2);
    PointF Realigned = new(r.Right, r.Top + spaceHeight);
    return (Realigned);
  }

  private Rectangle SpaceHeightRectangle
  {
    get
    {
      Point r = Point.Round(SpaceHeightCore);
      return new Rectangle(r.X - 6, r.Y - 6, 12, 12);
    }
  }
  #endregion

  #region CircleRadius

  private PointF CircleRadiusCore => GetCircleRadiusCore(Layer.DrawLocation);
  /// <summary>
  /// The circle handle sits on the top edge at the left side of the dots: the horizontal centre
  /// minus half the diameter, where the diameter is the fraction times the full height.
  /// </summary>
  private PointF GetCircleRadiusCore(RectangleF bounds)
  {
    RectangleF r = bounds;
    float circleRadius = GetCircleRadius(r) * r.Height;
    PointF Realigned = new(r.Left + (r.Width / 2) - (circleRadius / 2), r.Top);
    return (Realigned);
  }

  private Rectangle CircleRadiusRectangle
  {
    get
    {
      Point r = Point.Round(CircleRadiusCore);
      return new Rectangle(r.X - 6, r.Y - 6, 12, 12);
    }
  }

  #endregion

  /// <summary>
  /// Returns the three handle points for the given rectangle, computed by the same helpers that
  /// place the hit squares.
  /// </summary>
  public override PointF[] GetHandlePoints(RectangleF r)
  {
    return [
      GetLineHeightCore(r),
      GetSpaceHeightCore(r),
      GetCircleRadiusCore(r)
    ];
  }

  /// <summary>
  /// Reports a hit when any handle square contains the point. The three flags are written only
  /// while the base state is STATE_DRAGGING; each is set or cleared, so a flag whose handle is not
  /// under the point is cleared, and overlapping squares can mark more than one.
  /// </summary>
  protected override bool HandleContains(int x, int y)
  {
    bool drawLineHeight = LineHeightRectangle.Contains(x, y);
    bool drawSpaceHeight = SpaceHeightRectangle.Contains(x, y);
    bool drawCircleRadius = CircleRadiusRectangle.Contains(x, y);
    if (!(drawLineHeight || drawSpaceHeight || drawCircleRadius)) { return false; }
    if (state == STATE_DRAGGING)
    {
      SetState(StateDraggingLineHeight, drawLineHeight);
      SetState(StateDraggingSpaceHeight, drawSpaceHeight);
      SetState(StateDraggingCircleRadius, drawCircleRadius);
    }
    return true;
  }

  /// <summary>
  /// Each branch inverts the matching handle-position formula, so dropping a handle where it is
  /// drawn gives back the current value; the property setters then clamp it and record undo.
  /// </summary>
  protected override void SetHandlePos(RectangleF r, PointF p)
  {
    // Calculate Line Height
    if (GetState(StateDraggingLineHeight))
    {
      // At height 100, a point 38.15 below the top gives 1 - 38.15/50 = .237.
      float calculatedLineHeight = 1 - ((p.Y - r.Top) / (r.Height / 2));
      LineHeight = calculatedLineHeight;
    }

    if (GetState(StateDraggingSpaceHeight))
    {
      // At height 100, a point 23.7 below the top gives 23.7/50 = .474.
      float calculatedSpaceHeight = ((p.Y - r.Top) / (r.Height / 2));
      SpaceHeight = calculatedSpaceHeight;
    }

    if (GetState(StateDraggingCircleRadius))
    {
      float xcenter = r.Left + (r.Width / 2);
      // Distance left of centre over half the height; a point right of centre gives a negative
      // value, which the setter clamps.
      float calculatedCircleRadius = (xcenter - p.X) / (r.Height / 2);
      CircleRadius = calculatedCircleRadius;
    }
  }

  #endregion

  /// <summary>
  /// Takes pixel sizes: lh is the bar thickness, sh the distance of each dot centre from its edge,
  /// and cr the dot diameter. The bar covers the middle lh units of the height and is inset 14.5%
  /// of the width on both sides. The dots are circles of diameter cr, centred horizontally, one sh
  /// below the top and one sh above the bottom.
  /// </summary>
  private void AddPolygon(GraphicsPath path, RectangleF r, float lh, float sh, float cr)
  {
    float h2 = (r.Height - lh) / 2;
    float?w20 = r.Width * .145f;
    path.AddPolygon([
      new PointF(r.Right - w20.Value, r.Top + h2),
      new PointF(r.Left + w20.Value, r.Top + h2),
      new PointF(r.Left + w20.Value, (r.Bottom - h2)),
      new PointF(r.Right - w20.Value, (r.Bottom - h2))
    ]);
    path.CloseAllFigures();
    path.AddEllipse(r.Left + ((r.Width / 2) - (cr / 2)), (r.Top + sh - (cr / 2)), cr, cr);
    path.CloseAllFigures();
    path.AddEllipse(r.Left + ((r.Width / 2) - (cr / 2)), (r.Bottom - (sh + (cr / 2))), cr, cr);
  }

  #endregion

  #region Public

  #region Instance

  #region Construction

  public DivisionShapeRenderer(IShape shape)
      : base(shape) { }

  /// <summary>
  /// Copies the raw stored fractions, not the values the getters resolve.
  /// </summary>
  public DivisionShapeRenderer(DivisionShapeRenderer other, CopyOptions copyOptions)
      : base(other, copyOptions)
  {
    lineheight = other.lineheight;
    spaceheight = other.spaceheight;
    circleradius = other.circleradius;
  }

  #endregion

  #region XElement Serialization

  public DivisionShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
  {
  }

  /// <summary>
  /// Writes the raw fields as lineH, spaceH and radius, the same names ReadXElement reads.
  /// </summary>
  public override XElement CreateXElement(IXWriter writer)
  {
    var xelement = base.CreateXElement(writer);
    xelement.Add(new XAttribute("lineH", lineheight),
          new XAttribute("spaceH", spaceheight),
          new XAttribute("radius", circleradius));
    return xelement;
  }

  /// <summary>
  /// The explicit float casts throw when an attribute is missing, so all three must be present.
  /// </summary>
  public override void ReadXElement(XElement xelement, IXContext context)
  {
    base.ReadXElement(xelement, context);
    lineheight = (float)xelement.Attribute("lineH");
    spaceheight = (float)xelement.Attribute("spaceH");
    circleradius = (float)xelement.Attribute("radius");
  }

  #endregion

  #region Protected
  private DivisionShapeRenderer(SerializationInfo info, StreamingContext context)
      : base(info, context) { }

  #region GetObjectData

  /// <summary>
  /// Stores the raw fields under the names SetObjectData matches.
  /// </summary>
  public override void GetObjectData(SerializationInfo info, StreamingContext context)
  {
    base.GetObjectData(info, context);
    info.AddValue("lineheight", lineheight);
    info.AddValue("spaceheight", spaceheight);
    info.AddValue("circleradius", circleradius);
  }

  #endregion

  #region GetRestoreState
  protected override ShapeRendererRestoreState GetRestoreState()
      => new DivisionShapeRendererRestoreState();
  #endregion

  #region SaveRestorePoint

  /// <summary>
  /// Snapshots the three raw fields into the state made by GetRestoreState; any other state type
  /// gets only the base data.
  /// </summary>
  protected override void SaveRestorePoint(ShapeRenderer.ShapeRendererRestoreState rstate)
  {
    base.SaveRestorePoint(rstate);

    if (rstate is not DivisionShapeRendererRestoreState rs)
    {
      return;
    }

    rs.LineHeight = lineheight;
    rs.SpaceHeight = spaceheight;
    rs.CircleRadius = circleradius;
  }

  #endregion

  #region OnRestored

  /// <summary>
  /// Compares the snapshot with the current fields and marks the shape dirty only when at least one
  /// differs.
  /// </summary>
  protected override void OnRestored(ShapeRenderer.ShapeRendererRestoreState rstate)
  {
    base.OnRestored(rstate);

    if (rstate is not DivisionShapeRendererRestoreState rs)
    {
      return;
    }

    if (rs.LineHeight != lineheight
        || rs.SpaceHeight != spaceheight
        || rs.CircleRadius != circleradius)
    {
      MakeDirty();
    }
  }

  #endregion

  #region SetObjectData
  /// <summary>
  /// The || chain stops at the first reader that returns true, so the base class gets first claim
  /// on each entry and each entry is read at most once.
  /// </summary>
  protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
  {
    return base.SetObjectData(entry, c, context) ||
            Serialization.GetSingle(entry, c, "lineheight", ref lineheight) ||
            Serialization.GetSingle(entry, c, "spaceheight", ref spaceheight) ||
            Serialization.GetSingle(entry, c, "circleradius", ref circleradius);
  }
  #endregion

  private sealed class DivisionShapeRendererRestoreState : ShapeRendererRestoreState
  {
    public float LineHeight { get; set; }

    public float SpaceHeight { get; set; }

    public float CircleRadius { get; set; }
  }

  #endregion

  #region Renderer

  #region AddToPath

  /// <summary>
  /// Works in the normalized rectangle. The locals shadow the fields with the resolved fractions,
  /// which become pixel sizes: bar and dot diameter against the full height, dot distance against
  /// half. The finished path is then passed to Warp with both rectangles.
  /// </summary>
  public override void AddToPath(GraphicsPath path, RectangleF bounds)
  {
    RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
    float lineheight = GetLineHeight(r);
    float spaceheight = GetSpaceHeight(r);
    float circleradius = GetCircleRadius(r);
    float lh = r.Height * lineheight;
    float sh = (r.Height / 2) * spaceheight;
    float cr = r.Height * circleradius;
    AddPolygon(path, r, lh, sh, cr);
    Warp(path, bounds, r);
  }

  #endregion

  #region OnPaintAppearance

  /// <summary>
  /// Builds the path, fills and outlines it in the normalized rectangle, then transforms it to the
  /// paint bounds and hands it to SetPath.
  /// </summary>
  public override void OnPaintAppearance(PaintLayerEventArgs e)
  {
    GraphicsPath path = new();
    AddToPath(path, e.Bounds);
    RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
    FillAndOutlinePath(e, path, r);
    TransformPath(path, e.Bounds);
    SetPath(path);
  }
  #endregion

  #endregion

  #region Undo

  /// <summary>
  /// Undo groups kept between setter calls until Commit clears them.
  /// </summary>
  private IUndoGroup lineheighthistory;
  private IUndoGroup spaceheighthistory;
  private IUndoGroup circleradiushistory;

  #endregion

  #region Serialization

  /// <summary>
  /// Element name returned through XName for XML serialization.
  /// </summary>
  public const string LocalName = "div";

  #endregion

  #endregion
  #endregion
  #endregion
}
