/*
 * Attempts to draw one storyboard line from fromitem to toitem as a route of straight horizontal
 * and vertical segments, each Try method testing one route shape. Each method computes its end
 * points and bend points, and rejects the shape with false when an item sits on a bend or along a
 * segment it tests. Otherwise it appends the segments to the shared graphicspath, strokes it and
 * draws an arrowhead. Every rejection happens before any segment is added, so a false result means
 * this method drew nothing. Routes that reserve points through GetNextUnusedPoint release both
 * with RemoveTriedPoint before returning false, while the scene routes use fixed connection points
 * and SceneBranchLinePen.
 */
using System;
using Zaldaren.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Storyboard;

public sealed partial class StoryBoardLine : CollectionItem, INonSerializable
{
    /// <summary>
    /// Routes down from the source's bottom-left point, across to a column right of the
    /// destination, then up and left into the destination's right-top point; the four corners are
    /// bendp1, bendp3 and bendp2.
    /// </summary>
    private bool TryDrawDLUL(Graphics graphics, bool shortlines)
    {
        // Only X and Y of the returned rectangle mark the anchor; its Width is used below as a
        // multiplier that pushes the bends further out.
        var sourcepoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.BottomLeft);
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);
        var destinationpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightTop);
        var dictinationpointlocation = new Point(destinationpoint.X, destinationpoint.Y);
        // Worked example: source at (100,200), ZoomedSpacing 20, HalfZoomedSpacing 10 and Width 2
        // give bendp1 = (100, 200+20+20) = (100,240).
        var bendp1 = new Point(sourcepointlocation.X, sourcepointlocation.Y + storyboard.ZoomedSpacing+sourcepoint.Width*storyboard.HalfZoomedSpacing);
        var item = GetItemAtPoint(bendp1);
        // #1 045 - the bend should go under a toplevel scene and not have a dind
        if (item is { IsScene: true } && item.Guid == fromitem.ParentGuid)
        {
            // When the bend lies exactly on the bottom edge of the source's parent scene, it is
            // pushed one more spacing down so the horizontal run does not follow that edge.
            if (item.Bottom == bendp1.Y)
                bendp1.Y += storyboard.ZoomedSpacing;
            // Clearing item lets the source's own parent scene pass the blocking test below, so
            // only other items reject the route.
            item = null;
        }
        if (item != null)
        {
            // The two reserved points are released together on this and each later rejection,
            // always before graphicspath is touched.
            RemoveTriedPoint(fromitem, sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        // See #285
        if( IsCloseToBoundry(bendp1))
        {
            // This shift comes after the GetItemAtPoint test, so the moved bend is checked only by
            // the segment test that follows.
            bendp1.Y += storyboard.HalfZoomedSpacing;
        }
        if (ItemsInPath(sourcepointlocation, bendp1).Count > 0)
        {
            RemoveTriedPoint(fromitem, sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }

        // bendp2 starts one ZoomedSpacing right of the destination point, on the destination's
        // height, so the last leg runs leftwards into it.
        var bendp2 = new Point(dictinationpointlocation.X+storyboard.ZoomedSpacing, dictinationpointlocation.Y);
        item = GetItemAtPoint(bendp2);
        // #1 045 - the bend should go under a toplevel scene and not have a dind
        if (item is { IsScene: true } && item.Guid == toitem.ParentGuid)
        {
            // Same rule as for bendp1, mirrored: a bend exactly on the right edge of the
            // destination's parent scene is pushed one more spacing right.
            if (item.Right == bendp2.X)
                bendp2.X += storyboard.ZoomedSpacing;
            item = null;
        }
        // Move the line to fit inside the usable points
        bendp2.X +=  sourcepoint.Width* storyboard.HalfZoomedSpacing;
        if (item != null)
        {
            RemoveTriedPoint(fromitem, sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        // bendp3 joins the horizontal run at bendp1's height to the vertical rise at bendp2's X.
        // The legs bendp1 to bendp3 and bendp3 to bendp2 are tested; the final leftward leg into
        // the destination is not.
        var bendp3 =new Point(bendp2.X, bendp1.Y);
        var bendpItems = ItemsInPath(bendp1, bendp3);
        if (bendpItems.Count > 0)
        {
            RemoveTriedPoint(fromitem, sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        bendpItems = ItemsInPath(bendp3, bendp2);
        if (bendpItems.Count > 0)
        {
            RemoveTriedPoint(fromitem, sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }

        var arrowP = dictinationpointlocation;
        // With shortlines the whole route must still pass every test above, but only a stub of
        // HalfZoomedSpacing straight down from the source is drawn, and the arrow sits at the
        // stub's end.
        if (shortlines)
        {
            arrowP = new Point(sourcepointlocation.X, sourcepointlocation.Y + storyboard.HalfZoomedSpacing);
            this.graphicspath.AddLine(sourcepointlocation, arrowP);
        }
        else
        {
            this.graphicspath.AddLine(sourcepointlocation, bendp1);
            this.graphicspath.AddLine(bendp1, bendp3);
            this.graphicspath.AddLine(bendp3, bendp2);
            this.graphicspath.AddLine(bendp2, dictinationpointlocation);
        }

        this.DrawPath(graphics);
        // The arrow points Down at the stub end in short mode and ToLeft at the destination
        // otherwise, matching the direction of the last segment drawn.
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowP, shortlines ? StoryBoardArrowDirection.Down : StoryBoardArrowDirection.ToLeft, SmallArrow);
        return true;
    }

    /// <summary>
    /// Routes up from the source's top-left point to the destination's height, then right into its
    /// left-bottom point, with a single corner at ypoint.
    /// </summary>
    private bool TryDrawTLUR(Graphics graphics, bool shortlines)
    {
        var sourcepoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);
        var destinationpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftBottom);
        var dictinationpointlocation = new Point(destinationpoint.X, destinationpoint.Y);
        var ypoint = new Point(sourcepointlocation.X, dictinationpointlocation.Y);
        var item = GetItemAtPoint(ypoint);
        // Fix #030
        var sceneguid = fromitem.IsScene ? fromitem.Guid : fromitem.ParentGuid;
        if (item is { IsScene: true } && item.Guid == sceneguid)
        {
            item = null;
        }
        // Any other item at the corner skips this block and ends in the release and false at the
        // end of the method.
        if (item == null)
        {
            if (ItemsInPath(sourcepointlocation, ypoint).Count > 0)
            {
                RemoveTriedPoint(fromitem, sourcepoint);
                RemoveTriedPoint(toitem, destinationpoint);
                return false;
            }

            if (ItemsInPath(ypoint, dictinationpointlocation).Count > 0)
            {
                RemoveTriedPoint(fromitem, sourcepoint);
                RemoveTriedPoint(toitem, destinationpoint);
                return false;
            }

            if (shortlines)
                sourcepointlocation.X -= (sourcepoint.Width + 1) * storyboard.HalfZoomedSpacing;

            var arrowP = dictinationpointlocation;
            if (shortlines)
            {
                arrowP = new Point(sourcepointlocation.X, sourcepointlocation.Y - storyboard.HalfZoomedSpacing);
                this.graphicspath.AddLine(sourcepointlocation, arrowP);
            }
            else
            {
                this.graphicspath.AddLine(sourcepointlocation, ypoint);
                this.graphicspath.AddLine(ypoint, dictinationpointlocation);
            }
            this.DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowP, shortlines ? StoryBoardArrowDirection.Up : StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }

        // Reached only when the corner is covered by an item other than the source's own scene.
        RemoveTriedPoint(fromitem, sourcepoint);
        RemoveTriedPoint(toitem, destinationpoint);
        return false;
    }

    /// <summary>
    /// Routes up one ZoomedSpacing from the source, left past the left edge of the items rectangle,
    /// vertically to the destination's height, then right into its left-top point.
    /// </summary>
    private bool TryDrawUWideLDR(Graphics graphics)
    {
        var sourcepoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);
        var destinationpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftTop);
        var dictinationpointlocation = new Point(destinationpoint.X, destinationpoint.Y);
        // Fix #056
        var rect = storyboard.ItemsRect(true);
        var p1 = new Point(sourcepointlocation.X, sourcepointlocation.Y - storyboard.ZoomedSpacing);
        // Example: rect.Left 40 and ZoomedSpacing 20 put the outer vertical leg at X = 20.
        var p2 = new Point(rect.Left - storyboard.ZoomedSpacing, p1.Y);
        var p3 = new Point(p2.X, dictinationpointlocation.Y);
        // Only three legs are tested; the vertical leg p2 to p3 runs at rect.Left minus
        // ZoomedSpacing, outside the rectangle, and is not checked.
        if (this.ItemsInPath(sourcepointlocation, p1).Count != 0 || this.ItemsInPath(p1, p2).Count != 0 ||
            this.ItemsInPath(p3, dictinationpointlocation).Count != 0)
        {
            this.RemoveTriedPoint(fromitem, sourcepoint);
            this.RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        graphicspath.AddLine(sourcepointlocation, p1);
        graphicspath.AddLine(p1, p2);
        graphicspath.AddLine(p2, p3);
        graphicspath.AddLine(p3, dictinationpointlocation);
        DrawPath(graphics);
        // This shape has no shortlines variant; the full route is always drawn, ending with a
        // rightward arrow.
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, dictinationpointlocation, StoryBoardArrowDirection.ToRight, SmallArrow);
        return true;
    }

    /// <summary>
    /// Takes bottom points on both items, drops below the items rectangle, runs across, and rises
    /// into the destination's bottom point.
    /// </summary>
    private bool TryDrawDWideRU(Graphics graphics)
    {
        var sourcepoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom);
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);
        var destinationpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.Bottom);
        var dictinationpointlocation = new Point(destinationpoint.X, destinationpoint.Y);
        // Fix #057
        var rect = storyboard.ItemsRect(true);
        // Example: rect.Bottom 500 and HalfZoomedSpacing 10 put the horizontal run at Y = 510.
        var p1 = new Point(sourcepointlocation.X, rect.Bottom + storyboard.HalfZoomedSpacing);
        var p2 = new Point(dictinationpointlocation.X, p1.Y);
        // The horizontal run below the rectangle is not tested; the rising leg is tested from the
        // destination toward p2.
        if (this.ItemsInPath(sourcepointlocation, p1).Count != 0 || this.ItemsInPath(dictinationpointlocation, p2).Count != 0)
        {
            this.RemoveTriedPoint(fromitem, sourcepoint);
            this.RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        graphicspath.AddLine(sourcepointlocation, p1);
        graphicspath.AddLine(p1, p2);
        graphicspath.AddLine(p2, dictinationpointlocation);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, dictinationpointlocation, StoryBoardArrowDirection.Up, SmallArrow);
        return true;
    }

    /// <summary>
    /// Line from the left top of the source, around the left of all items, to the left bottom of the destination
    /// </summary>
    /// <param name="graphics"></param>
    /// <returns></returns>
    private bool TryDrawWideLWideUR(Graphics graphics)
    {
        // Leaves the source's left-top point horizontally to one ZoomedSpacing left of the items
        // rectangle, runs vertically, then enters the destination's left-bottom point from the
        // left. The outer vertical leg bendp1 to bendp2 is not tested.
        var sourcepoint = GetNextUnusedPoint(fromitem,StoryBoardUsedPointSide.LeftTop );
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);
        var destinationpoint = GetNextUnusedPoint( toitem, StoryBoardUsedPointSide.LeftBottom);
        var dictinationpointlocation = new Point(destinationpoint.X, destinationpoint.Y);
        var rect = this.storyboard.ItemsRect(true);
        var bendp1 = new Point(rect.Left - this.storyboard.ZoomedSpacing, sourcepointlocation.Y);
        var bendp2 = new Point(bendp1.X, dictinationpointlocation.Y);
        if (this.ItemsInPath(sourcepointlocation, bendp1).Count != 0 || this.ItemsInPath(bendp2, dictinationpointlocation).Count != 0)
        {
            this.RemoveTriedPoint(fromitem, sourcepoint);
            this.RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        graphicspath.AddLine(sourcepointlocation, bendp1);
        graphicspath.AddLine(bendp1, bendp2);
        graphicspath.AddLine(bendp2, dictinationpointlocation);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, dictinationpointlocation, StoryBoardArrowDirection.ToRight, SmallArrow);
        return true;
    }

    /// <summary>
    /// Same shape as TryDrawDWideRU, but the run drops a full ZoomedSpacing below the items
    /// rectangle and all three legs are tested.
    /// </summary>
    private bool TryDrawWideDLU(Graphics graphics)
    {
        var sourcepoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom );
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);
        var destinationpoint = GetNextUnusedPoint( toitem, StoryBoardUsedPointSide.Bottom);
        var dictinationpointlocation = new Point(destinationpoint.X, destinationpoint.Y);
        var rect = this.storyboard.ItemsRect(true);
        // Example: rect.Bottom 500 and ZoomedSpacing 20 place both bends at Y = 520.
        var bendp1 = new Point(sourcepointlocation.X, rect.Bottom + storyboard.ZoomedSpacing);
        var bendp2 = new Point(dictinationpointlocation.X, bendp1.Y);
        if (this.ItemsInPath(sourcepointlocation, bendp1).Count != 0
            || this.ItemsInPath(bendp1, bendp2).Count != 0
            || this.ItemsInPath(bendp2, dictinationpointlocation).Count != 0)
        {
            // This rejection hands both reserved points back so later lines can reuse them.
            this.RemoveTriedPoint(fromitem, sourcepoint);
            this.RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        graphicspath.AddLine(sourcepointlocation, bendp1);
        graphicspath.AddLine(bendp1, bendp2);
        graphicspath.AddLine(bendp2,dictinationpointlocation );
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, dictinationpointlocation, StoryBoardArrowDirection.Up, SmallArrow);
        return true;
    }

    /// <summary>
    /// Line from current down and back to destination
    /// </summary>
    /// <param name="graphics"></param>
    /// <returns></returns>
    private bool TryDrawCDLD(Graphics graphics, bool shortlines)
    {
        // Goes from the source's bottom point down to just above the destination's top point,
        // across to its column, then down into it.
        var sourcepoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom );
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);
        var destinationpoint = GetNextUnusedPoint( toitem, StoryBoardUsedPointSide.Top);
        var dictinationpointlocation = new Point(destinationpoint.X, destinationpoint.Y);
        // The bend starts HalfZoomedSpacing above the destination point. Example: destination Y
        // 170 and HalfZoomedSpacing 10 give bendp1.Y = 160.
        var bendp1 = new Point(sourcepointlocation.X, dictinationpointlocation.Y-storyboard.HalfZoomedSpacing);
        var item = GetItemAtPoint(bendp1);
        int count;
        // At most 10 passes. Only the destination's own scene (toitem when it is a scene,
        // otherwise its parent) moves the bend upward; any other item leaves bendp1 unchanged, so
        // the loop runs out with item still set and the route is rejected.
        for (count = 0; item != null && count < 10; count++)
        {
            // Fix #030
            var destGuid = toitem.IsScene ? toitem.Guid : toitem.ParentGuid;
            if (item is { IsScene: true } && item.Guid == destGuid)
            {
                bendp1.Y -= storyboard.HalfZoomedSpacing;
                // A bend within 6 of the scene's top edge is lifted once more. Example: scene top
                // 150 and HalfZoomedSpacing 10 move 160 to 150, which is inside 144..156, so it
                // becomes 140.
                if (bendp1.Y >= item.Top-6 && bendp1.Y <= item.Top+6) bendp1.Y -= storyboard.HalfZoomedSpacing;
            }
            item = GetItemAtPoint(bendp1);
        }
        if (item != null)
        {
            RemoveTriedPoint(fromitem, sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        // The segment tests run only after the loop has found a free bend, and they use that final
        // bend height.
        var lineToP1Items = ItemsInPath(sourcepointlocation, bendp1);
        if (lineToP1Items.Count > 0 )
        {
            RemoveTriedPoint(fromitem, sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        var bendp2 = new Point(dictinationpointlocation.X, bendp1.Y);
        var bendp2Items = ItemsInPath(bendp1, bendp2);
        if (bendp2Items.Count > 0)
        {
            RemoveTriedPoint(fromitem, sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        var bendp2ToDestItems = ItemsInPath(bendp2, dictinationpointlocation);
        if (bendp2ToDestItems.Count > 0)
        {
            RemoveTriedPoint(fromitem, sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }

        var arrowP = dictinationpointlocation;
        // In short mode only a HalfZoomedSpacing stub down from the source is drawn, although the
        // full route was validated.
        if (shortlines)
        {
            arrowP = new Point(sourcepointlocation.X, sourcepointlocation.Y + storyboard.HalfZoomedSpacing);
            this.graphicspath.AddLine(sourcepointlocation, arrowP);
        }
        else
        {
            this.graphicspath.AddLine(sourcepointlocation, bendp1);
            this.graphicspath.AddLine(bendp1, bendp2);
            this.graphicspath.AddLine(bendp2, dictinationpointlocation);
        }
        this.DrawPath(graphics);
        // The arrow points Down in both modes, since both the stub and the last full-route leg run
        // downward.
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowP, StoryBoardArrowDirection.Down, SmallArrow);
        return true;
    }

    /// <summary>
    /// Line from top center of the source to the left bottom of the destination
    /// </summary>
    /// <param name="graphics"></param>
    private bool TryDrawCUR(Graphics graphics, bool shortlines)
    {
        // Rises from the source's top point to the destination's height, then runs right into its
        // left-bottom point.
        var sourcepoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Top);
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);
        var destinationpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftBottom);
        var dictinationpointlocation =new Point(destinationpoint.X, destinationpoint.Y);
        var ypoint = new Point(sourcepointlocation.X, dictinationpointlocation.Y);
        // Fix #285
        if( IsCloseToBoundry(ypoint))
        {
            // Both points move left together, so the first leg stays vertical. Example: ypoint X
            // 300 and HalfZoomedSpacing 10 move ypoint and the source to X 290.
            ypoint.X -= storyboard.HalfZoomedSpacing;
            sourcepointlocation.X -= storyboard.HalfZoomedSpacing;
        }

        var item = GetItemAtPoint(ypoint);
        // #1045
        var sceneguid = fromitem.IsScene ? fromitem.Guid : fromitem.ParentGuid;
        // As in TryDrawTLUR, the source's own scene (or fromitem itself when it is a scene) at the
        // corner does not block the route.
        if (item is { IsScene: true } && item.Guid == sceneguid)
        {
            item = null;
        }
        if (item == null)
        {

            if (ItemsInPath(sourcepointlocation, ypoint).Count > 0)
            {
                RemoveTriedPoint(fromitem, sourcepoint);
                RemoveTriedPoint(toitem, destinationpoint);
                return false;
            }

            if (ItemsInPath(ypoint, dictinationpointlocation).Count > 0)
            {
                RemoveTriedPoint(fromitem, sourcepoint);
                RemoveTriedPoint(toitem, destinationpoint);
                return false;
            }


            if (shortlines)
                sourcepointlocation.X -= (sourcepoint.Width + 1) * storyboard.HalfZoomedSpacing;

            var arrowP = dictinationpointlocation;
            if (shortlines)
            {
                arrowP = new Point(sourcepointlocation.X, sourcepointlocation.Y - storyboard.HalfZoomedSpacing);
                this.graphicspath.AddLine(sourcepointlocation, arrowP);
            }
            else
            {
                this.graphicspath.AddLine(sourcepointlocation, ypoint);
                this.graphicspath.AddLine(ypoint, dictinationpointlocation);
            }

            this.DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowP, shortlines ? StoryBoardArrowDirection.Up : StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }
        RemoveTriedPoint(fromitem, sourcepoint);
        RemoveTriedPoint(toitem, destinationpoint);
        return false;
    }

    /// <summary>
    /// Rises from the source's top point to the destination's height, then runs left into its
    /// right-bottom point.
    /// </summary>
    private bool TryDrawCUL(Graphics graphics, bool shortlines)
    {
        var sourcepoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Top);
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);

        var destinationpoint = this.GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightBottom);
        var dictinationpointlocation = new Point(destinationpoint.X, destinationpoint.Y);
        // See #356 - A line from an OPEN  scene to a CLOSED scene should head to the center of the destination rather than the usual spot
        if (!shortlines && !toitem.IsScene && toitem.Collapsed)
        {
            // A collapsed non-scene destination is targeted at its RightCenter connection point
            // instead, while the reserved destinationpoint is still what RemoveTriedPoint receives
            // on rejection.
            dictinationpointlocation = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
        }

        var ypoint = new Point(sourcepointlocation.X, dictinationpointlocation.Y);
        var item = GetItemAtPoint(ypoint);
        // Fix #030
        var sceneguid = fromitem.IsScene ? fromitem.Guid : fromitem.ParentGuid;
        // A corner inside the source's own scene, or inside fromitem when it is a scene, is
        // ignored as in the other single-corner routes.
        if (item is { IsScene: true } && item.Guid == sceneguid)
        {
            item = null;
        }
        if (item == null)
        {

            if (ItemsInPath(sourcepointlocation, ypoint).Count > 0)
            {
                RemoveTriedPoint(fromitem, sourcepoint);
                RemoveTriedPoint(toitem, destinationpoint);
                return false;
            }

            if (ItemsInPath(ypoint, dictinationpointlocation).Count > 0)
            {
                RemoveTriedPoint(fromitem, sourcepoint);
                RemoveTriedPoint(toitem, destinationpoint);
                return false;
            }

            if (shortlines)
                sourcepointlocation.X += (sourcepoint.Width + 1) * storyboard.HalfZoomedSpacing;

            var arrowP = dictinationpointlocation;
            if (shortlines)
            {
                arrowP = new Point(sourcepointlocation.X, sourcepointlocation.Y - storyboard.HalfZoomedSpacing);
                this.graphicspath.AddLine(sourcepointlocation, arrowP);
            }
            else
            {
                this.graphicspath.AddLine(sourcepointlocation, ypoint);
                this.graphicspath.AddLine(ypoint, dictinationpointlocation);
            }

            this.DrawPath(graphics);
            // Arrow Up on the stub in short mode, ToLeft at the destination otherwise.
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowP, shortlines ? StoryBoardArrowDirection.Up : StoryBoardArrowDirection.ToLeft, SmallArrow);
            
            return true;
        }
        RemoveTriedPoint(fromitem, sourcepoint);
        RemoveTriedPoint(toitem, destinationpoint);
        return false;
    }

    /// <summary>
    /// Runs horizontally from just below the source's left-top point to the destination's column,
    /// then up into its bottom point, with no item tests at all.
    /// </summary>
    private bool TryDrawLUDontCare(Graphics graphics)
    {
        var sourcepoint = GetNextUnusedPoint( fromitem, StoryBoardUsedPointSide.LeftTop);
        var destinationpoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.Bottom);
        // The start is lowered by HalfZoomedSpacing from the reserved point.
        var sourcelocation = new Point(sourcepoint.X, sourcepoint.Y +storyboard.HalfZoomedSpacing);
        var destinationlocation = new Point(destinationpoint.X, destinationpoint.Y);
        var bendpoint = new Point(destinationlocation.X, sourcelocation.Y);
        // The bend must be at least 9 below the destination. Example: source Y 200 becomes 210;
        // with destination Y 205 the gap is 5, so the route falls back. A destination lower than
        // the bend gives a negative gap and also falls back.
        if (bendpoint.Y -destinationlocation.Y < 9)
        {
            RemoveTriedPoint(fromitem,sourcepoint);
            RemoveTriedPoint(toitem, destinationpoint);
            // Both points are released first, because the fallback uses fixed connection points
            // and reserves nothing.
            return TryDrawLDontCare(graphics);
        }
        this.graphicspath.AddLine(sourcelocation, bendpoint);
        this.graphicspath.AddLine(bendpoint, destinationlocation);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, destinationlocation, StoryBoardArrowDirection.Up, SmallArrow);
        return true;
    }

    /// <summary>
    /// A horizontal line from the left top vertical connection point of the from item to the right side
    /// of the to item
    /// </summary>
    /// <param name="graphics"></param>
    /// <returns></returns>
    private bool TryDrawLDontCare(Graphics graphics)
    {
        // Uses fixed connection points, so a rejection has nothing to release.
        var sourcelocation = this.fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
        var destinationlocation = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightBottom);
        // The source height must lie within the destination's vertical extent, with both edges
        // included.
        if (sourcelocation.Y > toitem.Location.Bottom || sourcelocation.Y < toitem.Location.Top)
        {
            return false;
        }
        // Only the X of the RightBottom point is kept; the line stays level at the source's
        // height.
        destinationlocation.Y = sourcelocation.Y;
        graphicspath.AddLine(sourcelocation, destinationlocation);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, destinationlocation,StoryBoardArrowDirection.ToLeft, SmallArrow);
        return true;
    }

    /// <summary>
    /// Runs horizontally from the source's left-top point to the destination's column, then
    /// vertically into its bottom point, testing both legs.
    /// </summary>
    private bool TryDrawLU(Graphics graphics, bool shortlines)
    {
        var sourcepoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
        var destinationpoint = GetNextUnusedPoint( toitem, StoryBoardUsedPointSide.Bottom);
        var sourcelocation = new Point(sourcepoint.X, sourcepoint.Y);
        var destinationlocation = new Point(destinationpoint.X, destinationpoint.Y);
        var bendpoint = new Point(destinationlocation.X, sourcelocation.Y );    
        if (ItemsInPath(sourcelocation, bendpoint).Count > 0)
        {
            this.RemoveTriedPoint(fromitem,sourcepoint);
            this.RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        if (ItemsInPath(bendpoint,destinationlocation).Count > 0)
        {
            this.RemoveTriedPoint(fromitem, sourcepoint);
            this.RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        var arrowP = destinationlocation;
        if (shortlines)
        {
            // The short stub points left from the source by HalfZoomedSpacing rather than
            // following the first leg to the bend.
            arrowP = new Point(sourcelocation.X - storyboard.HalfZoomedSpacing, sourcelocation.Y);
            this.graphicspath.AddLine(sourcelocation, arrowP);
        }
        else
        {
            this.graphicspath.AddLine(sourcelocation, bendpoint);
            this.graphicspath.AddLine(bendpoint, destinationlocation);
        }
        this.DrawPath(graphics);
        // In full mode the arrow points Up, unless the source is at or above the destination, in
        // which case the last leg runs downward and the arrow points Down.
        var dir = shortlines ? StoryBoardArrowDirection.ToLeft : StoryBoardArrowDirection.Up;
        if (!shortlines && sourcelocation.Y <= destinationlocation.Y)
        {
            dir = StoryBoardArrowDirection.Down;
        }
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowP, dir, SmallArrow);
        return true;
    }


    private bool TryDrawUL(Graphics graphics, bool shortlines)
    {
        // Uses the source's top-left point.
        return this.TryDrawUL(graphics, StoryBoardUsedPointSide.TopLeft, shortlines);        
    }

    /// <summary>
    /// Rises from the given source side to the destination's height, then runs left into its
    /// right-bottom point, or into its RightCenter point when it is collapsed.
    /// </summary>
    private bool TryDrawUL(Graphics graphics,StoryBoardUsedPointSide sourcepoint2, bool shortlines)
    {
        var sourcepoint = this.GetNextUnusedPoint(this.fromitem, sourcepoint2);
        var sourcepointlocation = new Point(sourcepoint.X, sourcepoint.Y);

        // See #356 - A line from an OPEN  scene to a CLOSED scene should head to the center of the destination rather than the usual spot
        var destinationpoint = Rectangle.Empty;
        var dictinationpointlocation = Point.Empty;
        // In the collapsed branch no destination point is reserved, and destinationpoint stays
        // Rectangle.Empty for the RemoveTriedPoint calls below.
        if (!shortlines && !toitem.IsScene && toitem.Collapsed)
        {
            dictinationpointlocation = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
        }
        else
        {
            destinationpoint = this.GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightBottom);
            dictinationpointlocation = new Point(destinationpoint.X, destinationpoint.Y);
        }

        // The destination must lie strictly left of the source column; equal X is rejected too.
        if (dictinationpointlocation.X >= sourcepointlocation.X)
        {
            this.RemoveTriedPoint(fromitem, sourcepoint);
            this.RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        var ypoint = new Point(sourcepointlocation.X, dictinationpointlocation.Y);
        if (this.ItemsInPath(sourcepointlocation, ypoint).Count != 0 || this.ItemsInPath(ypoint, dictinationpointlocation).Count != 0)
        {
            this.RemoveTriedPoint(fromitem, sourcepoint);
            this.RemoveTriedPoint(toitem, destinationpoint);
            return false;
        }
        // Unlike the other single-corner routes, this one ignores shortlines when drawing and
        // always draws the full two legs.
        var arrowP = dictinationpointlocation;
        this.graphicspath.AddLine(sourcepointlocation, ypoint);
        this.graphicspath.AddLine(ypoint, dictinationpointlocation);
        this.DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowP, StoryBoardArrowDirection.ToLeft, SmallArrow);
        return true;
    }


    private bool TryDrawSlideLorRD(Graphics graphics)
    {
        // fromitem is read before the toitem null test, so only toitem is allowed to be null here.
        var sourcepoint = this.fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
        if (this.toitem == null)
        {
            return false;
        }
        var destinationpoint = this.toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopCenter);
        // The bend is halfway down between the two points. Example: Y 100 and Y 200 give 150; odd
        // gaps truncate with integer division.
        var bendpoint = new Point(sourcepoint.X, sourcepoint.Y+((destinationpoint.Y-sourcepoint.Y)/2));
        var item = GetItemAtPoint(bendpoint);
        // A scene at the bend is tolerated; any other item rejects the route.
        if (item != null && !item.IsScene)
        {
            return false;
        }
        if (ItemsInPath(sourcepoint, bendpoint).Count > 0)
            return false;
        if (ItemsInPath(bendpoint, destinationpoint).Count > 0)
            return false;
        Point bendpoint2 = new Point(destinationpoint.X, bendpoint.Y);
        graphicspath.AddLine(sourcepoint, bendpoint);
        graphicspath.AddLine(bendpoint, bendpoint2);
        graphicspath.AddLine(bendpoint2, destinationpoint);
        // This route strokes with SceneBranchLinePen directly instead of DrawPath, and always ends
        // with a Down arrow at the destination's top centre.
        graphics.DrawPath(SceneBranchLinePen, graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, destinationpoint, StoryBoardArrowDirection.Down, SmallArrow);
        return true;
    }

    /// <summary>
    /// True at zoom 70 or less; it is recomputed on each read, so the arrow size follows the
    /// current zoom.
    /// </summary>
    private bool SmallArrow => storyboard.Zoom <= 70;

    /// <summary>
    /// Both ends sit at the bottom centres; the route drops ZoomedSpacing below the items
    /// rectangle, runs across, and rises into the destination.
    /// </summary>
    private bool TryDrawSceneWideDLU(Graphics graphics)
    {
        var sourcepoint =fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
        var destinationpoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
        var rect = storyboard.ItemsRect(true);
        var bendp1 = new Point(sourcepoint.X, rect.Bottom+storyboard.ZoomedSpacing);
        var bendp2 = new Point(destinationpoint.X, bendp1.Y);
        if (this.ItemsInPath(sourcepoint, bendp1).Count > 0 
        || this.ItemsInPath(bendp1, bendp2).Count > 0
        || this.ItemsInPath(bendp2, destinationpoint).Count > 0)
        {
            return false;
        }

        this.graphicspath.AddLine(sourcepoint, bendp1);
        this.graphicspath.AddLine(bendp1, bendp2);
        this.graphicspath.AddLine(bendp2, destinationpoint);

        graphics.DrawPath(this.SceneBranchLinePen, this.graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, destinationpoint, StoryBoardArrowDirection.Up, SmallArrow);
        return true;
    }

    private bool TryDrawSceneLWideDR(Graphics graphics)
    {
        var sourcepoint = this.fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
        // An expanded source starts one ZoomedSpacing lower and an expanded destination ends one
        // ZoomedSpacing higher; collapsed items use their connection points unchanged.
        if (!fromitem.Collapsed) sourcepoint.Y += storyboard.ZoomedSpacing;
        var destinationpoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftBottomVertical);
        if(!toitem.Collapsed)destinationpoint.Y -= storyboard.ZoomedSpacing;
        var rect = storyboard.ItemsRect(true);
        // The outer vertical leg runs ZoomedSpacing left of the items rectangle, and the route
        // enters the destination from the left.
        var bendp1 = new Point(rect.Left - storyboard.ZoomedSpacing, sourcepoint.Y);
        var bendp2 = new Point(bendp1.X, destinationpoint.Y);
        if (this.ItemsInPath(sourcepoint, bendp1).Count > 0 
            || this.ItemsInPath(bendp1, bendp2).Count > 0
            || this.ItemsInPath(bendp2, destinationpoint).Count > 0)
        {
            return false;
        }

        this.graphicspath.AddLine(sourcepoint, bendp1);
        this.graphicspath.AddLine(bendp1, bendp2);
        this.graphicspath.AddLine(bendp2, destinationpoint);

        graphics.DrawPath(this.SceneBranchLinePen, this.graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, destinationpoint, StoryBoardArrowDirection.ToRight, SmallArrow);
        return true;
    }

    private bool TryDrawSceneRWideDL(Graphics graphics)
    {
        var sourcepoint = this.fromitem.GetConnectionPoint(StoryBoardConnectionPoint.RightTopVertical);
        // Unlike the left-side variant, both offsets are applied whether or not the items are
        // collapsed.
        sourcepoint.Y += storyboard.ZoomedSpacing;
        var destinationpoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightBottomVertical);
        destinationpoint.Y -= storyboard.ZoomedSpacing;
        var rect = storyboard.ItemsRect(true);
        // Mirrors TryDrawSceneLWideDR on the right side, entering the destination with a ToLeft
        // arrow.
        var bendp1 = new Point(rect.Right + storyboard.ZoomedSpacing, sourcepoint.Y);
        var bendp2 = new Point(bendp1.X, destinationpoint.Y);
        if (this.ItemsInPath(sourcepoint, bendp1).Count > 0 
            || this.ItemsInPath(bendp1, bendp2).Count > 0
            || this.ItemsInPath(bendp2, destinationpoint).Count > 0)
        {
            return false;
        }

        this.graphicspath.AddLine(sourcepoint, bendp1);
        this.graphicspath.AddLine(bendp1, bendp2);
        this.graphicspath.AddLine(bendp2, destinationpoint);

        graphics.DrawPath(this.SceneBranchLinePen, this.graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, destinationpoint, StoryBoardArrowDirection.ToLeft, SmallArrow);
        return true;
    }

    /// <summary>
    /// Scene is above the destination
    /// </summary>
    /// <param name="graphics"></param>
    /// <returns></returns>
    private bool TryDrawSceneU(Graphics graphics)
    {
        var sourcepoint = this.fromitem.GetConnectionPoint(StoryBoardConnectionPoint.TopLeftHorizontal);
        var destinationpoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
        // The source must be strictly below the destination point; equal heights are rejected.
        if (sourcepoint.Y <= destinationpoint.Y)
        {
            return false;
        }
        // The source X must fall within the destination's horizontal extent, edges included, so a
        // single vertical line can reach it.
        if(sourcepoint.X<toitem.Location.Left || sourcepoint.X>toitem.Location.Right)
            return false;
        // The destination is moved to the source's column, which keeps the line vertical.
        destinationpoint.X = sourcepoint.X;
        if (this.ItemsInPath(sourcepoint, destinationpoint).Count > 0)
        {
            return false;
        }
        graphicspath.AddLine(sourcepoint, destinationpoint);
        graphics.DrawPath(SceneBranchLinePen, graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, destinationpoint, StoryBoardArrowDirection.Up, SmallArrow);
        return true;
    }

    /// <summary>
    /// Destination is above the scene
    /// </summary>
    /// <param name="graphics"></param>
    /// <returns></returns>
    private bool TryDrawSceneULB(Graphics graphics)
    {
        var sourcepoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.TopRightHorizontal);
        var destinationpoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightBottom);
        // The destination is raised HalfZoomedSpacing above its right-bottom point before the
        // tests.
        destinationpoint.Y -= storyboard.HalfZoomedSpacing;
        // The source must be at or right of the destination and strictly below it.
        if (sourcepoint.X < destinationpoint.X || sourcepoint.Y <= destinationpoint.Y)
        {
            return false;
        }
        var bendpoint = new Point(sourcepoint.X, destinationpoint.Y);
        if (ItemsInPath(sourcepoint, bendpoint).Count > 0 
            || ItemsInPath(bendpoint, destinationpoint).Count > 0)
        {
            return false;
        }
        // The horizontal run must be at least 5 long above zoom 50, otherwise at least 9. Example:
        // at zoom 40 a run of 7 is rejected.
        if (bendpoint.X - destinationpoint.X < (storyboard.Zoom>50 ? 5 : 9))
        {
            return false;
        }
        graphicspath.AddLine(sourcepoint, bendpoint);
        graphicspath.AddLine(bendpoint, destinationpoint);
        graphics.DrawPath(SceneBranchLinePen, graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, destinationpoint, StoryBoardArrowDirection.ToLeft, SmallArrow);
        return true;
    }


    private bool TryDrawSceneLU(Graphics graphics)
    {
        var sourcepoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
        // An expanded source starts one ZoomedSpacing below its left-top connection point.
        if (!fromitem.Collapsed) sourcepoint.Y += storyboard.ZoomedSpacing;
        var destinationpoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
        // The source must be at or right of the destination's column and strictly below it, so the
        // route runs left and then up.
        if (sourcepoint.X < destinationpoint.X || sourcepoint.Y <= destinationpoint.Y)
        {
            return false;
        }
        var bendpoint = new Point(destinationpoint.X, sourcepoint.Y);
        if (ItemsInPath(sourcepoint, bendpoint).Count > 0 
            || ItemsInPath(bendpoint, destinationpoint).Count > 0)
        {
            return false;
        }
        graphicspath.AddLine(sourcepoint, bendpoint);
        graphicspath.AddLine(bendpoint, destinationpoint);
        graphics.DrawPath(SceneBranchLinePen, graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, destinationpoint, StoryBoardArrowDirection.Up, SmallArrow);
        return true;
    }

    private bool TryDrawSceneLUSpecial(Graphics graphics)
    {
        // See #295
        // this is a special case where the destination is left and below the top left connection point of the of the scene
        var sourcepoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
        var destinationpoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
        // Accepts the opposite horizontal case to TryDrawSceneLU: the source is at or left of the
        // destination's column and strictly below it.
        if (sourcepoint.X > destinationpoint.X || sourcepoint.Y <= destinationpoint.Y)
        {
            return false;
        }
        // The bend is one ZoomedSpacing left of the source. Example: source X 200 and
        // ZoomedSpacing 20 give a bend column at 180.
        var bendpoint = new Point(sourcepoint.X-storyboard.ZoomedSpacing, sourcepoint.Y);
        if (ItemsInPath(sourcepoint, bendpoint).Count > 0)
        {
            return false;
        }
        destinationpoint.X = bendpoint.X;
        // The vertical leg at the bend column must hit the destination's horizontal extent, edges
        // included, or no vertical line can reach it.
        if (bendpoint.X < toitem.Location.Left || bendpoint.X > toitem.Location.Right) return false;
        if (ItemsInPath(bendpoint, destinationpoint).Count > 0)
        {
            return false;
        }
        graphicspath.AddLine(sourcepoint, bendpoint);
        graphicspath.AddLine(bendpoint, destinationpoint);
        graphics.DrawPath(SceneBranchLinePen, graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, destinationpoint, StoryBoardArrowDirection.Up, SmallArrow);
        return true;
    }
}
