/*
 * Frame layer for bevel shapes that skips path hit testing and treats every point as inside its
 * path.
 */
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Design.Shapes.Simple.Basic;

public sealed class BevelShapeLayer : FrameShapeLayer
{
    protected override bool HitTestPath
    {
        get { return false; }
    }

    /// <summary>
    /// Returns true for any path and point, so visibility never depends on the path's geometry.
    /// </summary>
    protected override bool PathIsVisible(GraphicsPath path, PointF p)
    {
        return true;
    }

    public BevelShapeLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }
}
