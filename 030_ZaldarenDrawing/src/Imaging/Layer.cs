/*
 * Works out how far a dragged layer edge must move, and for aspect-locked resizes what width and
 * height it must take, so that it lands on a nearby snap line, allowing for flipped and rotated
 * bounds. GetSnapProximities gathers candidate lines from the drag rectangles and from the layer's
 * previous rotated location, keeping the closest per orientation and snapped edge.
 * CalculateSnapOffsets then takes one path based on aspect locking, rotation and the kind of drag.
 * The rotated paths use a map of rotated corner and side-midpoint positions and intersect bounds
 * lines with snap lines through GetSnapIntersection, within a region three times the viewport.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Undo;

namespace Zaldaren.Drawing.Imaging
{
    public partial class Layer : UndoableDisposableObject, ICloneable
    {
        /// <summary>
        /// Returns offsets to apply to the drag, either one point or, for several snap lines on a
        /// rotated shape, one point per handled line. fixedWidth and fixedHeight are set only by
        /// the aspect-ratio paths and stay null otherwise. The proximities must not be empty,
        /// because several paths call First on them.
        /// </summary>
        private IEnumerable<PointF> CalculateSnapOffsets(DragEdge dragEdge, RectangleF bounds, IEnumerable<SnapProximity> snapProximities, out float? fixedWidth, out float? fixedHeight)
        {
            fixedWidth = null;
            fixedHeight = null;
            
            // Reuses a List as it is and copies any other sequence once, so the later First, Count
            // and Select calls do not enumerate a lazy query again.
            var proximities = snapProximities as List<SnapProximity> ?? snapProximities.ToList();

            // Keep only the closest snap line when locking aspect ratio or when only one snap point is allowed.
            if (ShouldLockAspectRatio(dragEdge) || !CanSnapToMultiplePoints)
            {
                // Sorts by the absolute DistanceToSnap and keeps one entry. The list is reassigned
                // to a new one, so a List passed in by the caller is not changed.
                proximities = proximities.OrderBy(proximity => Math.Abs(proximity.DistanceToSnap)).Take(1).ToList();
            }

            // Normal aspect ratio snap
            if (ShouldLockAspectRatio(dragEdge) && !Rotated && !IsResizingIsometrically(dragEdge))
            {
                // Only one proximity can remain here, because aspect locking trims the list to the
                // closest one.
                var pt = proximities.First();
                // The ratio comes from the location before the drag, so repeated snaps keep the
                // original shape. For example, 200 by 100 gives 2. A zero side falls back to 1 so
                // that the division below cannot fail.
                var aspectRatio = OldLocation.Width != 0 && OldLocation.Height != 0 ? OldLocation.Width / OldLocation.Height : 1;
                var distance = pt.DistanceToSnap;

                if (pt.Orientation == Orientation.Vertical)
                {
                    // Sets the sign of the snap distance for a vertical line from which side is
                    // snapped and how the bounds are flipped, so that shrinking and growing both
                    // reduce the gap.
                    distance = pt.DistanceToSnap * (((pt.SnappedEdge.IsSizingLeft() && (!bounds.IsFlippedVertically() || bounds.IsFlippedHorizontally())) || (pt.SnappedEdge.IsSizingRight() && bounds.IsFlippedVertically() && !bounds.IsFlippedHorizontally())) ? 1 : -1);

                    // The new width is the current signed width less the signed distance. The
                    // height then follows from the ratio, so the corner stays on the aspect
                    // diagonal.
                    fixedWidth = (bounds.Right - bounds.Left - distance * GetHorizontalSnapDistanceMultiplier(dragEdge, pt.SnappedEdge, true));
                    fixedHeight = fixedWidth / aspectRatio;
                }
                else if (pt.Orientation == Orientation.Horizontal)
                {
                    // For a horizontal line, for example bounds 100 high, a top-edge snap 4 away
                    // and ratio 2, this gives height 96 and width 192.
                    distance = pt.DistanceToSnap * (pt.SnappedEdge.IsSizingTop() ? 1 : -1);

                    fixedHeight = bounds.Bottom - bounds.Top - distance;
                    fixedWidth = fixedHeight * aspectRatio;
                }

                // The single offset carries the distance only on the axis that the snap line
                // constrains: X for a vertical line and Y for a horizontal one.
                return new[] { new PointF(pt.Orientation == Orientation.Vertical ? distance : 0, pt.Orientation == Orientation.Horizontal ? distance : 0) };
            }

            // Rotated
            var result = new List<PointF>();
            // Moves are left to the fallback below, which uses plain distances.
            if (dragEdge != DragEdge.Move)
            {
                // A mirrored shape turns the other way on screen, so the angle used to map edges
                // is negated unless the flip is horizontal only.
                var rotationPolarity = bounds.IsFlippedHorizontally() && !bounds.IsFlippedVertically() ? 1 : -1;
                // Maps each snapped edge, which is in screen terms, to the shape's own edge. The
                // angle is rounded down to a quarter turn plus 45 degrees. For example, a rotation
                // of 100 and polarity -1 gives -135 before NormalizeAngle.
                var actualSnappedDragEdges = proximities.Select(proximity => 
                    new { actualSnappedEdge = Rotated ? proximity.SnappedEdge.Rotate((((float)Math.Floor(Rotation / 90f) * 90f + 45f) * rotationPolarity).NormalizeAngle()) : proximity.SnappedEdge, snapProximity = proximity } ).ToList();

                var firstSnapProximity = actualSnappedDragEdges.First();

                // Maps each corner and side handle to its rotated screen position. Every lookup
                // below depends on it.
                var rotatedBoundsEdges = GetRotatedDragEdgeLocations(bounds);

                // If we have snapped to an edge and that edge is not the edge we are dragging...
                // This happens when resizing past a snap point. 
                if (proximities.Count > 1 && Rotated)
                {
                    // None of the lines touches the dragged edge itself, which happens after
                    // resizing past a snap point. Each line is then handled on its own edge.
                    if (actualSnappedDragEdges.All(proximity => proximity.actualSnappedEdge != dragEdge))
                    {
                        foreach (var actualSnappedDragEdge in actualSnappedDragEdges)
                        {
                            var tcDragEdge = actualSnappedDragEdge.actualSnappedEdge;

                            DragEdge fixedCorner;
                            if (ShouldLockAspectRatio(dragEdge))
                            {
                                // With aspect locking, the dragged edge or its opposite stands in
                                // for the snapped one, and the corner across from it stays fixed.
                                tcDragEdge = dragEdge.IsSameSide(tcDragEdge) ? dragEdge : dragEdge.Invert();
                                fixedCorner = tcDragEdge.Invert();
                            }
                            else
                            {
                                fixedCorner = GetFixedCorner(dragEdge, actualSnappedDragEdge.snapProximity, tcDragEdge);
                            }

                            // Move has no entry in the rotated edge map, so it is excluded. The
                            // dragged edge itself is only offset here when locking.
                            if (tcDragEdge != DragEdge.Move && (tcDragEdge != dragEdge || ShouldLockAspectRatio(dragEdge)))
                            {
                                // A line that does not meet the snap line adds a zero offset, not
                                // nothing, because GetDistanceToSnapPoint returns an empty point.
                                result.Add(GetDistanceToSnapPoint(tcDragEdge, fixedCorner, rotatedBoundsEdges, actualSnappedDragEdge.snapProximity));
                            }
                        }
                    }
                    // If we are dragging diagonally over 2 (or more) snap points, snap inbetween
                    else if (actualSnappedDragEdges.Select(proximity => proximity.actualSnappedEdge).Distinct().Count() > 1)
                    {
                        // Reached when at least one line is on the dragged edge and at least one
                        // is on another edge. The other edge is snapped first, then the dragged
                        // corner is slid along to meet the second line.
                        var orthogonalEdge = dragEdge.Invert();
                        var draggedSnapEdge = actualSnappedDragEdges.First(proximity => proximity.actualSnappedEdge != dragEdge);
                        var snapLineOne = draggedSnapEdge.snapProximity.Orientation == Orientation.Vertical ? 
                            new LineF(new PointF(draggedSnapEdge.snapProximity.SnapPosition, 0), new PointF(draggedSnapEdge.snapProximity.SnapPosition, 1)) :
                            new LineF(new PointF(0, draggedSnapEdge.snapProximity.SnapPosition), new PointF(1, draggedSnapEdge.snapProximity.SnapPosition));

                        // Moves the other snapped point along the bounds side that runs from the
                        // opposite edge, until it meets the first snap line.
                        var oneIntersection = ImagingHelper.CalculateIntersection(new LineF(rotatedBoundsEdges[orthogonalEdge], rotatedBoundsEdges[draggedSnapEdge.actualSnappedEdge]), snapLineOne, GetSnapIntersectionRoi());
                        if (oneIntersection.HasValue)
                        {
                            // Shifts the dragged point by the same displacement, so the line from
                            // the first intersection through this point keeps the shape's side
                            // direction.
                            var twoIntersectionPoint = new PointF(rotatedBoundsEdges[dragEdge].X + oneIntersection.Value.X - rotatedBoundsEdges[draggedSnapEdge.actualSnappedEdge].X,
                                                                          rotatedBoundsEdges[dragEdge].Y + oneIntersection.Value.Y - rotatedBoundsEdges[draggedSnapEdge.actualSnappedEdge].Y);

                            var snapLineTwoProximity = actualSnappedDragEdges.First(proximity => proximity.actualSnappedEdge == dragEdge);
                            var snapLineTwo = snapLineTwoProximity.snapProximity.Orientation == Orientation.Vertical ? new LineF(new PointF(snapLineTwoProximity.snapProximity.SnapPosition, 0), new PointF(snapLineTwoProximity.snapProximity.SnapPosition, 1)) :
       new LineF(new PointF(0, snapLineTwoProximity.snapProximity.SnapPosition), new PointF(1, snapLineTwoProximity.snapProximity.SnapPosition));

                            // Where that shifted side meets the dragged edge's own snap line is
                            // the final position. If either intersection fails, nothing is added
                            // and the fallback below applies.
                            var twoIntersection = ImagingHelper.CalculateIntersection(new LineF(oneIntersection.Value, twoIntersectionPoint), snapLineTwo, GetSnapIntersectionRoi());
                            if (twoIntersection.HasValue)
                            {
                                // The offset is measured from the dragged edge's current rotated
                                // position.
                                result.Add(new PointF(twoIntersection.Value.X - rotatedBoundsEdges[dragEdge].X, twoIntersection.Value.Y - rotatedBoundsEdges[dragEdge].Y));
                            }
                        }
                    }
                }
                else if ((dragEdge.IsSizingCorner() && actualSnappedDragEdges.First().actualSnappedEdge.IsSizingCorner() || (Rotated && !dragEdge.IsSizingCorner())))
                {
                    // Covers a corner snapped by a corner, or any side drag on a rotated shape.
                    // The (A && B) || (C && D) grouping decides which case applies.
                    var fixedCorner = GetFixedCorner(dragEdge, firstSnapProximity.snapProximity, firstSnapProximity.actualSnappedEdge);
                    var moveOffset = GetMoveOffsetForRotatedSnappedLocation(dragEdge, firstSnapProximity.actualSnappedEdge, fixedCorner, bounds, rotatedBoundsEdges, firstSnapProximity.snapProximity, out fixedWidth, out fixedHeight);
                    if(moveOffset.HasValue)
                    {
                        result.Add(moveOffset.Value);
                    }
                    else
                    {
                        // If no intersection is found, no snap is applied at all. The result is
                        // empty rather than falling through to the unrotated fallback.
                        return Enumerable.Empty<PointF>();
                    }
                }
            }

            // Fallback for moves, for unrotated resizes and for rotated cases that produced
            // nothing. It uses raw distances from the first line of each orientation.
            if (!result.Any())
            {
                var snappedDragEdgeHorizontal = proximities.FirstOrDefault(item => item.Orientation == Orientation.Horizontal);
                var snappedDragEdgeVertical = proximities.FirstOrDefault(item => item.Orientation == Orientation.Vertical);

                // A vertical line constrains X, so despite its name this value becomes the X of
                // the result. A missing line gives 0.
                var verticalOffset = snappedDragEdgeVertical != null ? (snappedDragEdgeVertical.DistanceToSnap * GetHorizontalSnapDistanceMultiplier(dragEdge, snappedDragEdgeVertical.SnappedEdge, false)) : 0;
                var horizontalOffset = snappedDragEdgeHorizontal?.DistanceToSnap ?? 0;

                if (IsResizingIsometrically(dragEdge))
                {
                    if (ShouldLockAspectRatio(dragEdge) && snappedDragEdgeVertical != null)
                    {
                        // Unlike the locked path above, the ratio here comes from the current
                        // bounds. For example, 300 by 150 with an X offset of 6 gives a Y offset
                        // of 3.
                        var aspectRatio = bounds.Width == 0 || bounds.Height == 0 ? 1 : bounds.Width / bounds.Height;

                        // When locking, any horizontal snap is replaced by a value derived from
                        // the vertical one, so both axes stay proportional.
                        horizontalOffset = verticalOffset / aspectRatio;

                        if ((dragEdge.IsSameSide(snappedDragEdgeVertical.SnappedEdge) && dragEdge.IsSizingLeft()) || (!dragEdge.IsSameSide(snappedDragEdgeVertical.SnappedEdge) && dragEdge.IsSizingRight()))
                        {
                            horizontalOffset *= -1;
                        }

                        if (bounds.IsFlippedVertically() && !bounds.IsFlippedHorizontally())
                        {
                            horizontalOffset *= -1;
                        }
                    }
                    else
                    {
                        // Without locking, each offset is negated when the snapped edge is on the
                        // opposite side of the dragged handle.
                        if (snappedDragEdgeHorizontal != null && !dragEdge.IsSameSide(snappedDragEdgeHorizontal.SnappedEdge))
                        {
                            horizontalOffset *= -1;
                        }

                        if (snappedDragEdgeVertical != null && !dragEdge.IsSameSide(snappedDragEdgeVertical.SnappedEdge))
                        {
                            verticalOffset *= -1;
                        }
                    }
                }

                // X comes from the vertical line and Y from the horizontal one.
                result.Add(new PointF(verticalOffset, horizontalOffset));
            }

            return result;
        }

        /// <summary>
        /// Gives the vector from the snapped edge's rotated position to where its line toward the
        /// fixed corner crosses the snap line. It returns (0, 0) when there is no crossing.
        /// </summary>
        private PointF GetDistanceToSnapPoint(DragEdge actualShapeSnappedDragEdge, DragEdge fixedCorner, Dictionary<DragEdge, PointF> rotatedBoundsEdges, SnapProximity snapProximity)
        {
            var snapIntersection = GetSnapIntersection(actualShapeSnappedDragEdge, fixedCorner, snapProximity, rotatedBoundsEdges);
            if (!snapIntersection.HasValue)
            {
                return PointF.Empty;
            }

            return new PointF(snapIntersection.Value.X - rotatedBoundsEdges[actualShapeSnappedDragEdge].X,
                              snapIntersection.Value.Y - rotatedBoundsEdges[actualShapeSnappedDragEdge].Y);
        }

        /// <summary>
        /// Returns null when the snap line cannot be met, and the caller then drops the snap. In
        /// the aspect-locked case it returns a zero offset and reports the size through fixedWidth
        /// and fixedHeight instead.
        /// </summary>
        protected virtual PointF? GetMoveOffsetForRotatedSnappedLocation(DragEdge dragEdge, DragEdge actualShapeSnappedDragEdge, DragEdge fixedCorner, RectangleF bounds, Dictionary<DragEdge, PointF> rotatedBoundsEdges, SnapProximity snapProximity, out float? fixedWidth, out float? fixedHeight)
        {
            fixedWidth = null;
            fixedHeight = null;

            var snapIntersection = GetSnapIntersection(actualShapeSnappedDragEdge, fixedCorner, snapProximity, rotatedBoundsEdges);
            if (!snapIntersection.HasValue)
            {
                return null;
            }

            if (ShouldLockAspectRatio(dragEdge) && !IsResizingIsometrically(dragEdge))
            {
                // The line the locked resize is measured against. It is the fixed-corner-to-drag
                // line when the dragged edge is the snapped one, otherwise the line between the
                // snapped edge's two flips.
                var oppositeEdgeLine = dragEdge == actualShapeSnappedDragEdge ?
                    new LineF(rotatedBoundsEdges[fixedCorner], rotatedBoundsEdges[dragEdge]) :
                    new LineF(rotatedBoundsEdges[actualShapeSnappedDragEdge.Flip(true, false)], rotatedBoundsEdges[actualShapeSnappedDragEdge.Flip(false, true)]);

                var fixedEdgePoint = dragEdge != actualShapeSnappedDragEdge ?
                    rotatedBoundsEdges[dragEdge] :
                    rotatedBoundsEdges[actualShapeSnappedDragEdge.Flip(false, true)];

                // Builds a point one unit away from the intersection, turned by the angle
                // CalcAngle gives between the snapped point and the fixed edge point. Together
                // with the intersection it forms a line in that direction.
                var oppositeEdgeSnapIntersectionPoint = new PointF(snapIntersection.Value.X, snapIntersection.Value.Y + 1).RotatePoint(snapIntersection.Value, rotatedBoundsEdges[actualShapeSnappedDragEdge].CalcAngle(fixedEdgePoint));

                var intersection = ImagingHelper.CalculateIntersection(new LineF(snapIntersection.Value, oppositeEdgeSnapIntersectionPoint), oppositeEdgeLine, GetSnapIntersectionRoi());
                
                if (!intersection.HasValue)
                {
                    return null;
                }

                // Takes the end of the measuring line that lies farther from the dragged handle.
                var resizingEdgePoint = rotatedBoundsEdges[dragEdge].Distance(oppositeEdgeLine.A) > rotatedBoundsEdges[dragEdge].Distance(oppositeEdgeLine.B) ? oppositeEdgeLine.A : oppositeEdgeLine.B;
                var centerPt = ImagingHelper.CenterPt(resizingEdgePoint, intersection.Value);

                // Turns both points back by the layer rotation around their midpoint, so their
                // difference is in the shape's own axes.
                var unrotatedResizingPoint = resizingEdgePoint.RotatePoint(centerPt, -Rotation);
                var unrotatedIntersectionPoint = intersection.Value.RotatePoint(centerPt, -Rotation);

                // Gives a value the sign of its reference, so that flipped bounds keep a negative
                // size. For example, -40 with a reference of 100 becomes 40. Because Math.Sign of
                // 0 is 0, a zero reference negates any nonzero value.
                var fixValueSign = new Func<float, float, float>((float value, float referenceValue) => Math.Sign(value) == Math.Sign(referenceValue) ? value : value * -1);

                fixedHeight = fixValueSign(unrotatedIntersectionPoint.Y - unrotatedResizingPoint.Y, bounds.Height);
                fixedWidth = fixValueSign(unrotatedIntersectionPoint.X - unrotatedResizingPoint.X, bounds.Width);

                // The size change carries the snap here, so no move is needed.
                return PointF.Empty;
            }

            // Normal snapping
            var horizontalOffset = snapIntersection.Value.X - rotatedBoundsEdges[actualShapeSnappedDragEdge].X;
            // Plain offset from the snapped point to the snap line crossing. X is scaled only when
            // the snapped edge is not on the dragged side.
            var verticalOffset = snapIntersection.Value.Y - rotatedBoundsEdges[actualShapeSnappedDragEdge].Y;

            if (dragEdge.IsSameSide(actualShapeSnappedDragEdge))
            {
                return new PointF(horizontalOffset, verticalOffset);
            }
            return new PointF(horizontalOffset * GetHorizontalSnapDistanceMultiplier(dragEdge, actualShapeSnappedDragEdge, false), verticalOffset);
        }

        /// <summary>
        /// Represents the snap line by two points one unit apart, (p,0)-(p,1) for vertical and
        /// (0,p)-(1,p) for horizontal. It intersects that line with the line from the snapped point
        /// to the fixed corner.
        /// </summary>
        protected PointF? GetSnapIntersection(DragEdge actualShapeSnappedDragEdge, DragEdge fixedCorner, SnapProximity snapProximity, Dictionary<DragEdge, PointF> rotatedPoints)
        {
            var snapLine = new LineF(new PointF(snapProximity.Orientation == Orientation.Vertical ? snapProximity.SnapPosition : 0, snapProximity.Orientation == Orientation.Horizontal ? snapProximity.SnapPosition : 0),
                                     new PointF(snapProximity.Orientation == Orientation.Vertical ? snapProximity.SnapPosition : 1, snapProximity.Orientation == Orientation.Horizontal ? snapProximity.SnapPosition : 1));

            var snapIntersection = ImagingHelper.CalculateIntersection(new LineF(rotatedPoints[actualShapeSnappedDragEdge], rotatedPoints[fixedCorner]), snapLine, GetSnapIntersectionRoi());
            return snapIntersection;
        }

        private RectangleF GetSnapIntersectionRoi()
        {
            // The viewport grown by its own size on every side. For example, (0,0,800,600) becomes
            // (-800,-600,2400,1800).
            return new RectangleF(ViewPort.X - ViewPort.Width, ViewPort.Y - ViewPort.Height, ViewPort.Width * 3, ViewPort.Height * 3);
        }

        private Dictionary<DragEdge, PointF> GetRotatedDragEdgeLocations(RectangleF bounds)
        {
            // Normalizes first so that flipped bounds with a negative size rotate about the true
            // center.
            var normalizedRect = bounds.NormalizeRectangle();
            var rotatedPointsArray = normalizedRect.RotateRectangle(normalizedRect.CenterPt(), Rotation);
            // The four rotated corners, in array order top-left, top-right, bottom-right and
            // bottom-left, are labelled through the same flip used elsewhere. Flip must map the
            // corners onto the four distinct corner keys, or Add and the lookups below throw.
            var rotatedPoints = new Dictionary<DragEdge, PointF>
                {
                    { DragEdge.SizeTL.Flip(bounds.IsFlippedVertically() || bounds.IsFlippedHorizontally(), bounds.IsFlippedVertically()), rotatedPointsArray[0] },
                    { DragEdge.SizeTR.Flip(bounds.IsFlippedVertically() || bounds.IsFlippedHorizontally(), bounds.IsFlippedVertically()), rotatedPointsArray[1] },
                    { DragEdge.SizeBR.Flip(bounds.IsFlippedVertically() || bounds.IsFlippedHorizontally(), bounds.IsFlippedVertically()), rotatedPointsArray[2] },
                    { DragEdge.SizeBL.Flip(bounds.IsFlippedVertically() || bounds.IsFlippedHorizontally(), bounds.IsFlippedVertically()), rotatedPointsArray[3] }
                };

            // Side handles are placed at the midpoints of their rotated corners. Move gets no
            // entry.
            rotatedPoints.Add(DragEdge.SizeT, ImagingHelper.CenterPt(rotatedPoints[DragEdge.SizeTL], rotatedPoints[DragEdge.SizeTR]));
            rotatedPoints.Add(DragEdge.SizeR, ImagingHelper.CenterPt(rotatedPoints[DragEdge.SizeTR], rotatedPoints[DragEdge.SizeBR]));
            rotatedPoints.Add(DragEdge.SizeB, ImagingHelper.CenterPt(rotatedPoints[DragEdge.SizeBR], rotatedPoints[DragEdge.SizeBL]));
            rotatedPoints.Add(DragEdge.SizeL, ImagingHelper.CenterPt(rotatedPoints[DragEdge.SizeBL], rotatedPoints[DragEdge.SizeTL]));

            return rotatedPoints;
        }
        
        /// <summary>
        /// Picks the point that stays put while the snapped point slides. For a side drag that
        /// snapped another edge, this is the snapped edge mirrored along the axis being resized.
        /// </summary>
        protected DragEdge GetFixedCorner(DragEdge dragEdge, SnapProximity snapProximity, DragEdge actualShapeSnappedDragEdge)
        {
            if (dragEdge == actualShapeSnappedDragEdge)
            {
                return actualShapeSnappedDragEdge.Invert();
            }

            if (dragEdge.IsSizingCorner())
            {
                return dragEdge.Invert();
            }

            return (actualShapeSnappedDragEdge.Flip(dragEdge.IsSizingHorizontally(), dragEdge.IsSizingVertically()));
        }

        /// <summary>
        /// Yields two positions, or three when the rectangle is not a guide: both edges on the axis
        /// the line crosses, plus the center.
        /// </summary>
        private static IEnumerable<float> GetPotentialSnapLinePositions(DragRectangle dragRect, Orientation snapLineOrientation)
        {
            var positions = snapLineOrientation == Orientation.Vertical ? 
                new List<float> { dragRect.Rect.Left, dragRect.Rect.Right } : 
                new List<float> { dragRect.Rect.Top, dragRect.Rect.Bottom };

            // Ignore center points of drag rectangles marked as Guides (which won't be drawn)
            if (!dragRect.Guide)
            {
                positions.Add(snapLineOrientation == Orientation.Horizontal ? dragRect.Rect.Center().Y : dragRect.Rect.Center().X);
            }

            return positions;
        }

        /// <summary>
        /// Generates possible SnapProximities based on current Rect and dragrect list,
        /// keeping the closest one per orientation and snapped edge.
        /// </summary>
        private IEnumerable<SnapProximity> GetSnapProximities(DragEdge draggedEdge, RectangleF bounds, bool snapCenters)
        {
            // The tolerance widens to 6 once snapped, so a snap holds until the edge is pulled at
            // least 6 away.
            var snapTolerance = 5;

            if (isSnapped)
            {
                snapTolerance++;
            }

            // Edge positions are looked up with the edge mapped through the flip, and
            // AdjustForFlip maps each result key back.
            var snapEdges = GetSnapEdges(draggedEdge.Flip(bounds.IsFlippedVertically() || bounds.IsFlippedHorizontally(), bounds.IsFlippedVertically()), bounds, snapCenters);

            DragEdge AdjustForFlip(DragEdge edge) => edge.Flip(bounds.IsFlippedVertically() || bounds.IsFlippedHorizontally(), bounds.IsFlippedVertically());

            // The previous rotated location joins the candidates. Its proximities are marked
            // IsSelf because it matches this rectangle.
            var oldLocationApparentBounds = OldLocation.RotateRectangle(Rotation);
            var apparentDragEdge = draggedEdge.ApparentSide(Rotation);

            // Lazy query, so it is evaluated when first enumerated. DistanceToSnap is the line
            // minus the edge position: for example, a line at 105 and an edge at 102 give 3.
            // Sorting by IsSelf before grouping puts other rectangles first, and the stable sorts
            // then let them win ties in distance within each group.
            return dragrects.Concat(new[] { new DragRectangle(oldLocationApparentBounds, Rotated, false) }).Where(dragRect => !dragRect.Skip).
                   SelectMany(dragRect => snapEdges.Horizontal.SelectMany(kv => GetPotentialSnapLinePositions(dragRect, Orientation.Horizontal)
                        .Select(snapLine => new SnapProximity(Orientation.Horizontal, AdjustForFlip(kv.Key), (snapLine - kv.Value), snapLine, dragRect.Rect == oldLocationApparentBounds)))
                        .Concat(snapEdges.Vertical.SelectMany(kv => GetPotentialSnapLinePositions(dragRect, Orientation.Vertical)
                            .Select(snapLine => new SnapProximity(Orientation.Vertical, AdjustForFlip(kv.Key), (snapLine - kv.Value), snapLine, dragRect.Rect == oldLocationApparentBounds)))))
                       .Where(item => Math.Abs(item.DistanceToSnap) < snapTolerance && // Ignore proximities outside the tolerance
                              (item.SnappedEdge != DragEdge.Move || draggedEdge == DragEdge.Move) && // Ignore proximities that have to do with the bounds being previously moved when moving
                              (!Rotated || !item.IsSelf || (draggedEdge.IsSizingCorner() && item.SnappedEdge.IsSameSide(apparentDragEdge)))) // Ignore previous positions if rotated has already passed them
                       .OrderBy(item => item.IsSelf)
                       .GroupBy(item => new { item.Orientation, item.SnappedEdge })
                       .Select(group => group.OrderBy(item => Math.Abs(item.DistanceToSnap)).First());
        }
    }
}
