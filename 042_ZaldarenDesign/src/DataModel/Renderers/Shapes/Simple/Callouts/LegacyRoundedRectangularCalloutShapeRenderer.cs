/*
 * Builds a callout whose body is a rectangle with rounded corners and whose pointer is a notch on
 * the side facing the vertex. The corners come from four quarter arcs sized from the bounds. The
 * notch is spliced in between two of those arcs according to the sector GetQuadrant returns.
 * GraphicsPath joins each arc or line run to the end of the previous one, and a final close
 * supplies the last edge. Painting builds a new path from this outline, fills and outlines it,
 * then transforms and stores it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts;

[Serializable]
public sealed class LegacyRoundedRectangularCalloutShapeRenderer :
    LegacyRectangularCalloutShapeRenderer<LegacyRoundedRectangularCalloutShapeRendererModel>
{
    //
    // Constructors and Initialization
    //

    #region constructors and initialization

    internal LegacyRoundedRectangularCalloutShapeRenderer(IShape shape, LegacyRoundedRectangularCalloutShapeRendererModel model)
        : base(shape, model)
    {
    }

    private LegacyRoundedRectangularCalloutShapeRenderer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion

    public override void AddToPath(GraphicsPath path, RectangleF bounds)
    {
        var q = GetQuadrant(bounds);

        var v = GetVertexCore(bounds);

        const float accentBarFactor = 0.16494845f;
        const float accentBarFactorMax = 0.4329897f;

        var b = ImagingHelper.NormalizeRectangle(bounds);

        // The corner radius is a tenth of a side length.
        const float arrowFactor = .1f;

        // For top and bottom sectors the radius follows the width, so the rounding scales with the
        // side that holds the notch.
        var arrowWidth = arrowFactor * b.Width;

        // The four east and west sectors put the notch on a vertical side, so the radius follows
        // the height instead.
        if (q == Quadrant.ESE || q == Quadrant.ENE || q == Quadrant.WSW || q == Quadrant.WNW)
            arrowWidth = arrowFactor * b.Height;

        // Each arc is drawn in a square whose side is twice the radius, so the corners stay
        // circular even when the bounds are not square.
        var getArrowWidthValue = arrowWidth * 2;
        var getArrowHeightValue = arrowWidth * 2;

        var getArrowLeftValue = b.Left;
        // The right and bottom arc squares are placed so their far edge sits one unit inside the
        // bounds. For bounds (0, 0, 200, 100) in sector NNW, a radius of 20 and a square of 40
        // give a right arc x of 200 - 41 = 159 and a bottom arc y of 100 - 41 = 59. In sector ESE
        // the radius is 10, which gives 179 and 79.
        var getArrowRightValue = b.Left + (b.Width - (getArrowWidthValue + 1));

        var getArrowTopValue = b.Top;
        var getArrowBottomValue = b.Top + (b.Height - (getArrowHeightValue + 1));

        // The arcs always run clockwise on screen from the top-right corner, with angles in
        // degrees clockwise from the positive x axis. Straight sides are never added explicitly;
        // each AddArc or AddLines call is joined by a line to the previous end point. The notch
        // goes between the two arcs that bound its side, with its base points listed in the
        // direction that side is walked.
        switch (q)
        {
            case Quadrant.NNW:
                //up right
                path.AddArc(getArrowRightValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 270, 90);
                //down right
                path.AddArc(getArrowRightValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 360, 90);
                //down left
                path.AddArc(getArrowLeftValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 90, 90);
                //up left
                path.AddArc(getArrowLeftValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 180, 90);
                // The top edge is walked left to right after the top-left arc, so the base point
                // nearer the left corner comes first. The final close then runs from the far base
                // point to the start of the top-right arc.
                path.AddLines(
                [
                    new PointF(b.Left + b.Width * accentBarFactor, b.Top),
                    v,
                    new PointF(b.Left + b.Width * accentBarFactorMax, b.Top)
                ]);
                break;
            case Quadrant.WNW:
                //up right
                path.AddArc(getArrowRightValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 270, 90);
                //down right
                path.AddArc(getArrowRightValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 360, 90);
                //down left
                path.AddArc(getArrowLeftValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 90, 90);
                // The left side is walked bottom to top between the bottom-left and top-left arcs,
                // so the base point farther from the top comes first.
                path.AddLines(
                [
                    new PointF(b.Left, b.Top + b.Height * accentBarFactorMax),
                    v,
                    new PointF(b.Left, b.Top + b.Height * accentBarFactor)
                ]);
                //up left
                path.AddArc(getArrowLeftValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 180, 90);
                break;
            case Quadrant.WSW:
                //up right
                path.AddArc(getArrowRightValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 270, 90);
                //down right
                path.AddArc(getArrowRightValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 360, 90);
                //down left
                path.AddArc(getArrowLeftValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 90, 90);
                // This is the same side as WNW, with the factors measured up from the bottom
                // corner.
                path.AddLines(
                [
                    new PointF(b.Left, b.Bottom - b.Height * accentBarFactor),
                    v,
                    new PointF(b.Left, b.Bottom - b.Height * accentBarFactorMax)
                ]);
                //up left
                path.AddArc(getArrowLeftValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 180, 90);
                break;
            case Quadrant.SSW:
                //up right
                path.AddArc(getArrowRightValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 270, 90);
                //down right
                path.AddArc(getArrowRightValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 360, 90);
                // The bottom edge is walked right to left between the bottom-right and bottom-left
                // arcs, so the farther base point is added first.
                path.AddLines(
                [
                    new PointF(b.Left + b.Width * accentBarFactorMax, b.Bottom),
                    v,
                    new PointF(b.Left + b.Width * accentBarFactor, b.Bottom)
                ]);
                //down left
                path.AddArc(getArrowLeftValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 90, 90);
                //up left
                path.AddArc(getArrowLeftValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 180, 90);
                break;
            case Quadrant.SSE:
                //up right
                path.AddArc(getArrowRightValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 270, 90);
                //down right
                path.AddArc(getArrowRightValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 360, 90);
                path.AddLines(
                [
                    new PointF(b.Right - b.Width * accentBarFactor, b.Bottom),
                    v,
                    new PointF(b.Right - b.Width * accentBarFactorMax, b.Bottom)
                ]);
                //down left
                path.AddArc(getArrowLeftValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 90, 90);
                //up left
                path.AddArc(getArrowLeftValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 180, 90);

                break;
            case Quadrant.ESE:
                //up right
                path.AddArc(getArrowRightValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 270, 90);
                // The right side is walked top to bottom between the top-right and bottom-right
                // arcs, so the higher base point comes first.
                path.AddLines(
                [
                    new PointF(b.Right, b.Bottom - b.Height * accentBarFactorMax),
                    v,
                    new PointF(b.Right, b.Bottom - b.Height * accentBarFactor)
                ]);
                //down right
                path.AddArc(getArrowRightValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 360, 90);
                //down left
                path.AddArc(getArrowLeftValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 90, 90);
                //up left
                path.AddArc(getArrowLeftValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 180, 90);
                break;
            case Quadrant.ENE:
                //up right
                path.AddArc(getArrowRightValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 270, 90);
                path.AddLines(
                [
                    new PointF(b.Right, b.Top + b.Height * accentBarFactor),
                    v,
                    new PointF(b.Right, b.Top + b.Height * accentBarFactorMax)
                ]);
                //down right
                path.AddArc(getArrowRightValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 360, 90);
                //down left
                path.AddArc(getArrowLeftValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 90, 90);
                //up left
                path.AddArc(getArrowLeftValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 180, 90);
                break;
            case Quadrant.NNE:
                //up right
                path.AddArc(getArrowRightValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 270, 90);
                //down right
                path.AddArc(getArrowRightValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 360, 90);
                //down left
                path.AddArc(getArrowLeftValue, getArrowBottomValue, getArrowWidthValue, getArrowHeightValue, 90, 90);
                //up left
                path.AddArc(getArrowLeftValue, getArrowTopValue, getArrowWidthValue, getArrowHeightValue, 180, 90);
                // Like NNW, the notch closes the sequence on the top edge, but it is measured from
                // the right corner and is still listed left to right.
                path.AddLines(
                [
                    new PointF(b.Right - b.Width * accentBarFactorMax, b.Top),
                    v,
                    new PointF(b.Right - b.Width * accentBarFactor, b.Top)
                ]);
                break;
        }

        // Closes the figure with a straight segment back to the start of the first arc. A sector
        // outside the eight cases leaves the path empty.
        path.CloseAllFigures();
    }

    /// <summary>
    /// Follows the same build, paint, transform and store order as the base renderer, calling the
    /// rounded AddToPath above.
    /// </summary>
    public override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        var p = new GraphicsPath();
        AddToPath(p, e.Bounds);
        FillAndOutlinePath(e, p);
        TransformPath(p, e.Bounds);
        SetPath(p);
    }
}
