/*
 * Builds a pie wedge from two stored angles as an arc on the normalized bounds plus a line through
 * the centre, adjusting the direction for flipped bounds. An empty wedge leaves the path empty,
 * which painting checks for.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable()]
public sealed class PieShapeRenderer : ArcDrawingShapeRenderer
{
    public const string LocalName = "pie";

    protected override XName XName
    {
        get { return LocalName; } // keep informal formatting of tag name
    }

    #region Constructor
    public PieShapeRenderer(IShape shape) : base(shape)
    {
        // A new pie spans from -90 to 0 degrees.
        angleOne = -90f;
        angleTwo = 0f;
    }

    public PieShapeRenderer(PieShapeRenderer other,
        CopyOptions copyOptions) : base(other, copyOptions)
    { }

    public PieShapeRenderer(XElement xelement,
        IXContext context) : base(xelement, context)
    { } 
    #endregion

    #region IShape
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        RectangleF r = ImagingHelper.NormalizeRectangle(bounds);

        float angle1 = AngleOne.NormalizeAngle();
        float angle2 = AngleTwo.NormalizeAngle();
        // For normalized angles 30 and 90, angle2 becomes -270 and the sweep -300.
        if (angle2 > angle1)
            angle2 -= 360.0F;

        float sweep = angle2 - angle1;
        // A zero sweep or degenerate bounds adds nothing, so the path stays empty.
        if ((sweep == 0f) || (bounds.Height == 0f) || (bounds.Width == 0f))
            return;

        // Each mirrored axis flips the start angle and reverses the sweep; bounds flipped on both
        // axes reverse it twice.
        if (bounds.Height < 0)
        {
            angle1 = angle1.RotateFlipAngle(RotateFlipType.RotateNoneFlipY);
            sweep = sweep * -1;
        }
        
        if (bounds.Width < 0)
        {
            angle1 = angle1.RotateFlipAngle(RotateFlipType.RotateNoneFlipX);
            sweep = sweep * -1;
        }

        PointF center = r.CenterPt();

        path.AddArc(r, angle1, sweep);
        // The line from the centre to the arc's first point closes the wedge, since the figure
        // already joins the arc's end to the centre.
        path.AddLine(center, path.PathPoints[0]);
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        GraphicsPath path = new GraphicsPath();
        AddToPath(path, e.Bounds);

        // Fill and transform are skipped for an empty path, but SetPath still stores it.
        if (path.PointCount > 0)
        {
            FillAndOutlinePath(e, path);
            TransformPath(path, e.Bounds);
        }

        SetPath(path);
    }
    #endregion

    #region Serialization
    private PieShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    { } 
    #endregion
}
