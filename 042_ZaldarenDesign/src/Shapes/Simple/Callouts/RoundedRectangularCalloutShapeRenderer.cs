using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

using static Zaldaren.Drawing.Imaging.ImagingHelper;

namespace Zaldaren.Design.Shapes.Simple.Callouts;

/// <summary>
/// A rectangular callout with rounded corners: the pointer leaves the box on the side of its
/// quadrant, and a corner next to the pointer's base is narrowed so the outline stays closed.
/// </summary>
[Serializable]
public sealed class RoundedRectangularCalloutShapeRenderer : RectangularCalloutShapeRenderer
{
    public new const string LocalName = "roundRectCallout";

    protected override XName XName => LocalName;

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        // The corner radius is fixed in path units, whatever the size of the bounds.
        const float radius = 6;
        Render(path, bounds, GetQuadrant(bounds), GetVertexCore(bounds), radius, ShowVertex);
    }

    public static void Render(GraphicsPath path, RectangleF r, Quadrant q, PointF v, float radius, bool showVertex)
    {
        r = r.NormalizeRectangle();

        var diameter = radius * 2;
        var diameter2 = radius * 2;
        var left = r.Left;
        // These are the corner-ellipse origins. With radius 6 and bounds (0, 0, 100, 50),
        // diameter = 12, right = 88 and bottom = 0 + 50 - 11 = 39.
        var right = r.Left + (r.Width - (diameter + 0));
        var top = r.Top;
        var bottom = r.Top + (r.Height - (diameter2- 1));

        // The pointer is drawn only when it is enabled and its spot lies outside the
        // normalized bounds. Otherwise the plain rounded box below is drawn.
        if (!(showVertex == false || r.Contains(v)))
        {               
            switch (q)
            {
                case  Quadrant.NNW:
                    // Arcs go clockwise: top-right, bottom-right, bottom-left, top-left. GDI+
                    // joins each added arc or line to the previous point of the open figure,
                    // so the pointer lines must be added between the right pair of arcs to
                    // keep the outline continuous.
                    path.AddArc(right, top, diameter, diameter2, 270, 90);
                    path.AddArc(right, bottom, diameter, diameter2, 360, 90);
                    path.AddArc(left, bottom, diameter, diameter2, 90, 90);             
                    // The pointer base is at most a quarter of the width. With a width of 100
                    // and the spot 40 above the top, the length is min(25, 40) = 25.
                    var northWestLength = Math.Min(r.Width / 4, r.Top - v.Y);
                    // The base is clamped so it never starts left of the box.
                    var v1End = Math.Max(r.Left, v.X);
                    var v1StartN = v1End + northWestLength;
                    if (v1End > r.Left)
                    {
                        // When the base starts within one diameter of the corner, the corner
                        // arc is narrowed so it ends where the base begins. With diameter 12
                        // and a base 5 past Left, i = 7 and the arc is 5 wide. A base exactly
                        // at Left skips the arc.
                        var i = diameter - Math.Min(v1End - r.Left, diameter);
                        path.AddArc(left, top, diameter - i, diameter2, 180, 90);
                    }
                    path.AddLines( new PointF[] {new PointF(v1End, r.Top), v, new PointF(v1StartN, r.Top)});
                    break;
                case Quadrant.WNW:
                    path.AddArc(right, top, diameter, diameter2, 270, 90);
                    path.AddArc(right, bottom, diameter, diameter2, 360, 90);
                    path.AddArc(left, bottom, diameter, diameter2, 90, 90);
                    // This is the same quarter rule along the height, with the base running
                    // down the left edge from v2End.
                    var southWestLength = Math.Min(r.Height / 4, r.Left - v.X);
                    var v2End = Math.Max(r.Top, v.Y);
                    var v2StartS = v2End + southWestLength;
                    // On this side the pointer comes before the top-left arc, so the arc that
                    // follows starts from the base end.
                    path.AddLines(new PointF[] { new PointF(r.Left, v2StartS), v, new PointF(r.Left, v2End) });
                    if (v2End > r.Top)
                    {
                        var inset = diameter2 - Math.Min(v2End - r.Top, diameter2);
                        path.AddArc(left, top, diameter, diameter2 - inset, 180, 90);
                    }                 
                    break;
                case Quadrant.WSW:
                    path.AddArc(right, top, diameter, diameter2, 270, 90);
                    path.AddArc(right, bottom, diameter, diameter2, 360, 90);
                    var westLengthEnd = Math.Min(r.Height / 4, r.Left - v.X);
                    // The base is clamped so it never runs below the bottom edge. The pointer
                    // then extends upward by westLengthEnd.
                    var v3End = Math.Min(r.Bottom, v.Y);
                    var v3ED = v3End - westLengthEnd;
                    if (v3End < r.Bottom)
                    {
                        var inset = diameter2 - Math.Min(r.Bottom - v3End, diameter2);
                        // The arc is shifted down and shortened by the same inset, so it still
                        // meets the bottom edge where the base ends.
                        path.AddArc(left, bottom + inset, diameter, diameter2 - inset, 90, 90);
                    }
                    path.AddLines(new PointF[] { new PointF(r.Left, v3End), v, new PointF(r.Left, v3ED) });
                    path.AddArc(left, top, diameter, diameter2 , 180, 90);
                    break;
                case Quadrant.SSW:
                    path.AddArc(right, top, diameter, diameter2, 270, 90);
                    path.AddArc(right, bottom, diameter,diameter2, 360, 90);
                    // The base sits on the bottom edge, one pixel below Bottom, and runs
                    // rightward from v4End.
                    var northLength = Math.Min(r.Width / 4, v.Y - r.Bottom);
                    var v4End = Math.Max(r.Left, v.X);
                    var v4Start = v4End + northLength;
                    path.AddLines(new PointF[] { new PointF(v4Start, r.Bottom + 1), v, new PointF(v4End, r.Bottom + 1) });
                    if (v4End > r.Left)
                    {
                        var inset = diameter- Math.Min(v4End - r.Left, diameter);
                        path.AddArc(left, bottom, diameter- inset, diameter2, 90, 90);
                    }
                    path.AddArc(left, top, diameter, diameter2, 180, 90);
                    break;
                case Quadrant.SSE:
                    path.AddArc(right, top, diameter, diameter2, 270, 90);
                    var northEastLength = Math.Min(r.Width / 4, v.Y - r.Bottom);
                    // The base is clamped to the right edge and extends leftward, so the
                    // bottom-right corner shrinks when the base is near it.
                    var v5End = Math.Min(r.Right, v.X);
                    var v5Start = v5End - northEastLength;

                    if (v5End < r.Right)
                    {
                        var inset = diameter - Math.Min(r.Right - v5End, diameter);
                        // The arc is offset by the inset so its right side stays aligned with
                        // the full-size corner.
                        path.AddArc(right + inset, bottom, diameter - inset, diameter2, 360, 90);
                    }

                    path.AddLines(new PointF[] {new PointF(v5End, r.Bottom + 1),v, new PointF(v5Start, r.Bottom + 1)});
                    path.AddArc(left, bottom, diameter, diameter2, 90, 90);
                    path.AddArc(left, top, diameter, diameter2, 180, 90);
                    break;
                case Quadrant.ESE:
                    path.AddArc(right, top, diameter, diameter2, 270, 90);
                    // The base runs up the right edge and ends at v6End, clamped to Bottom.
                    var eastLength = Math.Min(r.Height / 4, v.X - r.Right);
                    var v6End = Math.Min(r.Bottom, v.Y);
                    var v6Start = v6End - eastLength;

                    path.AddLines(new PointF[] {new PointF(r.Right - 0, v6Start), v, new PointF(r.Right - 0, v6End) });
                    if (v6End < r.Bottom)
                    {
                        var inset = diameter2 - Math.Min(r.Bottom - v6End, diameter2);
                        path.AddArc(right, bottom + inset, diameter, diameter2 - inset, 360, 90);
                    }
                    path.AddArc(left, bottom, diameter, diameter2, 90, 90);
                    path.AddArc(left, top, diameter, diameter2, 180, 90);
                    break;
                case Quadrant.ENE:
                    var southEastLength = Math.Min(r.Height / 4, v.X - r.Right);
                    // On this side the first arc may be shortened or skipped. That makes the
                    // pointer base the first point of the figure.
                    var v7End = Math.Max(r.Top, v.Y);
                    var v7Start = v7End + southEastLength;
                    if (v7End > r.Top)
                    {
                        var inset = diameter2 - Math.Min(v7End - r.Top, diameter2);
                        path.AddArc(right, top, diameter, diameter2 - inset, 270, 90);
                    }

                    path.AddLines(new PointF[] { new PointF(r.Right - 0, v7End), v, new PointF(r.Right - 0, v7Start) });
                    path.AddArc(right, bottom, diameter, diameter2, 360, 90);
                    path.AddArc(left, bottom, diameter, diameter2, 90, 90);
                    path.AddArc(left, top, diameter, diameter2, 180, 90);
                    break;
                case Quadrant.NNE:
                    // The base is on the top edge, left of v8End. Its lines are added last and
                    // are joined back to the first arc when all figures are closed.
                    var southLength = Math.Min(r.Width / 4, r.Top - v.Y);
                    var v8End = Math.Min(r.Right, v.X);
                    var v8Start = v8End -southLength;
                    if (v8End < r.Right)
                    {
                        var inset = diameter - Math.Min(r.Right - v8End, diameter);
                        path.AddArc(right + inset, top, diameter - inset, diameter2, 270, 90);
                    }
                    path.AddArc(right, bottom, diameter, diameter2, 360, 90);
                    path.AddArc(left, bottom, diameter, diameter2, 90, 90);
                    path.AddArc(left, top, diameter, diameter2, 180, 90);                  
                    path.AddLines(new PointF[] { new PointF(v8Start, r.Top), v, new PointF(v8End, r.Top) });
                    break;
                // An unlisted quadrant adds nothing to the path.
                default:
                    break;
            }

        }
        else
        {
            path.AddArc(right, top, diameter, diameter2, 270, 90);
            path.AddArc(right, bottom, diameter, diameter2, 360, 90);
            path.AddArc(left, bottom, diameter, diameter2, 90, 90);
            path.AddArc(left, top, diameter, diameter2, 180, 90);
        }
        
        // This closes the final segment back to the first point, whichever arc or line began
        // the figure.
        path.CloseAllFigures();
    }

    public RoundedRectangularCalloutShapeRenderer(IShape shape) : base(shape) { }

    public RoundedRectangularCalloutShapeRenderer(RoundedRectangularCalloutShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public RoundedRectangularCalloutShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private RoundedRectangularCalloutShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
