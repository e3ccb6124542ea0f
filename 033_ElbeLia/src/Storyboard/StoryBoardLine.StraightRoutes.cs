/*
 * Tries to route one connector between fromitem and toitem as a straight or right-angled polyline,
 * returning true once the line and its arrowhead are drawn and false when the layout doesn't fit
 * or ItemsInPath reports an item on a checked leg. Segments build up in the shared graphicspath
 * field, and none of these methods adds to it before it is sure to return true. The scene routes
 * use fixed connection points and SceneBranchLinePen. The trigger routes reserve slots with
 * GetNextUnusedPoint, hand them back with RemoveTriedPoint when they fail, and render through
 * DrawPath. The wide routes run outside the bounding box from storyboard.ItemsRect(true).
 */
using System;
using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Storyboard;

public sealed partial class StoryBoardLine : CollectionItem, INonSerializable
{
    /// <summary>
    ///     If a scene is on the same row as the big scene, just draw the lines between them
    /// </summary>
    private bool TryDrawSceneURD(Graphics graphics)
    {
        // the scene must be after the big scene
        if (fromitem.Location.Left > toitem.Location.Left)
        {
            return false;
        }

        // is the scene on the same row as the big scene
        if (fromitem.Location.Top != toitem.Location.Top)
        {
            return false;
        }

        // scene is on the same row
        var frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.TopRight);
        // Both ends are pulled one spacing inward from the facing top corners, and the route rises
        // one spacing, runs across, then drops. Example with spacing 20, fromitem's top-right at
        // (200,100) and toitem's top-left at (300,100): frompoint (180,100), tempfrompoint
        // (180,80), temptopoint (320,80), topoint (320,100).
        frompoint.X -= storyboard.ZoomedSpacing;
        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopLeft);
        topoint.X += storyboard.ZoomedSpacing;
        var tempfrompoint = new Point(frompoint.X, frompoint.Y - storyboard.ZoomedSpacing);
        var temptopoint = new Point(topoint.X, tempfrompoint.Y);

        // things in the way?
        if (ItemsInPath(tempfrompoint, temptopoint).Count > 0)
        {
            return false;
        }

        // Only the run across and the drop onto toitem are passed to ItemsInPath; the first short
        // rise is not.
        if (ItemsInPath(temptopoint, topoint).Count > 0)
        {
            return false;
        }

        graphicspath.AddLine(frompoint, tempfrompoint);
        graphicspath.AddLine(tempfrompoint, temptopoint);
        graphicspath.AddLine(temptopoint, topoint);
        graphics.DrawPath(SceneBranchLinePen, graphicspath);
        // The arrow points Down because the last leg descends onto toitem's top edge.
        DrawArrow(SceneBranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);
        return true;
    }

    /// <summary>
    ///     If a scene is on the same row as the big scene, just draw the lines between them
    /// </summary>
    private bool TryDrawSceneULD(Graphics graphics)
    {
        // the scene must be before the big scene
        if (fromitem.Location.Left < toitem.Location.Left)
        {
            return false;
        }

        // the scene must be on the same row or higher
        if (fromitem.Location.Top > toitem.Location.Top)
        {
            // The top test rejects only a fromitem lower than toitem, so a fromitem on a higher
            // row is accepted despite the summary. The run across then sits one spacing above
            // fromitem, and the drop to toitem is longer.
            return false;
        }

        // scene is on the same row
        var frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.TopLeft);
        // This mirrors the right-hand route: the start moves right from fromitem's top-left corner
        // and the end moves left from toitem's top-right corner. Example with spacing 20:
        // (400,100) becomes (420,100) and (300,100) becomes (280,100).
        frompoint.X += storyboard.ZoomedSpacing;
        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopRight);
        topoint.X -= storyboard.ZoomedSpacing;
        var tempfrompoint = new Point(frompoint.X, frompoint.Y - storyboard.ZoomedSpacing);
        // temptopoint takes its height from frompoint, not from topoint, so the horizontal run
        // always sits at fromitem's level.
        var temptopoint = new Point(topoint.X, frompoint.Y - storyboard.ZoomedSpacing);

        // things in the way?
        if (ItemsInPath(tempfrompoint, temptopoint).Count > 0)
        {
            return false;
        }

        if (ItemsInPath(temptopoint, topoint).Count > 0)
        {
            return false;
        }

        graphicspath.AddLine(frompoint, tempfrompoint);
        graphicspath.AddLine(tempfrompoint, temptopoint);
        graphicspath.AddLine(temptopoint, topoint);
        graphics.DrawPath(SceneBranchLinePen, graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);
        return true;
    }

    /// <summary>
    ///     If a scene is on the same row as the big scene, just draw the lines between them
    /// </summary>
    private bool TryDrawSceneR(Graphics graphics)
    {
        // the scene must be after the big scene
        if (fromitem.Location.Left > toitem.Location.Left)
        {
            return false;
        }

        var frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftCenter);

        // check if the scene is on the same row, no big messy routing, just draw the lines
        if (frompoint.Y > toitem.Top && frompoint.Y < toitem.Location.Bottom)
        {
            // The end is moved to frompoint's height so the line is horizontal. This only happens
            // when frompoint.Y lies strictly inside toitem's vertical span. Example: toitem Top
            // 100 and Bottom 180 with frompoint.Y 140 gives topoint.Y 140, but frompoint.Y exactly
            // 100 fails the strict test.
            topoint.Y = frompoint.Y;
            if (ItemsInPath(frompoint, topoint).Count == 0)
            {
                graphicspath.AddLine(frompoint, topoint);
                graphics.DrawPath(SceneBranchLinePen, graphicspath);
                // A blocked line also falls through to the final false, so no partial path is
                // kept.
                DrawArrow(SceneBranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.ToRight, SmallArrow);
                return true;
            }
        }

        // can't just draw the line, its' complicated
        return false;
    }

    /// <summary>
    ///     Draw a line around a  item that is on the left and higher then the larger item
    /// </summary>
    private bool TryDrawSceneLUR(Graphics graphics)
    {
        // the scene must be after the big scene
        if (fromitem.Location.Left > toitem.Location.Left)
        {
            return false;
        }

        // the scene must be on the same row or lower
        if (fromitem.Location.Top < toitem.Location.Top)
        {
            return false;
        }

        // The route steps one spacing left of fromitem, runs vertically to the height of toitem's
        // LeftBottomVertical point, then goes right onto it. Example with spacing 20, frompoint
        // (100,300) and topoint (140,220): tempfrompoint (80,300), temptopoint (80,220), and the
        // arrow lands at (140,220) facing right.
        var frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftBottomVertical);
        var tempfrompoint = new Point(frompoint.X - storyboard.ZoomedSpacing, frompoint.Y);
        var temptopoint = new Point(tempfrompoint.X, topoint.Y);

        // things in the way?
        if (ItemsInPath(tempfrompoint, temptopoint).Count > 0)
        {
            return false;
        }

        if (ItemsInPath(temptopoint, topoint).Count > 0)
        {
            return false;
        }

        // Unlike the top-edge routes, this one also checks the first step off fromitem, so all
        // three legs must be clear.
        if (ItemsInPath(frompoint, tempfrompoint).Count > 0)
        {
            return false;
        }

        graphicspath.AddLine(frompoint, tempfrompoint);
        graphicspath.AddLine(tempfrompoint, temptopoint);
        graphicspath.AddLine(temptopoint, topoint);
        graphics.DrawPath(SceneBranchLinePen, graphicspath);
        DrawArrow(SceneBranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.ToRight, SmallArrow);
        return true;
    }

    /// <summary>
    ///     Draw a line around a  item that is on the left and higher then the larger item
    /// </summary>
    private bool TryDrawSceneL(Graphics graphics)
    {
        // the scene must be before the big scene
        if (fromitem.Location.Left < toitem.Location.Left)
        {
            return false;
        }

        // RightCenter on toitem is the default end. Each branch below keeps its X and makes the
        // line horizontal.
        var frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftCenter);
        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);

        // Case one: fromitem's centre height falls strictly inside toitem's span, so the end is
        // raised or lowered to meet it.
        if (frompoint.Y > toitem.Top && frompoint.Y < toitem.Location.Bottom)
        {
            // lets try to draw a simple line to the scene
            topoint.Y = frompoint.Y;
        }
        else if (fromitem.Top == toitem.Top)
        {
            // on the same row
            frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
            // When both items share a top, the start's X comes from LeftTopVertical but its Y is
            // forced to toitem's RightCenter height. Only the X of that connection point survives.
            frompoint.Y = topoint.Y;
        }
        else if (toitem.Location.Top >= fromitem.Location.Top && toitem.Location.Bottom <= fromitem.Location.Bottom)
        {
            frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
            frompoint.Y = topoint.Y;
        }
        else
        {
            // No horizontal line can join the two items, so this route gives up before any path
            // work.
            return false;
        }

        // things in the way?
        if (ItemsInPath(frompoint, topoint).Count == 0)
        {
            graphicspath.AddLine(frompoint, topoint);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            // The arrow faces ToLeft because the line ends on toitem's right side.
            DrawArrow(SceneBranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns BranchLinePen only when selectedItem is null or a scene and also equals fromitem.
    /// Otherwise it returns SceneBranchLinePen. Example: with a slide selected, the first test
    /// fails and SceneBranchLinePen is used.
    /// </summary>
    private Pen SceneBranchLinePen
    {
        get
        {
            if (selectedItem is null || selectedItem.IsScene)
            {
                if (selectedItem == fromitem)
                {
                    return StoryBoardConstants.BranchLinePen;
                }
            }

            return StoryBoardConstants.SceneBranchLinePen;
        }
    }

    private bool TryDrawSceneD(Graphics graphics)
    {
        var frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopCenter);

        // only can draw vertical lines
        if (frompoint.X != topoint.X)
        {
            // Both centre X values must be exactly equal; a one-pixel difference between the
            // items' centres makes the route fail.
            return false;
        }

        // This rejects a toitem whose top is above fromitem's bottom, which would give an upward
        // line with a Down arrow.
        if (frompoint.Y > topoint.Y)
        {
            return false;
        }

        // things in the way?
        if (ItemsInPath(frompoint, topoint).Count == 0)
        {
            graphicspath.AddLine(frompoint, topoint);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        return false;
    }

    /// <summary>
    ///     Try draw a line onto  a slide that is below the from item
    /// </summary>
    private bool TryDrawSlideD(Graphics graphics)
    {
        // frompoint is read before toitem is tested for null, so fromitem must be non-null here
        // while toitem may be null.
        var frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
        if (toitem is null)
        {
            return false;
        }

        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopCenter);

        if (frompoint.X != topoint.X)
        {
            return false;
        }

        // Order is judged by the items' Top values, not by the connection points used for the
        // line.
        if (fromitem.Top > toitem.Top)
        {
            return false;
        }

        // things in the way?
        var items = ItemsInPath(frompoint, topoint);
        // A single hit is dropped when it is the scene whose Guid equals fromitem.ParentGuid, so
        // the line may cross its own parent scene. With two or more hits nothing is removed.
        if (items.Count == 1 && items[0].IsScene && fromitem.ParentGuid == items[0].Guid)
        {
            items.RemoveAt(0);
        }

        if (items.Count == 0)
        {
            graphicspath.AddLine(frompoint, topoint);
            graphics.DrawPath(SceneBranchLinePen, graphicspath);
            DrawArrow(SceneBranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        return false;
    }

    /// <summary>
    ///     Draw a line for a trigger connection that is from the bottom of the slide to the top of the next slide
    /// </summary>
    private bool TryDrawDSpecial(Graphics graphics, bool shortlines)
    {
        // The start is a reserved slot on the Bottom side rather than a fixed point, so several
        // connectors leaving the same item get separate X positions.
        var frompoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom);

        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopCenter);

        // mmmm in the wrong order
        if (frompoint.X > toitem.Right || frompoint.X < toitem.Left)
        {
            // The first slot misses toitem's horizontal span, so it is released and
            // GetNextUnusedPoint is asked once more. If that slot also misses, it too is released
            // and the route fails.
            RemoveTriedPoint(fromitem, frompoint);
            frompoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom);
            if (frompoint.X > toitem.Right || frompoint.X < toitem.Left)
            {
                RemoveTriedPoint(fromitem, frompoint);
                return false;
            }

            // Here X is already within [Left, Right], so only X exactly equal to toitem.Right
            // matches, and it is moved one spacing left. Example: Right 400 and spacing 20 gives X
            // 380.
            if (frompoint.X >= toitem.Right || frompoint.X < toitem.Left)
            {
                frompoint.X -= storyboard.ZoomedSpacing;
            }
        }

        // The end takes the start's X, so the line is vertical onto toitem's top edge.
        topoint.X = frompoint.X;

        // things in the way?
        if (ItemsInPath(frompoint, topoint).Count == 0)
        {
            Point arrowpoint = topoint;

            if (shortlines)
            {
                // With shortlines only a stub of HalfZoomedSpacing below the start is drawn, and
                // the arrow sits at the stub's end instead of on toitem.
                arrowpoint = new Point(frompoint.X, frompoint.Y + storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), arrowpoint);
            }
            else
            {
                graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), topoint);
            }

            // Trigger routes render through DrawPath and colour the arrow with BranchLinePen,
            // whereas the scene routes use SceneBranchLinePen directly.
            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        // A blocked line releases its slot so that a later route can claim it.
        RemoveTriedPoint(fromitem, frompoint);
        return false;
    }

    /// <summary>
    ///     Draw a line for a trigger connection that is from the bottom of the slide to the top of the next slide
    /// </summary>
    private bool TryDrawD(Graphics graphics, bool shortlines)
    {
        // Most triggers take slots from the BottomRight side. Those whose OnStringEvent equals
        // OnNextButtonClick, ignoring case, use the Bottom side, the same one TryDrawDSpecial
        // draws from.
        StoryBoardUsedPointSide usedPointSide = StoryBoardUsedPointSide.BottomRight;
        var linecolor = StoryBoardConstants.BranchLinePen.Color;

        // special case for next triggers, reuse the bottom lines
        if (string.Compare(trigger.Data.OnStringEvent, "OnNextButtonClick", StringComparison.OrdinalIgnoreCase) == 0)
        {
            usedPointSide = StoryBoardUsedPointSide.Bottom;
        }

        var frompoint = GetNextUnusedPoint(fromitem, usedPointSide);
        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopCenter);

        // mmmm in the wrong order
        if (frompoint.X > toitem.Right || frompoint.X < toitem.Left)
        {
            // Unlike TryDrawDSpecial, a slot outside toitem's span gets no second try; it is
            // released and the route fails at once.
            RemoveTriedPoint(fromitem, frompoint);
            return false;
        }

        topoint.X = frompoint.X;

        // things in the way?
        if (ItemsInPath(frompoint, topoint).Count == 0)
        {
            Point arrowpoint = topoint;

            if (shortlines)
            {
                arrowpoint = new Point(frompoint.X, frompoint.Y + storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), arrowpoint);
            }
            else
            {
                graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), topoint);
            }

            DrawPath(graphics);
            DrawArrow(linecolor, graphics, arrowpoint, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        RemoveTriedPoint(fromitem, frompoint);

        return false;
    }

    /// <summary>
    ///     Draw a line for a trigger connection that is from the top of the slide to the top of the previous slide
    ///     for "openslide" triggers starting at the first slide
    /// </summary>
    private bool TryDrawUSpecial(Graphics graphics, bool shortlines)
    {
        // frompoint holds fromitem's whole rectangle, not a point, because it is intersected with
        // the target below.
        var frompoint = fromitem.Location;
        // The target is narrowed by 6 pixels on each side. Example: Left 100 and Width 200 become
        // Left 106 and Width 188, so a line won't meet its very corner.
        var smallRect = Rectangle.Inflate(toitem.Location, -6, 0);

        IStoryBoardItem parent = null;
        // For a collapsed slide the target becomes the parent scene's full, unnarrowed rectangle.
        // If no parent is found, the narrowed slide rectangle stays.
        if (toitem.Collapsed && !toitem.IsScene)
        {
            parent = storyboard.FindItemByGuid(toitem.ParentGuid);
            if (parent is not null)
            {
                smallRect = parent.Location;
            }
        }

        var topoint = smallRect;

        var rect = topoint;
        rect.Y = frompoint.Y;
        // rect is the target moved to fromitem's Y, so the intersection gives their horizontal
        // overlap, and its X becomes the line's X. Example: fromitem spanning X 150 to 350 and a
        // target spanning 106 to 294 give X 150.
        frompoint.Intersect(rect);
        // No horizontal overlap leaves Rectangle.Empty, and no vertical line can join the items.
        if (frompoint == Rectangle.Empty)
        {
            return false;
        }

        // The line ends at the target's bottom edge, directly above the overlap's left edge.
        var line = new Point(frompoint.X, smallRect.Bottom);

        // things in the way?
        if (ItemsInPath(frompoint, line).Count == 0)
        {
            Point arrowpoint = line;

            if (shortlines)
            {
                // The shortlines stub goes HalfZoomedSpacing up from fromitem's top, and the arrow
                // there points Up.
                arrowpoint = new Point(frompoint.X, frompoint.Y - storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), arrowpoint);
            }
            else
            {
                graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), line);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.Up, SmallArrow);
            return true;
        }

        return false;
    }

    /// <summary>
    ///     Draw a line for a trigger connection that is from the top of the slide to the top of the previous  slide
    ///     includes changes to associations
    /// </summary>
    private bool TryDrawU(Graphics graphics, bool shortlines)
    {
        // The start is a TopLeft slot. Only the Y of toitem's BottomLeft point is used once its X
        // is replaced below.
        var frompoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);

        var topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomLeft);

        // mmmm in the wrong order
        if (!toitem.Collapsed && frompoint.X <= toitem.Right && frompoint.X >= toitem.Left)
        {
            // A straight rise is possible only if toitem is expanded and the slot's X lies within
            // its span. Otherwise the slot is released and TryDrawUSpecial's result is returned as
            // is.
            topoint.X = frompoint.X;
        }
        else
        {
            RemoveTriedPoint(fromitem, frompoint);
            return TryDrawUSpecial(graphics, shortlines);
        }

        // things in the way?
        if (ItemsInPath(frompoint, topoint).Count == 0)
        {
            Point arrowpoint = topoint;

            if (shortlines)
            {
                arrowpoint = new Point(frompoint.X, frompoint.Y - storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), arrowpoint);
            }
            else
            {
                graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), topoint);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.Up, SmallArrow);
            return true;
        }

        // The blocked slot is released before a second attempt, which applies only when toitem is
        // the scene that contains fromitem.
        RemoveTriedPoint(fromitem, frompoint);

        if (toitem.IsScene && fromitem.ParentGuid == toitem.Guid)
        {
            // A fresh TopLeft slot is requested. The line now ends at the bottom of the scene's
            // title rectangle instead of the scene's bottom edge.
            frompoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
            topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopCenter);

            // Only the type of TopCenter matters here, because both X and Y are overwritten.
            topoint.X = frompoint.X;
            topoint.Y = toitem.TitleRectangle.Bottom;

            // things in the way?
            if (ItemsInPath(frompoint, topoint).Count == 0)
            {
                Point arrowpoint = topoint;

                if (shortlines)
                {
                    arrowpoint = new Point(frompoint.X, frompoint.Y - storyboard.HalfZoomedSpacing);
                    graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), arrowpoint);
                }
                else
                {
                    graphicspath.AddLine(new Point(frompoint.X, frompoint.Y), topoint);
                }

                DrawPath(graphics);
                DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint, StoryBoardArrowDirection.Up, SmallArrow);
                return true;
            }
            // A second failure also releases its slot and falls through to false.
            RemoveTriedPoint(fromitem, frompoint);
        }

        return false;
    }

    /// <summary>
    ///     Draw a line from the top to the left
    /// </summary>
    private bool TryDrawULWideUR(Graphics graphics, bool shortlines)
    {
        // The slot values are reduced to their X and Y for drawing. The originals are kept for
        // RemoveTriedPoint, and their Width scales the outward offsets.
        var fromPoint1 = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
        var fromPoint = new Point(fromPoint1.X, fromPoint1.Y);

        var toPoint1 = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftTop);
        var toPoint = new Point(toPoint1.X, toPoint1.Y);


        var point1 = new Point(fromPoint.X, fromPoint.Y - storyboard.ZoomedSpacing);
        if (IsCloseToBoundry(point1))
        {
            point1.Y -= storyboard.ZoomedSpacing;
        }

        // point1 rises one spacing, one more when IsCloseToBoundry reports true, then Width
        // half-spacings more. Example with spacing 20, half 10, fromPoint (300,200) and Width 2,
        // not near a boundary: point1.Y = 200 - 20 - 20 = 160.
        point1.Y -= fromPoint1.Width * storyboard.HalfZoomedSpacing;
        if (ItemsInPath(fromPoint, point1).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // point2 sits left of toitem's LeftTop slot. Example: toPoint (500,260), spacing 20 and
        // Width 1 give X 470, or 460 when near a boundary.
        var point2 = new Point(toPoint.X - storyboard.ZoomedSpacing, toPoint.Y);
        if (IsCloseToBoundry(point2))
        {
            point2.X -= storyboard.HalfZoomedSpacing;
        }

        point2.X -= toPoint1.Width * storyboard.HalfZoomedSpacing;
        // point3 is the corner that joins the raised run to the vertical drop beside toitem.
        var point3 = new Point(point2.X, point1.Y);
        if (ItemsInPath(point1, point3).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        if (ItemsInPath(point3, point2).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        if (ItemsInPath(point2, toPoint).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // With shortlines only the rising stub is drawn and the arrow points Up. The full route
        // ends moving right into toitem's left side.
        Point arrowpoint = toPoint;
        if (shortlines)
        {
            arrowpoint = new Point(fromPoint.X, fromPoint.Y - storyboard.HalfZoomedSpacing);
            graphicspath.AddLine(fromPoint, arrowpoint);
        }
        else
        {
            graphicspath.AddLine(fromPoint, point1);
            graphicspath.AddLine(point1, point3);
            graphicspath.AddLine(point3, point2);
            graphicspath.AddLine(point2, toPoint);
        }

        DrawPath(graphics);
        DrawArrow(
            StoryBoardConstants.BranchLinePen.Color, graphics, arrowpoint,
            shortlines ? StoryBoardArrowDirection.Up : StoryBoardArrowDirection.ToRight, SmallArrow);
        return true;
    }

    /// <summary>
    ///     Draw a line from the bottom to the top around the big item
    /// </summary>
    private bool TryDrawDAroundU(Graphics graphics)
    {
        // Both ends take Bottom slots, so the route leaves fromitem downward and enters toitem
        // from below.
        var fromPoint1 = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom);
        var fromPoint = new Point(fromPoint1.X, fromPoint1.Y);
        var toPoint1 = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.Bottom);
        var toPoint = new Point(toPoint1.X, toPoint1.Y);

        // work out the bounding box of everything
        var itemsRect = storyboard.ItemsRect(true);

        // The horizontal run lies below every item. Example: ItemsRect bottom 800, Width 1, half
        // 10 and spacing 20 give point1.Y = 830, so wider slots sit lower and parallel routes
        // don't overlap.
        var point1 = new Point(fromPoint.X, itemsRect.Bottom + fromPoint1.Width * storyboard.HalfZoomedSpacing +
                                            storyboard.ZoomedSpacing);
        if (ItemsInPath(fromPoint, point1).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // point2 sits under toPoint, and the final leg rises straight into toitem's bottom.
        var point2 = new Point(toPoint.X, point1.Y);
        if (ItemsInPath(point1, point2).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        if (ItemsInPath(point2, toPoint).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        graphicspath.AddLine(fromPoint, point1);
        graphicspath.AddLine(point1, point2);
        graphicspath.AddLine(point2, toPoint);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toPoint, StoryBoardArrowDirection.Up,
            SmallArrow);
        return true;
    }

    /// <summary>
    ///     Draw a line from the left around the bottom to the right
    /// </summary>
    private bool TryDrawLAround(Graphics graphics)
    {
        var fromPoint1 = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftCenter);
        var fromPoint = new Point(fromPoint1.X, fromPoint1.Y);
        var toPoint1 = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightCenter);
        var toPoint = new Point(toPoint1.X, toPoint1.Y);

        // work out the bounding box of everything
        var itemsRect = storyboard.ItemsRect(true);

        // point1 is pushed left of fromitem by the Width offset plus one spacing, and by another
        // half spacing when near a boundary. Example: X 200, Width 1, half 10 and spacing 20 give
        // X 170.
        var point1 = new Point(fromPoint.X - fromPoint1.Width * storyboard.HalfZoomedSpacing -
                               storyboard.ZoomedSpacing, fromPoint.Y);
        if (IsCloseToBoundry(point1))
        {
            point1.X -= storyboard.HalfZoomedSpacing;
        }

        // point2 drops below all items so the run across can pass under everything.
        var point2 = new Point(point1.X, itemsRect.Bottom + fromPoint1.Width * storyboard.HalfZoomedSpacing +
                                         storyboard.ZoomedSpacing);
        if (ItemsInPath(point1, point2).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // Both vertical runs use fromPoint1.Width, so the left and right offsets match.
        var point3 = new Point(toPoint.X + fromPoint1.Width * storyboard.HalfZoomedSpacing + storyboard.ZoomedSpacing,
            toPoint.Y);
        var point4 = new Point(point3.X, point2.Y);
        if (ItemsInPath(point2, point4).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        if (ItemsInPath(point4, point3).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        graphicspath.AddLine(fromPoint, point1);
        // This AddLine continues the same figure, so GraphicsPath joins point1 to point2 itself,
        // which draws the vertical run checked above.
        graphicspath.AddLine(point2, point4);
        graphicspath.AddLine(point4, point3);
        graphicspath.AddLine(point3, toPoint);
        DrawPath(graphics);
        // The arrow faces ToLeft because the route enters toitem's right side.
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toPoint, StoryBoardArrowDirection.ToLeft,
            SmallArrow);
        return true;
    }

    /// <summary>
    ///     Draw a long line from the left to the bottom
    /// </summary>
    private bool TryDrawULWideDRU(Graphics graphics)
    {
        var fromPoint1 = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
        var fromPoint = new Point(fromPoint1.X, fromPoint1.Y);
        var toPoint1 = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.Bottom);
        var toPoint = new Point(toPoint1.X, toPoint1.Y);

        // work out the bounding box of everything
        var itemsRect = storyboard.ItemsRect(true);
        var point1 = new Point(fromPoint.X, fromPoint.Y - storyboard.ZoomedSpacing);
        if (IsCloseToBoundry(point1))
        {
            point1.Y -= storyboard.ZoomedSpacing;
        }

        // The rise from fromitem matches the one in TryDrawULWideUR: one spacing, another when
        // near a boundary, then Width half-spacings.
        point1.Y -= fromPoint1.Width * storyboard.HalfZoomedSpacing;
        if (ItemsInPath(fromPoint, point1).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // point2 lies left of every item, at the raised height.
        var point2 = new Point(itemsRect.Left - fromPoint1.Width * storyboard.HalfZoomedSpacing -
                               storyboard.ZoomedSpacing, point1.Y);
        if (ItemsInPath(point1, point2).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // point3 sits below toitem's Bottom slot by the slot's Width offset plus one spacing, and
        // half a spacing more near a boundary. Example: toPoint.Y 400, Width 1, half 10 and
        // spacing 20 give 430.
        var point3 = new Point(point2.X, toPoint.Y + toPoint1.Width * storyboard.HalfZoomedSpacing +
                                         storyboard.ZoomedSpacing);
        if (IsCloseToBoundry(point3))
        {
            point3.Y += storyboard.HalfZoomedSpacing;
        }

        var point4 = new Point(toPoint.X, point3.Y);
        if (ItemsInPath(point3, point4).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        graphicspath.AddLine(fromPoint, point1);
        // The figure join draws the run from point1 to point2; this line then drops down the left
        // side to point3.
        graphicspath.AddLine(point2, point3);
        graphicspath.AddLine(point3, point4);
        graphicspath.AddLine(point4, toPoint);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toPoint, StoryBoardArrowDirection.Up,
            SmallArrow);
        return true;
    }

    private bool TryDrawULWideDWideRU(Graphics graphics)
    {
        // This variant starts from a Top slot and applies the Width offset and spacing to point1
        // in one step.
        var fromPoint1 = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Top);
        var fromPoint = new Point(fromPoint1.X, fromPoint1.Y);
        var toPoint1 = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.Bottom);
        var toPoint = new Point(toPoint1.X, toPoint1.Y);

        // work out the bounding box of everything
        var itemsRect = storyboard.ItemsRect(true);
        var point1 = new Point(fromPoint.X, fromPoint.Y - fromPoint1.Width * storyboard.HalfZoomedSpacing -
                                            storyboard.ZoomedSpacing);
        if (IsCloseToBoundry(point1))
        {
            point1.Y -= storyboard.ZoomedSpacing;
        }

        if (ItemsInPath(fromPoint, point1).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        var point2 = new Point(itemsRect.Left - fromPoint1.Width * storyboard.HalfZoomedSpacing -
                               storyboard.ZoomedSpacing, point1.Y);
        if (ItemsInPath(point1, point2).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // The route goes up, left past every item, down below every item, right under toitem, then
        // up into its Bottom slot.
        var point3 = new Point(point2.X, itemsRect.Bottom + fromPoint1.Width * storyboard.HalfZoomedSpacing +
                                         storyboard.ZoomedSpacing);
        var point4 = new Point(toPoint.X, point3.Y);

        graphicspath.AddLine(fromPoint, point1);
        // Starting this line at point2 lets the path join supply the point1 to point2 run.
        graphicspath.AddLine(point2, point3);
        graphicspath.AddLine(point3, point4);
        graphicspath.AddLine(point4, toPoint);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toPoint, StoryBoardArrowDirection.Up,
            SmallArrow);
        return true;
    }

    private bool TryDrawULWideDR(Graphics graphics)
    {
        var fromPoint1 = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
        var fromPoint = new Point(fromPoint1.X, fromPoint1.Y);
        var toPoint1 = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftCenter);
        var toPoint = new Point(toPoint1.X, toPoint1.Y);

        // work out the bounding box of everything
        var itemsRect = storyboard.ItemsRect(true);

        // Up from a TopLeft slot, left past all items, down or up to toitem's LeftCenter height,
        // then right into toitem's left side.
        var point1 = new Point(fromPoint.X, fromPoint.Y - storyboard.ZoomedSpacing);
        if (IsCloseToBoundry(point1))
        {
            point1.Y -= storyboard.ZoomedSpacing;
        }

        point1.Y -= fromPoint1.Width * storyboard.HalfZoomedSpacing;
        if (ItemsInPath(fromPoint, point1).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        var point2 = new Point(itemsRect.Left - fromPoint1.Width * storyboard.HalfZoomedSpacing -
                               storyboard.ZoomedSpacing, point1.Y);
        if (ItemsInPath(point1, point2).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // point3 shares toPoint's height, so the last leg is horizontal.
        var point3 = new Point(point2.X, toPoint.Y);
        if (ItemsInPath(point3, toPoint).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        graphicspath.AddLine(fromPoint, point1);
        // The join from point1 draws the run to point2 before this vertical leg.
        graphicspath.AddLine(point2, point3);
        graphicspath.AddLine(point3, toPoint);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toPoint, StoryBoardArrowDirection.ToRight,
            SmallArrow);
        return true;
    }

    private bool TryDrawRWideLWideR(Graphics graphics)
    {
        // The route goes right past all items from a RightBottom slot, down below all items, left
        // past all items, then up to toitem's LeftCenter height.
        var fromPoint1 = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightBottom);
        var fromPoint = new Point(fromPoint1.X, fromPoint1.Y);

        var toPoint1 = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftCenter);
        var toPoint = new Point(toPoint1.X, toPoint1.Y);

        // work out the bounding box of everything
        var itemsRect = storyboard.ItemsRect(true);

        // The right-hand X uses ItemsRect.Right plus the Width offset and one spacing, so it
        // clears the widest item.
        var point1 = new Point(itemsRect.Right + fromPoint1.Width * storyboard.HalfZoomedSpacing +
                               storyboard.ZoomedSpacing, fromPoint.Y);
        if (ItemsInPath(fromPoint, point1).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        var point2 = new Point(itemsRect.Left - fromPoint1.Width * storyboard.HalfZoomedSpacing -
                               storyboard.ZoomedSpacing, toPoint.Y);
        if (ItemsInPath(point2, toPoint).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // point3 and point4 form the bottom run, shared by the right-hand and left-hand vertical
        // legs.
        var point3 = new Point(point1.X, itemsRect.Bottom + fromPoint1.Width * storyboard.HalfZoomedSpacing +
                                         storyboard.ZoomedSpacing);
        var point4 = new Point(point2.X, point3.Y);

        graphicspath.AddLine(fromPoint, point1);
        // The figure join draws the vertical run from point1 down to point3.
        graphicspath.AddLine(point3, point4);
        graphicspath.AddLine(point4, point2);
        graphicspath.AddLine(point2, toPoint);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toPoint, StoryBoardArrowDirection.ToRight,
            SmallArrow);
        return true;
    }

    private bool TryDrawURWideDL(Graphics graphics)
    {
        // The route rises from a Top slot, runs right past all items, moves vertically to toitem's
        // RightCenter height, then goes left into toitem.
        var fromPoint1 = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Top);
        var fromPoint = new Point(fromPoint1.X, fromPoint1.Y);

        var toPoint1 = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightCenter);
        var toPoint = new Point(toPoint1.X, toPoint1.Y);

        // work out the bounding box of everything
        var itemsRect = storyboard.ItemsRect(true);

        var point1 = new Point(fromPoint.X, fromPoint.Y - fromPoint1.Width * storyboard.HalfZoomedSpacing -
                                            storyboard.ZoomedSpacing);
        // Near a boundary this route adds only half a spacing, where TryDrawULWideDWideRU adds a
        // full one.
        if (IsCloseToBoundry(point1))
        {
            point1.Y -= storyboard.HalfZoomedSpacing;
        }

        if (ItemsInPath(fromPoint, point1).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // point2 lies right of every item, at the raised height.
        var point2 = new Point(itemsRect.Right + fromPoint1.Width * storyboard.HalfZoomedSpacing +
                               storyboard.ZoomedSpacing, point1.Y);
        if (ItemsInPath(point1, point2).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        // point3 shares toPoint's height, so the last leg runs horizontally left into toitem's
        // right side.
        var point3 = new Point(point2.X, toPoint.Y);
        if (ItemsInPath(point3, toPoint).Count != 0)
        {
            RemoveTriedPoint(fromitem, fromPoint1);
            RemoveTriedPoint(toitem, toPoint1);
            return false;
        }

        graphicspath.AddLine(fromPoint, point1);
        // The path join draws the run from point1 to point2 that was checked above. The route's
        // first vertical leg from fromPoint to point1 was checked as well.
        graphicspath.AddLine(point2, point3);
        graphicspath.AddLine(point3, toPoint);
        DrawPath(graphics);
        DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, toPoint, StoryBoardArrowDirection.ToLeft,
            SmallArrow);
        return true;
    }
}
