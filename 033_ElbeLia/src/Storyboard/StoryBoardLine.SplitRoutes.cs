/*
 * Routes a branch line between two storyboard items as an axis-aligned polyline, with one Try
 * method per route shape. Every method follows the same steps. It picks attachment points on
 * fromitem and toitem through GetNextUnusedPoint or GetConnectionPoint, derives one to three
 * corner points offset by the storyboard's zoomed spacing, and tests each leg with ItemsInPath or
 * GetItemAtPoint. When a leg is blocked or the items sit the wrong way round, the method returns
 * false before touching the shared graphicspath, first passing each point taken from
 * GetNextUnusedPoint to RemoveTriedPoint. Otherwise it appends the legs to graphicspath, strokes
 * them, draws an arrow and returns true. System.Drawing's Y grows downward, so subtracting spacing
 * from Y moves a corner up.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Storyboard
{
    public sealed partial class StoryBoardLine : CollectionItem, INonSerializable
    {
        /// <summary>
        /// Leaves the source's TopLeft point and climbs to a horizontal lane above the target. It
        /// runs across to the target's X and drops onto the target's TopRight point. The lane sits
        /// one ZoomedSpacing above topoint, one more if IsCloseToBoundry flags it, then
        /// fromitempoint.Width half-spacings higher. With spacing 20, half 10, Width 2, topoint.Y
        /// 200 and no boundary hit, the lane lands at Y 200-20-20=160.
        /// </summary>
        bool TryDrawULDSpecial(Graphics graphics)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.TopRight);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            Point mainpoint = new(topoint.X, topoint.Y - storyboard.ZoomedSpacing);

            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.Y -= storyboard.ZoomedSpacing;
            }

            // The Width of the rectangle from GetNextUnusedPoint is used as a multiplier, not a
            // pixel size. Each unit moves the lane another half spacing up, so points with
            // different Width values get different lanes.
            mainpoint.Y -= fromitempoint.Width * storyboard.HalfZoomedSpacing;

            // secondpoint is the corner above the source. It shares frompoint's X and the lane's
            // Y, so the first leg is vertical.
            Point secondpoint
                = new(frompoint.X, mainpoint.Y);

            // no items on any path
            if (ItemsInPath(mainpoint, secondpoint).Count != 0)
            {
                // The tried points of both items are handed to RemoveTriedPoint before giving up.
                // Nothing has been added to graphicspath yet, so a failed attempt leaves the path
                // as it was.
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            if (ItemsInPath(frompoint, secondpoint).Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            // Legs are added in travel order, so the arrow drawn at topoint sits at the end of the
            // stroke.
            graphicspath.AddLine(frompoint, secondpoint);
            graphicspath.AddLine(secondpoint, mainpoint);
            graphicspath.AddLine(mainpoint, topoint);

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        /// <summary>
        /// Same target side and lane as TryDrawULDSpecial, but the line leaves the source from its
        /// LeftTop point. It first steps left to a column and then rises to the lane above the
        /// target. From there it crosses to the target's X and descends, giving four legs instead
        /// of three.
        /// </summary>
        bool TryDrawLULDSpecial(Graphics graphics)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.TopRight);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            Point mainpoint = new(topoint.X, topoint.Y - storyboard.ZoomedSpacing);

            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.Y -= storyboard.ZoomedSpacing;
            }

            mainpoint.Y -= fromitempoint.Width * storyboard.HalfZoomedSpacing;

            // thirdpoint is the column left of the source. It lies one spacing out, one more near
            // a boundary, then Width half-spacings further. For example, frompoint.X 300, spacing
            // 20, half 10, Width 1 and no boundary hit gives X 300-20-10=270.
            Point thirdpoint = new(frompoint.X - storyboard.ZoomedSpacing, frompoint.Y);

            if (IsCloseToBoundry(thirdpoint))
            {
                thirdpoint.X -= storyboard.ZoomedSpacing;
            }

            thirdpoint.X -= fromitempoint.Width * storyboard.HalfZoomedSpacing;

            // secondpoint joins the column to the lane. The drawn route is frompoint, thirdpoint,
            // secondpoint, mainpoint, topoint.
            Point secondpoint
                = new(thirdpoint.X, mainpoint.Y);

            // no items on any path
            if (ItemsInPath(mainpoint, secondpoint).Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            if (ItemsInPath(frompoint, secondpoint).Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            graphicspath.AddLine(frompoint, thirdpoint);
            graphicspath.AddLine(thirdpoint, secondpoint);
            graphicspath.AddLine(secondpoint, mainpoint);
            graphicspath.AddLine(mainpoint, topoint);

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        /// <summary>
        /// Rises from the source's TopLeft point to a lane above the source and crosses to the
        /// target's X. It then comes down onto the target's TopRight point. Any target point whose
        /// Y is smaller than the source's, i.e. higher on screen, is rejected before any lane is
        /// computed.
        /// </summary>
        bool TryDrawULD(Graphics graphics, bool shortlines)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.TopRight);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            if (topoint.Y < frompoint.Y)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            // Here the lane is measured from the source, not the target. For example, frompoint.Y
            // 300, spacing 20, half 10, Width 1 and no boundary hit gives 300-20-10=270.
            Point mainpoint = new(frompoint.X, frompoint.Y - storyboard.ZoomedSpacing);

            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.Y -= storyboard.ZoomedSpacing;
            }

            mainpoint.Y -= fromitempoint.Width * storyboard.HalfZoomedSpacing;

            Point secondpoint
                = new(topoint.X, mainpoint.Y);
 
            // This horizontal leg uses the four-argument ItemsInPath overload. If its hit list
            // holds exactly one item and that item is a scene, the leg still counts as clear. Two
            // or more hits, or one non-scene hit, reject the route.
            List<IStoryBoardItem> items = ItemsInPath(secondpoint, mainpoint,3,true);

            if (items.Count != 0)
            {
                if (items.Count == 1 && items[0].IsScene)
                {
                    // fine, dont exit
                }
                else
                {
                    RemoveTriedPoint(toitem, toitempoint);
                    RemoveTriedPoint(fromitem, fromitempoint);
                    return false;
                }
            }

            // The descending leg into the target allows no hits at all.
            items = ItemsInPath(secondpoint, topoint);

            if (items.Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            graphicspath.AddLine(frompoint, mainpoint);
            graphicspath.AddLine(mainpoint, secondpoint);
            graphicspath.AddLine(secondpoint, topoint);

            DrawPath(graphics);
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }


        /// <summary>
        /// Goes up from the source's TopLeft point to a lane above the target, then right to the
        /// target's X. It finishes down onto the target's TopLeft point. The only item allowed at
        /// the lane start is the scene whose Guid equals fromitem.ParentGuid. That hit is cleared
        /// by setting item to null, so the route goes on. Any other item found there makes the
        /// method fall through to the rejection at its end.
        /// </summary>
        bool TryDrawUOverRD(Graphics graphics, bool shortlines)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.TopLeft);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            // The lane Y comes from the target. For example, topoint.Y 200, spacing 20, half 10
            // and Width 1 gives 200-20-10=170. The X stays at the source's X, and no boundary
            // check is applied here.
            Point mainpoint = new(frompoint.X, topoint.Y - storyboard.ZoomedSpacing);

            mainpoint.Y -= fromitempoint.Width * storyboard.HalfZoomedSpacing;

            IStoryBoardItem item = GetItemAtPoint(mainpoint);

            if (item != null && item.IsScene && item.Guid == fromitem.ParentGuid)
            {
                // When the lane start lies exactly on the parent scene's right edge, mainpoint
                // moves one ZoomedSpacing right before the legs are built. frompoint keeps its own
                // X.
                if (mainpoint.X == item.Right)
                {
                    mainpoint.X += storyboard.ZoomedSpacing;
                }
                item = null;
            }

            Point secondpoint
                = new(topoint.X, mainpoint.Y);

            if (item == null)
            {
                // A target left of the lane start is rejected; this shape only turns right along
                // the lane.
                if (secondpoint.X < mainpoint.X)
                {
                    RemoveTriedPoint(toitem, toitempoint);
                    RemoveTriedPoint(fromitem, fromitempoint);
                    return false;
                }


                if (ItemsInPath(frompoint, mainpoint).Count != 0)
                {
                    RemoveTriedPoint(toitem, toitempoint);
                    RemoveTriedPoint(fromitem, fromitempoint);
                    return false;

                }

                if (ItemsInPath(mainpoint, secondpoint).Count != 0)
                {
                    RemoveTriedPoint(toitem, toitempoint);
                    RemoveTriedPoint(fromitem, fromitempoint);
                    return false;
                }

                if (ItemsInPath(secondpoint, topoint).Count != 0)
                {
                    RemoveTriedPoint(toitem, toitempoint);
                    RemoveTriedPoint(fromitem, fromitempoint);
                    return false;
                }


                // With shortlines, only a half-spacing stub is drawn up from the source, and an Up
                // arrow sits at its tip. Otherwise the full three-leg route is drawn with a Down
                // arrow at topoint. All obstruction checks above have already passed in both
                // cases, so a stub is only drawn when the full route is clear.
                Point ppoint = topoint;

                if (shortlines)
                {
                    ppoint = new Point(frompoint.X, frompoint.Y - storyboard.HalfZoomedSpacing);

                    graphicspath.AddLine(frompoint, ppoint);
                }
                else
                {

                    graphicspath.AddLine(frompoint, mainpoint);
                    graphicspath.AddLine(mainpoint, secondpoint);
                    graphicspath.AddLine(secondpoint, topoint);
                }

                DrawPath(graphics);
                DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ppoint, shortlines ? StoryBoardArrowDirection.Up : StoryBoardArrowDirection.Down, SmallArrow);
                return true;
            }
            // Reached only when GetItemAtPoint found something other than fromitem's parent scene
            // at the lane start.
            RemoveTriedPoint(toitem, toitempoint);
            RemoveTriedPoint(fromitem, fromitempoint);
            return false;
        }

        /// <summary>
        /// Rises from the source's TopRight X to a lane, crosses to the target's X and ends at the
        /// target's BottomLeft point. The arrow always points Up, whether the full route or the
        /// shortlines stub is drawn.
        /// </summary>
        bool TryDrawURU(Graphics graphics, bool shortlines)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopRight);
            // The Y from GetNextUnusedPoint is replaced with the row just above fromitem's
            // TitleRectangle. This changed rectangle is the one later passed to RemoveTriedPoint.
            fromitempoint.Y = fromitem.TitleRectangle.Top - 1;
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.BottomLeft);
            Point topoint = new(toitempoint.X, toitempoint.Y);


            Point mainpoint = new(frompoint.X, frompoint.Y - storyboard.ZoomedSpacing);

            // The lane is one spacing plus Width half-spacings above that start row, with no
            // boundary adjustment. For example, title top 101 gives start Y 100, and with spacing
            // 20, half 10 and Width 0 the lane sits at 80.
            mainpoint.Y -= fromitempoint.Width * storyboard.HalfZoomedSpacing;

            Point secondpoint
                = new(topoint.X, mainpoint.Y);

            if (ItemsInPath(mainpoint, secondpoint).Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;

            }

            if (ItemsInPath(secondpoint, topoint).Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            Point ppoint = topoint;

            if (shortlines)
            {
                // The stub runs half a spacing up from frompoint, and the Up arrow is drawn at its
                // tip.
                ppoint = new Point(frompoint.X, frompoint.Y - storyboard.HalfZoomedSpacing);

                graphicspath.AddLine(frompoint, ppoint);
            }
            else
            {

                graphicspath.AddLine(frompoint, mainpoint);
                graphicspath.AddLine(mainpoint, secondpoint);
                graphicspath.AddLine(secondpoint, topoint);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ppoint, StoryBoardArrowDirection.Up, SmallArrow);

            return true;
        }


        /// <summary>
        /// Starts at the source's TopRight point, rises to a lane placed relative to the target's
        /// Y, turns right to the target's X and drops onto its TopLeft point. For example,
        /// topoint.Y 200, spacing 20, half 10 and Width 1 gives a lane at 170. It may then be
        /// raised half a spacing near a boundary, a full spacing if it overlaps the parent scene's
        /// title band, and half a spacing again near a boundary.
        /// </summary>
        bool TryDrawUEndYRD(Graphics graphics)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopRight);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.TopLeft);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            Point mainpoint = new(frompoint.X, topoint.Y - storyboard.ZoomedSpacing - fromitempoint.Width * storyboard.HalfZoomedSpacing);

            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.Y -= storyboard.HalfZoomedSpacing;
            }


            IStoryBoardItem item = GetItemAtPoint(mainpoint);

            if (item != null && item.IsScene && item.Guid == fromitem.ParentGuid)
            {
                Rectangle rectangle = item.TitleRectangle;
                // The probe rectangle starts at mainpoint and spans the scene's width and title
                // height. If it touches the title rectangle, the lane moves a full spacing up to
                // clear the title band.
                if (rectangle.IntersectsWith(new Rectangle(mainpoint.X, mainpoint.Y, item.Width, item.TitleRectangle.Height)))
                {
                    mainpoint.Y -= storyboard.ZoomedSpacing;
                }
            }

            // The boundary check is repeated because the title adjustment may have moved the lane
            // next to a boundary.
            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.Y -= storyboard.HalfZoomedSpacing;
            }


            List<IStoryBoardItem> items = ItemsInPath(frompoint, mainpoint);

            // A target left of the source is rejected along with a blocked first leg, because this
            // shape only turns right.
            if (items.Count != 0 || topoint.X < frompoint.X)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            Point secondpoint = new(topoint.X, mainpoint.Y);

            items = ItemsInPath(mainpoint, secondpoint);

            if (items.Count != 0)
            {
                // A single scene lying across the horizontal leg is tolerated. Any other hit
                // pattern rejects the route.
                if (items.Count == 1 && items[0].IsScene)
                {
                    // fine, dont exit
                }
                else
                {
                    RemoveTriedPoint(toitem, toitempoint);
                    RemoveTriedPoint(fromitem, fromitempoint);
                    return false;
                }
            }

            items = ItemsInPath(secondpoint, topoint);

            if (items.Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            graphicspath.AddLine(frompoint, mainpoint);
            graphicspath.AddLine(mainpoint, secondpoint);
            graphicspath.AddLine(secondpoint, topoint);

            DrawPath(graphics);
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        /// <summary>
        /// Same three-leg shape as TryDrawUEndYRD, but the lane is measured from the source's Y
        /// instead of the target's. A target point higher than the source point is rejected up
        /// front. For example, frompoint.Y 300, spacing 20, half 10 and Width 0 puts the lane at
        /// 280 before any boundary or title adjustment.
        /// </summary>
        bool TryDrawURD(Graphics graphics)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopRight);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.TopLeft);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            if (topoint.Y < frompoint.Y)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            Point mainpoint = new(frompoint.X, frompoint.Y - storyboard.ZoomedSpacing - fromitempoint.Width * storyboard.HalfZoomedSpacing);

            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.Y -= storyboard.HalfZoomedSpacing;
            }


            IStoryBoardItem item = GetItemAtPoint(mainpoint);

            // As in TryDrawUEndYRD, a lane overlapping the title band of fromitem's parent scene
            // is lifted a full spacing.
            if (item != null && item.IsScene && item.Guid == fromitem.ParentGuid)
            {
                Rectangle rectangle = item.TitleRectangle;
                if (rectangle.IntersectsWith(new Rectangle(mainpoint.X, mainpoint.Y, item.Width, item.TitleRectangle.Height)))
                {
                    mainpoint.Y -= storyboard.ZoomedSpacing;
                }
            }

            List<IStoryBoardItem> items = ItemsInPath(frompoint, mainpoint);

            if (items.Count != 0 || topoint.X < frompoint.X)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            Point secondpoint = new(topoint.X, mainpoint.Y);

            items = ItemsInPath(frompoint, secondpoint);

            if (items.Count != 0)
            {
                // Exactly one scene in the hit list is accepted. Two or more items, or one
                // non-scene item, reject the route.
                if (items.Count == 1 && items[0].IsScene)
                {
                    // fine, dont exit
                }
                else
                {
                    RemoveTriedPoint(toitem, toitempoint);
                    RemoveTriedPoint(fromitem, fromitempoint);
                    return false;
                }
            }

            items = ItemsInPath(secondpoint, topoint);

            if (items.Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            graphicspath.AddLine(frompoint, mainpoint);
            graphicspath.AddLine(mainpoint, secondpoint);
            graphicspath.AddLine(secondpoint, topoint);

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        /// <summary>
        /// Links two LeftTop points through a vertical column left of the source. The line goes out
        /// left to ppoint, along the column to qpoint at the target's Y, then right into the
        /// target. The column starts half a spacing left of frompoint and moves left half a spacing
        /// at a time until ItemsInPath reports it clear.
        /// </summary>
        bool TryDrawLDRSpecial(Graphics graphics, bool shortlines)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftTop);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            Point ppoint = new(frompoint.X - storyboard.HalfZoomedSpacing, frompoint.Y);
            Point qpoint = new(frompoint.X - storyboard.HalfZoomedSpacing, topoint.Y);

            // t caps each search at 100 shifts. If the cap is reached while the column is still
            // blocked, items stays non-empty and the check below rejects the route. For example,
            // with half 10 and frompoint.X 300, two blocked probes put the column at X 270.
            int t = 0;
            List<IStoryBoardItem> items = ItemsInPath(ppoint, qpoint);
            while (items.Count > 0 && t < 100)
            {
                qpoint.X -= storyboard.HalfZoomedSpacing;
                ppoint.X -= storyboard.HalfZoomedSpacing;
                items = ItemsInPath(ppoint, qpoint);
                t++;
            }

            // Any Width above zero pushes the column one extra half spacing left, however large
            // Width is, and the clearance search then runs again from there.
            if (fromitempoint.Width > 0)
            {
                t = 0;
                qpoint.X -= storyboard.HalfZoomedSpacing;
                ppoint.X -= storyboard.HalfZoomedSpacing;
                items = ItemsInPath(ppoint, qpoint);
                while (items.Count > 0 && t < 100)
                {
                    qpoint.X -= storyboard.HalfZoomedSpacing;
                    ppoint.X -= storyboard.HalfZoomedSpacing;
                    items = ItemsInPath(ppoint, qpoint);
                    t++;
                }
            }

            if (items.Count > 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                RemoveTriedPoint(toitem, toitempoint);
                return false;
            }

            // The horizontal legs to and from the column are probed only after the column itself
            // is clear.
            items = ItemsInPath(frompoint, ppoint);

            if (items.Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                RemoveTriedPoint(toitem, toitempoint);
                return false;
            }

            items = ItemsInPath(topoint, qpoint);

            if (items.Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                RemoveTriedPoint(toitem, toitempoint);
                return false;
            }

            // With shortlines, a half-spacing stub goes left from the source with a ToRight arrow
            // at its tip. Otherwise the full route ends with a ToLeft arrow at topoint.
            Point lpoint = topoint;
            if (shortlines)
            {
                lpoint = new Point(frompoint.X - storyboard.HalfZoomedSpacing, frompoint.Y);

                graphicspath.AddLine(frompoint, lpoint);
            }
            else
            {
                graphicspath.AddLine(frompoint, ppoint);
                graphicspath.AddLine(ppoint, qpoint);
                graphicspath.AddLine(qpoint, topoint);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, lpoint, shortlines ? StoryBoardArrowDirection.ToRight : StoryBoardArrowDirection.ToLeft, SmallArrow);

            return true;
        }

        /// <summary>
        /// Links two RightTop points through a column right of the source. The line goes right to
        /// mainpoint, vertically to the target's Y, then across to the target, with a ToLeft arrow
        /// at topoint. Column X is frompoint.X plus one spacing, another spacing near a boundary,
        /// then Width half-spacings. For example, 400+20+2*10 gives 440.
        /// </summary>
        bool TryDrawRDLSpecial2(Graphics graphics)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightTop);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            Point mainpoint = new(frompoint.X + storyboard.ZoomedSpacing, frompoint.Y);

            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.X += storyboard.ZoomedSpacing;
            }

            mainpoint.X += fromitempoint.Width * storyboard.HalfZoomedSpacing;

            if (ItemsInPath(frompoint, mainpoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                RemoveTriedPoint(toitem, toitempoint);
                return false;
            }

            Point secondpoint
                = new(mainpoint.X, topoint.Y);

            // no items on any path
            if (ItemsInPath(mainpoint, secondpoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                RemoveTriedPoint(toitem, toitempoint);
                return false;
            }
            if (ItemsInPath(secondpoint, topoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                RemoveTriedPoint(toitem, toitempoint);
                return false;
            }

            graphicspath.AddLine(frompoint, mainpoint);
            graphicspath.AddLine(mainpoint, secondpoint);
            graphicspath.AddLine(secondpoint, topoint);

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// The target end is toitem's fixed RightTopVertical connection point rather than a tried
        /// point. For that reason, only fromitem's point is ever returned through RemoveTriedPoint.
        /// The column starts one spacing right of topoint and is pushed right until ItemsInPath
        /// finds it clear.
        /// </summary>
        bool TryDrawRDLSpecial(Graphics graphics, bool shortlines)
        {
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Point topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightTopVertical);


            Point mainpoint = new(topoint.X + storyboard.ZoomedSpacing, frompoint.Y);
            Point secondpoint = new(topoint.X + storyboard.ZoomedSpacing, topoint.Y);

            // The edge to keep off is the target's own rectangle when it is a scene. Otherwise it
            // is the rectangle of its parent, found by ParentGuid.
            Rectangle rectangle = toitem.Location;

            if (!toitem.IsScene)
            {
                rectangle = storyboard.FindItemByGuid(toitem.ParentGuid).Location;
            }

            // A column lying exactly on that right edge is nudged half a spacing right. The loop
            // below repeats this nudge after each full-spacing step.
            if (secondpoint.X == rectangle.Right)
            {
                secondpoint.X += storyboard.HalfZoomedSpacing;
                mainpoint.X += storyboard.HalfZoomedSpacing;
            }

            int t = 0;
            List<IStoryBoardItem> items = ItemsInPath(mainpoint, secondpoint);
            // The loop makes at most 100 full-spacing shifts. For example, topoint.X 500 with
            // spacing 20 and two blocked probes leaves the column at X 560.
            while (items.Count > 0 && t < 100)
            {
                secondpoint.X += storyboard.ZoomedSpacing;
                mainpoint.X += storyboard.ZoomedSpacing;
                if (secondpoint.X == rectangle.Right)
                {
                    secondpoint.X += storyboard.HalfZoomedSpacing;
                    mainpoint.X += storyboard.HalfZoomedSpacing;
                }

                items = ItemsInPath(mainpoint, secondpoint);
                t++;
            }

            // Each boundary nudge moves mainpoint and secondpoint together, so the column stays
            // vertical.
            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.X += storyboard.HalfZoomedSpacing;
                secondpoint.X += storyboard.HalfZoomedSpacing;
            }
            if (IsCloseToBoundry(secondpoint))
            {
                mainpoint.X += storyboard.HalfZoomedSpacing;
                secondpoint.X += storyboard.HalfZoomedSpacing;
            }


            // Rejects a column still blocked after the loop, and also a column that ended up left
            // of the source.
            if (items.Count > 0 || mainpoint.X < frompoint.X)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            items = ItemsInPath(frompoint, mainpoint);
            if (items.Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            items = ItemsInPath(topoint, secondpoint);
            if (items.Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            // With shortlines, a half-spacing stub goes right from the source with a ToLeft arrow
            // at its tip. Otherwise the full route gets a ToRight arrow at topoint.
            Point lpoint = topoint;

            if (shortlines)
            {
                lpoint = new Point(frompoint.X + storyboard.HalfZoomedSpacing, frompoint.Y);
                graphicspath.AddLine(frompoint, lpoint);
            }
            else
            {
                graphicspath.AddLine(frompoint, mainpoint);
                graphicspath.AddLine(mainpoint, secondpoint);
                graphicspath.AddLine(secondpoint, topoint);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, lpoint, shortlines ? StoryBoardArrowDirection.ToLeft : StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }

        // handles same scene both right
        bool TryDrawRDL(Graphics graphics, bool shortlines)
        {
            // Leaves the source's RightBottom point, goes right to a column, moves vertically to
            // the target's Y and comes back left onto its RightTop point. The column starts one
            // spacing right of topoint and gains half a spacing for each boundary hit at either
            // corner, then Width half-spacings. For example, topoint.X 400, spacing 20, half 10,
            // Width 1 and no boundary hits gives 430.
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightBottom);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightTop);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            Point secondpoint
                = new(topoint.X + storyboard.ZoomedSpacing, topoint.Y);

            if (IsCloseToBoundry(secondpoint))
            {
                secondpoint.X += storyboard.HalfZoomedSpacing;
            }

            Point mainpoint = new(secondpoint.X, frompoint.Y);

            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.X += storyboard.HalfZoomedSpacing;
            }
            mainpoint.X += fromitempoint.Width * storyboard.HalfZoomedSpacing;

            // secondpoint is realigned to mainpoint's final X, so the vertical leg stays straight
            // after mainpoint's own adjustments.
            secondpoint.X = mainpoint.X;

            // no items on any path
            if (ItemsInPath(frompoint, mainpoint).Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            if (ItemsInPath(secondpoint, mainpoint).Count != 0)
            {
                RemoveTriedPoint(toitem, toitempoint);
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            // With shortlines, the half-spacing stub goes right from the source and gets a ToLeft
            // arrow. Otherwise topoint gets a ToRight arrow.
            Point tpoint = topoint;

            if (shortlines)
            {
                tpoint = new Point(frompoint.X + storyboard.HalfZoomedSpacing, frompoint.Y);
                graphicspath.AddLine(frompoint, tpoint);
            }
            else
            {
                graphicspath.AddLine(frompoint, mainpoint);
                graphicspath.AddLine(mainpoint, secondpoint);
                graphicspath.AddLine(secondpoint, topoint);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, tpoint, shortlines ? StoryBoardArrowDirection.ToLeft : StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }


        // handles same scene both left ends up being D
        bool TryDrawSplitDLD(Graphics graphics, bool shortlines)
        {
            // Drops from the source's BottomLeft point to a horizontal run at the midpoint between
            // the two Ys. It then crosses to the X of toitem's fixed TopRightHorizontal point and
            // goes vertically onto it. The midpoint uses integer division, so from.Y 100 and to.Y
            // 161 give 100+61/2=130. Only fromitem's point is returned on rejection.
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.BottomLeft);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Point topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopRightHorizontal);

            Point mainpoint = new(frompoint.X, frompoint.Y + (topoint.Y - frompoint.Y) / 2);
            Point secondpoint = new(topoint.X, frompoint.Y + (topoint.Y - frompoint.Y) / 2);

            // no items on any path
            if (ItemsInPath(frompoint, mainpoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            // The middle leg uses the four-argument ItemsInPath overload, but here any hit rejects
            // the route; no single scene is tolerated.
            if (ItemsInPath(mainpoint, secondpoint, 3, true).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            if (ItemsInPath(secondpoint, topoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            // With shortlines, the stub goes half a spacing down from the source. The arrow points
            // Down in both modes.
            Point spoint = topoint;

            if (shortlines)
            {
                spoint = new Point(frompoint.X, frompoint.Y + storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(frompoint, spoint);
            }
            else
            {
                graphicspath.AddLine(frompoint, mainpoint);
                graphicspath.AddLine(mainpoint, secondpoint);
                graphicspath.AddLine(secondpoint, topoint);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, spoint, StoryBoardArrowDirection.Down, SmallArrow);

            return true;
        }

        // handles same scene both RIGHT, ends up being D
        bool TryDrawSplitDRD(Graphics graphics, bool shortlines)
        {
            // Mirror of TryDrawSplitDLD. It runs from the BottomRight point to toitem's fixed
            // TopLeftHorizontal point through the same integer midpoint row. A target whose X lies
            // right of the source's is rejected, so the middle leg only ever runs leftward or not
            // at all.
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.BottomRight);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Point topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopLeftHorizontal);

            Point mainpoint = new(frompoint.X, frompoint.Y + (topoint.Y - frompoint.Y) / 2);
            Point secondpoint = new(topoint.X, frompoint.Y + (topoint.Y - frompoint.Y) / 2);

            if (secondpoint.X > mainpoint.X)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            // no items on any path
            if (ItemsInPath(frompoint, mainpoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            if (ItemsInPath(mainpoint, secondpoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }
            if (ItemsInPath(secondpoint, topoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                return false;
            }

            Point spoint = topoint;

            if (shortlines)
            {
                spoint = new Point(frompoint.X, frompoint.Y + storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(frompoint, spoint);
            }
            else
            {
                graphicspath.AddLine(frompoint, mainpoint);
                graphicspath.AddLine(mainpoint, secondpoint);
                graphicspath.AddLine(secondpoint, topoint);
            }

            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, spoint, StoryBoardArrowDirection.Down, SmallArrow);

            return true;
        }

        // handles same scene both left
        bool TryDrawLDR(Graphics graphics, bool shortlines)
        {
            // Leaves the source's LeftBottom point, goes left to a column and moves vertically to
            // the target's Y. It then turns right onto the target's LeftTop point with a ToRight
            // arrow. Column X is topoint.X minus one spacing, another spacing near a boundary,
            // then Width half-spacings. For example, 300-20-1*10 gives 270.
            Rectangle fromitempoint = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftBottom);
            Point frompoint = new(fromitempoint.X, fromitempoint.Y);

            Rectangle toitempoint = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftTop);
            Point topoint = new(toitempoint.X, toitempoint.Y);

            Point mainpoint = new(topoint.X - storyboard.ZoomedSpacing, frompoint.Y);

            if (IsCloseToBoundry(mainpoint))
            {
                mainpoint.X -= storyboard.ZoomedSpacing;
            }

            mainpoint.X -= fromitempoint.Width * storyboard.HalfZoomedSpacing;

            // A column right of the source is rejected, since the first leg must run left.
            if (mainpoint.X > frompoint.X)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                RemoveTriedPoint(toitem, toitempoint);
                return false;
            }

            // no items on any path
            if (ItemsInPath(frompoint, mainpoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                RemoveTriedPoint(toitem, toitempoint);
                return false;
            }

            Point secondpoint
                = new(mainpoint.X, topoint.Y);

            if (ItemsInPath(mainpoint, secondpoint).Count != 0)
            {
                RemoveTriedPoint(fromitem, fromitempoint);
                RemoveTriedPoint(toitem, toitempoint);
                return false;
            }

            // A boundary at secondpoint shifts the column half a spacing further left. mainpoint
            // is set to the same X, so the vertical leg stays vertical.
            if (IsCloseToBoundry(secondpoint))
            {
                secondpoint.X -= storyboard.HalfZoomedSpacing;
                mainpoint.X = secondpoint.X;
            }

            Point ppoint = topoint;

            graphicspath.AddLine(frompoint, mainpoint);
            graphicspath.AddLine(mainpoint, secondpoint);
            graphicspath.AddLine(secondpoint, topoint);

            DrawPath(graphics);
			DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ppoint, StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }
        /// <summary>
        /// Scene-to-scene route that applies only when fromitem's left edge is not left of toitem's
        /// and fromitem's top is strictly below toitem's. It leaves fromitem's LeftTopVertical
        /// point one spacing left, rises to one spacing above toitem's TopRightHorizontal point,
        /// crosses to that point's X and descends onto it. Both ends are fixed connection points,
        /// so a rejection calls no RemoveTriedPoint. The path is stroked directly with
        /// SceneBranchLinePen rather than through DrawPath.
        /// </summary>
        bool TryDrawSceneLULD(Graphics graphics)
        {
            if (fromitem.Location.Left < toitem.Location.Left)
            {
                return false;
            }
            if (fromitem.Location.Top <= toitem.Location.Top)
            {
                return false;
            }

            Point frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.LeftTopVertical);
            Point topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.TopRightHorizontal);

            Point mainpoint = new(frompoint.X - storyboard.ZoomedSpacing, frompoint.Y);
            Point secondpoint = new(topoint.X, topoint.Y - storyboard.ZoomedSpacing);
            // thirdpoint is the corner where the left column meets the row above the target, so
            // the path has four legs.
            Point thirdpoint = new(mainpoint.X, secondpoint.Y);

            if (ItemsInPath(frompoint, mainpoint).Count > 0)
            {
                return false;
            }

            if (ItemsInPath(mainpoint, thirdpoint).Count > 0)
            {
                return false;
            }

            if (ItemsInPath(thirdpoint, secondpoint).Count > 0)
            {
                return false;
            }

            graphicspath.AddLine(frompoint, mainpoint);
            graphicspath.AddLine(mainpoint, thirdpoint);
            graphicspath.AddLine(thirdpoint, secondpoint);
            graphicspath.AddLine(secondpoint, topoint);

            graphics.DrawPath(SceneBranchLinePen, graphicspath);

            DrawArrow(SceneBranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.Down, SmallArrow);

            return true;
        }

        /// <summary>
        /// Scene-to-scene route that applies only when fromitem is not right of toitem and its top
        /// is strictly higher. The line starts one spacing left of fromitem's TopRight connection
        /// point and rises one spacing. It runs right to one spacing past toitem's RightTopVertical
        /// point, descends to that point's Y, and ends with a leftward leg and ToLeft arrow onto
        /// it. For example, topoint.X 500 with spacing 20 puts the column at 520.
        /// </summary>
        bool TryDrawSceneURDL(Graphics graphics)
        {
            if (fromitem.Location.Left > toitem.Location.Left)
            {
                return false;
            }
            if (fromitem.Location.Top >= toitem.Location.Top)
            {
                return false;
            }

            Point frompoint = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.TopRight);
            frompoint.X -= storyboard.ZoomedSpacing;

            Point topoint = toitem.GetConnectionPoint(StoryBoardConnectionPoint.RightTopVertical);

            Point mainpoint = new(frompoint.X, frompoint.Y - storyboard.ZoomedSpacing);
            Point secondpoint = new(topoint.X + storyboard.ZoomedSpacing, mainpoint.Y);
            Point thirdpoint = new(secondpoint.X, topoint.Y);

            if (ItemsInPath(frompoint, mainpoint).Count > 0)
            {
                return false;
            }

            if (ItemsInPath(mainpoint, secondpoint).Count > 0)
            {
                return false;
            }

            if (ItemsInPath(secondpoint, thirdpoint).Count > 0)
            {
                return false;
            }

            graphicspath.AddLine(frompoint, mainpoint);
            graphicspath.AddLine(mainpoint, secondpoint);
            graphicspath.AddLine(secondpoint, thirdpoint);
            graphicspath.AddLine(thirdpoint, topoint);

            // Like TryDrawSceneLULD, the path is stroked with SceneBranchLinePen, and the arrow
            // takes that pen's color instead of BranchLinePen's.
            graphics.DrawPath(SceneBranchLinePen, graphicspath);

            DrawArrow(SceneBranchLinePen.Color, graphics, topoint, StoryBoardArrowDirection.ToLeft, SmallArrow);

            return true;
        }


    }
}
