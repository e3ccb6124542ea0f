using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// Centers line callout 2 shape.
/// </summary>
/// <seealso cref="LineCalloutBaseShapeRenderer" />
[Serializable]
public class LineCallout2ShapeRenderer
    : LineCalloutBaseShapeRenderer, ILineCallout2ShapeRenderer
{
    /// <summary>
    /// The local name the <see cref="IXContainer"/> uses as a namespace
    /// for its member XElements of this class.
    /// </summary>
    /// <seealso cref="IXContainer.WriteXElement"/>
    public const string LocalName = "lnCall2";

    /// <inheritdoc />
    protected override XName XName => LocalName;


    /// <inheritdoc />
    protected override void GetVectorData(VectorDataArgs e)
    {
        // The sink that receives the fill, line-style switches and line segments below, in the
        // order they are issued.
        bwVectorData v = e.VectorData;
        RectangleF location = ImagingHelper.NormalizeRectangle(e.Bounds);

        // A zero width or height after normalizing means nothing is emitted at all, not even the
        // fold line.
        if (location.Width != 0 && location.Height != 0)
        {
            AddToVectorData(v, e.Bounds);
        }
    }
 
    /// <summary>
    /// Points are resolved against the raw bounds before normalizing, so a flipped rectangle keeps
    /// the leader on its flipped side.
    /// </summary>
    private void AddToVectorData(bwVectorData v, RectangleF bounds)
    {
        var rect = bounds;
        PointF vert = GetVertexCore(rect);

        PointF point1 = GetPointCore(0, rect);
        PointF point2 = GetPointCore(1, rect);

        rect = ImagingHelper.NormalizeRectangle(rect);

        // Without a border the line style is cleared before the rectangle, so it is filled only;
        // it must be restored after EndFill, or the accent bar and fold line would be emitted
        // unstroked too.
        if (!Border)
        {
            v.ClearLineStyle();
        }

        // Border.
        v.DrawRectangle(rect);
        v.EndPath();

        v.EndFill();

        if (!Border)
        {
            v.SetLineStyle();
        }

        // Accent bar.
        if (AccentBar)
        {

            // The accent bar is vertical at the innermost point's X and spans the full normalized
            // height, whatever that point's Y is.
            PointF end1 = new(point1.X, rect.Top);
            PointF end2 = new(point1.X, rect.Bottom);

            v.DrawLines(new[] { end1, end2 });
        }

        // Closes the rectangle or accent bar path so the fold line starts a separate path.
        v.EndPath();

        // Fold line.
        v.DrawLines(new[] { point1, point2, vert });
    }

    /// <inheritdoc />
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // The fill and border use the rectangle alone; the bar and leader lines are outlined
        // separately and appended afterwards, so they are never filled.
        var path = new GraphicsPath();

        var bounds = e.Bounds;

        PointF vert = GetVertexCore(bounds);

        PointF point1 = GetPointCore(0, bounds);
        PointF point2 = GetPointCore(1, bounds);

        // Normalized only after the points are taken, matching the vector data order.
        bounds = ImagingHelper.NormalizeRectangle(bounds);

        path.AddRectangle(bounds);

        FillPath(e, path);

        // Border.
        if (Border)
        {
            OutlinePath(e, path);
        }

        using (var border = new GraphicsPath())
        {
            // Accent bar.
            if (AccentBar)
            {
                PointF end1 = new(point1.X, bounds.Top);
                PointF end2 = new(point1.X, bounds.Bottom);

                // The bar is drawn down and back up to its start, so the stroke retraces itself
                // instead of ending in caps.
                border.AddLines(
                    [
                        end1, end2, end1   // border and bar are single-plane. Further this avoids the folded ends of the bar being capped.
                    ]);
            }

            // Fold line.
            border.AddLines(
                [
                    point1, point2, vert, point2, point1
                ]);

            OutlinePath(e, border);

            // Appended unconnected so the hit-test path set below covers the rectangle, bar and
            // leader.
            path.AddPath(border, false);
        }

        // Transforms using the original, non-normalized bounds.
        TransformPath(path, e.Bounds);

        SetPath(path);
    }
    /// <inheritdoc/>
    protected override int DefaultPointCount => 2;

    /// <summary>
    /// Initializes a new instance of the <see cref="LineCallout2ShapeRenderer"/> class.
    /// </summary>
    /// <param name="shape">
    /// The shape that this instance belongs to.
    /// </param>
    public LineCallout2ShapeRenderer(IShape shape) 
        : base(shape)
    {
        // Vert.
        vertex = new PointF(-0.4742268f, 1.1230769f);

        // Innermost point.
        SetPoint(0, new PointF(-0.0927835f, 0.2f));

        // Outer point.
        SetPoint(1, new PointF(-0.17525773f, 0.2f));
    }

    /// <inheritdoc />
    public LineCallout2ShapeRenderer(LineCallout2ShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    // Used by IXContainer
    /// <inheritdoc />
    public LineCallout2ShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        : base(xelement, context)
    {
    }

    /// <inheritdoc />
    protected LineCallout2ShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
