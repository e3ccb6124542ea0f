/*
 * Draws a line callout as a rectangle plus one leader line from the tip (point 0) to the vertex.
 * An optional vertical accent bar can run through the rectangle at the tip's X. Two outputs share
 * the geometry: OnPaintAppearance paints a GraphicsPath, and GetVectorData writes the same parts
 * into vector data. Subclasses change only the Border and AccentBar flags to get their variants.
 */
using System;
namespace Zaldaren.Design.Shapes.Simple.Callouts;

using Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

[Serializable()]
public class LineCallout1ShapeRenderer : LineCalloutBaseShapeRenderer, ILineCallout1ShapeRenderer
{
    public const string LocalName = "lnCall1";

    #region [  PROPERTIES  ]

    protected override XName XName => LocalName;

    #endregion

    #region [  OVERRIDE  ]

    /// <summary>
    /// Skips empty rectangles, so nothing is written when the normalized width or height is zero.
    /// </summary>
    protected override void GetVectorData(VectorDataArgs e)
    {
        bwVectorData vd = e.VectorData;

        RectangleF bounds = e.Bounds;
        RectangleF bNormal = bounds.NormalizeRectangle();
        if (bNormal.Width != 0 && bNormal.Height != 0)
        {
            AddToVectorData(vd, e.Bounds);
        }
    }

    /// <summary>
    /// Vertex and tip are taken from the raw bounds before normalizing, then the rectangle is
    /// normalized for drawing. When there is no border, the line style is cleared only around the
    /// rectangle and restored before the accent bar and leader.
    /// </summary>
    private void AddToVectorData(bwVectorData v, RectangleF bounds)
    {
        #region [  Declarations  ]

        RectangleF r = bounds;
        PointF pVertex = GetVertexCore(r);
        PointF pTip = GetPointCore(0, r);

        r = r.NormalizeRectangle();

        #endregion

        if (!Border)
            v.ClearLineStyle();

        v.DrawRectangle(r, null);
        v.EndPath();
        v.EndFill();
        if (!Border)
            v.SetLineStyle();

        if (AccentBar)
        {
            PointF accentOne = new PointF(pTip.X, r.Top);
            PointF accentTwo = new PointF(pTip.X, r.Bottom);

            // Runs top to bottom at the tip's X and then on to the tip, as a single polyline.
            v.DrawLines([accentOne, accentTwo, pTip]);
        }

        v.EndPath();
        v.DrawLines([pTip, pVertex]);
    }

    #endregion

    /// <summary>
    /// The rectangle is filled and outlined only when Border is set. Accent and leader lines go
    /// into a separate path that is outlined but never filled, then appended unconnected to the
    /// main path before it is transformed and stored.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        GraphicsPath path = new();

        RectangleF r = e.Bounds;
        PointF pVertex = GetVertexCore(r);
        PointF pTip = GetPointCore(0, r);

        r = r.NormalizeRectangle();

        path.AddRectangle(r);

        FillPath(e, path);

        if (Border)
        {
            OutlinePath(e, path);
        }

        GraphicsPath pathTemp = new();

        try
        {
            if (AccentBar)
            {
                PointF accentStart = new PointF(pTip.X, r.Top);
                PointF accentEnd = new PointF(pTip.X, r.Bottom);

                pathTemp.AddLines(
                    [
                        accentStart,
                        accentEnd,
                        pTip,
                    ]
                );
            }

            // Goes from the tip to the vertex and back to the tip.
            pathTemp.AddLines(
                [
                    pTip,
                    pVertex,
                    pTip
                ]
            );

            OutlinePath(e, pathTemp);

            path.AddPath(pathTemp, false);
        }
        finally
        {
            // The temporary path is disposed even if outlining throws; its figures have already
            // been copied into path.
            pathTemp?.Dispose();
        }

        TransformPath(path, e.Bounds);

        SetPath(path);
    }

    #region [  DEFAULTS  ]

    /// <summary>
    /// One adjustable point, the tip at index 0.
    /// </summary>
    protected override int DefaultPointCount => 1;

    /// <summary>
    /// Only this constructor sets the default vertex and tip; the copy, XML and serialization
    /// constructors leave those values to the base.
    /// </summary>
    public LineCallout1ShapeRenderer(IShape shape)
        : base(shape)
    {
        this.vertex = new PointF(-0.39175257f, 1.1230769f);

        this.SetPoint(0, new PointF(-0.0927835f, 0.2f));
    }

    public LineCallout1ShapeRenderer(LineCallout1ShapeRenderer other, CopyOptions copyOptions)
        : base(other, copyOptions) { }

    public LineCallout1ShapeRenderer(XElement xelement, IXContext context)
        : base(xelement, context) { }

    protected LineCallout1ShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context) { }

    #endregion
}
