/*
 * Draws a dial shape's editing adornments and hit-tests a pointer position against them. The
 * adornments are a cross-shaped rotation-point handle and an arc indicator with radial interval
 * marks and coloured polygon handles. Painting and hit testing build the same geometry through
 * CalculateIndicatorRectToDraw, CalculateIndicatorMark and CalculateRotationPointHandleRect. Pens
 * and brushes switch to a faded gray when dialShape is not selected. The data classes below carry
 * the precomputed indicator rectangle, mark angles and interval range that the painter reads. The
 * painter changes none of them.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Zaldaren.Design
{
    public class DialRotationHandlesPainter
    {
        /// <summary>
        /// Mark lengths in pixels, measured outward from the indicator ring. Marks carrying any of
        /// Start, End or Initial use the longer length. The handle size is the side of the square
        /// centered on the mapped rotation point.
        /// </summary>
        private const int SpecialIntervalMarkLength = 25;
        private const int StandardIntervalMarkLength = 10;
        private const int RotationPointHandleSize = 22;

        /// <summary>
        /// These give the fixed size of every special-mark hit rectangle built in
        /// GetHandleRectForIndicatorPolygonPoints, whatever the polygon's real extent.
        /// </summary>
        internal const int SpecialIntervalIndicatorWidth = 15;
        internal const int SpecialIntervalIndicatorHeight = 10;

        /// <summary>
        /// Order matters for hit testing. CheckForDialHandleDragEdge returns the first calculator
        /// whose handle contains the point, so where handles overlap, Initial wins over Start, and
        /// Start wins over End.
        /// </summary>
        private static readonly List<IDialHandleDragEdgeCalculator> DragEdgeCalculators = new List<IDialHandleDragEdgeCalculator>()
        {
            new DialInitialValueDragEdgeCalculator(),
            new DialStartPositionDragEdgeCalculator(),
            new DialEndPositionDragEdgeCalculator()
        };

        /// <summary>
        /// Keyed by single mark types. CalculateIndicatorMark builds a polygon handle only for
        /// flags that have an entry here, so other flags yield a line with no handle.
        /// </summary>
        private static readonly Dictionary<DialRotationIndicatorMarkType, IDialRotationIndicatorPointsCalculator> IndicatorPointCalculators =
            new Dictionary<DialRotationIndicatorMarkType, IDialRotationIndicatorPointsCalculator>
            {
                { DialRotationIndicatorMarkType.Initial, new DialInitialValueIndicatorPointsCalculator() },
                { DialRotationIndicatorMarkType.End, new DialEndIndicatorPointsCalculator() },
                { DialRotationIndicatorMarkType.Start, new DialStartIndicatorPointsCalculator() }
            };

        private static readonly Color IndicatorLineColor = Color.FromArgb(146, 146, 146);
        /// <summary>
        /// The same gray at alpha 100 replaces the line colour and every fill while the dial is not
        /// selected.
        /// </summary>
        private static readonly Color UnselectedIndicatorColor = Color.FromArgb(100, 146, 146, 146);
        private static readonly Color StartIndicatorFillColor = Color.FromArgb(43, 166, 15);
        private static readonly Color EndIndicatorFillColor = Color.FromArgb(222, 5, 5);
        private static readonly Color InitialIndicatorFillColor = Color.FromArgb(255, 255, 1);

        private static readonly Color RotationPointHandleColor = Color.Black;
        /// <summary>
        /// A semi-transparent white stroke drawn under each black stroke, so the handle stays
        /// visible on dark and light backgrounds.
        /// </summary>
        private static readonly Color RotationPointHandleGlowColor = Color.FromArgb(85, 255, 255, 255);

        /// <summary>
        /// Subtracted from a glow line's start and added to its end. This stretches the glow 1 px
        /// before and 2 px past the black stroke along its axis.
        /// </summary>
        private static readonly SizeF LeftGlowAdjustment = new SizeF(1, 0);
        private static readonly SizeF RightGlowAdjustment = new SizeF(2, 0);
        private static readonly SizeF TopGlowAdjustment = new SizeF(0, 1);
        private static readonly SizeF BottomGlowAdjustment = new SizeF(0, 2);

        /// <summary>
        /// Supplies Selected, Rotation and the dial data that every paint and hit-test decision
        /// here consults.
        /// </summary>
        private readonly Zaldaren.Design.Shapes.Controls.Dials.IDialConvertible dialShape;

        public DialRotationHandlesPainter(Zaldaren.Design.Shapes.Controls.Dials.IDialConvertible dialShape)
        {
            this.dialShape = dialShape;
        }

        /// <summary>
        /// Draws a crosshair: a 2x2 black center square over a 4x4 glow, plus four T-shaped ticks
        /// at the edges of the handle rectangle. For a rect at (100,100) of size 22: centerX = 11,
        /// middleRect = (110,110,2,2), topRect = (109,100,4,6), rightRect = (116,109,6,4),
        /// bottomRect = (109,116,4,6) and leftRect = (100,109,6,4).
        /// </summary>
        internal void PaintRotationPointHandle(Graphics g, PointF unscaledRotationPoint, RectangleF shapeBounds,
            ScaleAndRotation scaleAndRotation)
        {
            // Rounding to whole pixels before deriving the sub-rectangles keeps the 1 px strokes
            // on pixel boundaries, because they are drawn without anti-aliasing.
            Rectangle rotationPointHandleRect = Rectangle.Round(
                CalculateRotationPointHandleRect(unscaledRotationPoint, shapeBounds, scaleAndRotation));

            float centerX = rotationPointHandleRect.Width / 2f;
            float centerY = rotationPointHandleRect.Height / 2f;

            RectangleF middleRect = new RectangleF(rotationPointHandleRect.X + (centerX - 1),
                rotationPointHandleRect.Y + (centerY - 1), 2, 2);
            RectangleF topRect = new RectangleF(rotationPointHandleRect.X + (centerX - 2), rotationPointHandleRect.Y, 4,
                6);
            RectangleF rightRect = new RectangleF(rotationPointHandleRect.Right - 6, rotationPointHandleRect.Top + (centerY - 2), 6,
                4);
            RectangleF bottomRect = new RectangleF(topRect.X, rotationPointHandleRect.Bottom - 6, 4, 6);
            RectangleF leftRect = new RectangleF(rotationPointHandleRect.X, rightRect.Y, 6, 4);

            // Graphics.Transform returns a copy, so rotating it here does not touch g until it is
            // assigned back. The using disposes the copy.
            using (Matrix transform = g.Transform)
            {
                // The rotation turns around the handle's own center, so the cross spins in place
                // to follow the shape's rotation.
                transform.RotateAt(scaleAndRotation.Rotation, rotationPointHandleRect.Center());

                GraphicsState state = null;
                try
                {
                    // Saving before the transform and smoothing change lets the finally block undo
                    // both, even if drawing throws.
                    state = g.Save();
                    g.Transform = transform;

                    // Aliased drawing keeps the 1 px black strokes crisp instead of blurred across
                    // two pixels.
                    g.SmoothingMode = SmoothingMode.None;

                    using (SolidBrush b = new SolidBrush(RotationPointHandleGlowColor))
                    {
                        RectangleF middleGlowRect = middleRect;
                        middleGlowRect.Inflate(1, 1);

                        g.FillRectangle(b, middleGlowRect);
                    }

                    using (SolidBrush b = new SolidBrush(RotationPointHandleColor))
                    {
                        g.FillRectangle(b, middleRect);
                    }

                    using (Pen rotationPointHandleLinePen = new Pen(RotationPointHandleColor))
                    using (Pen rotationPointHandleGlowLinePen = new Pen(RotationPointHandleGlowColor, 3))
                    {
                        // Each tick gets its crossbar on the side facing the center and a stem
                        // across its length. The 3 px glow goes first so the black line lands on
                        // top. For the top tick, the crossbar runs along topRect's bottom edge.
                        g.DrawLine(rotationPointHandleGlowLinePen, topRect.BottomLeft() - LeftGlowAdjustment,
                            topRect.BottomRight() + RightGlowAdjustment);
                        g.DrawLine(rotationPointHandleGlowLinePen, topRect.TopMiddle() - TopGlowAdjustment,
                            topRect.BottomMiddle() + BottomGlowAdjustment);

                        g.DrawLine(rotationPointHandleLinePen, topRect.BottomLeft(), topRect.BottomRight());
                        g.DrawLine(rotationPointHandleLinePen, topRect.TopMiddle(), topRect.BottomMiddle());

                        // In the right tick the crossbar is rightRect's left edge, so it is
                        // vertical and is stretched by the top and bottom glow adjustments
                        // instead.
                        g.DrawLine(rotationPointHandleGlowLinePen, rightRect.TopLeft() - TopGlowAdjustment,
                            rightRect.BottomLeft() + BottomGlowAdjustment);
                        g.DrawLine(rotationPointHandleGlowLinePen, rightRect.LeftMiddle() - LeftGlowAdjustment,
                            rightRect.RightMiddle() + RightGlowAdjustment);

                        g.DrawLine(rotationPointHandleLinePen, rightRect.TopLeft(), rightRect.BottomLeft());
                        g.DrawLine(rotationPointHandleLinePen, rightRect.LeftMiddle(), rightRect.RightMiddle());

                        g.DrawLine(rotationPointHandleGlowLinePen, bottomRect.TopLeft() - LeftGlowAdjustment,
                            bottomRect.TopRight() + RightGlowAdjustment);
                        g.DrawLine(rotationPointHandleGlowLinePen, bottomRect.TopMiddle() - TopGlowAdjustment,
                            bottomRect.BottomMiddle() + BottomGlowAdjustment);

                        g.DrawLine(rotationPointHandleLinePen, bottomRect.TopLeft(), bottomRect.TopRight());
                        g.DrawLine(rotationPointHandleLinePen, bottomRect.TopMiddle(), bottomRect.BottomMiddle());

                        g.DrawLine(rotationPointHandleGlowLinePen, leftRect.TopRight() - TopGlowAdjustment,
                            leftRect.BottomRight() + BottomGlowAdjustment);
                        g.DrawLine(rotationPointHandleGlowLinePen, leftRect.LeftMiddle() - LeftGlowAdjustment,
                            leftRect.RightMiddle() + RightGlowAdjustment);

                        g.DrawLine(rotationPointHandleLinePen, leftRect.TopRight(), leftRect.BottomRight());
                        g.DrawLine(rotationPointHandleLinePen, leftRect.RightMiddle(), leftRect.LeftMiddle());
                    }
                }
                finally
                {
                    if (state != null)
                    {
                        g.Restore(state);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the arc from OffsetDegrees, sweeping the width of the initial-value rotation
        /// range. It then draws each visible mark's radial line and fills and outlines its polygon
        /// handles, using the anti-aliased graphics that RenderWithSmoothingMode supplies.
        /// </summary>
        internal void PaintRotationIndicator(Graphics g, DialRotationIndicatorData indicatorData,
            RectangleF shapeBounds, ScaleAndRotation scaleAndRotation)
        {
            MetroRenderer.RenderWithSmoothingMode(SmoothingMode.AntiAlias, g,
                antiAliasedGraphics =>
                {
                    using (Pen dialRotationIndicatorPen = GetDialRotationIndicatorPen())
                    {
                        // The sweep is end minus start. A range of (30, 300) draws a 270 degree
                        // arc starting at OffsetDegrees. DrawArc measures angles clockwise on
                        // screen.
                        float indicatorArcDegrees = indicatorData.IntervalData.InitialValueRotationRange.Item2 -
                                                    indicatorData.IntervalData.InitialValueRotationRange.Item1;

                        // The stored indicator rectangle is scaled and rotated around the shape
                        // bounds' center, so the arc sits on the shape as it appears on stage.
                        RectangleF indicatorRectToDraw = CalculateIndicatorRectToDraw(indicatorData.IndicatorRectangle,
                            shapeBounds,
                            scaleAndRotation);

                        antiAliasedGraphics.DrawArc(dialRotationIndicatorPen, indicatorRectToDraw,
                            indicatorData.OffsetDegrees, indicatorArcDegrees);

                        foreach (DialRotationIndicatorMarkData markData in indicatorData.IntervalMarks.Where(markData =>
                                     markData.Visible))
                        {
                            DialRotationIndicatorMark mark = CalculateIndicatorMark(markData, indicatorRectToDraw,
                                indicatorData.OffsetDegrees);

                            antiAliasedGraphics.DrawLine(dialRotationIndicatorPen, mark.Line.A, mark.Line.B);

                            foreach (DialRotationIndicatorPoints handle in mark.Handles)
                            {
                                // A new brush is made per handle and disposed right after use.
                                // Filling before outlining keeps the gray outline above the fill.
                                using (Brush b = GetBrushForMarkTypeHandle(handle.MarkType))
                                {
                                    antiAliasedGraphics.FillPolygon(b, handle.PolygonPoints);
                                    antiAliasedGraphics.DrawPolygon(dialRotationIndicatorPen, handle.PolygonPoints);
                                }
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// The result comes from a fixed order of checks. An active drag keeps its edge. Nothing is
        /// returned when handles are not draggable. The rotation-point handle is tested before any
        /// mark handle. Mark handles are tested in DragEdgeCalculators order. Null means the point
        /// hits no handle.
        /// </summary>
        internal DragEdge? CheckForDialHandleDragEdge(DialRotationIndicatorData indicatorData, PointF rotatedPoint,
            RectangleF shapeBounds, ShapeLayer shapeLayer)
        {
            // While a layer is dragging, the calculator that owns the drag returns its edge with
            // no hit test. The drag therefore continues even when the pointer leaves the handle.
            IDialHandleDragEdgeCalculator dragHandleCalculator =
                DragEdgeCalculators.FirstOrDefault(c => c.IsShapeLayerCurrentlyDragging(shapeLayer));
            if (dragHandleCalculator != null)
            {
                return dragHandleCalculator.DragEdge;
            }

            if (!AreDialHandlesDraggable(ProjectProvider.CurrentShapeContainer))
            {
                return null;
            }

            if (CheckRotationPointHandleDragEdge(indicatorData, ProjectProvider.CurrentShapeContainer, shapeBounds, shapeLayer,
                    rotatedPoint))
            {
                return DragEdge.DialRotationPoint;
            }

            // Mark handles are rebuilt with the stage matrix only, not with the rotation used when
            // painting, and rotatedPoint is compared in that frame. The matrix is disposed after
            // use.
            using (Matrix unrotatedMatrix = shapeLayer.StageContext.Matrix)
            {
                ScaleAndRotation unrotatedScaleAndRotation = new ScaleAndRotation(unrotatedMatrix);

                RectangleF unrotatedIndicatorRectToDraw = CalculateIndicatorRectToDraw(indicatorData.IndicatorRectangle,
                    shapeBounds, unrotatedScaleAndRotation);

                foreach (IDialHandleDragEdgeCalculator calculator in DragEdgeCalculators)
                {
                    // A null here means this calculator finds no mark for its handle in the data,
                    // so nothing is tested for it.
                    DialRotationIndicatorMarkData indicatorMarkData = calculator.GetIndicatorMarkDataForHandle(indicatorData);
                    if (indicatorMarkData == null)
                    {
                        continue;
                    }

                    DialRotationIndicatorMark mark =
                        CalculateIndicatorMark(indicatorMarkData, unrotatedIndicatorRectToDraw,
                            indicatorData.OffsetDegrees);
                    if (mark.Handles == null)
                    {
                        continue;
                    }

                    DialRotationIndicatorMarkType dragEdgeMarkType = calculator.MarkType;
                    // Only the handle whose type matches the calculator is tested, since one
                    // combined mark can carry several handles at the same anchor.
                    if (mark.Handles.Where(h => h.MarkType == dragEdgeMarkType).Any(handle => handle.HandleRect.Contains(rotatedPoint)))
                    {
                        return calculator.DragEdge;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The rotation-point handle shows only for a selected dial of type Dial, and never while
        /// the current container is a shape state.
        /// </summary>
        internal bool ShouldPaintRotationPointHandle(IShapeContainer currentShapeContainer)
        {
            if (currentShapeContainer is IShapeState)
            {
                return false;
            }

            Zaldaren.Design.Shapes.Controls.Dials.IDialData defaultDialData = dialShape.GetDefaultShapeDialData();
            return dialShape.Selected && defaultDialData.DialType == DialType.Dial;
        }

        /// <summary>
        /// The indicator is hidden inside shape states and for Translation dials. Otherwise it
        /// shows whenever the paint mode is Always, and only while selected in any other mode.
        /// </summary>
        internal bool ShouldPaintRotationIndicator(IShapeContainer currentShapeContainer)
        {
            if (currentShapeContainer is IShapeState)
            {
                return false;
            }

            Zaldaren.Design.Shapes.Controls.Dials.IDialData defaultDialData = dialShape.GetDefaultShapeDialData();
            if (defaultDialData.DialType == DialType.Translation)
            {
                return false;
            }

            return defaultDialData.IndicatorPaintMode == DialRotationIndicatorPaintMode.Always ||
                   dialShape.Selected;
        }

        /// <summary>
        /// Adds transient paint conditions before the base rule. The indicator is hidden while
        /// preparing for a swing. During a drag it is hidden unless the adorner-hidden state is
        /// set.
        /// </summary>
        internal bool ShouldPaintRotationIndicator(IShapeContainer currentShapeContainer, IShapeLayer shapeLayer,
            IPaintStateContainer paintStates)
        {
            if (paintStates.Contains(PaintState.PreparingForSwing) ||
                (shapeLayer.IsDragging && !paintStates.Contains(PaintState.AdornerHidden)))
            {
                return false;
            }

            return ShouldPaintRotationIndicator(currentShapeContainer);
        }

        /// <summary>
        /// Expects a single mark type. Handles are built only for keys of
        /// IndicatorPointCalculators, so the default branch throws ArgumentOutOfRangeException for
        /// any other value.
        /// </summary>
        private Brush GetBrushForMarkTypeHandle(DialRotationIndicatorMarkType markType)
        {
            switch (markType)
            {
                case DialRotationIndicatorMarkType.Initial:
                    return GetDialRotationInitialIndicatorBrush();
                case DialRotationIndicatorMarkType.Start:
                    return GetDialRotationStartIndicatorBrush();
                case DialRotationIndicatorMarkType.End:
                    return GetDialRotationEndIndicatorBrush();
                default:
                    throw new ArgumentOutOfRangeException(nameof(markType));
            }
        }

        /// <summary>
        /// This reads dialShape.DialData, whereas the ShouldPaint methods read
        /// GetDefaultShapeDialData().
        /// </summary>
        private bool AreDialHandlesDraggable(IShapeContainer currentShapeContainer)
        {
            return !(currentShapeContainer is IShapeState) && dialShape.Selected &&
                   dialShape.DialData.DialType != DialType.Translation;
        }

        /// <summary>
        /// Returns false when the handle would not be painted. Otherwise it rebuilds the 22 px
        /// handle rectangle using the stage matrix and the negated shape rotation, then tests
        /// whether rotatedPoint lies inside.
        /// </summary>
        private bool CheckRotationPointHandleDragEdge(DialRotationIndicatorData indicatorData,
            IShapeContainer shapeContainer, RectangleF shapeBounds,
            ShapeLayer shapeLayer, PointF rotatedPoint)
        {
            if (!ShouldPaintRotationPointHandle(shapeContainer))
            {
                return false;
            }

            using (Matrix playerMatrix = shapeLayer.StageContext.Matrix)
            {
                ScaleAndRotation scaleAndRotation =
                    new ScaleAndRotation(playerMatrix, -dialShape.Rotation);
                RectangleF rotationPointHandleRect =
                    CalculateRotationPointHandleRect(indicatorData.RotationPoint, shapeBounds, scaleAndRotation);
                return rotationPointHandleRect.Contains(rotatedPoint);
            }
        }

        /// <summary>
        /// Maps the rotation point through the scale-and-rotation matrix around the shapeBounds
        /// center, then centers a square on the result. A point mapped to (50,40) gives the rect
        /// (39,29,22,22).
        /// </summary>
        private RectangleF CalculateRotationPointHandleRect(PointF unscaledRotationPoint, RectangleF shapeBounds,
            ScaleAndRotation scaleAndRotation)
        {
            PointF finalRotationPoint = unscaledRotationPoint;

            using (Matrix matrix = scaleAndRotation.BuildScaleAndRotationMatrix(shapeBounds.Center()))
            {
                PointF[] scaledAndRotatedPoints = new[] { unscaledRotationPoint };
                matrix.TransformPoints(scaledAndRotatedPoints);
                finalRotationPoint.X = scaledAndRotatedPoints[0].X;
                finalRotationPoint.Y = scaledAndRotatedPoints[0].Y;
            }

            PointF rotationPointHandleLocation =
                new PointF(finalRotationPoint.X - RotationPointHandleSize / 2f,
                    finalRotationPoint.Y - RotationPointHandleSize / 2f);

            return new RectangleF(rotationPointHandleLocation,
                new SizeF(RotationPointHandleSize, RotationPointHandleSize));
        }

        /// <summary>
        /// The caller owns the returned pen, and each brush from the three methods below, and must
        /// dispose it.
        /// </summary>
        private Pen GetDialRotationIndicatorPen()
        {
            if (!dialShape.Selected)
            {
                return new Pen(UnselectedIndicatorColor);
            }

            return new Pen(IndicatorLineColor);
        }

        private Brush GetDialRotationStartIndicatorBrush()
        {
            if (!dialShape.Selected)
            {
                return new SolidBrush(UnselectedIndicatorColor);
            }

            return new SolidBrush(StartIndicatorFillColor);
        }

        private Brush GetDialRotationEndIndicatorBrush()
        {
            if (!dialShape.Selected)
            {
                return new SolidBrush(UnselectedIndicatorColor);
            }

            return new SolidBrush(EndIndicatorFillColor);
        }

        private Brush GetDialRotationInitialIndicatorBrush()
        {
            if (!dialShape.Selected)
            {
                return new SolidBrush(UnselectedIndicatorColor);
            }

            return new SolidBrush(InitialIndicatorFillColor);
        }

        /// <summary>
        /// Builds a mark's radial line and one polygon handle per special flag. The radius is half
        /// the rectangle's height, so the rectangle is treated as a circle. For rect (0,0,200,200),
        /// NormalizedDegrees 90 and offset 0: center (100,100), radius 100, start (100,200), and a
        /// special mark ends at (100,225).
        /// </summary>
        private static DialRotationIndicatorMark CalculateIndicatorMark(DialRotationIndicatorMarkData intervalMarkData,
            RectangleF indicatorRect,
            float offsetDegrees)
        {
            float indicatorRadius = indicatorRect.Height / 2;

            PointF indicatorCenter = indicatorRect.Center();

            // The same offset that starts the arc is added here, so mark angles line up with the
            // drawn arc.
            float adjustedIntervalMarkDegrees = intervalMarkData.NormalizedDegrees + offsetDegrees;
            LineF intervalMarkLine = CalculateIntervalMarkLine(intervalMarkData.MarkType, adjustedIntervalMarkDegrees,
                indicatorCenter, indicatorRadius);

            DialRotationIndicatorMark mark = new DialRotationIndicatorMark()
            {
                Line = intervalMarkLine
            };

            List<DialRotationIndicatorPoints> handlesList = new List<DialRotationIndicatorPoints>();

            // MarkType is treated as flags. Every enum value whose bits are all present is taken,
            // so Start|Initial yields both in enum order.
            var markTypeList = Enum.GetValues(typeof(DialRotationIndicatorMarkType)).Cast<Enum>().Where(
                    markType => intervalMarkData.MarkType.HasFlag(markType))
                .Cast<DialRotationIndicatorMarkType>();

            foreach (DialRotationIndicatorMarkType markType in markTypeList)
            {
                if (IndicatorPointCalculators.ContainsKey(markType))
                {
                    DialRotationIndicatorPoints indicatorPoints =
                        CalculateIndicatorPoints(markType, mark.Line.B, adjustedIntervalMarkDegrees);

                    handlesList.Add(indicatorPoints);
                }
            }

            // The array is empty for a mark with no special flag. Callers iterate it without a
            // count check.
            mark.Handles = handlesList.ToArray();
            return mark;
        }

        private static RectangleF CalculateIndicatorRectToDraw(RectangleF calculatedIndicatorRect,
            RectangleF shapeBounds,
            ScaleAndRotation scaleAndRotation)
        {
            using (Matrix scaleAndRotationMatrix = scaleAndRotation.BuildScaleAndRotationMatrix(shapeBounds.Center()))
            {
                return calculatedIndicatorRect.Transform(scaleAndRotationMatrix);
            }
        }

        private static LineF CalculateIntervalMarkLine(DialRotationIndicatorMarkType markType,
            float adjustedIntervalMarkDegrees, PointF center, float radius)
        {
            // Get the angle in radians. Note: usually the angle must be taken as negative because the Y axis 
            // orientation is from top to bottom, but in this case we use the angle in circles orientation, 
            // so angle is kept positive.
            float angle = ImagingHelper.Degree2Radian(adjustedIntervalMarkDegrees);
            // Any special flag gives the long length, so Start, End and Initial marks stick out 25
            // px and plain marks 10 px.
            int markLength = GetMarkLength(markType);

            // This if for cache called functions
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);

            // assign points for line
            PointF start = new PointF(
                center.X + radius * cos,
                center.Y + radius * sin);

            // The end lies on the same ray as start, markLength pixels further out, so the line is
            // always radial.
            PointF end = new PointF(
                center.X + (radius + markLength) * cos,
                center.Y + (radius + markLength) * sin);

            return new LineF(start, end);
        }

        /// <summary>
        /// Uses the any-bit Contains, so a combined value such as Start|End also counts as special.
        /// </summary>
        private static int GetMarkLength(DialRotationIndicatorMarkType markType)
        {
            // if any special marks are included return SpecialIntervalMarkLength
            if (markType.Contains(DialRotationIndicatorMarkType.Start) ||
                markType.Contains(DialRotationIndicatorMarkType.End) ||
                markType.Contains(DialRotationIndicatorMarkType.Initial))
            {
                return SpecialIntervalMarkLength;
            }

            return StandardIntervalMarkLength;
        }

        /// <summary>
        /// Builds one handle's polygon: the anchor first, then the calculator's extra points
        /// derived from its rect, the anchor and the angle. It pairs this with a fixed-size hit
        /// rectangle and the mark type.
        /// </summary>
        private static DialRotationIndicatorPoints CalculateIndicatorPoints(DialRotationIndicatorMarkType markType,
            PointF anchorPoint,
            float adjustedDegrees)
        {
            IDialRotationIndicatorPointsCalculator calc = IndicatorPointCalculators[markType];

            RectangleF unrotatedIndicatorRect = calc.CalculateIndicatorRect(anchorPoint);

            List<PointF> polyPoints = new List<PointF>()
            {
                anchorPoint // IMPORTANT anchor point is always the 1st point
            };

            polyPoints.AddRange(calc.CalculateAdditionalIndicatorPoints(unrotatedIndicatorRect, anchorPoint,
                adjustedDegrees));

            // The hit rectangle is always 15x10 at the polygon's top-left, not the polygon's true
            // bounds.
            RectangleF handleRect = GetHandleRectForIndicatorPolygonPoints(polyPoints,
                new SizeF(SpecialIntervalIndicatorWidth, SpecialIntervalIndicatorHeight));

            return new DialRotationIndicatorPoints(polyPoints.ToArray(), handleRect,
                markType);
        }

        /// <summary>
        /// Takes the smallest Y and the smallest X independently, even when they come from
        /// different points. For (10,5), (4,12) and (18,12) the result is (4,5) with handleSize.
        /// The list always holds the anchor, so FirstOrDefault never falls back to the default
        /// point.
        /// </summary>
        private static RectangleF GetHandleRectForIndicatorPolygonPoints(IList<PointF> polygonPoints,
            SizeF handleSize)
        {
            PointF topLeftPoint = polygonPoints.OrderBy(p => p.Y).FirstOrDefault();

            // we can do this because the polygons are always in two sets of vertical lines... opposite top and bottom
            float leftPointX = polygonPoints.OrderBy(p => p.X).FirstOrDefault().X;

            return new RectangleF(new PointF(leftPointX, topLeftPoint.Y), handleSize);
        }
    }

    /// <summary>
    /// Holds the precomputed values read when painting and hit testing: rotation point, indicator
    /// rectangle, arc offset, interval data and marks. The fields are readonly, though the array's
    /// elements stay reachable.
    /// </summary>
    internal class DialRotationIndicatorData
    {
        private readonly PointF rotationPoint;
        private readonly RectangleF indicatorRectangle;
        private readonly float offsetDegrees;
        private readonly float shapeRotation;
        private readonly DialRotationIntervalData intervalData;
        private readonly DialRotationIndicatorMarkData[] intervalMarks;

        internal DialRotationIndicatorData(PointF rotationPoint, RectangleF indicatorRectangle,
            DialRotationIntervalData intervalData, DialRotationIndicatorMarkData[] intervalMarks,
            float offsetDegrees,
            float shapeRotation)
        {
            this.rotationPoint = rotationPoint;
            this.indicatorRectangle = indicatorRectangle;
            this.offsetDegrees = offsetDegrees;
            this.intervalMarks = intervalMarks;
            this.shapeRotation = shapeRotation;
            this.intervalData = intervalData;
        }

        internal RectangleF IndicatorRectangle => indicatorRectangle;

        internal PointF RotationPoint => rotationPoint;

        internal float OffsetDegrees => offsetDegrees;

        internal float ShapeRotation => shapeRotation;

        internal DialRotationIntervalData IntervalData => intervalData;

        internal DialRotationIndicatorMarkData[] IntervalMarks => intervalMarks;
    }

    /// <summary>
    /// Result of CalculateIndicatorMark: the radial line from the ring to its outer end, and the
    /// handles anchored at that end.
    /// </summary>
    internal class DialRotationIndicatorMark
    {
        internal LineF Line { get; set; }
        internal DialRotationIndicatorPoints[] Handles { get; set; }
    }

    /// <summary>
    /// One mark on the dial. Only NormalizedDegrees, Visible and MarkType feed the geometry here.
    /// MarkType and the snap range remain settable after construction, and MarkType is not set by
    /// the constructor.
    /// </summary>
    public class DialRotationIndicatorMarkData
    {
        private readonly float degrees;
        private readonly float normalizedDegrees;
        private readonly float value;
        private readonly bool visible;

        internal float Value => value;

        internal float Degrees => degrees;

        internal float NormalizedDegrees => normalizedDegrees;

        internal float SnapDegreeRangeStart { get; set; }

        internal float SnapDegreeRangeEnd { get; set; }

        internal bool Visible => visible;

        internal DialRotationIndicatorMarkType MarkType { get; set; }

        internal DialRotationIndicatorMarkData(float value, float degrees, float normalizedDegrees,
            float snapDegreeRangeStart, float snapDegreeRangeEnd, bool visible)
        {
            this.value = value;
            this.degrees = degrees;
            this.normalizedDegrees = normalizedDegrees;
            this.visible = visible;
            SnapDegreeRangeStart = snapDegreeRangeStart;
            SnapDegreeRangeEnd = snapDegreeRangeEnd;
        }
    }

    internal static class DialRotationIndicatorMarkTypeExtensions
    {
        /// <summary>
        /// True when any bit is shared, unlike HasFlag, which needs all of them.
        /// Initial.Contains(Start|Initial) is therefore true.
        /// </summary>
        internal static bool Contains(this DialRotationIndicatorMarkType markType,
            DialRotationIndicatorMarkType markTypeToCheck)
        {
            return (markType & markTypeToCheck) != 0;
        }
    }

    /// <summary>
    /// One polygon handle: the points with the anchor first, the fixed-size hit rectangle, and the
    /// single mark type that picks its fill colour.
    /// </summary>
    internal class DialRotationIndicatorPoints
    {
        internal DialRotationIndicatorPoints(PointF[] polygonPoints, RectangleF handleRect,
            DialRotationIndicatorMarkType markType)
        {
            PolygonPoints = polygonPoints;
            HandleRect = handleRect;
            MarkType = markType;
        }

        internal DialRotationIndicatorMarkType MarkType { get; private set; }
        internal PointF[] PolygonPoints { get; private set; }
        internal RectangleF HandleRect { get; private set; }
    }

    /// <summary>
    /// Interval geometry for a dial. Only InitialValueRotationRange is read here, as the arc sweep
    /// Item2 minus Item1.
    /// </summary>
    internal class DialRotationIntervalData
    {
        private readonly float degreesPerInterval;
        private readonly float remainderDegrees;
        private readonly float initialValueRevolutionCounterClockwiseDegrees;
        private readonly Tuple<float, float> initialValueRotationRange;

        internal float DegreesPerInterval => degreesPerInterval;

        internal float InitialValueRevolutionCounterClockwiseDegrees => initialValueRevolutionCounterClockwiseDegrees;

        internal float RemainderDegrees => remainderDegrees;

        internal Tuple<float, float> InitialValueRotationRange => initialValueRotationRange;

        internal DialRotationIntervalData(float degreesPerInterval, float initialValueRevolutionCounterClockwiseDegrees,
            float remainderDegrees, Tuple<float, float> initialValueRotationRange)
        {
            this.degreesPerInterval = degreesPerInterval;
            this.remainderDegrees = remainderDegrees;
            this.initialValueRevolutionCounterClockwiseDegrees = initialValueRevolutionCounterClockwiseDegrees;
            this.initialValueRotationRange = initialValueRotationRange;
        }
    }
}
