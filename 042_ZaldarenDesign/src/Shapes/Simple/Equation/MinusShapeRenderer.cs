/*
 * Draws a minus sign as a horizontal bar whose thickness is a stored fraction of the shape height,
 * and lets the user change that fraction by dragging one handle. The fraction goes from the
 * MinusHeight setter, which clamps it and groups changes for undo, through GetMinusHeight, which
 * may defer to a placeholder renderer. AddToPath then builds the bar polygon that
 * OnPaintAppearance fills and stores. HandleContains sets a drag state that SetHandlePos needs
 * before it turns the pointer position back into a fraction. The fraction is also kept in XML,
 * binary serialization and undo restore points.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Properties;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using System;
namespace Zaldaren.Design.Shapes.Simple.Equation;

/// <summary>
/// Provides rendering for minus equations using standard GDI+ drawing.
/// </summary>
[Serializable]
public sealed class MinusShapeRenderer : DrawingShapeRenderer, IMinusShapeRenderer
{
    #region Constructors

    public MinusShapeRenderer(IShape shape)
        : base(shape)
    {

    }

    /// <summary>
    /// Copies the bar ratio from the source; everything else comes from the base copy constructor.
    /// </summary>
    public MinusShapeRenderer(MinusShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        minusheight = other.minusheight;
    }
    #endregion
    #region IXElement Implementation
    public MinusShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {

    }

    protected override XName XName
    {
        get { return LocalName; }
    }

    #region Methods
    /// <summary>
    /// Adds the bar ratio as the cy attribute; ReadXElement reads the same name back.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("cy", minusheight));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Assigned straight to the field, so no undo group is opened and VertexSet is not touched;
        // the non-nullable float cast throws if cy is missing.
        minusheight = (float)xelement.Attribute("cy");
    }
    #endregion
    #endregion
    /// <summary>
    /// Element name returned by XName, so the XML element is named minus.
    /// </summary>
    public const string LocalName = "minus";

    /// <summary>
    /// Commits all changes made by this action.
    /// </summary>
    public override void Commit()
    {
        base.Commit();
        // Clearing the group makes the next MinusHeight change start a new undo group instead of
        // appending to the one just committed.
        minusHeightHistory = null;
    }

    /// <summary>
    /// Bar thickness as a fraction of the bounds height: 0.25 makes a 100-pixel-high shape draw a
    /// 25-pixel bar.
    /// </summary>
    private float minusheight = 0.25f;
    /// <summary>
    /// Undo group passed back to BeginOrAppendToUndoGrouping on every change, so a run of changes
    /// during one drag lands in a single group until Commit.
    /// </summary>
    private IUndoGroup minusHeightHistory;
    /// <summary>
    /// Flag set by HandleContains and tested by SetHandlePos.
    /// </summary>
    private const int StateDraggingMinusHeight = 1;

    /// <summary>
    /// Gets or sets the ratio of minus height to shape height.
    /// </summary>
    public float MinusHeight
    {
        // Read through GetMinusHeight, so it reports the placeholder's ratio until this shape has
        // its own.
        get { return GetMinusHeight(Bounds); }

        set
        {

            var maxminusheight = GetMinMinusHeight();
            // Clamps to 0..1; for example, a drag result of 1.4 becomes 1 and -0.2 becomes 0.
            MathEx.Constrain(ref value, 0, maxminusheight);
            if (minusheight != value)
            {
                minusHeightHistory = BeginOrAppendToUndoGrouping(minusHeightHistory, Properties.Resources.ResizeObject);
                minusheight = value;
                // Marks the ratio as this shape's own, so GetMinusHeight stops deferring to the
                // placeholder.
                VertexSet = true;
                MakeDirty(true);
            }

        }
    }

    /// <summary>
    /// Used as the upper bound of the ratio, both when setting it and when reading it.
    /// </summary>
    private float GetMinMinusHeight()
    {
        return 1;
    }

    public float GetMinusHeight(RectangleF bounds)
    {


        var maxminusheight = GetMinMinusHeight();
        var result = minusheight;

        // Until a ratio has been set on this shape, a minus placeholder supplies its ratio
        // instead.
        if (!VertexSet && PlaceholderRenderer is MinusShapeRenderer interview)
        {
            result = interview.minusheight;

        }

        // Caps the ratio at 1 so the bar is never taller than the bounds.
        return Math.Min(result, maxminusheight);



    }
    /// <summary>
    /// Handle position in layer draw coordinates, used for hit-testing.
    /// </summary>
    private PointF MinusHeightCore
    {
        get { return GetMinusHeightCore(Layer.DrawLocation); }
    }

    private PointF GetMinusHeightCore(RectangleF bounds)
    {
        var drawRectangle = bounds;
        // Left edge, at the top of the bar: for Top 0, Height 100 and ratio 0.4, y = 50 - 20 = 30.
        return new PointF(drawRectangle.Left, drawRectangle.Top + drawRectangle.Height / 2f - drawRectangle.Height * GetMinusHeight(drawRectangle) / 2f);
    }

    private Rectangle MinusHeightRectangle
    {
        get
        {
            var point = Point.Round(MinusHeightCore);
            // A 12 by 12 hit square centred on the rounded handle point.
            return new Rectangle(point.X - 6, point.Y - 6, 12, 12);
        }
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return [
            GetMinusHeightCore(r)
        ];
    }

    /// <summary>
    /// Reports a hit on the handle and sets the drag state for SetHandlePos only while a vertex
    /// drag is in progress.
    /// </summary>
    protected override bool HandleContains(int x, int y)
    {
        var handle = MinusHeightRectangle;

        if (!handle.Contains(x, y))
            return false;

        if (IsDraggingVertex)
            SetState(StateDraggingMinusHeight, true);

        return true;
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {


        // Inverse of GetMinusHeightCore: with Top 0 and Height 100, a pointer at y 30 gives 1 -
        // 30/50 = 0.4; the setter clamps results outside 0..1.
        if (GetState(StateDraggingMinusHeight))

            MinusHeight = 1.0f - ((p.Y - r.Top) / (r.Height / 2.0f));
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        /**minus 
       _______
       ￨         ￨
       ￨         ￨
       ￨_______￨

      **/

        var r = bounds.NormalizeRectangle();
        var m_plusSize = GetMinusHeight(r);

        var minusheight = r.Height * m_plusSize;
        // Splitting the leftover height above and below centres the bar: height 100 and ratio 0.25
        // give a 25-high bar from 37.5 to 62.5.
        var ycenteroffset = (r.Height - minusheight) / 2;
        // Insets each end by 14.5 % of the width, so a 100-wide shape spans x 14.5 to 85.5.
        var off = r.Width * .5f * .29f;
        path.AddPolygon(
        [
            new PointF(r.Right - off, r.Top + ycenteroffset),
            new PointF(r.Left + off, r.Top + ycenteroffset),
            new PointF(r.Left + off, r.Bottom - ycenteroffset),
            new PointF(r.Right - off, r.Bottom - ycenteroffset)
        ]);


        // Warp gets both the raw and the normalized bounds after the polygon is added.
        Warp(path, bounds, r);




    }
    /// <summary>
    /// Builds the path from the event bounds, fills and outlines it using normalized bounds, then
    /// applies TransformPath before storing the path with SetPath.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var gc = new GraphicsPath();
        AddToPath(gc, e.Bounds);

        var bounds = e.Bounds.NormalizeRectangle();

        FillAndOutlinePath(e, gc, bounds);
        TransformPath(gc, e.Bounds);
        SetPath(gc);
    }

    /// <summary>
    /// Supplies the subclass state so SaveRestorePoint has a place to keep the ratio.
    /// </summary>
    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new MinusShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);

        if (rstate is MinusShapeRendererRestoreState resizerstate)
        {

            resizerstate.MinusHeight = minusheight;
        }

    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);

        if (rstate is not MinusShapeRendererRestoreState resizerstate)
            return;

        // Marks the shape dirty only when the saved ratio differs from the current field.
        if (resizerstate.MinusHeight != minusheight)
        {
            MakeDirty(true);
        }
    }

    private sealed class MinusShapeRendererRestoreState : ShapeRendererRestoreState
    {
        public float MinusHeight { get; set; }
    }

    #region ISerializable Members

    /// <summary>
    /// Initializes a new instance of this class with the specified serialization info and context.
    /// </summary>
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The source.</param>
    private MinusShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The key must match the one SetObjectData looks for.
        info.AddValue("minusheight", this.minusheight);
    }

    protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
    {
        // Each entry goes to the base first; only an entry the base does not take is tried against
        // the minusheight key.
        return base.SetObjectData(entry, c, context) ||
          entry.GetSingle(c, "minusheight", ref this.minusheight);
    }

    #endregion



}
