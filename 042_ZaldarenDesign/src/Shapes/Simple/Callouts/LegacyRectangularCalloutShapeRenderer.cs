/*
 * Builds the outline of a rectangular callout: a rectangle with a notch on one edge that runs out
 * to a tail vertex. GetQuadrant turns the fractional vertex from GetVertex into an absolute point
 * and classifies it against the bounds into a Quadrant value. AddToPath uses that value to choose
 * the edge and the order of seven polygon points. OnPaintAppearance builds that polygon from the
 * paint bounds, paints it, transforms it and passes it to SetPath.
 */
namespace Zaldaren.Design.Shapes.Simple.Callouts;


[System.Serializable]
public class LegacyRectangularCalloutShapeRenderer : LegacyCalloutBaseShapeRenderer
{
    public const string LocalName = "legacyRectCallout";



    /// <summary>
    /// Casting the plain string gives an XName with no namespace.
    /// </summary>
    protected override System.Xml.Linq.XName XName
    {
        get { return (System.Xml.Linq.XName)LocalName; }
    }

    /// <summary>
    /// Recomputed from the current Bounds on every read; nothing is cached.
    /// </summary>
    public Zaldaren.Drawing.Imaging.Quadrant Quadrant
    {
        get { return GetQuadrant(Bounds); }
    }

    public Zaldaren.Drawing.Imaging.Quadrant GetQuadrant(System.Drawing.RectangleF bounds)
    {
        // The rectangle is used as passed here, while AddToPath runs NormalizeRectangle first.
        var normalized = bounds;
        var point = GetVertex(normalized);
        // GetVertex's coordinates are read as fractions of width and height. With bounds (10, 20,
        // 200, 100) and a vertex of (0.25, 1.5), the point is (10 + 200*0.25, 20 + 100*1.5) = (60,
        // 170), below the bottom edge.
        point = new System.Drawing.PointF(normalized.Left + (normalized.Width * point.X),
            normalized.Top + (normalized.Height * point.Y));
        return Zaldaren.Drawing.Imaging.ImagingHelper.GetQuadrant(bounds, point);
    }


    public LegacyRectangularCalloutShapeRenderer(IShape shape) : base(shape)
    {
    }

    /// <summary>
    /// The class adds no fields, so the base constructor and copyOptions decide what is copied.
    /// </summary>
    public LegacyRectangularCalloutShapeRenderer(LegacyRectangularCalloutShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {

    }

    /// <summary>
    /// All XML reading is done by the base constructor.
    /// </summary>
    public LegacyRectangularCalloutShapeRenderer(System.Xml.Linq.XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// ISerializable deserialization constructor; the base class restores all state.
    /// </summary>
    protected LegacyRectangularCalloutShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Adds one closed polygon of seven points: the four corners of the normalized bounds, plus two
    /// base points and the tail vertex on the notched edge. The base points sit 0.16494845 and
    /// 0.4329897 of that edge's length from its nearer corner. For a box 100 wide at Left 0 in NNW,
    /// they fall at x = 16.494845 and x = 43.29897. A Quadrant value outside the eight cases adds
    /// nothing to path.
    /// </summary>
    public override void AddToPath(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.RectangleF bounds)
    {

        var quad = GetQuadrant(bounds);
        // Unlike GetVertex in GetQuadrant, this point goes into the polygon as it is, with no
        // scaling by the bounds.
        var vert = GetVertexCore(bounds);
        var normalized = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);

        // The first letter names the notched edge (N top, W left, S bottom, E right) and the
        // second the corner the offsets are measured from. Every case walks the rectangle the same
        // way: from top-left down the left edge, along the bottom, up the right and back along the
        // top. The notch is inserted where that walk crosses the chosen edge.
        switch(quad)
        {
            case Zaldaren.Drawing.Imaging.Quadrant.NNW:
                // The top edge is walked right to left, so the 0.4329897 base point precedes vert.
                path.AddPolygon([new System.Drawing.PointF(normalized.Left, normalized.Top),
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Top),
                                        new System.Drawing.PointF(normalized.Left + (normalized.Width * 0.4329897f), normalized.Top),
                    vert,
                                        new System.Drawing.PointF(normalized.Left + (normalized.Width * 0.16494845f), normalized.Top)]);
                break;
            case Zaldaren.Drawing.Imaging.Quadrant.WNW:
                // The left edge is walked downward, so the point nearer the top corner comes
                // before vert.
                path.AddPolygon([new System.Drawing.PointF(normalized.Left, normalized.Top),
                                        new System.Drawing.PointF(normalized.Left, normalized.Top + (normalized.Height * 0.16494845f)),
                    vert,
                                        new System.Drawing.PointF(normalized.Left, normalized.Top + (normalized.Height * 0.4329897f)),
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Top)]);
                break;
            case Zaldaren.Drawing.Imaging.Quadrant.WSW:
                // Offsets are measured up from Bottom, so the 0.4329897 point is higher and comes
                // first on the downward walk.
                path.AddPolygon([new System.Drawing.PointF(normalized.Left, normalized.Top),
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom - (normalized.Height * 0.4329897f)),
                    vert,
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom - (normalized.Height * 0.16494845f)),
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Top)]);
                break;
            case Zaldaren.Drawing.Imaging.Quadrant.SSW:
                // The bottom edge is walked left to right, so the 0.16494845 point nearer Left
                // comes first.
                path.AddPolygon([new System.Drawing.PointF(normalized.Left, normalized.Top),
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Left + (normalized.Width * 0.16494845f), normalized.Bottom),
                    vert,
                                        new System.Drawing.PointF(normalized.Left + (normalized.Width * 0.4329897f), normalized.Bottom),
                                       new System.Drawing.PointF(normalized.Right, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Top)]);
                break;
            case Zaldaren.Drawing.Imaging.Quadrant.SSE:
                // Offsets are measured back from Right, so the point farther from the right corner
                // comes first.
                path.AddPolygon([new System.Drawing.PointF(normalized.Left, normalized.Top),
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right - (normalized.Width * 0.4329897f), normalized.Bottom),
                    vert,
                                       new System.Drawing.PointF(normalized.Right - (normalized.Width * 0.16494845f), normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Top)]);
                break;
            case Zaldaren.Drawing.Imaging.Quadrant.ESE:
                // The right edge is walked upward from the bottom corner, so the smaller offset
                // from Bottom comes first.
                path.AddPolygon([new System.Drawing.PointF(normalized.Left, normalized.Top),
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Bottom - (normalized.Height * 0.16494845f)),
                    vert,
                                        new System.Drawing.PointF(normalized.Right, normalized.Bottom - (normalized.Height * 0.4329897f)),
                                        new System.Drawing.PointF(normalized.Right, normalized.Top)]);
                break;
            case Zaldaren.Drawing.Imaging.Quadrant.ENE:
                path.AddPolygon([new System.Drawing.PointF(normalized.Left, normalized.Top),
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Top + (normalized.Height * 0.4329897f)),
                    vert,
                                        new System.Drawing.PointF(normalized.Right, normalized.Top + (normalized.Height * 0.16494845f)),
                                        new System.Drawing.PointF(normalized.Right, normalized.Top)]);
                break;
            case Zaldaren.Drawing.Imaging.Quadrant.NNE:
                // The top edge is walked right to left from Right, so the 0.16494845 point comes
                // first.
                path.AddPolygon([new System.Drawing.PointF(normalized.Left, normalized.Top),
                                        new System.Drawing.PointF(normalized.Left, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Bottom),
                                        new System.Drawing.PointF(normalized.Right, normalized.Top),
                                        new System.Drawing.PointF(normalized.Right - (normalized.Width * 0.16494845f), normalized.Top),
                    vert,
                                        new System.Drawing.PointF(normalized.Right - (normalized.Width * 0.4329897f), normalized.Top)]);
                break;
        }


    }

    public override void OnPaintAppearance(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
    {
        // A new path is built on every paint, so changes to bounds or vertex show at once.
        var path = new System.Drawing.Drawing2D.GraphicsPath();
        AddToPath(path, e.Bounds);
        FillAndOutlinePath(e, path);
        // This runs after FillAndOutlinePath has used the path, so whatever it does affects only
        // what SetPath receives.
        TransformPath(path, e.Bounds);
        SetPath(path);
    }
}
