/*
 * Draws an ellipse filling the "oval" element's bounds, with no adjustment handle. It also writes
 * the ellipse as vector data and derives text margins from a point on the ellipse.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class OvalShapeRenderer : DrawingShapeRenderer
{
    public const string LocalName = "oval";

    protected override XName XName => LocalName;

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
        // Uses the bounds as given, with no normalizing or warping step.
        path.AddEllipse(bounds);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var path = new GraphicsPath();
        AddToPath(path, e.Bounds);

        var r = e.Bounds.NormalizeRectangle();
        FillAndOutlinePath(e, path, r);
        TransformPath(path, e.Bounds);
        SetPath(path);
    }

    protected override void GetVectorData(VectorDataArgs e)
    {
        bwVectorData pvd = e.VectorData;

        var r = e.Bounds.NormalizeRectangle();

        // A zero width or height adds nothing to the vector data.
        if (r.Width != 0 && r.Height != 0)
        {
            pvd.DrawEllipse(r);
        }
    }

    public override IMargins GetMargins(RectangleF bounds, IMargins margins)
    {
        // The box is normalized and moved to the origin, so the point on the ellipse comes back
        // relative to the box's top-left corner.
        bounds = bounds.NormalizeRectangle();
        bounds = new RectangleF(0, 0, bounds.Width, bounds.Height);
        var r = ImagingHelper.PointFromEllipse(bounds, ImagingHelper
            .CalcAngle(bounds.Center(), PointF.Empty) - 90);
        // The point's X becomes both side margins and its Y both top and bottom margins, each
        // truncated by the int cast (14.7 becomes 14). The margins object passed in is changed and
        // returned.
        margins.Left = (int)r.X;
        margins.Top = (int)r.Y;
        margins.Right = (int)r.X;
        margins.Bottom = (int)r.Y;
        return margins;
    }

    public OvalShapeRenderer(IShape shape) : base(shape)
    {
    }

    public OvalShapeRenderer(OvalShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public OvalShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private OvalShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
