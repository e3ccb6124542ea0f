/*
 * Draws the lightning bolt for the "bolt" element as a closed polygon of eleven points, each
 * placed by fixed fractions of the bounds, and offers no adjustment handle. Painting builds that
 * path, fills and outlines it, transforms it and stores it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class LightningBoltShapeRenderer : DrawingShapeRenderer
{
    public const string LocalName = "bolt";

    protected override XName XName => LocalName;

    /// <summary>
    /// The empty handle list, the handle test that never hits and the ignored drags together leave
    /// this shape with no adjustable handle.
    /// </summary>
    public override PointF[] GetHandlePoints(RectangleF r)
    {
        return [];
    }

    protected override bool HandleContains(int x, int y)
    {
        return false;
    }

    protected override void SetHandlePos(RectangleF r, PointF p)
    {
    }


    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // Points are laid out in the normalized rectangle, and the original bounds are passed to
        // Warp alongside it.
        var r = bounds.NormalizeRectangle();
        float width = r.Width;
        float height = r.Height;

        // Each point is Left plus a fraction of the width and Top plus a fraction of the height,
        // so in a 100 by 200 rectangle at the origin the second point is (1.94, 34.92). The
        // seventh point is the bottom-right corner itself.
        var points = new PointF[]
        {
            new PointF(r.Left + width * 0.3589f, r.Top),
            new PointF(r.Left + width * 0.0194f, r.Top + height * 0.1746f),
            new PointF(r.Left + width * 0.3201f, r.Top + height * 0.3589f),
            new PointF(r.Left + width * 0.2328f, r.Top + height * 0.4171f),
            new PointF(r.Left + width * 0.5141f, r.Top + height * 0.6014f),
            new PointF(r.Left + width * 0.4462f, r.Top + height * 0.6402f),
            new PointF(r.Right, r.Bottom),
            new PointF(r.Left + width * 0.6402f, r.Top + height * 0.5626f),
            new PointF(r.Left + width * 0.7081f, r.Top + height * 0.5238f),
            new PointF(r.Left + width * 0.485f, r.Top + height * 0.3007f),
            new PointF(r.Left + width * 0.5432f, r.Top + height * 0.2619f),
        };

        path.AddLines(points);
        // Closing the figure joins the last point back to the first one on the top edge.
        path.CloseAllFigures();
        Warp(path, bounds, r);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);

        var r = e.Bounds.NormalizeRectangle();
        // Fill and outline use the normalized rectangle; only after that does the same path go
        // through TransformPath and then to SetPath.
        FillAndOutlinePath(e, path, r);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }


    public LightningBoltShapeRenderer(IShape shape) : base(shape)
    {
    }

    public LightningBoltShapeRenderer(LightningBoltShapeRenderer other, CopyOptions copyOptions) : base(other,
        copyOptions)
    {
    }

    public LightningBoltShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private LightningBoltShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
