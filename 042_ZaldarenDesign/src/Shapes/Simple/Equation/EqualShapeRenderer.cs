/*
 * Draws an equals sign as two filled bars placed symmetrically about the horizontal centre line.
 * Two fractions of the height drive it: bar thickness, measured against half the height, and the
 * gap between the bars, measured against the full height. Each fraction is capped at one minus the
 * other, so their sum stays at most 1 and the bars fit. Dragging either handle inverts its
 * position formula and goes through a clamping setter, which opens or extends an undo group. The
 * fractions are saved as XML attributes, through SerializationInfo and in undo restore states.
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
public sealed class EqualShapeRenderer : DrawingShapeRenderer, IEqualShapeRenderer
{
  #region Private

  /// <summary>
  /// At height 100 the defaults give two 25-unit bars 12.5 units apart, the upper one starting
  /// 18.75 below the top.
  /// </summary>
  internal float equalheight = .5f;
  internal float spaceheight = .125f;
  /// <summary>
  /// Handle flags passed to SetState and GetState.
  /// </summary>
  private const int StateDraggingEqualHeight = 1;
  private const int StateDraggingSpaceHeight = 2;

  #endregion

  #region Protected

  protected override XName XName => LocalName;

  #region Commit

  /// <summary>
  /// After the base commit, clearing both history fields makes the next setter pass null to
  /// BeginOrAppendToUndoGrouping.
  /// </summary>
  public override void Commit()
  {
    base.Commit();
    equalheighthistory = null;
    spaceheighthistory = null;
  }

  #endregion

  #region Pane

  #region Equal Height

  public float EqualHeight
  {
    get { return GetEqualHeight(Bounds); }
    // Clamps to 0..(1 - spaceheight). A change records undo, sets VertexSet so the getter stops
    // reading the placeholder, and marks the shape dirty.
    set
    {
      float maxlh = GetMinEqualHeight();
      MathEx.Constrain(ref value, 0, maxlh);
      if (equalheight != value)
      {
        equalheighthistory = BeginOrAppendToUndoGrouping(equalheighthistory, Properties.Resources.ResizeObject);
        equalheight = value;
        VertexSet = true;
        MakeDirty();
      }
    }
  }

  /// <summary>
  /// This cap keeps bar thickness plus gap at most 1, which keeps the offset i in AddPolygon from
  /// going negative.
  /// </summary>
  private float GetMinEqualHeight() => 1 - (spaceheight);

  /// <summary>
  /// Returns the stored fraction, or the placeholder's while VertexSet is false, capped by the
  /// stored gap; the bounds are not used.
  /// </summary>
  public float GetEqualHeight(RectangleF bounds)
  {
    float maxlh = GetMinEqualHeight();
    float lh = equalheight;
    if (!VertexSet)
    {
      var r = PlaceholderRenderer as EqualShapeRenderer;
      if (r != null)
      {
        lh = r.equalheight;
      }
    }

    return Math.Min(lh, maxlh);
  }
  #endregion

  #region Space Height

  public float SpaceHeight
  {
    get { return GetSpaceHeight(Bounds); }
    // Clamps to 0..(1 - equalheight); unlike EqualHeight, it leaves VertexSet alone.
    set
    {
      float maxsh = GetMinSpaceHeight();
      MathEx.Constrain(ref value, 0, maxsh);
      if (spaceheight != value)
      {
        spaceheighthistory = BeginOrAppendToUndoGrouping(spaceheighthistory, Properties.Resources.ResizeObject);
        spaceheight = value;
        MakeDirty();
      }
    }
  }

  private float GetMinSpaceHeight() => 1 - (equalheight);

  /// <summary>
  /// Always uses the stored gap, never the placeholder's, capped by the stored bar fraction.
  /// </summary>
  public float GetSpaceHeight(RectangleF bounds)
  {
    float maxsh = GetMinSpaceHeight();
    float sh = spaceheight;

    return Math.Min(sh, maxsh);
  }

  #endregion

  #region PaneMap

  #region Equal Height

  private PointF EqualHeightCore => GetEqualHeightCore(Layer.DrawLocation);
  /// <summary>
  /// The handle sits on the left edge at the top of the upper bar: the space handle's y minus the
  /// bar thickness in pixels. It is built from GetSpaceHeightCore, so changing the gap moves this
  /// handle too.
  /// </summary>
  private PointF GetEqualHeightCore(RectangleF bounds)
  {
    RectangleF r = bounds;
    PointF space = GetSpaceHeightCore(bounds);
    float halfHeight = r.Height / 2;
    float equalHeight = GetEqualHeight(r) * halfHeight;
    PointF Realigned = new(r.Left, space.Y - equalHeight);
    return (Realigned);
  }

  private Rectangle EqualHeightRectangle
  {
    get
    {
      Point r = Point.Round(EqualHeightCore);
      return new Rectangle(r.X - 6, r.Y - 6, 12, 12);
    }
  }

  #endregion
  #region SpaceHeight

  private PointF SpaceHeightCore => GetSpaceHeightCore(Layer.DrawLocation);
  /// <summary>
  /// The handle sits on the right edge at the lower edge of the upper bar, half the gap above the
  /// centre line. At height 100 with .125, that is 50 - 6.25 = 43.75 below the top.
  /// </summary>
  private PointF GetSpaceHeightCore(RectangleF bounds)
  {
    RectangleF r = bounds;
    float spaceHeight = GetSpaceHeight(r) * r.Height;
    PointF Realigned = new(r.Right, r.Top + (r.Height / 2) - (spaceHeight / 2));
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

  public override PointF[] GetHandlePoints(RectangleF r) => [GetEqualHeightCore(r), GetSpaceHeightCore(r)];
  /// <summary>
  /// Reports a hit when either 12 by 12 square contains the point; both flags are set or cleared to
  /// match only while the state is STATE_DRAGGING.
  /// </summary>
  protected override bool HandleContains(int x, int y)
  {
    bool drawEqualHeight = EqualHeightRectangle.Contains(x, y);
    bool drawSpaceHeight = SpaceHeightRectangle.Contains(x, y);
    if (drawEqualHeight || drawSpaceHeight)
    {
      if (state == STATE_DRAGGING)
      {
        SetState(StateDraggingEqualHeight, drawEqualHeight);
        SetState(StateDraggingSpaceHeight, drawSpaceHeight);
      }
      return true;
    }
    else { return false; }
  }
  /// <summary>
  /// Each branch inverts its handle formula, so releasing a handle where it is drawn keeps the
  /// value.
  /// </summary>
  protected override void SetHandlePos(RectangleF r, PointF p)
  {
    // Calculate Equal Height
    if (GetState(StateDraggingEqualHeight))
    {
      PointF r2 = GetSpaceHeightCore(r);
      float h2 = r.Height / 2;
      // Distance above the space handle over half the height. At height 100: 43.75 - 18.75 = 25,
      // and 25/50 = .5.
      float calculatedEqualHeight = (r2.Y - p.Y) / h2;
      EqualHeight = calculatedEqualHeight;
    }

    if (GetState(StateDraggingSpaceHeight))
    {
      // At height 100, a point 40 below the top gives 1 - 40/50 = .2.
      float calculatedSpaceHeight = 1 - ((p.Y - r.Top) / (r.Height / 2));
      SpaceHeight = calculatedSpaceHeight;
    }
  }

  #endregion

  /// <summary>
  /// eh is the bar thickness and sh the gap, both in pixels. i is the distance from the top and
  /// bottom edges to each bar's outer edge, so the bars' inner edges sit sh/2 either side of the
  /// centre line. Both bars are inset 14.5% of the width on each side; at height 100 with eh 25 and
  /// sh 12.5, i is 18.75.
  /// </summary>
  private void AddPolygon(GraphicsPath path, RectangleF r, float eh, float sh)
  {
    float i = r.Height / 2 - (eh + sh / 2);
    float?w20 = r.Width * .145f;
    path.AddPolygon([
      new PointF(r.Right - w20.Value, r.Top + i),
      new PointF(r.Left + w20.Value, r.Top + i),
      new PointF(r.Left + w20.Value, r.Top + i + eh),
      new PointF(r.Right - w20.Value, r.Top + i + eh)
    ]);
    path.AddPolygon([
      new PointF(r.Right - w20.Value, r.Bottom - i),
      new PointF(r.Left + w20.Value, r.Bottom - i),
      new PointF(r.Left + w20.Value, r.Bottom - (i + eh)),
      new PointF(r.Right - w20.Value, r.Bottom - (i + eh))
    ]);
  }

  #endregion

  #region Public

  #region Instance

  #region Construction

  public EqualShapeRenderer(IShape shape)
      : base(shape) { }

  /// <summary>
  /// Copies the raw stored fractions.
  /// </summary>
  public EqualShapeRenderer(EqualShapeRenderer other, CopyOptions copyOptions)
      : base(other, copyOptions)
  {
    equalheight = other.equalheight;
    spaceheight = other.spaceheight;
  }

  #endregion

  #region XElement Serialization

  public EqualShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
  {
  }

  public override XElement CreateXElement(IXWriter writer)
  {
    var xelement = base.CreateXElement(writer);
    xelement.Add(new XAttribute("equalH", equalheight),
          new XAttribute("spaceH", spaceheight));
    return xelement;
  }

  /// <summary>
  /// The explicit float casts throw when equalH or spaceH is missing.
  /// </summary>
  public override void ReadXElement(XElement xelement, IXContext context)
  {
    base.ReadXElement(xelement, context);
    equalheight = (float)xelement.Attribute("equalH");
    spaceheight = (float)xelement.Attribute("spaceH");
  }

  #endregion

  #region Protected
  private EqualShapeRenderer(SerializationInfo info, StreamingContext context)
      : base(info, context) { }

  #region GetObjectData

  public override void GetObjectData(SerializationInfo info, StreamingContext context)
  {
    base.GetObjectData(info, context);
    info.AddValue("equalheight", equalheight);
    info.AddValue("spaceheight", spaceheight);
  }

  #endregion

  #region GetRestoreState
  protected override ShapeRendererRestoreState GetRestoreState()
      => new EqualShapeRendererRestoreState();
  #endregion

  #region SaveRestorePoint

  /// <summary>
  /// Snapshots both raw fields only when the state is the type GetRestoreState makes.
  /// </summary>
  protected override void SaveRestorePoint(ShapeRenderer.ShapeRendererRestoreState rstate)
  {
    base.SaveRestorePoint(rstate);

    if (rstate is EqualShapeRendererRestoreState rs)
    {
      rs.EqualHeight = equalheight;
      rs.SpaceHeight = spaceheight;
    }
  }

  #endregion

  #region OnRestored

  /// <summary>
  /// Marks the shape dirty only when the snapshot differs from the current fields.
  /// </summary>
  protected override void OnRestored(ShapeRenderer.ShapeRendererRestoreState rstate)
  {
    base.OnRestored(rstate);

    if (rstate is not EqualShapeRendererRestoreState rs)
    {
      return;
    }

    if (rs.EqualHeight != equalheight
        || rs.SpaceHeight != spaceheight)
    {
      MakeDirty();
    }
  }

  #endregion

  #region SetObjectData
  /// <summary>
  /// The || chain stops at the first reader that returns true, so the base class gets first claim
  /// and each entry is read at most once.
  /// </summary>
  protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
  {
    return base.SetObjectData(entry, c, context) ||
            Serialization.GetSingle(entry, c, "equalheight", ref equalheight) ||
            Serialization.GetSingle(entry, c, "spaceheight", ref spaceheight);
  }
  #endregion

  private sealed class EqualShapeRendererRestoreState : ShapeRendererRestoreState
  {
    public float EqualHeight { get; set; }

    public float SpaceHeight { get; set; }
  }

  #endregion

  #region Renderer

  #region AddToPath

  /// <summary>
  /// Converts the resolved fractions to pixels in the normalized rectangle: the bar against half
  /// the height, the gap against the full height. The path is then passed to Warp with both
  /// rectangles.
  /// </summary>
  public override void AddToPath(GraphicsPath path, RectangleF bounds)
  {
    RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
    float equalheight = GetEqualHeight(r);
    float spaceheight = GetSpaceHeight(r);
    float eh = r.Height / 2 * equalheight;
    float sh = r.Height * spaceheight;
    AddPolygon(path, r, eh, sh);
    Warp(path, bounds, r);
  }

  #endregion

  #region OnPaintAppearance

  /// <summary>
  /// Builds the path, fills and outlines it in the normalized rectangle, then transforms it to the
  /// paint bounds and stores it with SetPath.
  /// </summary>
  public override void OnPaintAppearance(PaintLayerEventArgs e)
  {
    GraphicsPath path = new();
    AddToPath(path, e.Bounds);
    RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
    Warp(path, e.Bounds, r);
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
  private IUndoGroup equalheighthistory;
  private IUndoGroup spaceheighthistory;

  #endregion

  #region Serialization

  /// <summary>
  /// XML element name returned through XName.
  /// </summary>
  public const string LocalName = "equal";

  #endregion

  #endregion
  #endregion
  #endregion
}
