/*
 * Routes one connector line between two storyboard items (fromitem to toitem) as a chain of
 * horizontal and vertical legs, with one TryDraw method per route shape. Each method finds its
 * endpoints, either from fixed connection points or from GetNextUnusedPoint, and builds corners
 * from them. It returns false as soon as the geometry does not fit or ItemsInPath reports items on
 * a checked leg, and in that case nothing is added to graphicspath. On success it appends the legs
 * to the shared graphicspath, strokes it and draws an arrowhead, then returns true. The methods
 * only append to graphicspath and never clear it.
 */
#nullable disable

using System;
using System.Drawing;
using ElbeLia.Properties;
using ElbeLia;
using Zaldaren.Design;
using System.Reactive;
using System.Reactive.Disposables;
using System.Drawing.Drawing2D;

namespace ElbeLia.Storyboard
{
    public sealed partial class StoryBoardLine
    {
        /// <summary>
        /// Up-then-left scene route. It starts at fromitem's top right and ends at toitem's right
        /// centre, and needs the target to lie to the left of and above the start. If the
        /// horizontal gap is under HalfZoomedSpacing, the start moves right by that amount, but it
        /// must stay left of fromitem's right edge. Example: start (200,100), end (150,40), half
        /// spacing 60; the gap is 50, so the start becomes (260,100) and the corner is (260,40).
        /// </summary>
        bool TryDrawSceneUL(Graphics graphics)
        {
            var start_point = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.TopRightHorizontal);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
            // Rejects a target to the right of the start, and also one at the same height or below
            // it.
            if (start_point.X < end_point.X || start_point.Y <= end_point.Y)
                return false;
            if (start_point.X - end_point.X < storyboard.HalfZoomedSpacing)
            {
                start_point.X += storyboard.HalfZoomedSpacing;
                if (start_point.X >= fromitem.Location.Right)
                    return false;
            }
            // The corner shares the start's X and the end's Y, giving a vertical leg followed by a
            // horizontal leg.
            var corner_point = new Point(start_point.X, end_point.Y);
            var path_items = ItemsInPath(start_point, corner_point);
            if (path_items.Count > 0)
                return false;
            path_items = ItemsInPath(corner_point, end_point);
            if (path_items.Count > 0)
                return false;
            // Minimum length of the final horizontal leg: 5 units when Zoom is above 50, 9
            // otherwise. For example, a corner at X 160 with the end at X 152 is rejected at zoom
            // 40 (8 < 9) but accepted at zoom 60.
            var shortenbylinepointer = storyboard.Zoom > 50 ? 5 : 9;
            if (corner_point.X - end_point.X < shortenbylinepointer)
            {
                return false;
            }
            graphicspath.AddLine(start_point, corner_point);
            graphicspath.AddLine(corner_point, end_point);
            // Scene routes stroke directly with SceneBranchLinePen and skip DrawPath, so they
            // never get the active-line hover highlight.
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, end_point, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Right-then-up scene route. It runs from fromitem's right centre to toitem's bottom-left
        /// point, and needs the target to be right of and above the start. The corner sits at the
        /// end's X and the start's Y, so the horizontal leg comes first and the arrow points up
        /// into the target.
        /// </summary>
        bool TryDrawSceneRU(Graphics graphics)
        {
            var start_point = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomLeftHorizontal);
            if (start_point.X > end_point.X || start_point.Y <= end_point.Y)
                return false;
            var corner_point = new Point(end_point.X, start_point.Y);
            var path_items = ItemsInPath(start_point, corner_point);
            if (path_items.Count > 0)
                return false;
            path_items = ItemsInPath(corner_point, end_point);
            if (path_items.Count > 0)
                return false;
            graphicspath.AddLine(start_point, corner_point);
            graphicspath.AddLine(corner_point, end_point);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, end_point, StoryBoardArrowDirection.Up, SmallArrow);
            return true;
        }

        /// <summary>
        /// Up-then-right scene route. It runs from fromitem's top-left point to toitem's left
        /// centre, and needs the target to be right of and above the start. The vertical leg comes
        /// first, and the arrow points right into the target's left side.
        /// </summary>
        bool TryDrawSceneUR(Graphics graphics)
        {
            var start_point = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.TopLeftHorizontal);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftCenter);
            if (start_point.X > end_point.X || start_point.Y <= end_point.Y)
                return false;
            var corner_point = new Point(start_point.X, end_point.Y);
            var path_items = ItemsInPath(start_point, corner_point);
            if (path_items.Count > 0)
                return false;
            path_items = ItemsInPath(corner_point, end_point);
            if (path_items.Count > 0)
                return false;
            graphicspath.AddLine(start_point, corner_point);
            graphicspath.AddLine(corner_point, end_point);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, end_point, StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }

        /// <summary>
        /// Down-then-left scene route for a target that is left of and below the source, based on
        /// the items' Location rectangles. It first aims at toitem's right centre. If the vertical
        /// leg is blocked, it aims again at toitem's RightBottomVertical point, moving only the
        /// corner's Y. The route fails only when both vertical legs are blocked or the horizontal
        /// leg is blocked.
        /// </summary>
        bool TryDrawSceneDLSpecial(Graphics graphics)
        {
            if (fromitem.Location.Left < toitem.Location.Left || fromitem.Location.Top >= toitem.Location.Top)
                return false;
            var start_point = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomRightHorizontal);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
            var corner_point = new Point(start_point.X, end_point.Y);
            // This vertical-leg check passes 1 and false to ItemsInPath, unlike the default call
            // used for the horizontal leg below.
            var path_items = ItemsInPath(start_point, corner_point, 1, false);
            if (path_items.Count > 0)
            {
                end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightBottomVertical);
                // The corner keeps the start's X, so only its Y follows the new end point.
                corner_point.Y = end_point.Y;
                path_items = ItemsInPath(start_point, corner_point, 1, false);
                if (path_items.Count > 0)
                {
                    return false;
                }
            }
            path_items = ItemsInPath(corner_point, end_point);
            if (path_items.Count > 0)
                return false;
            graphicspath.AddLine(start_point, corner_point);
            graphicspath.AddLine(corner_point, end_point);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, end_point, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Plain down-then-left scene route from fromitem's bottom centre to toitem's right centre.
        /// It uses the same placement test as TryDrawSceneDLSpecial but has no second end point to
        /// fall back on.
        /// </summary>
        bool TryDrawSceneDL(Graphics graphics)
        {
            if (fromitem.Location.Left < toitem.Location.Left || fromitem.Location.Top >= toitem.Location.Top)
                return false;
            var start_point = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
            var corner_point = new Point(start_point.X, end_point.Y);
            var path_items = ItemsInPath(start_point, corner_point);
            if (path_items.Count > 0)
                return false;
            path_items = ItemsInPath(corner_point, end_point);
            if (path_items.Count > 0)
                return false;
            graphicspath.AddLine(start_point, corner_point);
            graphicspath.AddLine(corner_point, end_point);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, end_point, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Down-then-right scene route that ends at toitem's LeftTopVertical point. The corner is
        /// placed ZoomedSpacing left of the end, and the start is moved horizontally to the
        /// corner's X, so the first leg drops straight down from fromitem's bottom edge. Example:
        /// end X 300, spacing 40, corner X 260; fromitem spanning 200 to 280 accepts it, while one
        /// spanning 270 to 350 rejects it.
        /// </summary>
        bool TryDrawSceneDRSpecial(Graphics graphics)
        {
            if (fromitem.Location.Left > toitem.Location.Left || fromitem.Location.Top >= toitem.Location.Top)
                return false;
            var start_point = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomLeft);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
            var corner_point = new Point(end_point.X - storyboard.ZoomedSpacing, end_point.Y);
            // The vertical leg must leave from within fromitem's horizontal span; otherwise it
            // would start beside the item.
            if (corner_point.X < fromitem.Location.Left || corner_point.X > fromitem.Location.Right)
                return false;
            start_point.X = corner_point.X;
            var path_items = ItemsInPath(start_point, corner_point);
            if (path_items.Count > 0)
                return false;
            path_items = ItemsInPath(corner_point, end_point);
            if (path_items.Count > 0)
                return false;
            graphicspath.AddLine(start_point, corner_point);
            graphicspath.AddLine(corner_point, end_point);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, end_point, StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }

        /// <summary>
        /// Plain down-then-right scene route from fromitem's bottom centre to toitem's left centre.
        /// It requires the target to be to the right of the source, judged by left edges, and
        /// strictly lower, judged by top edges.
        /// </summary>
        bool TryDrawSceneDR(Graphics graphics)
        {
            if (fromitem.Location.Left > toitem.Location.Left || fromitem.Location.Top >= toitem.Location.Top)
                return false;
            var start_point = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftCenter);
            var corner_point = new Point(start_point.X, end_point.Y);
            var path_items = ItemsInPath(start_point, corner_point);
            if (path_items.Count > 0)
                return false;
            path_items = ItemsInPath(corner_point, end_point);
            if (path_items.Count > 0)
                return false;
            graphicspath.AddLine(start_point, corner_point);
            graphicspath.AddLine(corner_point, end_point);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, end_point, StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }

        /// <summary>
        /// Three-leg scene route: left out of fromitem by ZoomedSpacing, vertically to the target's
        /// centre height, then horizontally to toitem's right centre. It is rejected only when the
        /// source's top is below the target's top. There is no left/right test, so the final leg
        /// may run either way.
        /// </summary>
        bool TryDrawSceneLDR(Graphics graphics)
        {
            if (fromitem.Location.Top > toitem.Location.Top)
            {
                return false;
            }
            var start_point = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftCenter);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
            var corner_point1 = new Point(start_point.X - storyboard.ZoomedSpacing, start_point.Y);
            var path_items = ItemsInPath(start_point, corner_point1);
            if (path_items.Count > 0)
                return false;
            var corner_point2 = new Point(corner_point1.X, end_point.Y);
            path_items = ItemsInPath(corner_point1, corner_point2);
            if (path_items.Count > 0)
                return false;
            path_items = ItemsInPath(corner_point2, end_point);
            if (path_items.Count > 0)
                return false;
            graphicspath.AddLine(start_point, corner_point1);
            graphicspath.AddLine(corner_point1, corner_point2);
            graphicspath.AddLine(corner_point2, end_point);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, end_point, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Scene route from fromitem's bottom centre to toitem's top centre. It uses a horizontal
        /// jog at half the vertical distance. Example: start Y 100 and end Y 180 give a jog at Y
        /// 140. The end must be strictly below the start.
        /// </summary>
        bool TryDrawSceneLorRD(Graphics graphics)
        {
            if (fromitem.Location.Top > toitem.Location.Top)
            {
                return false;
            }
            var start_point = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopCenter);
            if (start_point.Y >= end_point.Y)
            {
                return false;
            }
            var corner_point1 = new Point(start_point.X, start_point.Y + (end_point.Y - start_point.Y) / 2);
            var path_items = ItemsInPath(start_point, corner_point1);
            if (path_items.Count > 0)
                return false;
            // The obstacle test runs from corner_point1 directly to end_point. corner_point2 is
            // derived only afterwards, for the drawn path.
            path_items = ItemsInPath(corner_point1, end_point);
            if (path_items.Count > 0)
                return false;
            var corner_point2 = new Point(end_point.X, corner_point1.Y);
            graphicspath.AddLine(start_point, corner_point1);
            graphicspath.AddLine(corner_point1, corner_point2);
            graphicspath.AddLine(corner_point2, end_point);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, end_point, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        /// <summary>
        /// Strokes graphicspath with the branch line pen. When this line is the active one, it
        /// first draws a hover outline underneath it, so the normal stroke stays on top.
        /// </summary>
        void DrawPath(Graphics graphics)
        {
            if (ReferenceEquals(this, activeline))
            {
                // Widening happens on a clone disposed by the using block, so the shared
                // graphicspath keeps its plain line shape.
                using (GraphicsPath gpath = (GraphicsPath)this.graphicspath.Clone())
                {
                    // Widen is applied only when the path has at least two points and its first
                    // two points differ. Otherwise the unwidened clone is stroked with whatever
                    // width hoverpen already has.
                    if (gpath.PointCount >= 2 && gpath.PathPoints[0] != gpath.PathPoints[1])
                    {
                        // A line whose FromItem and ToItem are the same object gets a 2-wide
                        // outline; every other line gets 5.
                        hoverpen.Width = ReferenceEquals(this.FromItem, this.ToItem) ? 2 : 5;
                        gpath.Widen(hoverpen);
                    }
                    graphics.DrawPath(hoverpen, gpath);
                }
            }

            graphics.DrawPath(StoryBoardConstants.BranchLinePen, this.graphicspath);
        }

        /// <summary>
        /// Straight horizontal route from the next free point on fromitem's right-top side toward
        /// toitem's left-top connection point. The end is forced to the start's height. When force
        /// is false, a start below toitem's Bottom is also rejected. Every failure hands nextpoint
        /// to RemoveTriedPoint.
        /// </summary>
        bool TryDrawR(Graphics graphics, bool shortlines, bool force = true)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
            if (!force)
            {
                if (start_point.Y > toitem.Bottom)
                {
                    RemoveTriedPoint(fromitem, nextpoint);
                    return false;
                }
            }

            // Only the end's X is taken from toitem, which keeps the line horizontal at the
            // start's Y.
            end_point.Y = start_point.Y;
            if (end_point.X < start_point.X)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                return false;
            }
            var path_items = ItemsInPath(start_point, end_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                return false;
            }
            // Both ends move outward by a quarter of the unzoomed HalfSpacing constant: the start
            // moves left and the end moves right. Example: HalfSpacing 20 moves each end by 10.
            start_point.X -= StoryBoardConstants.HalfSpacing / 2;
            end_point.X += StoryBoardConstants.HalfSpacing / 2;
            graphicspath.AddLine(start_point, end_point);
            var arrowpoint = end_point;
            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }

        /// <summary>
        /// Down-then-left route from a free bottom-left point on fromitem to a free right-side
        /// point on toitem. The corner must not land on a scene other than fromitem's parent, and
        /// the end must not be right of the start. Both obtained points go to RemoveTriedPoint on
        /// any failure.
        /// </summary>
        bool TryDrawDLSpecial(Graphics graphics)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.BottomLeft);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var tonextpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.Right);
            var end_point = new Point(tonextpoint.X, tonextpoint.Y);
            var check_point = new Point(start_point.X, end_point.Y);
            var item = GetItemAtPoint(check_point);
            if ((item != null && item.IsScene && !Guid.Equals(item.Guid, fromitem.ParentGuid)) ||
                end_point.X > start_point.X)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            var path_items = ItemsInPath(start_point, check_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            path_items = ItemsInPath(check_point, end_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }

            var arrowpoint = end_point;
            graphicspath.AddLine(start_point, check_point);
            graphicspath.AddLine(check_point, end_point);
            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Straight leftward route between items whose Top values are equal, from a free left-top
        /// point to toitem's right-top point at the same Y. With shortlines, only a stub of
        /// HalfZoomedSpacing is drawn, and the arrow sits at the stub's tip instead of at the
        /// target.
        /// </summary>
        bool TryDrawL(Graphics graphics, bool shortlines)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var end_point = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightTopVertical);
            if (fromitem.Top != toitem.Top)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                return false;
            }
            end_point.Y = start_point.Y;
            if (end_point.X > start_point.X)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                return false;
            }
            var path_items = ItemsInPath(start_point, end_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                return false;
            }
            var arrowpoint = end_point;
            if (shortlines)
            {
                arrowpoint = new Point(start_point.X - storyboard.HalfZoomedSpacing, start_point.Y);
                graphicspath.AddLine(start_point, arrowpoint);
            }
            else
            {
                graphicspath.AddLine(start_point, end_point);
            }
            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Left, down, left route. The vertical leg sits at end.X + ZoomedSpacing + nextpoint.Width
        /// × HalfZoomedSpacing on the start's row. Example: end X 100, spacing 40, width 2, half 20
        /// gives X 180. A scene whose right edge is exactly there pushes the leg 40 further out.
        /// Any other item at that point, or a leg right of the start, fails the route.
        /// </summary>
        bool TryDrawLDL(Graphics graphics, bool shortlines)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var tonextpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightTop);
            var end_point = new Point(tonextpoint.X, tonextpoint.Y);
            var check_point = new Point(end_point.X + storyboard.ZoomedSpacing + (nextpoint.Width * storyboard.HalfZoomedSpacing), start_point.Y);
            var item = GetItemAtPoint(check_point);
            if (item != null && item.IsScene && item.Right == check_point.X)
            {
                // if its at the end of the scene line then move over a bit
                check_point.X += storyboard.ZoomedSpacing;
                // Clearing item lets the scene edge case pass the item test below.
                item = null;
            }

            Point check_point2 = check_point;
            if (item != null || check_point.X > start_point.X)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            var path_items = ItemsInPath(start_point, check_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            // check_point2 is the bottom of the vertical leg, at the end's height. The final
            // horizontal leg to end_point has no ItemsInPath test of its own.
            check_point2.Y = end_point.Y;
            path_items = ItemsInPath(check_point, check_point2);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }

            var arrowpoint = end_point;
            if (shortlines)
            {
                arrowpoint = new Point(start_point.X - storyboard.HalfZoomedSpacing, start_point.Y);
                graphicspath.AddLine(start_point, arrowpoint);
            }
            else
            {
                graphicspath.AddLine(start_point, check_point);
                graphicspath.AddLine(check_point, check_point2);
                graphicspath.AddLine(check_point2, end_point);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Up-then-around route into a free right-top point of toitem. The vertical column starts
        /// ZoomedSpacing right of the end, and unlike the other routes, a scene item must be
        /// present at that point or the route fails. The column is then moved right until clear. A
        /// horizontal level above any item over the start is found, and the legs are joined.
        /// </summary>
        bool TryDrawURDL(Graphics graphics, bool shortlines)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopRight);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var tonextpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightTop);
            var end_point = new Point(tonextpoint.X, tonextpoint.Y);
            var check_point = new Point(end_point.X + storyboard.ZoomedSpacing, end_point.Y);
            var item = GetItemAtPoint(check_point);
            if (item != null && item.IsScene)
            {
                if (item.Right == check_point.X)
                {
                    check_point.X += storyboard.HalfZoomedSpacing;
                }
                item = null;
            }
            else
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }

            // The counter i is shared by the three loops below and is not reset before the last
            // one. Climbing steps therefore use up part of the later allowance of more than 10
            // column shifts. Example: 5 climbs leave 6 shifts.
            int i = 0;
            var checkpathpoint = new Point(check_point.X, start_point.Y);
            // Each retry moves the column right by HalfZoomedSpacing and tests it from the end's
            // row to the start's row. The route gives up after the 11th blocked attempt.
            var path_items = ItemsInPath(check_point, checkpathpoint);
            while (path_items.Count > 0)
            {
                check_point.X += storyboard.HalfZoomedSpacing;
                checkpathpoint.X = check_point.X;
                path_items = ItemsInPath(check_point, checkpathpoint);
                i++;
                if (i > 10)
                {
                    RemoveTriedPoint(fromitem, nextpoint);
                    RemoveTriedPoint(toitem, tonextpoint);
                    return false;
                }
            }

            // get up above any lines
            var itemcheckpoint = new Point(start_point.X, start_point.Y);
            item = GetItemAtPoint(itemcheckpoint);
            i = 0;
            // Climbs upward from the start in HalfZoomedSpacing steps until GetItemAtPoint returns
            // null. It fails on the 20th step.
            while (item != null)
            {
                itemcheckpoint.Y -= storyboard.HalfZoomedSpacing;
                item = GetItemAtPoint(itemcheckpoint);
                i++;
                if (i >= 20)
                {
                    RemoveTriedPoint(fromitem, nextpoint);
                    RemoveTriedPoint(toitem, tonextpoint);
                    return false;
                }
            }

            // The column is tested again, now up to the climbed height instead of the start's row.
            checkpathpoint.Y = itemcheckpoint.Y;
            path_items = ItemsInPath(check_point, checkpathpoint);
            while (path_items.Count > 0)
            {
                check_point.X += storyboard.HalfZoomedSpacing;
                checkpathpoint.X = check_point.X;
                path_items = ItemsInPath(check_point, checkpathpoint);
                i++;
                if (i > 10)
                {
                    RemoveTriedPoint(fromitem, nextpoint);
                    RemoveTriedPoint(toitem, tonextpoint);
                    return false;
                }
            }
            checkpathpoint.Y = itemcheckpoint.Y;
            // Tests the horizontal top leg, which runs from above the start across to the column.
            path_items = ItemsInPath(itemcheckpoint, checkpathpoint);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }

            var arrowpoint = end_point;
            if (shortlines)
            {
                arrowpoint = new Point(start_point.X, start_point.Y - storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(start_point, arrowpoint);
            }
            else
            {
                // The legs are added beginning at end_point and ending at start_point, the reverse
                // of the order in which they were found.
                graphicspath.AddLine(end_point, check_point);
                graphicspath.AddLine(check_point, checkpathpoint);
                graphicspath.AddLine(checkpathpoint, itemcheckpoint);
                graphicspath.AddLine(itemcheckpoint, start_point);
            }
            DrawPath(graphics);
            // The arrow points up at the stub above the start with shortlines, and left into the
            // target otherwise.
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, shortlines ? StoryBoardArrowDirection.Up : StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Right, down, right route, the mirror of TryDrawLDL. The column sits at start.X +
        /// ZoomedSpacing + nextpoint.Width × HalfZoomedSpacing. A scene at that point is tolerated,
        /// and the column is shifted by HalfZoomedSpacing when it lies exactly on the scene's right
        /// edge. All three legs are tested, and the end must not be left of the column.
        /// </summary>
        bool TryDrawRDR(Graphics graphics, bool shortlines)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var tonextpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftTop);
            var end_point = new Point(tonextpoint.X, tonextpoint.Y);
            var check_point = new Point(start_point.X + storyboard.ZoomedSpacing + (nextpoint.Width * storyboard.HalfZoomedSpacing), start_point.Y);
            var item = GetItemAtPoint(check_point);
            if (item != null && item.IsScene)
            {
                if (item.Right == check_point.X)
                {
                    check_point.X += storyboard.HalfZoomedSpacing;
                }
                item = null;
            }

            Point check_point2 = check_point;
            // This is true only when the item found is not a scene, because any scene item was set
            // to null above.
            if (item != null)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            var path_items = ItemsInPath(start_point, check_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }

            check_point2.Y = end_point.Y;
            path_items = ItemsInPath(check_point, check_point2);
            if (path_items.Count > 0 || end_point.X < check_point2.X)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            path_items = ItemsInPath(check_point2, end_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }

            var arrowpoint = end_point;
            if (shortlines)
            {
                arrowpoint = new Point(start_point.X + storyboard.HalfZoomedSpacing, start_point.Y);
                graphicspath.AddLine(start_point, arrowpoint);
            }
            else
            {
                graphicspath.AddLine(start_point, check_point);
                graphicspath.AddLine(check_point, check_point2);
                graphicspath.AddLine(check_point2, end_point);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }

        /// <summary>
        /// Left, down, left route from a free left-bottom point of fromitem, with the column
        /// halfway between start and end. Example: start X 300 and end X 100 put it at 200, and odd
        /// gaps truncate by integer division. Any item at the column's top, not only a scene, fails
        /// the route.
        /// </summary>
        bool TryDrawSplitLDL(Graphics graphics, bool shortlines)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftBottom);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var tonextpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightTop);
            var end_point = new Point(tonextpoint.X, tonextpoint.Y);
            var check_point = new Point(start_point.X - ((start_point.X - end_point.X) / 2), start_point.Y);
            var check_point2 = check_point;
            if (GetItemAtPoint(check_point) != null || end_point.X > start_point.X)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            var path_items = ItemsInPath(start_point, check_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            check_point2.Y = end_point.Y;
            path_items = ItemsInPath(check_point, check_point2);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }

            var arrowpoint = end_point;
            if (shortlines)
            {
                arrowpoint = new Point(start_point.X - storyboard.HalfZoomedSpacing, start_point.Y);
                graphicspath.AddLine(start_point, arrowpoint);
            }
            else
            {
                graphicspath.AddLine(start_point, check_point);
                graphicspath.AddLine(check_point, check_point2);
                graphicspath.AddLine(check_point2, end_point);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Uses fromitem's left side with toitem's TopRight side as the destination.
        /// </summary>
        bool TryDrawLD(Graphics graphics, bool shortlines)
        {
            return TryDrawLD(graphics, StoryBoardUsedPointSide.TopRight, shortlines);
        }

        /// <summary>
        /// Left-then-down route ending on destpoint of toitem, with the arrow pointing down. A
        /// start at the same X as the end is rejected. A start slightly left of the end is allowed
        /// only within HalfZoomedSpacing. In that case the corner moves HalfZoomedSpacing left of
        /// the start and the end is pulled to the corner's X, so the drop stays vertical.
        /// </summary>
        bool TryDrawLD(Graphics graphics, StoryBoardUsedPointSide destpoint, bool shortlines)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var tonextpoint = GetNextUnusedPoint(toitem, destpoint);
            var end_point = new Point(tonextpoint.X, tonextpoint.Y);
            if (start_point.X == end_point.X)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            var check_point = new Point(end_point.X, start_point.Y);
            if (start_point.X < end_point.X)
            {
                // Example: start X 100, end X 110, half spacing 20. Since 90 is not greater than
                // 100, the route continues with the corner and the end both at X 80.
                if(end_point.X - storyboard.HalfZoomedSpacing > start_point.X)
                {
                    RemoveTriedPoint(fromitem, nextpoint);
                    RemoveTriedPoint(toitem, tonextpoint);
                    return false;
                }
                check_point = new Point(start_point.X - storyboard.HalfZoomedSpacing, start_point.Y);
                end_point.X = check_point.X;
            }
            var item = GetItemAtPoint(check_point);
            // Only fromitem's parent scene may occupy the corner. If the corner is exactly on that
            // scene's left edge, it moves ZoomedSpacing further left, and the end follows so the
            // drop stays vertical.
            if (item != null && item.IsScene && Guid.Equals(item.Guid, fromitem.ParentGuid))
            {
                if (check_point.X == item.Left)
                    check_point.X -= storyboard.ZoomedSpacing;
                item = null;
                end_point.X = check_point.X;
            }
            // The corner must not end up left of toitem's left edge.
            if (check_point.X < toitem.Left)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            if (item == null)
            {
                var path_items = ItemsInPath(start_point, check_point);
                if (path_items.Count > 0)
                {
                    RemoveTriedPoint(fromitem, nextpoint);
                    RemoveTriedPoint(toitem, tonextpoint);
                    return false;
                }
                path_items = ItemsInPath(check_point, end_point);
                if (path_items.Count > 0)
                {
                    RemoveTriedPoint(fromitem, nextpoint);
                    RemoveTriedPoint(toitem, tonextpoint);
                    return false;
                }

                var arrowpoint = end_point;
                graphicspath.AddLine(start_point, check_point);
                graphicspath.AddLine(check_point, end_point);
                DrawPath(graphics);
                DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.Down, SmallArrow);
                return true;
            }

            // This is reached when an item other than fromitem's parent scene sits at the corner.
            RemoveTriedPoint(fromitem, nextpoint);
            RemoveTriedPoint(toitem, tonextpoint);
            return false;
        }

        /// <summary>
        /// Down-then-right route from a free bottom-left point of fromitem to a free left-bottom
        /// point of toitem. Only the two legs are tested, with no GetItemAtPoint test at the
        /// corner. The arrow points down at the stub with shortlines, and right otherwise.
        /// </summary>
        bool TryDrawDR(Graphics graphics, bool shortlines)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.BottomLeft);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var tonextpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftBottom);
            var end_point = new Point(tonextpoint.X, tonextpoint.Y);
            var check_point = new Point(start_point.X, end_point.Y);
            var path_items = ItemsInPath(start_point, check_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            path_items = ItemsInPath(check_point, end_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }

            var arrowpoint = end_point;
            if (shortlines)
            {
                arrowpoint = new Point(start_point.X, start_point.Y + storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(start_point, arrowpoint);
            }
            else
            {
                graphicspath.AddLine(start_point, check_point);
                graphicspath.AddLine(check_point, end_point);
            }
            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, shortlines ? StoryBoardArrowDirection.Down : StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }

        /// <summary>
        /// Down-then-left route from a free bottom-left point of fromitem to a free right-top point
        /// of toitem. A scene at the corner other than fromitem's parent fails it. Unlike
        /// TryDrawDLSpecial, there is no test that the end lies left of the start.
        /// </summary>
        bool TryDrawDL(Graphics graphics, bool shortlines)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.BottomLeft);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var tonextpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightTop);
            var end_point = new Point(tonextpoint.X, tonextpoint.Y);
            var check_point = new Point(start_point.X, end_point.Y);
            var item = GetItemAtPoint(check_point);
            if (item != null && item.IsScene && !Guid.Equals(item.Guid, fromitem.ParentGuid))
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            var path_items = ItemsInPath(start_point, check_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }
            path_items = ItemsInPath(check_point, end_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(fromitem, nextpoint);
                RemoveTriedPoint(toitem, tonextpoint);
                return false;
            }

            var arrowpoint = end_point;
            if (shortlines)
            {
                arrowpoint = new Point(start_point.X, start_point.Y + storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(start_point, arrowpoint);
            }
            else
            {
                graphicspath.AddLine(start_point, check_point);
                graphicspath.AddLine(check_point, end_point);
            }
            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, shortlines ? StoryBoardArrowDirection.Down : StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Down, across, up route from a free bottom-left point of fromitem into a free
        /// bottom-right point of toitem. It requires the end not to be lower than the start. The
        /// horizontal leg lies ZoomedSpacing + nextpoint.Width × HalfZoomedSpacing below the start.
        /// Example: start Y 200, spacing 40, width 1, half 20 gives Y 260.
        /// </summary>
        bool TryDrawDLU(Graphics graphics, bool shortlines)
        {
            var nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.BottomLeft);
            var start_point = new Point(nextpoint.X, nextpoint.Y);
            var tonextpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.BottomRight);
            var end_point = new Point(tonextpoint.X, tonextpoint.Y);
            if (end_point.Y > start_point.Y)
            {
                RemoveTriedPoint(toitem, tonextpoint);
                RemoveTriedPoint(fromitem, nextpoint);
                return false;
            }
            var check_point = new Point(start_point.X, start_point.Y + storyboard.ZoomedSpacing);
            check_point.Y += nextpoint.Width * storyboard.HalfZoomedSpacing;
            // When IsCloseToBoundry reports the leg's corner point, the leg drops a further
            // HalfZoomedSpacing.
            if (IsCloseToBoundry(check_point))
            {
                check_point.Y += storyboard.HalfZoomedSpacing;
            }
            var check_point2 = new Point(end_point.X, check_point.Y);
            // Only the horizontal leg and the final upward leg are tested. The first drop from
            // start_point to check_point has no ItemsInPath test.
            var path_items = ItemsInPath(check_point2, check_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(toitem, tonextpoint);
                RemoveTriedPoint(fromitem, nextpoint);
                return false;
            }
            path_items = ItemsInPath(check_point2, end_point);
            if (path_items.Count > 0)
            {
                RemoveTriedPoint(toitem, tonextpoint);
                RemoveTriedPoint(fromitem, nextpoint);
                return false;
            }

            var arrowpoint = end_point;
            if (shortlines)
            {
                arrowpoint = new Point(start_point.X, start_point.Y + storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(start_point, arrowpoint);
            }
            else
            {
                graphicspath.AddLine(start_point, check_point);
                graphicspath.AddLine(check_point, check_point2);
                graphicspath.AddLine(check_point2, end_point);
            }

            DrawPath(graphics);
            // The arrow points down at the stub with shortlines, and up into the target's bottom
            // otherwise.
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, shortlines ? StoryBoardArrowDirection.Down : StoryBoardArrowDirection.Up, SmallArrow);
            return true;
        }
    }
}
