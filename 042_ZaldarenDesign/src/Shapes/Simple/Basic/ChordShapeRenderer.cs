/*
 * Draws a chord: an elliptical arc from the first angle to the second, closed by a straight line
 * between its ends. AddToPath builds the figure on normalized bounds and corrects angles for
 * flipped bounds. OnPaintAppearance fills, outlines, transforms and stores it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.Simple.Basic;

[Serializable]
public sealed class ChordShapeRenderer : ArcDrawingShapeRenderer
{
    public new const string LocalName = "chord";

    protected override XName XName => LocalName;

    public ChordShapeRenderer(IShape shape) : base(shape)
    {
        // New chords run from -90 to 45 degrees.
        angleOne = -90;
        angleTwo = 45;
    }

    public ChordShapeRenderer(ChordShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions) { }

    public ChordShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        RectangleF r = bounds.NormalizeRectangle();
        float a0 = AngleOne.NormalizeAngle();
        float a1 = AngleTwo.NormalizeAngle();
        // If the end angle is above the start, 360 is subtracted so the sweep is negative, e.g. 30
        // and 90 become 30 and -270, a sweep of -300.
        if (a1 > a0)
            a1 -= 360;
        float a2 = a1 - a0;
        if (a2 != 0 && bounds.Height != 0 && bounds.Width != 0)
        {
            // Normalize sweeep angle
            if (bounds.Height < 0)
            {
                // Each flip mirrors the start angle and reverses the sweep; the end angle is not
                // used after this.
                a0 = a0.RotateFlipAngle(RotateFlipType.RotateNoneFlipY);
                a2 *= -1;
            }
            if (bounds.Width < 0)
            {
                a0 = a0.RotateFlipAngle(RotateFlipType.RotateNoneFlipX);
                a2 *= -1;
            }

            path.AddArc(r, a0, a2);
            // A straight segment from the arc's last point back to its first forms the chord.
            path.AddLine(path.PathPoints[path.PointCount - 1], path.PathPoints[0]);
            path.CloseAllFigures();
        }
    }

    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        // Fill and outline happen before TransformPath, and SetPath stores the path even when it
        // is empty.
        GraphicsPath path = new();
        AddToPath(path, e.Bounds);
        if (path.PointCount > 0)
        {
            FillAndOutlinePath(e, path);
            TransformPath(path, e.Bounds);
        }
        SetPath(path);
    }

    #region Serialization

    private ChordShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
    #endregion
}
