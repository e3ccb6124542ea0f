/*
 * Converts the shape adjustment values read during a PowerPoint import into property values on the
 * shape's renderer. The public entry point tests the renderer against a series of renderer
 * interfaces. For each match it hands the raw adjustment list to a private overload for that kind
 * of renderer. Each overload picks entries by position, may convert them, and writes the results
 * straight to renderer properties. Two helpers do the converting: a piecewise-linear remap from a
 * PowerPoint range to a target range, and a set of per-renderer rules that flip, scale or offset a
 * single value. No state is kept between calls, and the renderer passed in is changed in place.
 */
using System;
using System.Linq;

namespace ElbeLia.Import.PowerPoint
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Xml;
    using Zaldaren.Design;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Design.Shapes.Simple.Arrows;
    using Zaldaren.Design.Shapes.Simple.Basic;
    using Zaldaren.Design.Shapes.Simple.Callouts;
    using Zaldaren.Design.Shapes.Simple.Equation;
    using Zaldaren.Design.Shapes.Simple.Rectangles;
    using Zaldaren.Design.Shapes.Simple.StarsAndBanners;

    /// <remarks>
    /// If one compares the documentation of PowerPoint shape adjustment values, e.g. for the IArcShapeRenderer
    /// class
    ///
    /// https://learn.microsoft.com/en-us/previous-versions/office/developer/office-2007/ee853713(v=office.12)
    ///
    /// to the adjustment documentation of storyline shapes,
    /// it becomes immediately apparent that some adjustment values or ranges do not match.
    /// For some types of shapes it also seems that storyline uses different signs relative
    /// to PowerPoint. To get the resulting shape adjustments right, we need one function per shape
    /// to translate them accordingly.
    /// </remarks>
    internal static class PowerPointAdjustmentTranslator
    {
        /// <summary>
        /// The adjustments are positional: which index means what depends on the renderer kind, as
        /// each private overload shows. Only shape.Renderer and the list are read here; shapeBounds
        /// is passed on for the overloads that need it.
        /// </summary>
        public static void TranslateAndApplyAdjustments(
            IShape shape, XmlNode shapeNode, List<float> adjustments, RectangleF shapeBounds)
        {
            // Every overload reads at least index 0, so an empty list would throw inside List's
            // indexer. This guard makes an empty list a no-op that leaves the renderer's current
            // values untouched. Overloads that read index 1 or higher still expect the list to be
            // long enough and throw ArgumentOutOfRangeException otherwise.
            if (adjustments.Count > 0)
            {
                // The checks are separate ifs, not else-ifs. A renderer that implements several of
                // these interfaces is handled by every matching overload, in the order listed
                // here. Where two overloads set the same property, the later one wins. Each call
                // binds at compile time to the overload for the pattern variable's declared
                // interface type.
                if (shape.Renderer is IOffsetDrawingShapeRenderer offsetDrawingShapeRenderer)
                {
                    TranslateAndApplyAdjustments(offsetDrawingShapeRenderer, adjustments, shapeBounds);
                }

                if (shape.Renderer is IFrameBaseShapeRenderer frameBaseShapeRenderer)
                {
                    TranslateAndApplyAdjustments(frameBaseShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IFrameShapeRenderer frameShapeRenderer)
                {
                    TranslateAndApplyAdjustments(frameShapeRenderer, adjustments, shapeBounds);
                }

                if (shape.Renderer is IRoundedRectangleShapeRenderer roundedRectangleShapeRenderer)
                {
                    TranslateAndApplyAdjustments(roundedRectangleShapeRenderer, adjustments, shapeBounds);
                }

                if (shape.Renderer is ISnipSingleCornerShapeRenderer snipSingleCornerShapeRenderer)
                {
                    TranslateAndApplyAdjustments(snipSingleCornerShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IDoubleCornerRectangleShapeRenderer doubleCornerRectangleShapeRenderer)
                {
                    TranslateAndApplyAdjustments(doubleCornerRectangleShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IRadiusDrawingShapeRenderer radiusDrawingShapeRenderer)
                {
                    TranslateAndApplyAdjustments(radiusDrawingShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IPlaqueShapeRenderer plaqueShapeRenderer)
                {
                    TranslateAndApplyAdjustments(plaqueShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is ICrossShapeRenderer crossShapeRenderer)
                {
                    TranslateAndApplyAdjustments(crossShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IFoldedCornerShapeRenderer foldedCornerShapeRenderer)
                {
                    TranslateAndApplyAdjustments(foldedCornerShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IArrowBaseShapeRenderer arrowBaseShapeRenderer)
                {
                    TranslateAndApplyAdjustments(arrowBaseShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IEqualShapeRenderer equalShapeRenderer)
                {
                    TranslateAndApplyAdjustments(equalShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is INotEqualShapeRenderer notEqualShapeRenderer)
                {
                    TranslateAndApplyAdjustments(notEqualShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IDivisionShapeRenderer divisionShapeRenderer)
                {
                    TranslateAndApplyAdjustments(divisionShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IMinusShapeRenderer minusShapeRenderer)
                {
                    TranslateAndApplyAdjustments(minusShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IMultiplyShapeRenderer multiplyShapeRenderer)
                {
                    TranslateAndApplyAdjustments(multiplyShapeRenderer, adjustments, shapeBounds);
                }
                
                if (shape.Renderer is IPlusShapeRenderer plusShapeRenderer)
                {
                    TranslateAndApplyAdjustments(plusShapeRenderer, adjustments, shapeBounds);
                }

                if (shape.Renderer is ICalloutBaseShapeRenderer calloutBaseShapeRenderer)
                {
                    // Line callouts are sent to their own overload, which sets points and a vertex
                    // without the +0.5 shift. All other callouts take the generic vertex path,
                    // which applies that shift.
                    if (calloutBaseShapeRenderer is ILineCalloutBaseShapeRenderer lineCalloutBaseShapeRenderer)
                    {
                        TranslateAndApplyAdjustments(lineCalloutBaseShapeRenderer, adjustments, shapeBounds);
                    }
                    else
                    {
                        TranslateAndApplyAdjustments(calloutBaseShapeRenderer, adjustments, shapeBounds);
                    }
                }
                
                if (shape.Renderer is IArcDrawingShapeRenderer arcDrawingShapeRenderer)
                {
                    TranslateAndApplyAdjustments(arcDrawingShapeRenderer, adjustments, shapeBounds);
                }
            }
        }

        /// <summary>
        /// Reads only index 0. The value is passed through the per-renderer rules, so it stays
        /// unchanged unless the renderer also matches one of them (for example the diagonal stripe
        /// flip or the star doubling).
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            IOffsetDrawingShapeRenderer offsetDrawingShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var offsetAdjustment = adjustments[0];
            offsetAdjustment = TranslateAdjustment(offsetAdjustment, offsetDrawingShapeRenderer, shapeBounds);
            offsetDrawingShapeRenderer.Offset = offsetAdjustment;
        }
        
        /// <summary>
        /// No conversion is done here. The first entry is taken as the frame height and the second
        /// as the frame width, so at least two entries are required.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            IFrameBaseShapeRenderer frameBaseShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var adjustmentHeight = adjustments[0];
            var adjustmentWidth = adjustments[1];
            frameBaseShapeRenderer.FrameHeight = adjustmentHeight;
            frameBaseShapeRenderer.FrameWidth = adjustmentWidth;
        }

        /// <summary>
        /// Only the first entry is used, and it goes through the per-renderer rules. The result
        /// overwrites the FrameWidth that the frame-base overload may have set earlier if the
        /// renderer implements both interfaces.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            IFrameShapeRenderer frameShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var frameWidth = adjustments[0];
            frameShapeRenderer.FrameWidth = TranslateAdjustment(frameWidth, frameShapeRenderer, shapeBounds);
        }
        
        private static void TranslateAndApplyAdjustments(
            IRoundedRectangleShapeRenderer roundedRectangleShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var radiusAdjustment = adjustments[0];
            radiusAdjustment = TranslateAdjustment(radiusAdjustment, roundedRectangleShapeRenderer, shapeBounds);
            roundedRectangleShapeRenderer.Radius = radiusAdjustment;
        }

        /// <summary>
        /// Index 0 becomes the snipped corner size after the per-renderer rules.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            ISnipSingleCornerShapeRenderer snipSingleCornerShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var adjustment = adjustments[0];
            adjustment = TranslateAdjustment(adjustment, snipSingleCornerShapeRenderer, shapeBounds);
            snipSingleCornerShapeRenderer.Corner = adjustment;
        }
        
        /// <summary>
        /// Both corners start at 0f. If the renderer is none of the five subtypes tested below,
        /// index 0 and index 1 are never read and both corners are set from 0.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            IDoubleCornerRectangleShapeRenderer doubleCornerRectangleShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var leftCornerAdjustment = 0f;
            var rightCornerAdjustment = 0f;

            // For the same-side variants, the list order is reversed: index 1 feeds LeftCorner and
            // index 0 feeds RightCorner. With [0.1, 0.3], for example, left gets 0.3 and right
            // gets 0.1.
            if (doubleCornerRectangleShapeRenderer is ISnipSameSideCornerShapeRenderer ||
                doubleCornerRectangleShapeRenderer is IRoundSameSideCornerShapeRenderer)
            {
                leftCornerAdjustment = adjustments[1];
                rightCornerAdjustment = adjustments[0];
            }
            else if (doubleCornerRectangleShapeRenderer is ISnipDiagonalCornerShapeRenderer ||
                     doubleCornerRectangleShapeRenderer is ISnipAndRoundSingleCornerShapeRenderer ||
                     doubleCornerRectangleShapeRenderer is IRoundDiagonalCornerShapeRenderer)
            {
                leftCornerAdjustment = adjustments[0];
                rightCornerAdjustment = adjustments[1];
            }

            // Both corners go through the per-renderer rules separately, and only then are they
            // assigned.
            leftCornerAdjustment = TranslateAdjustment(leftCornerAdjustment, doubleCornerRectangleShapeRenderer, shapeBounds);
            rightCornerAdjustment = TranslateAdjustment(rightCornerAdjustment, doubleCornerRectangleShapeRenderer, shapeBounds);
            doubleCornerRectangleShapeRenderer.LeftCorner = leftCornerAdjustment;
            doubleCornerRectangleShapeRenderer.RightCorner = rightCornerAdjustment;
        }
        
        private static void TranslateAndApplyAdjustments(
            IRadiusDrawingShapeRenderer radiusDrawingShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var radiusAdjustment = adjustments[0];
            radiusAdjustment = TranslateAdjustment(radiusAdjustment, radiusDrawingShapeRenderer, shapeBounds);
            radiusDrawingShapeRenderer.Radius = radiusAdjustment;
        }
        
        /// <summary>
        /// Index 0 becomes PlaqueWidth after the per-renderer rules.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            IPlaqueShapeRenderer plaqueShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var adjustment = adjustments[0];
            adjustment = TranslateAdjustment(adjustment, plaqueShapeRenderer, shapeBounds);
            plaqueShapeRenderer.PlaqueWidth = adjustment;
        }
        
        /// <summary>
        /// Index 0 becomes CrossWidth after the per-renderer rules.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            ICrossShapeRenderer crossShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var adjustment = adjustments[0];
            adjustment = TranslateAdjustment(adjustment, crossShapeRenderer, shapeBounds);
            crossShapeRenderer.CrossWidth = adjustment;
        }
        
        /// <summary>
        /// The corner value is copied as it is, without passing through either conversion helper.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            IFoldedCornerShapeRenderer foldedCornerShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var adjustment = adjustments[0];
            foldedCornerShapeRenderer.Corner = adjustment;
        }
        
        private static void TranslateAndApplyAdjustments(
            IArrowBaseShapeRenderer arrowBaseShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            // Chevron and pentagon arrows use only index 0, as HeadWidth. They return early, so
            // TailHeight is never set for them.
            if (arrowBaseShapeRenderer is IChevronShapeRenderer || arrowBaseShapeRenderer is IPentagonArrowShapeRenderer)
            {
                var headWidthAdjustment = adjustments[0];
                arrowBaseShapeRenderer.HeadWidth = headWidthAdjustment;
                return;
            }
            
            // All other arrows take TailHeight from index 0, with no conversion.
            var tailHeightAdjustment = adjustments[0];
            arrowBaseShapeRenderer.TailHeight = tailHeightAdjustment;

            // A one-entry list is valid here. HeadWidth is then left at whatever value the
            // renderer already holds.
            if (adjustments.Count >= 2)
            {
                var headWidthAdjustment = adjustments[1];
                
                // Only right-arrow bases send the head width through the per-renderer rules. For
                // all other arrows it is assigned raw.
                if (arrowBaseShapeRenderer is IRightArrowBaseShapeRenderer)
                {
                    headWidthAdjustment = TranslateAdjustment(headWidthAdjustment, arrowBaseShapeRenderer, shapeBounds);
                }

                arrowBaseShapeRenderer.HeadWidth = headWidthAdjustment;
            }
        }
        
        private static void TranslateAndApplyAdjustments(
            IEqualShapeRenderer equalShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var equalHeight = adjustments[0];
            var spaceHeight = adjustments[1];
            // Remaps 0 / 0.2352 / 0.36745 onto 0 / 0.5 / 0.875. For example, 0.30 lies 0.0648 of
            // 0.13225 above zero, which is about 49%. That gives 0.5 + 0.49 × 0.375 ≈ 0.684.
            equalHeight = TranslateAdjustment(
                equalHeight,
                0.0000f,
                0.2352f, 
                0.36745f,
                0.0f,
                0.5f, 
                0.875f);
            // Remaps 0 / 0.1176 / 0.5296 onto 0 / 0.125 / 0.5. So 0.1176 becomes exactly 0.125,
            // and 0 becomes 0.
            spaceHeight = TranslateAdjustment(
                spaceHeight,
                0.0000f,
                0.1176f, 
                0.52960f,
                0.0f,
                0.125f, 
                0.5f);
            equalShapeRenderer.EqualHeight = equalHeight;
            equalShapeRenderer.SpaceHeight = spaceHeight;
        }
        
        /// <summary>
        /// Three entries are required: bar height, slash angle and gap height, in that order.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            INotEqualShapeRenderer notEqualShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var notEqualHeight = adjustments[0];
            var slashAngle = adjustments[1];
            var spaceHeight = adjustments[2];
            notEqualHeight = TranslateAdjustment(
                notEqualHeight,
                0.0000f,
                0.2352f, 
                0.50000f,
                0.0f,
                0.5f, 
                0.875f);
            // The value returned by GetMinSlashAngle for these bounds serves as the upper limit,
            // and its negation as the lower limit. The target range is therefore symmetric around
            // zero.
            var maxSlashAngle = notEqualShapeRenderer.GetMinSlashAngle(shapeBounds);
            var minSlashAngle = -maxSlashAngle;
            // Angles from 70 to 110 are mapped linearly onto -max to +max, with 90 mapped to 0.
            // With a limit of 20, an input of 100 is half of the upper span and gives 10.
            slashAngle = TranslateAdjustment(
                slashAngle,
                70f,
                90f, 
                110f,
                minSlashAngle,
                0.0f, 
                maxSlashAngle);
            // The sign is inverted after the remap. In the example above, 100 ends up as -10, and
            // 80 ends up as +10.
            slashAngle *= -1.0f;
            spaceHeight = TranslateAdjustment(
                spaceHeight,
                0.0000f,
                0.1176f, 
                0.52960f,
                0.0f,
                0.125f, 
                0.5f);
            notEqualShapeRenderer.NotEqualHeight = notEqualHeight;
            notEqualShapeRenderer.SlashAngle = slashAngle;
            notEqualShapeRenderer.SpaceHeight = spaceHeight;
        }
        
        /// <summary>
        /// Three entries are required: line height, space height and circle radius. Each gets its
        /// own pair of ranges.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            IDivisionShapeRenderer divisionShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var lineHeight = adjustments[0];
            var spaceHeight = adjustments[1];
            var circleRadius = adjustments[2];
            // PowerPoint's minimum is 0.01 rather than 0, so 0.01 maps to 0 and 0.2352 maps to
            // 0.237. Inputs below 0.01 extrapolate below zero, because the remap does not clamp.
            lineHeight = TranslateAdjustment(
                lineHeight,
                0.01f,
                0.2352f, 
                0.36745f,
                0.0f,
                0.237f, 
                0.37f);
            // 0.0588 maps to 0.474 and 0.6849 maps to about 0.985. Values in between are
            // interpolated linearly on each side of the zero point.
            spaceHeight = TranslateAdjustment(
                spaceHeight,
                0.0000f,
                0.0588f, 
                0.68490f,
                0.0f,
                0.474f,
                0.98540145f);
            // 0.01 maps to 0, 0.1176 to 0.237 and 0.18122 to 0.5.
            circleRadius = TranslateAdjustment(
                circleRadius,
                0.01f,
                0.1176f, 
                0.18122f,
                0.0f,
                0.237f, 
                0.5f);
            divisionShapeRenderer.LineHeight = lineHeight;
            divisionShapeRenderer.SpaceHeight = spaceHeight;
            divisionShapeRenderer.CircleRadius = circleRadius;
        }
        
        /// <summary>
        /// The minus, multiply and plus overloads each read index 0. The minus and multiply values
        /// are remapped by the ranges in the per-renderer rules. Plus has no rule there, so its
        /// value passes through unless another rule matches.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            IMinusShapeRenderer minusShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var minusHeight = adjustments[0];
            minusHeight = TranslateAdjustment(minusHeight, minusShapeRenderer, shapeBounds);
            minusShapeRenderer.MinusHeight = minusHeight;
        }
        
        private static void TranslateAndApplyAdjustments(
            IMultiplyShapeRenderer multiplyShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var multiplyHeight = adjustments[0];
            multiplyHeight = TranslateAdjustment(multiplyHeight, multiplyShapeRenderer, shapeBounds);
            multiplyShapeRenderer.MultiplyHeight = multiplyHeight;
        }
        
        private static void TranslateAndApplyAdjustments(
            IPlusShapeRenderer plusShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            var plusHeight = adjustments[0];
            plusHeight = TranslateAdjustment(plusHeight, plusShapeRenderer, shapeBounds);
            plusShapeRenderer.PlusHeight = plusHeight;
        }
        
        /// <summary>
        /// Each point is stored as a Y, X pair in the list but built as PointF(x, y). The vertex
        /// pair comes last. No conversion is applied. The three type checks are independent ifs,
        /// and they need 4, 6 and 8 entries respectively.
        /// </summary>
        private static void TranslateAndApplyAdjustments(
            ILineCalloutBaseShapeRenderer lineCalloutBaseShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            if (lineCalloutBaseShapeRenderer is ILineCallout1ShapeRenderer)
            {
                var pointOneYAdjustment = adjustments[0];
                var pointOneXAdjustment = adjustments[1];
                var vertexYAdjustment = adjustments[2];
                var vertexXAdjustment = adjustments[3];
                lineCalloutBaseShapeRenderer.SetPoint(0, new PointF(pointOneXAdjustment, pointOneYAdjustment));
                lineCalloutBaseShapeRenderer.Vertex = new PointF(vertexXAdjustment, vertexYAdjustment);
            }
            
            if (lineCalloutBaseShapeRenderer is ILineCallout2ShapeRenderer)
            {
                var pointOneYAdjustment = adjustments[0];
                var pointOneXAdjustment = adjustments[1];
                var pointTwoYAdjustment = adjustments[2];
                var pointTwoXAdjustment = adjustments[3];
                var vertexYAdjustment = adjustments[4];
                var vertexXAdjustment = adjustments[5];
                lineCalloutBaseShapeRenderer.SetPoint(0, new PointF(pointOneXAdjustment, pointOneYAdjustment));
                lineCalloutBaseShapeRenderer.SetPoint(1, new PointF(pointTwoXAdjustment, pointTwoYAdjustment));
                lineCalloutBaseShapeRenderer.Vertex = new PointF(vertexXAdjustment, vertexYAdjustment);
            }
            
            if (lineCalloutBaseShapeRenderer is ILineCallout3ShapeRenderer)
            {
                var pointOneYAdjustment = adjustments[0];
                var pointOneXAdjustment = adjustments[1];
                var pointTwoYAdjustment = adjustments[2];
                var pointTwoXAdjustment = adjustments[3];
                var pointThreeYAdjustment = adjustments[4];
                var pointThreeXAdjustment = adjustments[5];
                var vertexYAdjustment = adjustments[6];
                var vertexXAdjustment = adjustments[7];
                lineCalloutBaseShapeRenderer.SetPoint(0, new PointF(pointOneXAdjustment, pointOneYAdjustment));
                lineCalloutBaseShapeRenderer.SetPoint(1, new PointF(pointTwoXAdjustment, pointTwoYAdjustment));
                lineCalloutBaseShapeRenderer.SetPoint(2, new PointF(pointThreeXAdjustment, pointThreeYAdjustment));
                lineCalloutBaseShapeRenderer.Vertex = new PointF(vertexXAdjustment, vertexYAdjustment);
            }
        }
        
        private static void TranslateAndApplyAdjustments(
            ICalloutBaseShapeRenderer calloutBaseShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            // The generic callout reads X from index 0 and Y from index 1. Both get the callout
            // rule's +0.5 shift, so (-0.2, 0.7) becomes the vertex (0.3, 1.2).
            var vertexXAdjustment = adjustments[0];
            var vertexYAdjustment = adjustments[1];
            vertexXAdjustment = TranslateAdjustment(vertexXAdjustment, calloutBaseShapeRenderer, shapeBounds);
            vertexYAdjustment = TranslateAdjustment(vertexYAdjustment, calloutBaseShapeRenderer, shapeBounds);
            calloutBaseShapeRenderer.Vertex = new PointF(vertexXAdjustment, vertexYAdjustment);
        }
        
        private static void TranslateAndApplyAdjustments(
            IArcDrawingShapeRenderer arcDrawingShapeRenderer, List<float> adjustments, RectangleF shapeBounds)
        {
            // Plain arcs take both angles in list order and return.
            if (arcDrawingShapeRenderer is IArcShapeRenderer arcShapeRenderer)
            {
                arcShapeRenderer.AngleOne = adjustments[0];
                arcShapeRenderer.AngleTwo = adjustments[1];
                return;
            }

            // Block arcs also need a third entry, which is assigned to Radius without conversion.
            if (arcDrawingShapeRenderer is IBlockArcShapeRenderer blockArcShapeRenderer)
            {
                blockArcShapeRenderer.AngleOne = adjustments[0];
                blockArcShapeRenderer.AngleTwo = adjustments[1];
                blockArcShapeRenderer.Radius = adjustments[2];
                return;
            }
            
            // Any other arc-drawing renderer gets the two angles in swapped order: index 1 becomes
            // AngleOne and index 0 becomes AngleTwo.
            arcDrawingShapeRenderer.AngleOne = adjustments[1];
            arcDrawingShapeRenderer.AngleTwo = adjustments[0];
        }

        /// <remarks>
        /// Take a shape adjustment value and translate it from PowerPoint to Storyline's specs.
        /// The distance of the value from the PowerPoint zero point, relative to the PowerPoint
        /// minimum or maximum, is placed on the Storyline adjustment line accordingly.
        ///
        /// Examples of adjustment types that require such preprocessing include adjustments
        /// related to offsets, radii, bar heights and the like.
        /// </remarks>
        private static float TranslateAdjustment(
            float adjustment,
            float powerPointMin,
            float powerPointZero,
            float powerPointMax,
            float storylineMin,
            float storylineZero,
            float storylineMax)
        {
            // Each side of the zero point is scaled separately, so the two halves may stretch by
            // different factors. Inputs outside the PowerPoint range are extrapolated, not
            // clamped. If a range side has zero length, the float division yields infinity or NaN
            // instead of throwing.
            var translatedAdjustment = 0f;
            var powerPointMaxDistance = powerPointMax - powerPointZero;
            var powerPointMinDistance = powerPointZero - powerPointMin;
            var storylineMaxDistance = storylineMax - storylineZero;
            var storylineMinDistance = storylineZero - storylineMin;
            // Only the distance from zero is used. The branch below decides whether it is added or
            // subtracted.
            var adjustmentDistanceFromZero = Math.Abs(adjustment - powerPointZero);

            // A value exactly at powerPointZero takes this branch with a distance of 0 and returns
            // storylineZero.
            if (adjustment >= powerPointZero)
            {
                var translatedDistancePercent = adjustmentDistanceFromZero / powerPointMaxDistance;
                translatedAdjustment = storylineZero + translatedDistancePercent * storylineMaxDistance;
            }
            else
            {
                // Below zero, the distance is taken as a fraction of the lower span and subtracted
                // from the target zero. For example, with the minus ranges (0, 0.2352, 1 onto 0,
                // 0.25, 1), an input of 0.1176 is 50% of the lower span and gives 0.125.
                var translatedDistancePercent = adjustmentDistanceFromZero / powerPointMinDistance;
                translatedAdjustment = storylineZero - translatedDistancePercent * storylineMinDistance;
            }

            return translatedAdjustment;
        }

        /// <remarks>
        /// Some shapes or shape types seem to have mirrored adjustments relative to PowerPoint given
        /// they have an adjustment that starts at the other side. The order is then taken into account
        /// and the adjustment is flipped relative to the maximum. If the maximum is one, the flip
        /// function is 1 - x.
        /// </remarks>
        private static float TranslateAdjustment(
            float adjustment, IShapeRenderer shapeRenderer, RectangleF shapeBounds)
        {
            // A renderer that matches no rule gets the value back unchanged. Every rule except the
            // callout one computes from the original adjustment, so a later matching rule replaces
            // an earlier result. The callout rule instead adds to whatever result the earlier
            // rules produced.
            var translatedAdjustment = adjustment;

            if (shapeRenderer is IDiagonalStripeShapeRenderer)
            {
                // Flips the value within 0 to 1, so 0.3 becomes 0.7.
                translatedAdjustment = 1f - adjustment;
            }

            if (shapeRenderer is ISmileyFaceShapeRenderer)
            {
                // Maps -0.05 to 0.6 and 0.05 to 0.8, linearly in between; an input of 0 gives 0.7.
                translatedAdjustment = adjustment + 0.05f;
                translatedAdjustment /= 0.1f;
                translatedAdjustment = 0.6f + (translatedAdjustment * 0.19999999f);
            }
            
            if (shapeRenderer is IStarShapeRenderer)
            {
                // Doubles the value, so 0.25 becomes 0.5.
                translatedAdjustment = adjustment * 2.0f;
            }

            if (shapeRenderer is IMinusShapeRenderer)
            {
                // Remaps 0 / 0.2352 / 1 onto 0 / 0.25 / 1. The zero point moves while both ends
                // stay fixed.
                translatedAdjustment = TranslateAdjustment(adjustment, 0.0f, 0.2352f, 1.0f, 0f, 0.25f, 1f);
            }

            if (shapeRenderer is IMultiplyShapeRenderer)
            {
                // Remaps 0 / 0.2352 / 0.51965 onto 0 / 0.3 / 0.75.
                translatedAdjustment = TranslateAdjustment(adjustment, 0.0f, 0.2352f, 0.51965f, 0f, 0.3f, 0.75f);
            }

            if (shapeRenderer is ICalloutBaseShapeRenderer)
            {
                // Shifts callout coordinates by half a unit, so -0.5 becomes 0 and 0 becomes 0.5.
                translatedAdjustment += 0.5f;
            }

            return translatedAdjustment;
        }
    }
}
