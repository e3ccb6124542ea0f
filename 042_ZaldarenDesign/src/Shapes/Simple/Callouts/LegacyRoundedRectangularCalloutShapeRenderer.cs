/*
 * Builds and paints a rounded-rectangle callout whose outline includes a triangular pointer
 * reaching out to the callout vertex. AddToPath first asks for the quadrant the vertex lies in. It
 * then traces the four corner arcs clockwise, starting at the top-right, and splices the two
 * pointer base points and the vertex into the edge that faces that quadrant. OnPaintAppearance
 * builds the path, fills and outlines it in the untransformed bounds, and only then transforms the
 * path and stores it with SetPath.
 */
using System;
namespace Zaldaren.Design.Shapes.Simple.Callouts;

using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

[Serializable()]
public sealed class LegacyRoundedRectangularCalloutShapeRenderer : LegacyRectangularCalloutShapeRenderer
{
    /// <summary>
    /// Element name used as this renderer's XName; the string is converted implicitly to an XName
    /// with no namespace.
    /// </summary>
    public const string LocalName = "legacyRoundRectCall";

    #region [  PROPERTIES  ]

    protected override XName XName => LocalName;

    #endregion

    #region [  CONSTRUCTORS  ]

    public LegacyRoundedRectangularCalloutShapeRenderer(IShape shape)
        : base(shape) { }

    /// <summary>
    /// Copy constructor; all copying is left to the base class according to copyOptions.
    /// </summary>
    public LegacyRoundedRectangularCalloutShapeRenderer(
        LegacyRoundedRectangularCalloutShapeRenderer other,
        CopyOptions copyOptions
    )
        : base(other, copyOptions) { }

    public LegacyRoundedRectangularCalloutShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context) { }

    /// <summary>
    /// Private because the class is sealed; it is used only when the renderer is rebuilt from
    /// serialized data.
    /// </summary>
    private LegacyRoundedRectangularCalloutShapeRenderer(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context
    )
        : base(info, context) { }

    #endregion

    /// <summary>
    /// Appends one closed figure to path. Each AddArc is joined to the previous point by a straight
    /// line, so the position of the pointer lines in the arc sequence picks the edge they sit on.
    /// </summary>
    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        Quadrant quadrant = GetQuadrant(bounds);
        PointF pVertex = GetVertexCore(bounds);
        RectangleF bNormal = bounds.NormalizeRectangle();

        // North and south quadrants scale the radius from the width, and east and west quadrants
        // scale it from the height. For 200x100 bounds, NNW gives a radius of 20, while WSW gives
        // 10.
        float cornerRadius = 0.1f * bNormal.Width;

        if (
            quadrant == Quadrant.WSW
            || quadrant == Quadrant.ESE
            || quadrant == Quadrant.ENE
            || quadrant == Quadrant.WNW
        )
        {
            cornerRadius = 0.1f * bNormal.Height;
        }

        // AddArc takes the bounding box of the ellipse, so each corner box is twice the radius on
        // a side.
        var cornerRadiusX = cornerRadius * 2;
        var cornerRadiusY = cornerRadius * 2;

        float l = bNormal.Left;
        // r and b are the left and top of the right-hand and bottom corner boxes, pulled in by one
        // extra unit. With Left=0, Width=200 and radius 20, r = 200 - 41 = 159, so that box spans
        // 159 to 199.
        float r = bNormal.Left + (bNormal.Width - (cornerRadiusX + 1));
        float t = bNormal.Top;
        float b = bNormal.Top + (bNormal.Height - (cornerRadiusY + 1));

        // Arc start angles are 270 (top-right), 360 (bottom-right), 90 (bottom-left) and 180
        // (top-left), each sweeping 90 degrees. A quadrant that matches none of the eight cases
        // adds nothing to the path.
        switch (quadrant)
        {
            // Pointer on the top edge, left part. It is added after the top-left arc, so its
            // points run left to right, at about 16.5% and then 43.3% of the width.
            case Quadrant.NNW:
                path.AddArc(r, t, cornerRadiusX, cornerRadiusY, 270, 90);
                path.AddArc(r, b, cornerRadiusX, cornerRadiusY, 360, 90);
                path.AddArc(l, b, cornerRadiusX, cornerRadiusY, 90, 90);
                path.AddArc(l, t, cornerRadiusX, cornerRadiusY, 180, 90);

                path.AddLines(
                    [
                        new PointF(
                            bNormal.Left + bNormal.Width * 0.16494845f,
                            bNormal.Top
                        ),
                        pVertex,
                        new PointF(
                            bNormal.Left + bNormal.Width * 0.4329897f,
                            bNormal.Top
                        ),
                    ]
                );
                break;
            // Pointer on the left edge, upper part. It sits between the bottom-left and top-left
            // arcs, so its points run upward, from 43.3% down to 16.5% of the height measured from
            // the top.
            case Quadrant.WNW:
                path.AddArc(r, t, cornerRadiusX, cornerRadiusY, 270, 90);
                path.AddArc(r, b, cornerRadiusX, cornerRadiusY, 360, 90);
                path.AddArc(l, b, cornerRadiusX, cornerRadiusY, 90, 90);

                path.AddLines(
                    [
                        new PointF(
                            bNormal.Left,
                            bNormal.Top + bNormal.Height * 0.4329897f
                        ),
                        pVertex,
                        new PointF(
                            bNormal.Left,
                            bNormal.Top + bNormal.Height * 0.16494845f
                        ),
                    ]
                );

                path.AddArc(l, t, cornerRadiusX, cornerRadiusY, 180, 90);
                break;
            // Pointer on the left edge, lower part. Its points are measured up from the bottom and
            // still run upward, from 16.5% to 43.3%.
            case Quadrant.WSW:
                path.AddArc(r, t, cornerRadiusX, cornerRadiusY, 270, 90);
                path.AddArc(r, b, cornerRadiusX, cornerRadiusY, 360, 90);
                path.AddArc(l, b, cornerRadiusX, cornerRadiusY, 90, 90);

                path.AddLines(
                    [
                        new PointF(
                            bNormal.Left,
                            bNormal.Bottom - bNormal.Height * 0.16494845f
                        ),
                        pVertex,
                        new PointF(
                            bNormal.Left,
                            bNormal.Bottom - bNormal.Height * 0.4329897f
                        ),
                    ]
                );

                path.AddArc(l, t, cornerRadiusX, cornerRadiusY, 180, 90);
                break;
            // Pointer on the bottom edge, left part. It sits between the bottom-right and
            // bottom-left arcs, so its points run right to left.
            case Quadrant.SSW:
                path.AddArc(r, t, cornerRadiusX, cornerRadiusY, 270, 90);
                path.AddArc(r, b, cornerRadiusX, cornerRadiusY, 360, 90);

                path.AddLines(
                    [
                        new PointF(
                            bNormal.Left + bNormal.Width * 0.4329897f,
                            bNormal.Bottom
                        ),
                        pVertex,
                        new PointF(
                            bNormal.Left + bNormal.Width * 0.16494845f,
                            bNormal.Bottom
                        ),
                    ]
                );

                path.AddArc(l, b, cornerRadiusX, cornerRadiusY, 90, 90);
                path.AddArc(l, t, cornerRadiusX, cornerRadiusY, 180, 90);
                break;
            // Pointer on the bottom edge, right part. Its points are measured in from the right
            // edge and run leftward.
            case Quadrant.SSE:
                path.AddArc(r, t, cornerRadiusX, cornerRadiusY, 270, 90);
                path.AddArc(r, b, cornerRadiusX, cornerRadiusY, 360, 90);

                path.AddLines(
                    [
                        new PointF(
                            bNormal.Right - bNormal.Width * 0.16494845f,
                            bNormal.Bottom
                        ),
                        pVertex,
                        new PointF(
                            bNormal.Right - bNormal.Width * 0.4329897f,
                            bNormal.Bottom
                        ),
                    ]
                );

                path.AddArc(l, b, cornerRadiusX, cornerRadiusY, 90, 90);
                path.AddArc(l, t, cornerRadiusX, cornerRadiusY, 180, 90);
                break;
            // Pointer on the right edge, lower part. It sits between the top-right and
            // bottom-right arcs, so its points run downward.
            case Quadrant.ESE:
                path.AddArc(r, t, cornerRadiusX, cornerRadiusY, 270, 90);
                path.AddLines(
                    [
                        new PointF(
                            bNormal.Right,
                            bNormal.Bottom - bNormal.Height * 0.4329897f
                        ),
                        pVertex,
                        new PointF(
                            bNormal.Right,
                            bNormal.Bottom - bNormal.Height * 0.16494845f
                        ),
                    ]
                );

                path.AddArc(r, b, cornerRadiusX, cornerRadiusY, 360, 90);
                path.AddArc(l, b, cornerRadiusX, cornerRadiusY, 90, 90);
                path.AddArc(l, t, cornerRadiusX, cornerRadiusY, 180, 90);
                break;
            // Pointer on the right edge, upper part. Its points are measured down from the top and
            // run downward.
            case Quadrant.ENE:
                path.AddArc(r, t, cornerRadiusX, cornerRadiusY, 270, 90);
                path.AddLines(
                    [
                        new PointF(
                            bNormal.Right,
                            bNormal.Top + bNormal.Height * 0.16494845f
                        ),
                        pVertex,
                        new PointF(
                            bNormal.Right,
                            bNormal.Top + bNormal.Height * 0.4329897f
                        ),
                    ]
                );

                path.AddArc(r, b, cornerRadiusX, cornerRadiusY, 360, 90);
                path.AddArc(l, b, cornerRadiusX, cornerRadiusY, 90, 90);
                path.AddArc(l, t, cornerRadiusX, cornerRadiusY, 180, 90);
                break;
            // Pointer on the top edge, right part. As in NNW, it follows all four arcs, and its
            // points run rightward toward the first arc.
            case Quadrant.NNE:
                path.AddArc(r, t, cornerRadiusX, cornerRadiusY, 270, 90);
                path.AddArc(r, b, cornerRadiusX, cornerRadiusY, 360, 90);
                path.AddArc(l, b, cornerRadiusX, cornerRadiusY, 90, 90);
                path.AddArc(l, t, cornerRadiusX, cornerRadiusY, 180, 90);
                path.AddLines(
                    [
                        new PointF(
                            bNormal.Right - bNormal.Width * 0.4329897f,
                            bNormal.Top
                        ),
                        pVertex,
                        new PointF(
                            bNormal.Right - bNormal.Width * 0.16494845f,
                            bNormal.Top
                        ),
                    ]
                );

                break;
        }

        // Joins the last point back to the start of the top-right arc, which completes the top
        // edge for the NNW and NNE cases.
        path.CloseAllFigures();
    }

    #region [  OVERRIDE  ]

    /// <summary>
    /// Painting happens before TransformPath, so fill and outline use e.Bounds coordinates, while
    /// the stored path is the transformed one.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        GraphicsPath path = new();

        AddToPath(path, e.Bounds);

        FillAndOutlinePath(e, path);

        TransformPath(path, e.Bounds);

        SetPath(path);
    }

    #endregion
}
