/*
 * Copies the preset adjustment values of an imported OpenXML shape onto properties of the renderer
 * behind an IShape, converting them where the two sides use different scales. Apply picks one
 * handler by testing the renderer against a chain of interfaces, and the first match wins, so a
 * renderer implementing several of them gets only the earliest handler. Each handler reads the
 * adjustment list by position, passes some values through one of the two Translate overloads, and
 * assigns the results. A null or empty list leaves the renderer unchanged in every handler except
 * the callout one, which supplies defaults. Lists shorter than a handler expects are reported
 * through PowerPointImportLog.AssertFail, and the handler returns at that point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Arrows;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Design.Shapes.Simple.Equation;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes.Simple.StarsAndBanners;
using OpenXmlShape = DocumentFormat.OpenXml.Drawing.ShapeTypeValues;

namespace ElbeLia.Import.PowerPoint.Shapes
{
    internal static class ShapeAdjustHelper
    {
        #region Public Methods

        /// <summary>
        /// Tests shape.Renderer against the renderer interfaces in the order below and calls only
        /// the first matching handler. shape must be non-null because Renderer is read without a
        /// check. presetShapeType is read only for the warning, and only the not-equal handler
        /// reads shapeBounds.
        /// </summary>
        public static void Apply(OpenXmlShape presetShapeType, IShape shape, List<float> adjustments, RectangleF shapeBounds)
        {
            // The order of these tests is a rule: moving a branch changes which handler is used
            // for a renderer that implements several of these interfaces.
            if (shape.Renderer is IOffsetDrawingShapeRenderer offsetDrawingShapeRenderer)
            {
                ApplyToOffsetDrawing(offsetDrawingShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IFrameBaseShapeRenderer frameBaseShapeRenderer)
            {
                ApplyToFrameBase(frameBaseShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IFrameShapeRenderer frameShapeRenderer)
            {
                ApplyToFrame(frameShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IRoundedRectangleShapeRenderer roundedRectangleShapeRenderer)
            {
                ApplyToRoundedRectangle(roundedRectangleShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is ISnipSingleCornerShapeRenderer snipSingleCornerShapeRenderer)
            {
                ApplyToSnipSingleCorner(snipSingleCornerShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IDoubleCornerRectangleShapeRenderer doubleCornerRectangleShapeRenderer)
            {
                ApplyToDoubleCornerRectangle(doubleCornerRectangleShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IRadiusDrawingShapeRenderer radiusDrawingShapeRenderer)
            {
                ApplyToRadiusDrawing(radiusDrawingShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IPlaqueShapeRenderer plaqueShapeRenderer)
            {
                ApplyToPlaque(plaqueShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is ICrossShapeRenderer crossShapeRenderer)
            {
                ApplyToCross(crossShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IFoldedCornerShapeRenderer foldedCornerShapeRenderer)
            {
                ApplyToFoldedCorner(foldedCornerShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IArrowBaseShapeRenderer arrowBaseShapeRenderer)
            {
                ApplyToArrowBase(arrowBaseShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IEqualShapeRenderer equalShapeRenderer)
            {
                ApplyToEqual(equalShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is INotEqualShapeRenderer notEqualShapeRenderer)
            {
                ApplyToNotEqual(notEqualShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IDivisionShapeRenderer divisionShapeRenderer)
            {
                ApplyToDivision(divisionShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IMinusShapeRenderer minusShapeRenderer)
            {
                ApplyToMinus(minusShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IMultiplyShapeRenderer multiplyShapeRenderer)
            {
                ApplyToMultiply(multiplyShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is IPlusShapeRenderer plusShapeRenderer)
            {
                ApplyToPlus(plusShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is ICalloutBaseShapeRenderer calloutBaseShapeRenderer)
            {
                // Line callouts are handled apart from other callouts because their lists hold
                // leader points as well as the vertex. Only renderers that already match
                // ICalloutBaseShapeRenderer reach this test.
                if (shape.Renderer is ILineCalloutBaseShapeRenderer lineCalloutShapeRenderer)
                {
                    ApplyToLineCalloutBase(lineCalloutShapeRenderer, adjustments, shapeBounds);
                }
                else
                {
                    ApplyToCalloutBase(calloutBaseShapeRenderer, adjustments, shapeBounds);
                }
            }
            else if (shape.Renderer is IArcDrawingShapeRenderer arcDrawingShapeRenderer)
            {
                ApplyToArcDrawing(arcDrawingShapeRenderer, adjustments, shapeBounds);
            }
            else if (shape.Renderer is ITriangleShapeRenderer triangleShapeRenderer)
            {
                ApplyToTriangle(triangleShapeRenderer, adjustments, shapeBounds);
            }
            else if (adjustments is { Count: > 0 })
            {
                // Reached for renderers with none of the handled interfaces. The property pattern
                // is false for a null list, so only a non-empty list logs, and the renderer keeps
                // whatever values it had.
                PowerPointImportLog.Logger.Warning("Could not import '{ShapeType}' preset shape adjustment", presetShapeType);
            }
        }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Sets the vertex from the first value after the renderer-based Translate. Further values
        /// are ignored, and a null or empty list changes nothing.
        /// </summary>
        private static void ApplyToTriangle(ITriangleShapeRenderer triangleShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var vertex = adjustments[0];
            vertex = Translate(vertex, triangleShapeRenderer);

            triangleShapeRenderer.Vertex = vertex;
        }

        /// <summary>
        /// Follows the same single-value pattern: the first value, translated, becomes Offset. For
        /// a renderer that is also an IDiagonalStripeShapeRenderer the value is mirrored, so 0.3
        /// becomes 0.7.
        /// </summary>
        private static void ApplyToOffsetDrawing(IOffsetDrawingShapeRenderer offsetDrawingShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var offsetOne = adjustments[0];
            offsetOne = Translate(offsetOne, offsetDrawingShapeRenderer);

            offsetDrawingShapeRenderer.Offset = offsetOne;
        }

        /// <summary>
        /// Needs two values, height first and width second, and assigns them unconverted. A
        /// one-element list is reported and neither size is set, so the two frame sizes are never
        /// set apart.
        /// </summary>
        private static void ApplyToFrameBase(IFrameBaseShapeRenderer frameBaseShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            if (adjustments.Count < 2)
            {
                PowerPointImportLog.AssertFail("Unexpected adjustment count");
                return;
            }

            var height = adjustments[0];

            var width = adjustments[1];

            frameBaseShapeRenderer.FrameHeight = height;
            frameBaseShapeRenderer.FrameWidth = width;
        }

        /// <summary>
        /// Takes only one value, the frame width, and runs it through the renderer-based Translate,
        /// unlike the two-value frame handler above.
        /// </summary>
        private static void ApplyToFrame(IFrameShapeRenderer frameShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var width = adjustments[0];
            width = Translate(width, frameShapeRenderer);

            frameShapeRenderer.FrameWidth = width;
        }

        /// <summary>
        /// Radius comes from the first value after the renderer-based Translate; later values are
        /// ignored.
        /// </summary>
        private static void ApplyToRoundedRectangle(IRoundedRectangleShapeRenderer roundedRectangleShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var radius = adjustments[0];
            radius = Translate(radius, roundedRectangleShapeRenderer);

            roundedRectangleShapeRenderer.Radius = radius;
        }

        /// <summary>
        /// Sets the single snipped corner size from the first value after Translate.
        /// </summary>
        private static void ApplyToSnipSingleCorner(ISnipSingleCornerShapeRenderer snipSingleCornerShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var corner = adjustments[0];
            corner = Translate(corner, snipSingleCornerShapeRenderer);

            snipSingleCornerShapeRenderer.Corner = corner;
        }

        /// <summary>
        /// Requires two corner values, and their order in the list depends on the renderer. The
        /// same-side snip and round variants store the right corner first, so [0.1, 0.3] gives left
        /// 0.3 and right 0.1. The diagonal and snip-and-round variants keep the list order.
        /// </summary>
        private static void ApplyToDoubleCornerRectangle(IDoubleCornerRectangleShapeRenderer doubleCornerRectangleShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            if (adjustments.Count < 2)
            {
                PowerPointImportLog.AssertFail("Unexpected adjustment count");
                return;
            }

            // Both corners start at 0, so a renderer matching none of the five listed variants
            // still gets defined values, namely 0 before Translate.
            float leftCorner = 0, rightCorner = 0;

            if (doubleCornerRectangleShapeRenderer is ISnipSameSideCornerShapeRenderer || doubleCornerRectangleShapeRenderer is IRoundSameSideCornerShapeRenderer)
            {
                leftCorner = adjustments[1];
                rightCorner = adjustments[0];
            }
            else if (doubleCornerRectangleShapeRenderer is ISnipDiagonalCornerShapeRenderer || doubleCornerRectangleShapeRenderer is ISnipAndRoundSingleCornerShapeRenderer || doubleCornerRectangleShapeRenderer is IRoundDiagonalCornerShapeRenderer)
            {
                leftCorner = adjustments[0];
                rightCorner = adjustments[1];
            }

            // Each corner is converted separately after the swap, so the swap works on raw list
            // positions, not on converted values.
            leftCorner = Translate(leftCorner, doubleCornerRectangleShapeRenderer);
            rightCorner = Translate(rightCorner, doubleCornerRectangleShapeRenderer);

            doubleCornerRectangleShapeRenderer.LeftCorner = leftCorner;
            doubleCornerRectangleShapeRenderer.RightCorner = rightCorner;
        }

        /// <summary>
        /// Radius comes from the first value after Translate, as for the rounded rectangle.
        /// </summary>
        private static void ApplyToRadiusDrawing(IRadiusDrawingShapeRenderer radiusDrawingShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var radius = adjustments[0];
            radius = Translate(radius, radiusDrawingShapeRenderer);

            radiusDrawingShapeRenderer.Radius = radius;
        }

        /// <summary>
        /// Plaque width comes from the first value after Translate.
        /// </summary>
        private static void ApplyToPlaque(IPlaqueShapeRenderer plaqueShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var plaqueWidth = adjustments[0];
            plaqueWidth = Translate(plaqueWidth, plaqueShapeRenderer);

            plaqueShapeRenderer.PlaqueWidth = plaqueWidth;
        }

        /// <summary>
        /// Cross width comes from the first value after Translate.
        /// </summary>
        private static void ApplyToCross(ICrossShapeRenderer crossShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var crossWidth = adjustments[0];
            crossWidth = Translate(crossWidth, crossShapeRenderer);

            crossShapeRenderer.CrossWidth = crossWidth;
        }

        /// <summary>
        /// Unlike the neighbouring single-value handlers, the fold size is assigned raw, with no
        /// Translate.
        /// </summary>
        private static void ApplyToFoldedCorner(IFoldedCornerShapeRenderer foldedCornerShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var corner = adjustments[0];
            foldedCornerShapeRenderer.Corner = corner;
        }

        /// <summary>
        /// Arrow values are assigned raw, except the head width of right arrows, which passes
        /// through Translate.
        /// </summary>
        private static void ApplyToArrowBase(IArrowBaseShapeRenderer arrowBaseShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            // Chevron and pentagon arrows take only a head width, from the first value; any
            // further values are ignored.
            if (arrowBaseShapeRenderer is IChevronShapeRenderer || arrowBaseShapeRenderer is IPentagonArrowShapeRenderer)
            {
                var headWidth = adjustments[0];

                arrowBaseShapeRenderer.HeadWidth = headWidth;
            }
            else
            {
                // Other arrows read the tail height first and set it even when no head width
                // follows.
                var tailHeight = adjustments[0];
                arrowBaseShapeRenderer.TailHeight = tailHeight;

                // A missing second value is not reported; HeadWidth then keeps its current value.
                if (adjustments.Count > 1)
                {
                    var headWidth = adjustments[1];

                    // Only right-arrow renderers convert the head width; other arrows get the raw
                    // second value.
                    if (arrowBaseShapeRenderer is IRightArrowBaseShapeRenderer)
                    {
                        headWidth = Translate(headWidth, arrowBaseShapeRenderer);
                    }

                    arrowBaseShapeRenderer.HeadWidth = headWidth;
                }
            }
        }

        /// <summary>
        /// Needs two values, the equal height then the space height, each converted on its own
        /// fixed range rather than through the renderer-based Translate.
        /// </summary>
        private static void ApplyToEqual(IEqualShapeRenderer equalShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            if (adjustments.Count < 2)
            {
                PowerPointImportLog.AssertFail("Unexpected adjustment count");
                return;
            }

            var equalHeight = adjustments[0];
            var spaceHeight = adjustments[1];

            // The source point 0.2352 maps to 0.5. An input of 0.30 maps to 0.5 + (0.0648 /
            // 0.13225) × 0.375 ≈ 0.684, and 0.1176 maps to 0.25. Anything above 0.36745 clamps to
            // 0.875.
            equalHeight = Translate(equalHeight, 0.0f, 0.2352f, 0.36745f, 0.0f, 0.5f, 0.875f);
            // For the space height, 0 maps to 0 and 0.1176 maps to 0.125. An input of 0.5296 or
            // more maps to 0.5.
            spaceHeight = Translate(spaceHeight, 0.0f, 0.1176f, 0.5296f, 0.0f, 0.125f, 0.5f);

            equalShapeRenderer.EqualHeight = equalHeight;
            equalShapeRenderer.SpaceHeight = spaceHeight;
        }

        /// <summary>
        /// Needs three values in the order height, slash angle, space height. Height and space use
        /// fixed ranges, while the slash angle range depends on shapeBounds through
        /// GetMinSlashAngle.
        /// </summary>
        private static void ApplyToNotEqual(INotEqualShapeRenderer notEqualShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            if (adjustments.Count < 3)
            {
                PowerPointImportLog.AssertFail("Unexpected adjustment count");
                return;
            }

            var notEqualHeight = adjustments[0];
            var slashAngle = adjustments[1];
            var spaceHeight = adjustments[2];

            // Uses the same range as the equal sign except that the source maximum is 0.5, so 0.5
            // or more maps to 0.875.
            notEqualHeight = Translate(notEqualHeight, 0.0f, 0.2352f, 0.5f, 0.0f, 0.5f, 0.875f);

            // The maximum is the negation of the minimum, so the target range is symmetric around
            // 0.
            var minSlashAngle = notEqualShapeRenderer.GetMinSlashAngle(shapeBounds);
            var maxSlashAngle = -minSlashAngle;
            // Source 90 maps to 0, 70 maps to maxSlashAngle and 110 maps to minSlashAngle, on a
            // straight line on each side of 90.
            slashAngle = Translate(slashAngle, 70.0f, 90.0f, 110f, maxSlashAngle, 0f, minSlashAngle);
            // Negating after Translate flips the direction, so 70 finally yields minSlashAngle and
            // 110 yields maxSlashAngle.
            slashAngle *= -1.0f;

            // Uses the same space range as the equal sign.
            spaceHeight = Translate(spaceHeight, 0.0f, 0.1176f, 0.5296f, 0.0f, 0.125f, 0.5f);

            notEqualShapeRenderer.NotEqualHeight = notEqualHeight;
            notEqualShapeRenderer.SlashAngle = slashAngle;
            notEqualShapeRenderer.SpaceHeight = spaceHeight;
        }

        /// <summary>
        /// Needs three values, line height, space height and circle radius, each on its own fixed
        /// range.
        /// </summary>
        private static void ApplyToDivision(IDivisionShapeRenderer divisionShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            if (adjustments.Count < 3)
            {
                PowerPointImportLog.AssertFail("Unexpected adjustment count");
                return;
            }

            var lineHeight = adjustments[0];
            var spaceHeight = adjustments[1];
            var circleRadius = adjustments[2];

            // The source minimum here is 0.01, so an input of 0.01 or below gives 0. The source
            // point 0.2352 gives 0.237, and 0.36745 or above gives 0.37.
            lineHeight = Translate(lineHeight, 0.01f, 0.2352f, 0.36745f, 0.0f, 0.237f, 0.37f);
            // An input of 0.0588 gives 0.474. Halfway up to 0.6849, at 0.37185, the result is
            // 0.474 + 0.5 × 0.51140145 ≈ 0.7297.
            spaceHeight = Translate(spaceHeight, 0.0f, 0.0588f, 0.6849f, 0.0f, 0.474f, 0.98540145f);
            // For the radius, 0.1176 gives 0.237, and 0.18122 or above gives 0.5.
            circleRadius = Translate(circleRadius, 0.01f, 0.1176f, 0.18122f, 0.0f, 0.237f, 0.5f);

            divisionShapeRenderer.LineHeight = lineHeight;
            divisionShapeRenderer.SpaceHeight = spaceHeight;
            divisionShapeRenderer.CircleRadius = circleRadius;
        }

        /// <summary>
        /// Minus height comes from the first value. The renderer-based Translate maps it on a fixed
        /// range because the renderer is an IMinusShapeRenderer, so 0.2352 becomes 0.25 and 0.6176
        /// becomes 0.625.
        /// </summary>
        private static void ApplyToMinus(IMinusShapeRenderer minusShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var minusHeight = adjustments[0];
            minusHeight = Translate(minusHeight, minusShapeRenderer);

            minusShapeRenderer.MinusHeight = minusHeight;
        }

        /// <summary>
        /// For multiply, Translate maps source 0.2352 to 0.3, and 0.51965 or above to 0.75.
        /// </summary>
        private static void ApplyToMultiply(IMultiplyShapeRenderer multiplyShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var multiplyHeight = adjustments[0];
            multiplyHeight = Translate(multiplyHeight, multiplyShapeRenderer);

            multiplyShapeRenderer.MultiplyHeight = multiplyHeight;
        }

        /// <summary>
        /// Plus height comes from the first value. Translate has no case for plus renderers, so the
        /// value passes unchanged unless the renderer also matches one of its other interfaces.
        /// </summary>
        private static void ApplyToPlus(IPlusShapeRenderer plusShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            var plusHeight = adjustments[0];
            plusHeight = Translate(plusHeight, plusShapeRenderer);

            plusShapeRenderer.PlusHeight = plusHeight;
        }

        /// <summary>
        /// Line callout values come in pairs with the y coordinate first. Each pair becomes a
        /// PointF whose x is the second element, and the last pair is the vertex. Values are set
        /// raw, without the +0.5 shift that Translate gives other callouts.
        /// </summary>
        private static void ApplyToLineCalloutBase(ILineCalloutBaseShapeRenderer lineCalloutBaseShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            // One leader point plus the vertex needs four values. For example, [0.1875, -0.0833,
            // 1.125, -0.3833] sets point 0 to (-0.0833, 0.1875) and the vertex to (-0.3833,
            // 1.125).
            if (lineCalloutBaseShapeRenderer is ILineCallout1ShapeRenderer)
            {
                if (adjustments.Count < 4)
                {
                    PowerPointImportLog.AssertFail("Unexpected adjustment count");
                    return;
                }

                var adj1 = adjustments[0];
                var adj2 = adjustments[1];
                var adj3 = adjustments[2];
                var adj4 = adjustments[3];

                lineCalloutBaseShapeRenderer.SetPoint(0, new PointF(adj2, adj1));
                ((ICalloutBaseShapeRenderer)lineCalloutBaseShapeRenderer).Vertex = new PointF(adj4, adj3);
            }

            // These three checks are separate ifs, not else-if. A renderer matching more than one
            // kind runs each block in turn, and a short list stops it at the first failed count.
            if (lineCalloutBaseShapeRenderer is ILineCallout2ShapeRenderer)
            {
                if (adjustments.Count < 6)
                {
                    PowerPointImportLog.AssertFail("Unexpected adjustment count");
                    return;
                }

                var adj1 = adjustments[0];
                var adj2 = adjustments[1];
                var adj3 = adjustments[2];
                var adj4 = adjustments[3];
                var adj5 = adjustments[4];
                var adj6 = adjustments[5];

                lineCalloutBaseShapeRenderer.SetPoint(0, new PointF(adj2, adj1));
                lineCalloutBaseShapeRenderer.SetPoint(1, new PointF(adj4, adj3));
                ((ICalloutBaseShapeRenderer)lineCalloutBaseShapeRenderer).Vertex = new PointF(adj6, adj5);
            }

            // Three leader points plus the vertex need eight values.
            if (lineCalloutBaseShapeRenderer is ILineCallout3ShapeRenderer)
            {
                if (adjustments.Count < 8)
                {
                    PowerPointImportLog.AssertFail("Unexpected adjustment count");
                    return;
                }

                var adj1 = adjustments[0];
                var adj2 = adjustments[1];
                var adj3 = adjustments[2];
                var adj4 = adjustments[3];
                var adj5 = adjustments[4];
                var adj6 = adjustments[5];
                var adj7 = adjustments[6];
                var adj8 = adjustments[7];

                lineCalloutBaseShapeRenderer.SetPoint(0, new PointF(adj2, adj1));
                lineCalloutBaseShapeRenderer.SetPoint(1, new PointF(adj4, adj3));
                lineCalloutBaseShapeRenderer.SetPoint(2, new PointF(adj6, adj5));
                ((ICalloutBaseShapeRenderer)lineCalloutBaseShapeRenderer).Vertex = new PointF(adj8, adj7);
            }
        }

        /// <summary>
        /// Unlike the other handlers, a null or empty list falls back to the pair -0.2, 0.6, so a
        /// callout without adjustments still gets a vertex.
        /// </summary>
        private static void ApplyToCalloutBase(ICalloutBaseShapeRenderer calloutBaseShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                // Assigns a new list and leaves the caller's list untouched; these defaults then
                // go through Translate like any input.
                adjustments = new List<float> { -0.2f, 0.6f };
            }

            if (adjustments.Count < 2)
            {
                PowerPointImportLog.AssertFail("Unexpected adjustment count");
                return;
            }

            // Translate adds 0.5 to each coordinate for callout renderers, so the defaults give a
            // vertex of (0.3, 1.1) when no other Translate case applies. Here x comes first in the
            // list, unlike in line callouts.
            var x = Translate(adjustments[0], calloutBaseShapeRenderer);
            var y = Translate(adjustments[1], calloutBaseShapeRenderer);

            calloutBaseShapeRenderer.Vertex = new PointF(x, y);
        }

        /// <summary>
        /// Picks the angle layout by renderer kind. Plain arcs take the two angles in list order,
        /// block arcs add a third value for the radius, and any other arc drawing takes them
        /// swapped. All values are assigned raw.
        /// </summary>
        private static void ApplyToArcDrawing(IArcDrawingShapeRenderer arcDrawingShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (adjustments is null || adjustments.Count == 0)
            {
                return;
            }

            // IArcShapeRenderer is tested before IBlockArcShapeRenderer, so a renderer matching
            // both is treated as a plain arc.
            if (arcDrawingShapeRenderer is IArcShapeRenderer arcShapeRenderer)
            {
                if (adjustments.Count < 2)
                {
                    PowerPointImportLog.AssertFail("Unexpected adjustment count");
                    return;
                }

                ((IArcDrawingShapeRenderer)arcShapeRenderer).AngleOne = adjustments[0];
                ((IArcDrawingShapeRenderer)arcShapeRenderer).AngleTwo = adjustments[1];
            }
            else if (arcDrawingShapeRenderer is IBlockArcShapeRenderer blockArcShapeRenderer)
            {
                // Block arcs need all three values; with fewer, neither angle is set.
                if (adjustments.Count < 3)
                {
                    PowerPointImportLog.AssertFail("Unexpected adjustment count");
                    return;
                }

                ((IArcDrawingShapeRenderer)blockArcShapeRenderer).AngleOne = adjustments[0];
                ((IArcDrawingShapeRenderer)blockArcShapeRenderer).AngleTwo = adjustments[1];
                blockArcShapeRenderer.Radius = adjustments[2];
            }
            else
            {
                if (adjustments.Count < 2)
                {
                    PowerPointImportLog.AssertFail("Unexpected adjustment count");
                    return;
                }

                // Other arc drawings read the second value as AngleOne and the first as AngleTwo,
                // so [30, 270] gives AngleOne 270 and AngleTwo 30.
                arcDrawingShapeRenderer.AngleOne = adjustments[1];
                arcDrawingShapeRenderer.AngleTwo = adjustments[0];
            }
        }

        /// <summary>
        /// Converts a value by renderer kind, using independent ifs. Every case except the callout
        /// one recomputes from the raw adjustment, so the last matching case wins, while the
        /// callout case adds 0.5 to whatever came before. A renderer matching none of them gets the
        /// value back unchanged.
        /// </summary>
        private static float Translate(float adjustment, IShapeRenderer shapeRenderer)
        {
            var forOutput = adjustment;

            // Diagonal stripe values are mirrored, so 0.3 becomes 0.7.
            if (shapeRenderer is IDiagonalStripeShapeRenderer)
            {
                forOutput = 1.0f - adjustment;
            }

            // The smiley value is shifted and scaled: -0.05 gives 0.6, 0 gives 0.7 and 0.05 gives
            // 0.8. There is no clamp, so inputs outside that span continue on the same line.
            if (shapeRenderer is ISmileyFaceShapeRenderer)
            {
                forOutput = adjustment + 0.05f;
                forOutput /= 0.10f;
                forOutput = 0.600f + forOutput * (0.75f - 0.55f);
            }

            // Star values are doubled, so 0.25 becomes 0.5.
            if (shapeRenderer is IStarShapeRenderer)
            {
                forOutput = adjustment * 2.0f;
            }

            // Minus and multiply both use the fixed-range overload, and each starts from the raw
            // adjustment.
            if (shapeRenderer is IMinusShapeRenderer)
            {
                forOutput = Translate(adjustment, 0.0f, 0.2352f, 1.0f, 0.0f, 0.25f, 1.0f);
            }

            if (shapeRenderer is IMultiplyShapeRenderer)
            {
                forOutput = Translate(adjustment, 0.0f, 0.2352f, 0.51965f, 0.0f, 0.3f, 0.75f);
            }

            // Adds rather than replaces, so it stacks on any earlier case the renderer also
            // matched; alone it turns -0.2 into 0.3.
            if (shapeRenderer is ICalloutBaseShapeRenderer)
            {
                forOutput += 0.5f;
            }

            return forOutput;
        }

        /// <summary>
        /// Maps a value piecewise-linearly, then clamps it. Values at or above powerPointZero are
        /// scaled from [powerPointZero, powerPointMax] onto [storylineZero, storylineMax], and
        /// values below are scaled from [powerPointMin, powerPointZero] onto [storylineMin,
        /// storylineZero]. The two halves can have different slopes. Every caller passes
        /// powerPointMin &lt; powerPointZero &lt; powerPointMax, which keeps both divisors
        /// non-zero.
        /// </summary>
        private static float Translate(float adjustment, float powerPointMin, float powerPointZero, float powerPointMax, float storylineMin, float storylineZero, float storylineMax)
        {
            var powerPointDiff1 = powerPointMax - powerPointZero;
            var powerPointDiff2 = powerPointZero - powerPointMin;
            var storylineDiff1 = storylineMax - storylineZero;
            var storylineDiff2 = storylineZero - storylineMin;

            // Only the result is clamped, not the input, so out-of-range inputs extend the nearer
            // line until the target limit.
            var powerPointDiff = Math.Abs(adjustment - powerPointZero);

            float storylineAdjustment;

            // Take Translate(0.1176, 0, 0.2352, 0.36745, 0, 0.5, 0.875). The input is below the
            // zero point, so the fraction is 0.1176 / 0.2352 = 0.5 and the result is 0.5 - 0.5 ×
            // 0.5 = 0.25.
            if (adjustment >= powerPointZero)
            {
                var powerPointDiffFraction = powerPointDiff / powerPointDiff1;

                storylineAdjustment = storylineZero + (powerPointDiffFraction * storylineDiff1);
            }
            else
            {
                var powerPointDiffFraction = powerPointDiff / powerPointDiff2;

                storylineAdjustment = storylineZero - (powerPointDiffFraction * storylineDiff2);
            }

            // The clamp to the target limits turns inputs past the source range into the exact end
            // values.
            if (storylineAdjustment < storylineMin)
            {
                storylineAdjustment = storylineMin;
            }
            else if (storylineAdjustment > storylineMax)
            {
                storylineAdjustment = storylineMax;
            }

            return storylineAdjustment;
        }

        #endregion
    }
}
