/*
 * Draws a rectangle whose bottom-right corner is cut off on a diagonal, with a small triangular
 * flap over the cut and one drag handle that sets the fold size. The fold is kept as a fraction of
 * the shorter side in the field corner, limited to 0 to 0.5 by the Corner setter, and
 * GetCornerInPixels turns it into pixels. OnPaintAppearance (GDI+ painting) and AddToVectorData
 * (vector output) both build the same body polygon and flap from that pixel length. HandleContains
 * sets a drag flag that SetHandlePos needs before it turns the pointer position back into a
 * fraction. Corner changes are collected into an undo group that Commit closes, and the value is
 * carried by the copy constructor, restore states, binary and XML serialization.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

/// <summary>
/// Represents the drawing of a <see cref="IShape"/>.
/// </summary>
[Serializable]
public sealed class FoldedCornerShapeRenderer : DrawingShapeRenderer, IFoldedCornerShapeRenderer
{
    #region Fields

    /// <summary>
    /// State flag id for SetState/GetState; HandleContains sets it when a vertex drag starts on the
    /// corner handle, and SetHandlePos changes Corner only while it is set.
    /// </summary>
    private const int STATE_DRAGGINGCORNER = 1;

    #endregion Fields

    #region Serialization

    public const string LocalName = "foldedCorner";

    /// <inheritdoc />
    protected override XName XName => LocalName;

    #endregion Serialization

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShapeRenderer" /> class.
    /// </summary>
    /// <param name="shape">The shape that is drawn.</param>
    public FoldedCornerShapeRenderer(IShape shape) : base(shape) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShapeRenderer" /> class.
    /// </summary>
    /// <param name="other">A <see cref="FoldedCornerShapeRenderer" /> object to copy.</param>
    /// <param name="copyOptions">Specifies how to copy the specified <paramref name="other"/>.</param>
    public FoldedCornerShapeRenderer(FoldedCornerShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        // Copies the raw stored fraction, not the value GetCorner would return, so a
        // placeholder-derived value is not frozen into the copy.
        corner = other.corner;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShapeRenderer" /> class.
    /// </summary>
    /// <param name="xelement">
    /// The <see cref="XElement" /> from which the object was deserialized.
    /// </param>
    /// <param name="context">Contains out-of-band information about the current serialization state.</param>
    public FoldedCornerShapeRenderer(XElement xelement, IXContext context) : base(xelement, context) { }

    #endregion Constructors

    /// <summary>
    /// Fold size as a fraction of the shorter side; for 120 by 60 bounds this default gives a 10
    /// pixel fold.
    /// </summary>
    private float corner = 0.16666667f;

    /// <summary>
    /// Open undo group shared by repeated Corner changes, so one drag makes a single undo entry;
    /// Commit clears it.
    /// </summary>
    private IUndoGroup? cornerhistory;

    #region IDrawingShape Members

    /// <inheritdoc />
    public override void Commit()
    {
        base.Commit();

        // Cleared after the base commit so the next Corner change opens a new undo group.
        cornerhistory = null;
    }

    /// <inheritdoc />
    public float Corner
    {
        get
        {
            // Can differ from the stored field, because GetCorner may take the placeholder's value
            // and caps the result at the maximum.
            return GetCorner(Bounds);
        }
        set
        {
            // Clamps the new fraction to the range 0 to 0.5: setting 0.8 stores 0.5, and setting
            // -0.1 stores 0.
            var c = GetMaximumRelativeCorner(Bounds);
            MathEx.Constrain(ref value, 0, c);

            // Undo recording and the dirty mark happen only for a real change, so repeated equal
            // values during a drag add nothing.
            if (corner != value)
            {
                cornerhistory = BeginOrAppendToUndoGrouping(cornerhistory, Properties.Resources.ResizeObject);

                corner = value;
                // Once set, GetCorner uses this shape's own corner instead of the placeholder's.
                VertexSet = true;

                MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// Fixed upper bound whatever the bounds are, so the fold never exceeds half the shorter side.
    /// </summary>
    private float GetMaximumRelativeCorner(RectangleF bounds)
    {
        return 0.5f;
    }

    /// <inheritdoc />
    public float GetCorner(RectangleF bounds)
    {
        var c = GetMaximumRelativeCorner(bounds);
        var shapeCorner = corner;

        // Until this shape's corner has been set, it follows the raw corner of a folded-corner
        // placeholder renderer, if there is one.
        if (!VertexSet)
        {
            if (PlaceholderRenderer is FoldedCornerShapeRenderer renderer)
            {
                shapeCorner = renderer.corner;
            }
        }

        // The cap keeps a larger stored or inherited value from reaching the drawing code.
        return Math.Min(shapeCorner, c);
    }

    private PointF CornerCore
    {
        // The handle is placed from the layer's current draw location.
        get { return GetCornerCore(Layer.DrawLocation); }
    }

    private float GetCornerInPixels(RectangleF bounds)
    {
        // Signed shorter side times the fraction: for 200 by 80 bounds and a corner of 0.25 this
        // is 20 pixels, and it turns negative when the bounds width is negative.
        return GetRelativeDimension(bounds) * GetCorner(bounds);
    }

    private PointF GetCornerCore(RectangleF bounds)
    {
        var r = bounds;

        // The handle sits on the bottom edge, one fold length left of the right edge, where the
        // diagonal cut starts.
        return new(
            r.Right - GetCornerInPixels(r),
            r.Bottom);
    }

    private float GetRelativeDimension(RectangleF bounds)
    {
        var normalized = ImagingHelper.NormalizeRectangle(bounds);

        // The shorter side of the normalized rectangle is the length the fold fraction applies to.
        var shortestDimension = Math.Min(normalized.Width, normalized.Height);

        return GetFlippedRelativeDimension(shortestDimension, bounds);
    }

    private float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
    {
        var effectiveDimension = relativeDimension;

        // A negative width marks horizontally mirrored bounds, so the length is negated to match.
        if (bounds.Width < 0)
        {
            effectiveDimension *= -1;
        }

        return effectiveDimension;
    }

    private Rectangle CornerRectangle
    {
        get
        {
            var p = Point.Round(CornerCore);

            // A 12 by 12 hit box centred on the rounded handle point.
            return new(p.X - 6, p.Y - 6, 12, 12);
        }
    }

    /// <inheritdoc />
    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return
            [
                GetCornerCore(r),
            ];
    }

    /// <inheritdoc />
    protected override bool HandleContains(int x, int y)
    {
        if (!CornerRectangle.Contains(x, y))
        {
            return false;
        }

        // The drag flag is only set when a vertex drag is in progress, so a plain hover hit does
        // not arm SetHandlePos.
        if (IsDraggingVertex)
        {
            SetState(STATE_DRAGGINGCORNER, true);
        }

        return true;
    }

    /// <inheritdoc />
    protected override void SetHandlePos(RectangleF r, PointF p)
    {
        if (GetState(STATE_DRAGGINGCORNER))
        {
            // Inverse of GetCornerCore: for bounds 200 wide and 80 high with the pointer at X =
            // 170, the result is 30 / 80 = 0.375; a pointer right of the edge gives a negative
            // value, which the setter clamps to 0.
            Corner = (r.Right - p.X) / GetRelativeDimension(r);
        }
    }

    /// <inheritdoc />
    protected override void GetVectorData(VectorDataArgs e)
    {
        var normalizedBounds = ImagingHelper.NormalizeRectangle(e.Bounds);

        // Returns without adding any figure when either side is zero.
        if (normalizedBounds.Width == 0 || normalizedBounds.Height == 0)
        {
            // app-1470 - Producing empty figure when width or height is empty.
            return;
        }

        AddToVectorData(e);
    }

    private void AddToVectorData(VectorDataArgs e)
    {
        var vectorData = e.VectorData;
        var bounds = e.Bounds;

        var normalizedBounds = ImagingHelper.NormalizeRectangle(bounds);
        var normalizedCorner = GetCornerInPixels(normalizedBounds);

        using (var path = new GraphicsPath())
        {
            // Tests the stored field rather than GetCorner; at zero the body is a plain rectangle
            // and no flap is drawn.
            if (corner <= 0)
            {
                path.AddRectangle(normalizedBounds);
            }
            else
            {
                // Five points running counter-clockwise from the start of the cut; the closing
                // edge from the last point back to the first is the diagonal.
                path.AddPolygon(
                [
                    new PointF(normalizedBounds.Right - normalizedCorner, normalizedBounds.Bottom),
                    new PointF(normalizedBounds.Left, normalizedBounds.Bottom),
                    new PointF(normalizedBounds.Left, normalizedBounds.Top),
                    new PointF(normalizedBounds.Right, normalizedBounds.Top),
                    new PointF(normalizedBounds.Right, normalizedBounds.Bottom - normalizedCorner),
                ]);
            }

            path.CloseAllFigures();

            // For flipped bounds the geometry built on the normalized rectangle is warped onto the
            // original corners, which mirrors the shape to match the flip.
            if (!bounds.Equals(normalizedBounds))
            {
                path.WarpPath([
                    new(bounds.Left, bounds.Top),
                    new(bounds.Right, bounds.Top),
                    new(bounds.Left, bounds.Bottom),
                ],
                normalizedBounds);
            }

            vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
        }

        // Ends the body figure so the flap below is emitted as a separate path with its own fill.
        vectorData.EndPath();

        if (corner > 0)
        {
            using (var path = new GraphicsPath())
            {
                // The flap's inner point sits 20% of the fold inward on both axes from the cut's
                // corner: with right 200, bottom 80 and a 20 pixel fold it is (184, 64).
                var extraPoint = new PointF(
                    normalizedBounds.Right - normalizedCorner + (normalizedCorner * 0.2f),
                    normalizedBounds.Bottom - normalizedCorner + (normalizedCorner * 0.2f));

                path.AddLines(
                [
                    new(normalizedBounds.Right, normalizedBounds.Bottom - normalizedCorner),
                    extraPoint,
                    new(normalizedBounds.Right - normalizedCorner, normalizedBounds.Bottom),
                ]);

                if (!bounds.Equals(normalizedBounds))
                {
                    path.WarpPath([
                        new(bounds.Left, bounds.Top),
                        new(bounds.Right, bounds.Top),
                        new(bounds.Left, bounds.Bottom),
                    ],
                    normalizedBounds);
                }

                // Shadow opacity is 50 by default, 0 with no fill or when only the background is
                // drawn, and for a solid fill 50 scaled by the fill alpha: 255 gives 50 and 128
                // gives 25.
                var shadowAlpha = 50;
                var appearance = e.Appearance;

                if (appearance.FillType == FillType.None || e.BackgroundOnly)
                {
                    shadowAlpha = 0;
                }
                else if (appearance.FillType == FillType.Solid)
                {
                    // make the shadow the same color with 50% opacity.  (#978) 
                    shadowAlpha = (int)Math.Round(50 * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A / 255f);
                }

                vectorData.StartSolidFill(Color.FromArgb(shadowAlpha, 0, 0, 0));
                vectorData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
            }
        }
    }

    #endregion IDrawingShape Members

    #region ShapeRenderer Overrides

    /// <inheritdoc />
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // Built from the same normalized geometry as AddToVectorData, so screen and vector output
        // match.
        var backgroundPath = new GraphicsPath();

        var r = e.Bounds;
        r = ImagingHelper.NormalizeRectangle(r);
        var normalizedCorner = GetCornerInPixels(r);

        if (corner <= 0)
        {
            backgroundPath.AddRectangle(r);
        }
        else
        {
            backgroundPath.AddPolygon(
            [
                new PointF(r.Right - normalizedCorner, r.Bottom),
                new PointF(r.Left, r.Bottom),
                new PointF(r.Left, r.Top),
                new PointF(r.Right, r.Top),
                new PointF(r.Right, r.Bottom - normalizedCorner),
            ]);
        }

        backgroundPath.CloseAllFigures();

        if (!e.Bounds.Equals(r))
        {
            backgroundPath.WarpPath([
                new(e.Bounds.Left, e.Bounds.Top),
                new(e.Bounds.Right, e.Bounds.Top),
                new(e.Bounds.Left, e.Bounds.Bottom),
            ],
            r);
        }

        // The body is filled and outlined first so the flap paints on top of it.
        FillAndOutlinePath(e, backgroundPath, r);

        if (corner > 0)
        {
            using (var extensionPath = new GraphicsPath())
            {
                var extraPoint = new PointF(
                    r.Right - normalizedCorner + (normalizedCorner * 0.2f),
                    r.Bottom - normalizedCorner + (normalizedCorner * 0.2f));

                extensionPath.AddLines(
                [
                    new(r.Right, r.Bottom - normalizedCorner),
                    extraPoint,
                    new(r.Right - normalizedCorner, r.Bottom),
                ]);

                if (!e.Bounds.Equals(r))
                {
                    extensionPath.WarpPath([
                        new(e.Bounds.Left, e.Bounds.Top),
                        new(e.Bounds.Right, e.Bounds.Top),
                        new(e.Bounds.Left, e.Bounds.Bottom),
                    ],
                    r);
                }

                // Uses the metafile state's appearance when the tag carries one, otherwise the
                // appearance for the current paint state.
                var appearance = Shape.GetAppearanceFromPaintState(e.PaintState);

                if (e.Tag is MetafileState state)
                {
                    appearance = state.Appearance;
                }

                var shadowAlpha = 50;

                if (appearance.FillType == FillType.None)
                {
                    shadowAlpha = 0;
                }
                else if (appearance.FillType == FillType.Solid)
                {
                    // make the shadow the same color with 50% opacity.  (#978) 
                    shadowAlpha = (int)Math.Round(50 * appearance.SolidFill.Color.ToColor(Shape.ThemeColors, Shape.ColorScheme).A / 255f);
                }

                // A zero opacity skips the fill, but the flap outline below is still drawn.
                if (shadowAlpha > 0)
                {
                    using (var br = new SolidBrush(Color.FromArgb(shadowAlpha, 0, 0, 0)))
                    {
                        e.Graphics.FillPath(br, extensionPath);
                    }
                }

                OutlinePath(e, extensionPath, r);
            }
        }

        // Only the body path is transformed and stored; the flap path is disposed after painting.
        TransformPath(backgroundPath, e.Bounds);
        SetPath(backgroundPath);
    }

    #endregion ShapeRenderer Overrides


    #region ShapeRendererRestore

    /// <inheritdoc />
    protected override ShapeRendererRestoreState GetRestoreState()
    {
        return new FoldedCornerShapeRendererRestoreState();
    }

    /// <inheritdoc />
    protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
    {
        base.SaveRestorePoint(rstate);

        if (rstate is FoldedCornerShapeRendererRestoreState restoreState)
        {
            // Captures the raw field so a later restore can compare against it.
            restoreState.Corner = corner;
        }
    }

    /// <inheritdoc />
    protected override void OnRestored(ShapeRendererRestoreState rstate)
    {
        base.OnRestored(rstate);

        if (rstate is FoldedCornerShapeRendererRestoreState restoreState)
        {
            // Only compares the snapshot with the current field and marks the shape dirty on a
            // difference; it does not write the field back here.
            if (restoreState.Corner != corner)
            {
                MakeDirty(true);
            }
        }
    }

    #endregion ShapeRendererRestore

    #region Serialization

    private sealed class FoldedCornerShapeRendererRestoreState : ShapeRendererRestoreState
    {
        public float Corner { get; set; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FoldedCornerShapeRenderer" /> class.
    /// </summary>
    /// <param name="info">The object that holds the serialized object data.</param>
    /// <param name="context">The contextual information about the source or destination.</param>
    private FoldedCornerShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    /// <inheritdoc />
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        // Stored under the key "corner", the same name SetObjectData and the XML attribute use.
        info.AddValue("corner", corner);
    }

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer)
    {
        var xElement = base.CreateXElement(writer);

        xElement.Add(new XAttribute("corner", corner));

        return xElement;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        // The attribute is required here, because converting a missing attribute to float throws.
        corner = (float)xelement.Attribute("corner")!;
    }

    /// <inheritdoc />
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c,
        StreamingContext context)
    {
        // The base class gets the first chance at each entry; only entries it does not handle are
        // tried as "corner".
        return base.SetObjectData(entry, c, context) ||
            entry.GetSingle(c, "corner", ref corner);
    }

    #endregion Serialization
}
