/*
 * Draws a multiplication sign: a plus-shaped cross built inside a centred square, turned 45
 * degrees and shrunk to 70 % of the bounds about their centre. The arm thickness is a stored
 * fraction of the square side. The MultiplyHeight setter clamps it to 0..0.75, and it is read
 * through GetMultiplyHeight, which may defer to a placeholder renderer. HandleContains sets a drag
 * state that SetHandlePos needs before it turns the pointer back into a fraction. The fraction is
 * also carried through XML, binary serialization and undo restore points.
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
/// Adds no members beyond a constructor that forwards to DrawingShapeLayer.
/// </summary>
public sealed class MultiplyShapeLayer : DrawingShapeLayer
{
    public MultiplyShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {

    }
}

/// <summary>
/// Provides rendering for multiply equations using standard GDI+ drawing.
/// </summary>
[Serializable]
public sealed class MultiplyShapeRenderer : DrawingShapeRenderer, IMultiplyShapeRenderer
{
    #region Constructors

    public MultiplyShapeRenderer(IShape shape)
        : base(shape)
    {

    }

    /// <summary>
    /// Copies the arm ratio from the source; everything else comes from the base copy constructor.
    /// </summary>
    public MultiplyShapeRenderer(MultiplyShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        multiplyheight = other.multiplyheight;
    }
    #endregion
    #region IXElement Implementation
    public MultiplyShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context)
    {

    }

    protected override XName XName
    {
        get { return LocalName; }
    }

    #region Methods
    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);
        // Adds the arm ratio as the cy attribute; ReadXElement reads the same name back.
        xelement.Add(new XAttribute("cy", multiplyheight));
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Assigned straight to the field, so no undo group is opened and VertexSet is not touched;
        // the non-nullable float cast throws if cy is missing.
        multiplyheight = (float)xelement.Attribute("cy");
    }
    #endregion
    #endregion
    public const string LocalName = "multiply";

    /// <summary>
    /// Commits all changes made by this action.
    /// </summary>
    public override void Commit()
    {
        base.Commit();
        // Clearing the group makes the next MultiplyHeight change start a new undo group.
        multiplyheighthistory = null;
    }

    /// <summary>
    /// Arm thickness as a fraction of the square's side: 0.3 on a 100 square gives 30-wide arms.
    /// </summary>
    private float multiplyheight = 0.3f;
    /// <summary>
    /// Undo group passed back to BeginOrAppendToUndoGrouping on every change, so the changes of one
    /// drag share a group until Commit.
    /// </summary>
    private IUndoGroup multiplyheighthistory;
    private const int StateDraggingMultiplyHeight = 1;

    /// <summary>
    /// Gets or sets the ratio of multiply width to shape width.
    /// </summary>
    public float MultiplyHeight
    {
        // Read through GetMultiplyHeight, so it reports the placeholder's ratio until this shape
        // has its own.
        get { return GetMultiplyHeight(Bounds); }

        set
        {

            var maxmultiplyheight = GetMinMultiplyHeight();
            // Clamps to 0..0.75.
            MathEx.Constrain(ref value, 0, maxmultiplyheight);
            if (multiplyheight != value)
            {
                multiplyheighthistory = BeginOrAppendToUndoGrouping(multiplyheighthistory, Properties.Resources.ResizeObject);
                multiplyheight = value;
                // Marks the ratio as this shape's own, so GetMultiplyHeight stops deferring to the
                // placeholder.
                VertexSet = true;
                MakeDirty(true);
            }

        }
    }

    /// <summary>
    /// Upper bound of the arm ratio, used when setting it and when reading it.
    /// </summary>
    private float GetMinMultiplyHeight()
    {
        return 0.75f;
    }

    public float GetMultiplyHeight(RectangleF bounds)
    {


        var maxmultiplyheight = GetMinMultiplyHeight();
        var result = multiplyheight;

        // Until a ratio has been set on this shape, a multiply placeholder supplies its ratio
        // instead.
        if (!VertexSet && PlaceholderRenderer is MultiplyShapeRenderer interview)
        {
            result = interview.multiplyheight;

        }

        // Caps the ratio at 0.75.
        return Math.Min(result, maxmultiplyheight);



    }
    private PointF MultiplyHeightCore
    {
        get { return GetMultiplyHeightCore(Layer.DrawLocation); }
    }

    private PointF GetMultiplyHeightCore(RectangleF bounds)
    {
        var drawRectangle = bounds;
        // Uses the raw bounds, not the centred square or the rotated figure, just as SetHandlePos
        // does, so the two stay inverses: Height 100 and ratio 0.3 give y = 50 - 15 = 35.
        return new PointF(drawRectangle.Left, drawRectangle.Top + drawRectangle.Height / 2f - drawRectangle.Height * GetMultiplyHeight(drawRectangle) / 2f);
    }

    private Rectangle MultiplyHeightRectangle
    {
        get
        {
            var point = Point.Round(MultiplyHeightCore);
            // A 12 by 12 hit square centred on the rounded handle point.
            return new Rectangle(point.X - 6, point.Y - 6, 12, 12);
        }
    }

    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return [
            GetMultiplyHeightCore(r)
        ];
    }

    /// <summary>
    /// Reports a hit on the handle and sets the drag state for SetHandlePos only while a vertex
    /// drag is in progress.
    /// </summary>
    protected override bool HandleContains(int x, int y)
    {
        var handle = MultiplyHeightRectangle;

        if (!handle.Contains(x, y))
            return false;

        if (IsDraggingVertex)
            SetState(StateDraggingMultiplyHeight, true);

        return true;
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {


        // A pointer at y 35 in a rect with Top 0 and Height 100 gives 1 - 35/50 = 0.3; moving to
        // the top gives 1, which the setter clamps to 0.75.
        if (GetState(StateDraggingMultiplyHeight))

            MultiplyHeight = 1.0f - ((p.Y - r.Top) / (r.Height / 2.0f));
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var a = bounds.NormalizeRectangle();
        var wn = a.Width;
        var hn = a.Height;
        // Works in a square of the smaller side so the cross keeps its proportions.
        var square = System.Math.Min(wn, hn);

        // For bounds 0,0,200,100 the square is x 50..150, y 0..100.
        a = new RectangleF(
           a.Left + (a.Width - square) / 2, a.Top + (a.Height - square) / 2, square, square);
        var m_multiplySize = GetMultiplyHeight(a);
        var multiplyheight = a.Height * m_multiplySize;

        var multiplywidth = a.Width * m_multiplySize;
        // Centres the arms: with ratio 0.3 in that square, offset 35 gives a vertical arm at x
        // 85..115 and a horizontal arm at y 35..65.
        var ycenteroffset = (a.Height - multiplyheight) / 2;
        var xcenteroffset = (a.Width - multiplywidth) / 2;
        // Twelve corners traced around the outline of the plus, starting at the top of the
        // vertical arm.
        path.AddPolygon(
        [
            new PointF (a.Left + xcenteroffset, a.Top + 0),
            new PointF(a.Left + xcenteroffset, a.Top + ycenteroffset),
            new PointF(a.Left + 0, a.Top + ycenteroffset),
            new PointF(a.Left + 0, a.Bottom - ycenteroffset),
            new PointF(a.Left + xcenteroffset,a.Bottom - ycenteroffset),
            new PointF( a.Left + xcenteroffset, a.Bottom - 0),
            new PointF(a.Right - xcenteroffset, a.Bottom - 0),
            new PointF(a.Right - xcenteroffset,a.Bottom - ycenteroffset),
            new PointF(a.Right - 0, a.Bottom - ycenteroffset),
            new PointF(a.Right - 0,a.Top + ycenteroffset),
             new PointF(a.Right - xcenteroffset,a.Top + ycenteroffset),
             new PointF( a.Right - xcenteroffset, a.Top + 0)
        ]);
        using (var matrix = new Matrix())
        {
            // Turns the plus into an X about the square's centre, (100,50) in the example, so that
            // point stays put.
            matrix.RotateAt(45, new PointF(a.Left + a.Width / 2, a.Top + a.Height / 2));
            path.Transform(matrix);
        }
        using (var matrix = new Matrix(1, 0, 0, 1, 0, 0))
        {
            // Together these map each point p to (p - top-left) * 0.7 + top-left + 15 % of the
            // width and height, which leaves the centre of bounds fixed: (100,50) goes to (70,35)
            // + (30,15) = (100,50).
            matrix.Translate(-bounds.Left, -bounds.Top);
            // Append puts the scale after the first translation and the last translation after the
            // scale.
            matrix.Scale(0.7f, 0.7f, MatrixOrder.Append);
            matrix.Translate(bounds.Left + ((bounds.Width / 2) - (bounds.Width * 0.7f / 2)), bounds.Top + ((bounds.Height / 2) - (bounds.Height * 0.7f / 2)), MatrixOrder.Append);
            path.Transform(matrix);
        }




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
        return new MultiplyShapeRendererRestoreState();
    }

    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);

        if (rstate is MultiplyShapeRendererRestoreState resizerstate)
        {

            resizerstate.MultiplyHeight = multiplyheight;
        }

    }

    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);

        if (rstate is not MultiplyShapeRendererRestoreState resizerstate)
            return;

        // Marks the shape dirty only when the saved ratio differs from the current field.
        if (resizerstate.MultiplyHeight != multiplyheight)
        {
            MakeDirty(true);
        }
    }

    private sealed class MultiplyShapeRendererRestoreState : ShapeRendererRestoreState
    {
        public float MultiplyHeight { get; set; }
    }

    #region ISerializable Members

    /// <summary>
    /// Initializes a new instance of this class with the specified serialization info and context.
    /// </summary>
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The source.</param>
    private MultiplyShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(info, context);
        // The key must match the one SetObjectData looks for.
        info.AddValue("multiplyheight", this.multiplyheight);
    }

    protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
    {
        // Each entry goes to the base first; only an entry the base does not take is tried against
        // the multiplyheight key.
        return base.SetObjectData(entry, c, context) ||
          entry.GetSingle(c, "multiplyheight", ref this.multiplyheight);
    }

    #endregion



}
