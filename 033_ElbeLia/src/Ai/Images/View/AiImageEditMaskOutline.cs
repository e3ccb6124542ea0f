using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ElbeLia.Ai.Images.View;

/// <summary>
/// Exposes a mask geometry as directed outline edges.
/// </summary>
internal sealed class AiImageEditMaskOutline
{
    private const double FlatteningTolerance = 0.5;

    private readonly FillRule fillRule;
    private readonly List<(Point Start, Point End)> edges = [];

    public AiImageEditMaskOutline(Geometry mask)
    {
        // Curves become straight runs within half a unit, so only line and polyline segments need
        // handling below.
        PathGeometry flattenedMask = mask.GetFlattenedPathGeometry(FlatteningTolerance, ToleranceType.Absolute);
        fillRule = flattenedMask.FillRule;

        foreach (PathFigure figure in flattenedMask.Figures)
        {
            Point start = figure.StartPoint;
            foreach (PathSegment segment in figure.Segments)
            {
                if (segment is LineSegment lineSegment)
                {
                    AddEdge(ref start, lineSegment.Point);
                    continue;
                }

                if (segment is PolyLineSegment polyLineSegment)
                {
                    foreach (Point point in polyLineSegment.Points)
                    {
                        AddEdge(ref start, point);
                    }
                }
            }

            // Closes each figure back to its start point, because the containment test needs
            // closed loops.
            AddEdge(ref start, figure.StartPoint);
        }
    }

    /// <summary>
    /// Clips each outline edge to the mask area and finds its nearest visible point.
    /// </summary>
    public Point? FindNearestPoint(Point target, Rect area)
    {
        // A visible point the mask already covers is its own nearest point, so the edge search is skipped.
        if (area.Contains(target) && Contains(target))
        {
            return target;
        }

        Point? bestPoint = null;
        double bestDistanceSquared = double.PositiveInfinity;
        foreach ((Point start, Point end) in edges)
        {
            // Only the part of an edge inside the area is measured, so the result is always a
            // visible point.
            if (TryClip(start, end, area, out Point clippedStart, out Point clippedEnd) is false)
            {
                continue;
            }

            Point point = GetNearestPointOnEdge(target, clippedStart, clippedEnd);
            double distanceSquared = (point - target).LengthSquared;
            if (distanceSquared < bestDistanceSquared)
            {
                bestPoint = point;
                bestDistanceSquared = distanceSquared;
            }
        }

        // Stays null when no edge reaches the area, for example when no edge survived construction
        // or every edge lies outside it.
        return bestPoint;
    }

    private void AddEdge(ref Point previous, Point point)
    {
        // A segment can become zero length after flattening. Such edges are skipped.
        if (point != previous)
        {
            edges.Add((previous, point));
        }

        previous = point;
    }

    /// <summary>
    /// Tests whether the mask covers a point. Nested figures participate in the selected fill rule.
    /// </summary>
    private bool Contains(Point point)
    {
        int winding = 0;
        foreach ((Point start, Point end) in edges)
        {
            // This tests whether this edge crosses the horizontal line at the target depth. Edges that do not
            // cross it cannot change the point's inside/outside result.
            if ((start.Y <= point.Y) == (end.Y <= point.Y))
            {
                continue;
            }

            // Convert this crossing's relative depth back into x-coordinate space and test whether it lies
            // to the target point's right. Crossings to its left describe a different horizontal ray.
            double crossingX = start.X + (point.Y - start.Y) / (end.Y - start.Y) * (end.X - start.X);
            if (crossingX <= point.X)
            {
                continue;
            }

            // Edges running downward count +1 and upward count -1, so figures wound in opposite
            // directions can cancel under the nonzero rule.
            winding += end.Y > start.Y ? 1 : -1;
        }

        return fillRule == FillRule.Nonzero
            ? winding != 0
            // The winding parity matches the crossing count parity. Only an even crossing count lies outside of the mask.
            : winding % 2 != 0;
    }

    /// <summary>
    /// Clips a segment with its parametric Liang-Barsky interval.
    /// </summary>
    private static bool TryClip(Point start, Point end, Rect area, out Point clippedStart, out Point clippedEnd)
    {
        Vector delta = end - start;
        double entering = 0;
        double leaving = 1;
        bool visible =
            ClipToSide(-delta.X, start.X - area.Left, ref entering, ref leaving) &&
            ClipToSide(delta.X, area.Right - start.X, ref entering, ref leaving) &&
            ClipToSide(-delta.Y, start.Y - area.Top, ref entering, ref leaving) &&
            ClipToSide(delta.Y, area.Bottom - start.Y, ref entering, ref leaving);

        // Computed even when the edge is invisible; callers must check the return value before
        // using these points.
        clippedStart = start + delta * entering;
        clippedEnd = start + delta * leaving;
        return visible;
    }

    /// <summary>
    /// Uses Liang-Barsky's parametric boundary crossing to clip a segment to one rectangle side.
    /// </summary>
    private static bool ClipToSide(double towardSide, double distanceToSide, ref double entering, ref double leaving)
    {
        if (towardSide == 0)
        {
            return distanceToSide >= 0;
        }

        // For example, a side 3 units away with a delta of 6 is crossed halfway, at 0.5.
        double crossing = distanceToSide / towardSide;
        if (towardSide < 0)
        {
            entering = Math.Max(entering, crossing);
        }
        else
        {
            leaving = Math.Min(leaving, crossing);
        }

        // An empty interval means the segment lies wholly outside this side.
        return entering <= leaving;
    }

    /// <summary>
    /// Projects the target onto a segment, clamped to the segment's endpoints.
    /// </summary>
    private static Point GetNearestPointOnEdge(Point target, Point start, Point end)
    {
        Vector edge = end - start;
        double lengthSquared = edge.LengthSquared;
        if (lengthSquared == 0)
        {
            return start;
        }

        // Clamping to 0..1 returns an endpoint when the projection falls beyond the segment.
        return start + edge * Math.Clamp((target - start) * edge / lengthSquared, 0, 1);
    }
}
