/*
 * Models one connector between two storyboard items and keeps its geometry in a single
 * GraphicsPath. Drawing picks a quadrant routine that tries route shapes in a fixed order; the
 * first one that succeeds wins, and DrawUnhandledLine draws a short stub when none does. To spread
 * connectors out, GetNextUnusedPoint records, per item, which point each trigger's line uses,
 * stepping away from points held by other triggers. The same path is later moved by Offset,
 * hit-tested by GetActionAreaAtPoint and disposed with the line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Storyboard
{
    public sealed partial class StoryBoardLine : CollectionItem, INonSerializable
    {
        /// <summary>
        /// Set to true by Offset once the path has been translated, and reset by ClearLineOffsets.
        /// </summary>
        private bool isoffset;
        
        /// <summary>
        /// Checked before the path in GetActionAreaAtPoint; while it equals Rectangle.Empty that
        /// check is skipped.
        /// </summary>
        private Rectangle actionarea = Rectangle.Empty;
        private Color arrowcolor = Color.Empty;
        /// <summary>
        /// Moved together with the path in Offset, except when it is still Point.Empty, which stays
        /// at the origin.
        /// </summary>
        private Point arrowpoint = Point.Empty;
        private StoryBoardArrowDirection arrowdirection = StoryBoardArrowDirection.Down;
        /// <summary>
        /// The source and target items; DrawQuadrantBelow handles a null target by drawing a broken
        /// link instead of a route.
        /// </summary>
        private IStoryBoardItem fromitem;
        private IStoryBoardItem toitem;
        private ITriggerBase trigger;
        /// <summary>
        /// Used for zoom, spacing and item lookup; may be null after disposal, in which case Zoom
        /// falls back to 100.
        /// </summary>
        private StoryBoard storyboard;
        private bool arrowSmall;
        /// <summary>
        /// Collects every segment and arc drawn for this line; hit tests and Offset work on this
        /// shared path.
        /// </summary>
        private GraphicsPath graphicspath;
        /// <summary>
        /// number and total default to 0 when the caller omits them; Total is only readable inside
        /// the class.
        /// </summary>
        public StoryBoardLine(StoryBoard storyboard, IStoryBoardItem fromitem, IStoryBoardItem toitem, StoryBoardActions actiontype, ITriggerBase trigger, int number = 0, int total = 0)
        {
            this.storyboard = storyboard;
            this.fromitem = fromitem;
            this.toitem = toitem;
            ActionType = actiontype;
            this.trigger = trigger;
            Total = total;
            Number = number;
        }

        /// <summary>
        /// Drops the references to the storyboard, the items and the trigger so the disposed line
        /// no longer holds on to them, and frees the native path.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            storyboard = null;
            toitem = null;
            fromitem = null;
            selectedItem = null;
            trigger = null;
            // Also setting the field to null lets Offset and hit testing see that no path exists,
            // instead of using a disposed object.
            if (graphicspath != null)
            {
                graphicspath.Dispose();
                graphicspath = null;
            }
        }
        public Boolean Visible { get; set; }
        private int Total { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Only clears the flag; a path that was already translated stays where it is.
        /// </summary>
        public void ClearLineOffsets()
        {
            isoffset = false;
        }
        /// <summary>
        /// Translates the stored path in place by (x, y) through a translation matrix, so a drawn
        /// line can follow a scroll or move without being routed again. Nothing happens while no
        /// path exists.
        /// </summary>
        public void Offset(int x, int y)
        {
            if (graphicspath != null)
            {
                using (Matrix forwardmatrix = new Matrix())
                {
                    forwardmatrix.Translate(x, y);
                    graphicspath.Transform(forwardmatrix);
                }
                // Point is a struct, and Offset here changes the field itself. An arrow point
                // equal to Point.Empty is treated as unset and is not moved.
                if (arrowpoint != Point.Empty) arrowpoint.Offset(x, y);
                isoffset = true;
            }

        }
        public IStoryBoardItem FromItem
        {
            get { return fromitem; }
        }
        public IStoryBoardItem ToItem
        {
            get { return toitem; }
        }

        public StoryBoardActions ActionType { get; set; }
        public ITriggerBase Trigger
        {
            get { return trigger; }
        }

        
        
        public Rectangle ActionArea
        {
            get { return actionarea; }
            set { actionarea = value; }
        }
        /// <summary>
        /// A private alias for the owning storyboard.
        /// </summary>
        private StoryBoard SlidesList { get { return storyboard; } }
        /// <summary>
        /// A line with no storyboard reports 100, and otherwise it reports the storyboard's zoom,
        /// so callers never get an exception from a detached line.
        /// </summary>
        public int Zoom
        {
            get
            {
                if (SlidesList == null) return 100;
                return SlidesList.Zoom;
            }
        }
        private StoryBoardLine activeline;
        private IStoryBoardItem selectedItem;
        private const int linethreashold = 6;

        /// <summary>
        /// Returns ActionType when the point falls on this line, and StoryBoardActions.None
        /// otherwise. The action rectangle is checked first. After that comes the path, widened to
        /// a 5-pixel band so a click near a thin line still counts.
        /// </summary>
        public StoryBoardActions GetActionAreaAtPoint(Point point)
        {
            // A 1x1 rectangle at the point, so IntersectsWith can test a single pixel against the
            // action area.
            Rectangle pointrectangle = new Rectangle(point.X, point.Y, 1, 1);
            
            if (actionarea != Rectangle.Empty)
            {
                if (pointrectangle.IntersectsWith(actionarea))
                {
                    return ActionType;
                }
            }
            // Any exception from the path tests is swallowed and ends in StoryBoardActions.None.
            try
            {
                if (graphicspath != null)
                {
                    using (Pen wp = new Pen(Color.Black, 5))
                    {

                        // Widening works on a clone, because Widen replaces the path's outline and
                        // the stored path must keep its original geometry.
                        using (GraphicsPath gp = (GraphicsPath)graphicspath.Clone())
                        {
                            // A two-point path whose points coincide is a zero-length segment. It
                            // is tested without widening, against the stored path.
                            if (gp.PointCount == 2 && gp.PathPoints[0] == gp.PathPoints[1])
                            {
                                if (graphicspath.IsVisible(point))
                                {
                                    return ActionType;
                                }
                                return StoryBoardActions.None;
                            }
                            // If Widen throws, the catch below falls back to an unwidened
                            // visibility test on the stored path.
                            try
                            {
                                gp.Widen(wp);
                                if (gp.IsVisible(point))
                                {
                                    return ActionType;
                                }
                            }
                            catch
                            {
                                if (graphicspath.IsVisible(point))
                                {
                                    return ActionType;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // Reached when neither the action area nor the path contains the point.
            return StoryBoardActions.None;
        }

        /// <summary>
        /// Exposes the live path rather than a copy; callers share it with this line and it is
        /// disposed with the line.
        /// </summary>
        public GraphicsPath GraphicsPath
        {
            get { return graphicspath; }
        }
        /// <summary>
        /// Uses only the rectangle's top-left corner as the start point.
        /// </summary>
        private List<IStoryBoardItem> ItemsInPath(Rectangle start, Point end)
        {
            return ItemsInPath(new Point(start.X, start.Y), end);
        }
        /// <summary>
        /// A margin of 1 keeps a straight vertical or horizontal run from giving a zero-width box.
        /// </summary>
        private List<IStoryBoardItem> ItemsInPath(Point start, Point end)
        {
            return ItemsInPath(start, end, 1);
        }
        /// <summary>
        /// Collects the storyboard items whose Location rectangle intersects the box spanned by
        /// start and end. The scenes that hold the source and target are left out, and so are
        /// collapsed non-scene items.
        /// </summary>
        private List<IStoryBoardItem> ItemsInPath(Point start, Point end, int margin, bool ignorescenes = true)
        {
            // Resolves the scene of each end: a scene item is its own scene, and a child item is
            // looked up through its ParentGuid.
            IStoryBoardItem firstsceneitem = fromitem.IsScene ? fromitem : storyboard.FindItemByGuid(fromitem.ParentGuid);
            IStoryBoardItem lastsceneitem = toitem.IsScene ? toitem : storyboard.FindItemByGuid(toitem.ParentGuid);
            List<IStoryBoardItem> itemsinpath = new List<IStoryBoardItem>();
            // Each side of the box is at least margin. For example, start (10,40), end (10,100)
            // and margin 1 give X=10, Y=40, width 0 raised to 1 on the next line, and height 60.
            Rectangle pathbounds = new Rectangle(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Abs(start.X - end.X), Math.Max(Math.Abs(start.Y - end.Y), margin));
            pathbounds.Width = Math.Max(pathbounds.Width, margin);
            foreach (IStoryBoardItem item in storyboard.Items)
            {
                // Compares by reference against the two end scenes.
                if (!(item == firstsceneitem || item == lastsceneitem) & ignorescenes)
                {
                    // Collapsed non-scene items are skipped, so they never count as obstacles;
                    // scenes are tested whether collapsed or not.
                    if (!item.IsScene && item.Collapsed)
                    {
                        continue;
                    }
                    if (item.Location.IntersectsWith(pathbounds))
                    {
                        itemsinpath.Add(item);
                    }
                }
            }
            return itemsinpath;
        }
        /// <summary>
        /// Matches on coordinates only and returns the first entry at that point, whatever trigger
        /// owns it, or null if none.
        /// </summary>
        private StoryBoardUsedPoint FindPointInList(List<StoryBoardUsedPoint> points,Point point)
        {
            return points.Find((StoryBoardUsedPoint usedPoint) =>
            { 
                return usedPoint.Point == point; }
                );

        }
        /// <summary>
        /// Removes this line's trigger's entry at the rectangle's top-left point from the item's
        /// used-point list. A null list is left alone, and entries of other triggers are kept.
        /// </summary>
        private void RemoveTriedPoint(IStoryBoardItem item,Rectangle rect)
        {
            List<StoryBoardUsedPoint> points = item.UsedPoints();
            if (points != null)
            {
                Point point = new Point(rect.X,rect.Y);
                points.RemoveAll((StoryBoardUsedPoint usedPoint) =>
                {
                    return usedPoint.TriggerGuid == Trigger.Guid && usedPoint.Point == point;
                }
                    );
            }
        }
        /// <summary>
        /// Chooses the connection point on one side of item for this line. Location is the point,
        /// and Width holds rid, the number of steps taken from the side's base point. Height is
        /// always 0.
        /// </summary>
        private Rectangle GetNextUnusedPoint(IStoryBoardItem item, StoryBoardUsedPointSide side)
        {
            Rectangle retval = Rectangle.Empty;
            // With no source item the empty rectangle is returned and nothing is recorded.
            if (fromitem == null) return retval;
            List<StoryBoardUsedPoint> points = item.UsedPoints();
            StoryBoardUsedPoint firstpointmatch = null;
            Point point = Point.Empty;
            // The step between neighbouring connection points on the same side is half the zoomed
            // spacing.
            int dist = storyboard.HalfZoomedSpacing;
            int rid = 0;
            // A line without a trigger cannot own a used point, so every case then returns the
            // base point with rid 0 and records nothing.
            Guid triggerguid = (Trigger!=null ? Trigger.Guid : Guid.Empty);
            switch(side)
            {
                // The Top case starts at the top-centre point and steps left (-X) past points held
                // by other triggers.
                case StoryBoardUsedPointSide.Top:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.TopCenter);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    // If an entry at the base point already belongs to this trigger, that point is
                    // reused at once and the list is not changed.
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    // The loop runs while the candidate point is taken. Each pass moves one step
                    // and counts it in rid. It ends at a free point, which the code after the
                    // switch records, or returns early at a point this trigger already owns. For
                    // example, with dist 10, base (100,50), and points (100,50) and (90,50) held
                    // by other triggers, the result is (80,50) with rid 2.
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X - dist, firstpointmatch.Point.Y);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point,new Size(rid,0));
                            return retval;
                        }
                    }
                    break;
                // Same search as Top, starting at the right-bottom vertical point and stepping
                // upward (-Y).
                case StoryBoardUsedPointSide.RightBottom:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.RightBottomVertical);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X, firstpointmatch.Point.Y - dist);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                        
                    }
                    break;
                // Starts at the right-top vertical point and steps downward (+Y).
                case StoryBoardUsedPointSide.RightTop:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.RightTopVertical);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X, firstpointmatch.Point.Y + dist);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                       
                    }
                    break;
                // Starts at the right-centre point and steps downward (+Y).
                case StoryBoardUsedPointSide.RightCenter:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.RightCenter);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X, firstpointmatch.Point.Y + dist);
                        firstpointmatch = FindPointInList(points, point);
                       
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                    }
                    break;
                // Starts at the left-centre point and steps downward (+Y).
                case StoryBoardUsedPointSide.LeftCenter:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.LeftCenter);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid,point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X, firstpointmatch.Point.Y + dist);
                        firstpointmatch = FindPointInList(points, point);

                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                    }
                    break;
                // Uses the same right-top vertical base point and downward step as RightTop.
                case StoryBoardUsedPointSide.Right:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.RightTopVertical);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid,point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X, firstpointmatch.Point.Y + dist);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                    }
                    break;
                // With a trigger, Bottom does no search. It goes straight to recording the
                // bottom-centre point after the switch, with rid 0.
                case StoryBoardUsedPointSide.Bottom:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.BottomCenter);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    break;
                // Starts at the bottom-left horizontal point and steps right (+X).
                case StoryBoardUsedPointSide.BottomLeft:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.BottomLeftHorizontal);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X + dist, firstpointmatch.Point.Y);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                        
                    }
                    break;
                // Starts at the bottom-right horizontal point and steps left (-X).
                case StoryBoardUsedPointSide.BottomRight:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.BottomRightHorizontal);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X - dist, firstpointmatch.Point.Y);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                        
                    }
                    break;
                // Starts at the left-bottom vertical point and steps upward (-Y).
                case StoryBoardUsedPointSide.LeftBottom:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.LeftBottomVertical);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X, firstpointmatch.Point.Y - dist);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                       
                    }
                    break;
                // Starts at the left-top vertical point and steps downward (+Y).
                case StoryBoardUsedPointSide.LeftTop:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X, firstpointmatch.Point.Y + dist);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                       
                    }
                    break;
                // Starts at the top-left horizontal point and steps right (+X).
                case StoryBoardUsedPointSide.TopLeft:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.TopLeftHorizontal);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);
                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X + dist, firstpointmatch.Point.Y);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                        
                    }
                    break;
                // Starts at the top-right horizontal point and steps left (-X).
                case StoryBoardUsedPointSide.TopRight:
                    point = item.GetConnectionPoint(StoryBoardConnectionPoint.TopRightHorizontal);
                    if (triggerguid == Guid.Empty)
                    {
                        retval = new Rectangle(point, new Size(rid, 0));
                        return retval;
                    }
                    firstpointmatch = FindPointInList(points, point);

                    if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                    {
                        retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                        return retval;
                    }
                    while (firstpointmatch != null)
                    {
                        rid = rid + 1;
                        point = new Point(firstpointmatch.Point.X - dist, firstpointmatch.Point.Y);
                        firstpointmatch = FindPointInList(points, point);
                        if (firstpointmatch != null && firstpointmatch.IsMatch(triggerguid, point, item))
                        {
                            retval = new Rectangle(firstpointmatch.Point, new Size(rid, 0));
                            return retval;
                        }
                    }
                    break;
            }
            // Reached only with a free point, or with Bottom. The trigger's older entries
            // elsewhere on this item are dropped first, so the item keeps one entry for the
            // trigger, at the new point.
            if (triggerguid != Guid.Empty)
            {
                RemoveMovedPoint(points, triggerguid, point);
                points.Add(new StoryBoardUsedPoint(triggerguid, point, item));
            }
            // rid here is the number of steps taken to reach the free point, 0 when the base point
            // was free.
            retval = new Rectangle(point, new Size(rid, 0));
            return retval;
        }
        /// <summary>
        /// Removes every entry of the trigger that sits at a point other than point; entries at
        /// point and entries of other triggers remain.
        /// </summary>
        private void RemoveMovedPoint(List<StoryBoardUsedPoint> points,Guid triggerguid,Point point)
        {
            points.RemoveAll((StoryBoardUsedPoint usedPoint) =>
            {
                return (usedPoint.TriggerGuid == triggerguid) && (usedPoint.Point != point);
            }
            );
        }
        /// <summary>
        /// A fallback when no route shape fits. It draws a straight stub of ZoomedSpacing length
        /// from a source connection point, toward the quadrant of the target, and ends it with an
        /// arrow in that direction. The stub does not reach the target item.
        /// </summary>
        private void DrawUnhandledLine(Graphics graphics, StoryBoardQuadrant quadrant)
        {
            Point p1 = Point.Empty;
            Point p2 = Point.Empty;
            StoryBoardArrowDirection arrowdir = StoryBoardArrowDirection.Up;
            Rectangle nextpoint = Rectangle.Empty;
            // The three right quadrants share the right-centre point and the three left quadrants
            // share the left-centre point, so each group draws a horizontal stub.
            switch(quadrant)
            {
                case StoryBoardQuadrant.Above:
                    nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Top);
                    // The Location from GetNextUnusedPoint is already the stepped point, so the
                    // stub starts there without further shifting.
                    p1 = new Point(nextpoint.Left, nextpoint.Top);
                    p2 = new Point(p1.X, p1.Y - storyboard.ZoomedSpacing);
                    arrowdir = StoryBoardArrowDirection.Up;
                    break;
                case StoryBoardQuadrant.RightAbove:
                case StoryBoardQuadrant.Right:
                case StoryBoardQuadrant.RightBelow:
                    nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightCenter);
                    p1 = new Point(nextpoint.Left, nextpoint.Top);
                    p2 = new Point(p1.X + storyboard.ZoomedSpacing, p1.Y);
                    arrowdir = StoryBoardArrowDirection.ToRight;
                    break;
                case StoryBoardQuadrant.LeftAbove:
                case StoryBoardQuadrant.Left:
                case StoryBoardQuadrant.LeftBelow:
                    nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftCenter);
                    p1 = new Point(nextpoint.Left, nextpoint.Top);
                    p2 = new Point(p1.X - storyboard.ZoomedSpacing, p1.Y);
                    arrowdir = StoryBoardArrowDirection.ToLeft;
                    break;
                case StoryBoardQuadrant.Below:
                    nextpoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom);
                    // X is moved by the step count carried in Width times HalfZoomedSpacing; the
                    // stub then runs ZoomedSpacing downward.
                    p1 = new Point(nextpoint.Left + (nextpoint.Width * storyboard.HalfZoomedSpacing), nextpoint.Top);
                    p2 = new Point(p1.X, p1.Y + storyboard.ZoomedSpacing);
                    arrowdir = StoryBoardArrowDirection.Down;
                    break;
            }
            // A quadrant not handled by the switch leaves p1 at (0,0), and then nothing is added
            // or drawn.
            if (p1.IsEmpty)
            {
                return;
            }
            // The stub is appended to the shared path, so later hit tests and Offset include it.
            graphicspath.AddLine(p1, p2);
            DrawPath(graphics);
            // The arrow sits at the far end of the stub and uses the branch line pen's colour.
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, p2, arrowdir, SmallArrow);
        }
        /// <summary>
        /// Route shapes are tried in this order and the first one that returns true draws the line.
        /// Moving a call changes which route wins when several fit. DrawUnhandledLine runs only
        /// when every attempt fails.
        /// </summary>
        private void DrawQuadrantAbove(Graphics graphics, bool shortlines, StoryBoardQuadrant quadrant)
        {
            if (TryDrawU(graphics, shortlines)) return;
            if (TryDrawRU(graphics, shortlines)) return;
            if (TryDrawRUSpecial(graphics, shortlines)) return;
            if (TryDrawCUR(graphics, shortlines)) return;
            if (TryDrawTLUR(graphics, shortlines)) return;
            if (TryDrawLUR(graphics, shortlines)) return;
            if (TryDrawLURSpecial(graphics)) return;
            if (TryDrawRUL(graphics, shortlines)) return;
            if (TryDrawLUR(graphics, shortlines)) return;
            if (TryDrawRWideUL(graphics, shortlines)) return;
            if (TryDrawURUL(graphics, shortlines)) return;
            if (TryDrawDLSceneEdgeUR(graphics, shortlines)) return;
            DrawUnhandledLine(graphics,quadrant);
        }

        /// <summary>
        /// Same first-success order for a target above and to the right. TryDrawR is called with
        /// false here, while DrawQuadrantRight passes true.
        /// </summary>
        private void DrawQuadrantRightAbove(Graphics graphics, bool shortlines, StoryBoardQuadrant quadrant)
        {
            if (TryDrawU(graphics, shortlines)) return;
            if (TryDrawR(graphics, shortlines,false)) return;
            if (TryDrawRU(graphics, shortlines)) return;
            if (TryDrawRUSpecial(graphics, shortlines)) return;
            if (TryDrawCUR(graphics, shortlines)) return;
            if (TryDrawRUR(graphics)) return;
            if (TryDrawTLUR(graphics, shortlines)) return;
            if (TryDrawLUR(graphics, shortlines)) return;
            if (TryDrawRUL(graphics, shortlines)) return;
            if (TryDrawRULSpecial(graphics)) return;
            if (TryDrawURD(graphics)) return;
            if (TryDrawURUR(graphics, shortlines)) return;
            if (TryDrawUOverRD(graphics, shortlines)) return;
            if (TryDrawURU(graphics, shortlines)) return;
            if (TryDrawUEndYRD(graphics)) return;
            if (TryDrawLWideUR(graphics, shortlines)) return;
            if (TryDrawWideLWideUR(graphics)) return;
            if (TryDrawRightAbove(graphics)) return;
            if (TryDrawDWideRU(graphics)) return;
            DrawUnhandledLine(graphics,quadrant);
        }

        /// <summary>
        /// First-success order for a target above and to the left; this list has the most
        /// candidates of any quadrant.
        /// </summary>
        private void DrawQuadrantLeftAbove(Graphics graphics, bool shortlines, StoryBoardQuadrant quadrant)
        {
            if (TryDrawL(graphics, shortlines)) return;
            if (TryDrawU(graphics, shortlines)) return;
            if (TryDrawLU(graphics, shortlines)) return;
            if (TryDrawUL(graphics, shortlines)) return;
            if (TryDrawLUL(graphics, shortlines)) return;
            if (TryDrawLUR(graphics, shortlines)) return;
            if (TryDrawULU(graphics)) return;
            if (TryDrawCUL(graphics, shortlines)) return;
            if (TryDrawRUL(graphics, shortlines)) return;
            if (TryDrawULUL(graphics, shortlines)) return;
            if (TryDrawDLUL(graphics, shortlines)) return;
            if (TryDrawLWideUR(graphics, shortlines)) return;
            if (TryDrawULWideUR(graphics, shortlines)) return;
            if (TryDrawURUL(graphics, shortlines)) return;
            if (TryDrawULDSpecial(graphics)) return;
            if (TryDrawLULDSpecial(graphics)) return;
            if (TryDrawLeftAbove(graphics)) return;
            if (TryDrawULUSpecial(graphics)) return;
            if (TryDrawLULUSpecial(graphics)) return;
            if (TryDrawRULD(graphics, shortlines)) return;
            if (TryDrawSceneLWideUR(graphics)) return;
            if (TryDrawDSceneBottomLWideR(graphics)) return;
            if (TryDrawDWideLWideR(graphics)) return;
            if (TryDrawLUDontCare(graphics)) return;
            DrawUnhandledLine(graphics,quadrant);
        }

        /// <summary>
        /// Same ordered attempt for a target directly below. Only this quadrant checks for a null
        /// target, and draws a broken link before any route is tried.
        /// </summary>
        private void DrawQuadrantBelow(Graphics graphics, bool shortlines, StoryBoardQuadrant quadrant)
        {
            if (ToItem == null)
            {
                DrawBrokenLink(graphics);
                return;
            }
            // The order gives priority to TryDrawD, then TryDrawDR and TryDrawRD, before the
            // three-part and special shapes.
            if (TryDrawD(graphics, shortlines)) return;
            if (TryDrawDR(graphics, shortlines)) return;
            if (TryDrawRD(graphics, shortlines)) return;
            if (TryDrawRDL(graphics, shortlines)) return;
            if (TryDrawLDR(graphics, shortlines)) return;
            if (TryDrawRDSpecial(graphics, shortlines, StoryBoardConnectionPoint.TopCenter)) return;
            if (TryDrawRDLSpecial(graphics, shortlines)) return;
            if (TryDrawLDRSpecial(graphics, shortlines)) return;
            if (TryDrawUWideLDR(graphics)) return;
            DrawUnhandledLine(graphics, quadrant);
        }

        /// <summary>
        /// First-success order for a target below and to the right, ending in the stub fallback.
        /// </summary>
        private void DrawQuadrantRightBelow(Graphics graphics, bool shortlines, StoryBoardQuadrant quadrant)
        {
            if (TryDrawDR(graphics, shortlines)) return;
            if (TryDrawRD(graphics, shortlines)) return;
            if (TryDrawRDR(graphics, shortlines)) return;
            if (TryDrawURDL(graphics, shortlines)) return;
            if (TryDrawSplitDRD(graphics, shortlines)) return;
            if (TryDrawRUL(graphics, shortlines)) return;
            if (TryDrawRWideDL(graphics)) return;
            if (TryDrawRDLSpecial(graphics, shortlines)) return;
            if (TryDrawURWideDL(graphics)) return;
            if (TryDrawDEndYRD(graphics)) return;
            if (TryDrawLAround(graphics)) return;
            if (TryDrawDAroundU(graphics)) return;
            DrawUnhandledLine(graphics, quadrant);
        }

        /// <summary>
        /// First-success order for a target below and to the left. TryDrawLD is tried twice, the
        /// second time tied to the TopLeft side.
        /// </summary>
        private void DrawQuadrantLeftBelow(Graphics graphics, bool shortlines, StoryBoardQuadrant quadrant)
        {
            if (TryDrawDSpecial(graphics, shortlines)) return;
            if (TryDrawLD(graphics, shortlines)) return;
            if (TryDrawLD(graphics, StoryBoardUsedPointSide.TopLeft, shortlines)) return;
            if (TryDrawSplitLDL(graphics, shortlines)) return;
            if (TryDrawLDL(graphics, shortlines)) return;
            if (TryDrawLDR(graphics, shortlines)) return;
            if (TryDrawSplitDLD(graphics, shortlines)) return;
            if (TryDrawDL(graphics, shortlines)) return;
            if (TryDrawULD(graphics, shortlines)) return;
            if (TryDrawCDLD(graphics, shortlines)) return;
            if (TryDrawWideDLU(graphics)) return;
            if (TryDrawDWideLWideR(graphics)) return;
            if (TryDrawRWideLWideR(graphics)) return;
            if (TryDrawULWideDR(graphics)) return;
            if (TryDrawULWideDRU(graphics)) return;
            if (TryDrawRDLSpecial2(graphics)) return;
            if (TryDrawULWideDWideRU(graphics)) return;
            DrawUnhandledLine(graphics, quadrant);
        }

        /// <summary>
        /// Only two shapes are tried for a target directly to the right before the stub is used.
        /// </summary>
        private void DrawQuadrantRight(Graphics graphics, bool shortlines, StoryBoardQuadrant quadrant)
        {
            if (TryDrawR(graphics, shortlines,true)) return;
            if (TryDrawURD(graphics)) return;
            DrawUnhandledLine(graphics, quadrant);
        }

        /// <summary>
        /// First-success order for a target directly to the left, ending in the stub fallback.
        /// </summary>
        private void DrawQuadrantLeft(Graphics graphics, bool shortlines, StoryBoardQuadrant quadrant)
        {
            if (TryDrawL(graphics, shortlines)) return;
            if (TryDrawDLSpecial(graphics)) return;
            if (TryDrawULD(graphics, shortlines)) return;
            if (TryDrawLDL(graphics, shortlines)) return;
            if (TryDrawSplitLDL(graphics, shortlines)) return;
            if (TryDrawDLU(graphics, shortlines)) return;
            DrawUnhandledLine(graphics, quadrant);
        }
        /// <summary>
        /// Handles a line whose source and target are the same item by adding a small loop at the
        /// item's top-left corner. Returns true when it drew, so the caller can skip routing, and
        /// false otherwise without touching the path.
        /// </summary>
        private bool DrawLinkToSelf(Graphics graphics)
        {
            if (fromitem == toitem)
            {
                // The loop sits just outside the hit rectangle's top-left corner, shifted 4 left
                // and 5 up.
                Point p1 = new Point(fromitem.TotalHitRectangle.Left, fromitem.TotalHitRectangle.Top);
                p1.Offset(-4, -5);
                // GDI+ measures angles clockwise from the positive X axis, with y pointing down.
                // The arc starts at 95° and sweeps 265° to 360°, around the left and top of the
                // 14x14 box, and ends at its right-hand point, leaving the lower-right quarter
                // open.
                graphicspath.AddArc(new Rectangle(p1, new Size(14, 14)),95f,265f);
                DrawPath(graphics);
                return true;
            }
            return false;
        }       
    }
}
