/*
 * Paints an imported vector path stretched to fill a layer's bounds, and exports the same path as
 * vector data. GetTransformedGraphicsPath maps the path's own bounding box onto the requested
 * rectangle. OnPaintAppearance and AddVectorData both call it, and both return early when the path
 * is missing or has fewer than two points.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;

namespace Zaldaren.Design.Shapes.Simple.Imported;

public sealed class ImportedVectorShapeLayer(Layers layers, IShape shape) : DrawingShapeLayer(layers, shape)
{
    private IImportedVectorShape? ImportedVectorShape => Shape as IImportedVectorShape;

    protected override Handles DefaultSizeHandles => Handles.CornerTL
                                                     | Handles.CornerBR | Handles.FixAspectRatio
                                                     | Handles.MakeReturn;

    internal GraphicsPath? ImportedPath => ImportedVectorShape!.ImportedPath;

    protected internal override AppearanceDrawState GetAppearanceDrawState() =>
        base.GetAppearanceDrawState() | AppearanceDrawState.Fill;

    internal GraphicsPath GetTransformedGraphicsPath(RectangleF bounds)
    {
        // The stored path is cloned so the transform never alters it, and the transformed clone is
        // returned to the caller.
        var gp = (GraphicsPath) ImportedPath!.Clone();

        var ogp = gp.GetBounds();

        using (var m = new Matrix())
        {
            m.Translate(bounds.Left, bounds.Top);

            // Matrix calls prepend by default, so points are first shifted to the origin, then
            // scaled, then moved to the bounds. For example, source bounds 10,10,20,40 drawn into
            // 0,0,100,100 scale by 5 and 2.5. A source width or height near zero scales that axis
            // to 0 instead of dividing by it.
            m.Scale(
                FloatingPointHelper.Equal(ogp.Width, 0.0, 1e-05) ? 0 : bounds.Width / ogp.Width,
                FloatingPointHelper.Equal(ogp.Height, 0.0, 1e-05) ? 0 : bounds.Height / ogp.Height);

            m.Translate(-ogp.Left, -ogp.Top);

            gp.Transform(m);
        }

        return gp;
    }

    protected override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        if (ImportedPath == null || ImportedPath.PointCount < 2)
        {
            return;
        }

        var gp = GetTransformedGraphicsPath(e.Bounds);

        Shape.Appearance.Paint(e, e.Graphics, e.Bounds, gp, Shape.Rotation);
        TransformPath(gp, e.Bounds);
        SetPath(gp);
    }

    internal void AddVectorData(VectorDataArgs e)
    {
        if (ImportedPath == null || ImportedPath.PointCount < 2)
        {
            return;
        }

        using var gp = GetTransformedGraphicsPath(e.Bounds);

        e.VectorData.DrawPath(e.Bounds, gp.PathData.Points, gp.PathData.Types, gp.FillMode);
    }

    protected override void AddVectorData(bwSlideBase slide, VectorDataArgs e) => AddVectorData(e);
}
