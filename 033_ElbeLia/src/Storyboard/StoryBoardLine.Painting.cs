/*
 * Routes and paints a connector line between two storyboard items, either scenes or slides, as a
 * chain of horizontal and vertical segments ending in an arrow. Paint resets the shared
 * GraphicsPath and action area, then hands off by quadrant to a handler that tries fixed route
 * shapes in a set order. Each TryDraw* method takes connection points from GetNextUnusedPoint and
 * places waypoints at multiples of the storyboard's zoomed spacing. It rejects the shape when
 * ItemsInPath finds an obstacle, and on success adds its segments to the shared path, draws it and
 * draws the arrow. The arrow's settings are stored in fields so that a later offset paint can
 * redraw the same path without routing again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Runtime.Remoting;
using Zaldaren.Runtime.Serialization;
using Autofac;

namespace ElbeLia.Storyboard
{
    public sealed partial class StoryBoardLine : CollectionItem, INonSerializable
    {
        #region Function Overrides

        /// <summary>
        /// Tries each route shape in a fixed order and stops at the first one that returns true.
        /// The order sets the priority, so moving a call changes which shape is drawn when more
        /// than one would fit. DrawUnhandledLine runs only when every shape has been rejected. When
        /// toitem is null, nothing is drawn.
        /// </summary>
        private void DrawBetweenSceneLines(System.Drawing.Graphics graphics, StoryBoardQuadrant quadrant)
        {
            if (toitem != null)
            {
                if (DrawLinkToSelf(graphics))
                {
                    return;
                }
                if (TryDrawSceneD(graphics))
                {
                    return;
                }
                if (TryDrawSceneU(graphics))
                {
                    return;
                }
                if (TryDrawSceneR(graphics))
                {
                    return;
                }
                if (TryDrawSceneL(graphics))
                {
                    return;
                }
                if (TryDrawSceneLorRD(graphics))
                {
                    return;
                }
                if (TryDrawSceneUL(graphics))
                {
                    return;
                }
                if (TryDrawSceneULB(graphics))
                {
                    return;
                }

                if (TryDrawSceneUR(graphics))
                {
                    return;
                }
                if (TryDrawSceneRU(graphics))
                {
                    return;
                }
                if (TryDrawSceneDL(graphics))
                {
                    return;
                }
                if (TryDrawSceneDLSpecial(graphics))
                {
                    return;
                }
                if (TryDrawSceneDR(graphics))
                {
                    return;
                }
                if (TryDrawSceneDRSpecial(graphics))
                {
                    return;
                }

                if (TryDrawSceneULD(graphics))
                {
                    return;
                }
                if (TryDrawSceneURD(graphics))
                {
                    return;
                }
                if (TryDrawSceneLU(graphics))
                {
                    return;
                }
                if (TryDrawSceneLWideDR(graphics))
                {
                    return;
                }

                if (TryDrawSceneRWideDL(graphics))
                {
                    return;
                }
                if (TryDrawSceneWideDLU(graphics))
                {
                    return;
                }
                if (TryDrawSceneURDL(graphics))
                {
                    return;
                }
                if (TryDrawSceneLULD(graphics))
                {
                    return;
                }
                if (TryDrawSceneLDR(graphics))
                {
                    return;
                }

                if (TryDrawSceneLUSpecial(graphics))
                {
                    return;
                }

                if (TryDrawSceneLUR(graphics))
                {
                    return;
                }
                DrawUnhandledLine(graphics, quadrant);
            }
        }

        /// <summary>
        /// Slide links are drawn only downward. Nothing is drawn when the source is collapsed, when
        /// the source starts lower than the target (for example from.Top 300 and to.Top 200), or
        /// when an item links to itself. Otherwise the straight-down shape is tried before the
        /// sideways-then-down shape. If both fail, no fallback line is drawn.
        /// </summary>
        private void DrawBetweenSlideLines(System.Drawing.Graphics graphics, StoryBoardQuadrant quadrant)
        {
            if (toitem != null)
            {
                if (fromitem.Collapsed)
                {
                    return;
                }
                if (fromitem.Location.Top > toitem.Location.Top)
                {
                    return;
                }
                if (fromitem == toitem)
                {
                    return;
                }
                if (TryDrawSlideD(graphics))
                {
                    return;
                }
                if (TryDrawSlideLorRD(graphics))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Convenience overload: full-length lines and no selected item.
        /// </summary>
        public void Paint(PaintEventArgs e, Graphics graphics, StoryBoardQuadrant quadrant, StoryBoardLine activeLine)
        {
            Paint(e, graphics, quadrant, activeLine, false, null);
        }

        /// <summary>
        /// Convenience overload that passes no selected item.
        /// </summary>
        public void Paint(PaintEventArgs e, Graphics graphics, StoryBoardQuadrant quadrant, StoryBoardLine activeLine, bool shortlines)
        {
            Paint(e, graphics, quadrant, activeLine, shortlines, null);
        }

        /// <summary>
        /// Stores the active line and selected item for the routing helpers, then either redraws a
        /// cached path or builds a new one. Building a new path disposes the old path, marks the
        /// line visible and hands off by quadrant, so each Paint in the non-offset case routes from
        /// scratch.
        /// </summary>
        public void Paint(PaintEventArgs e, Graphics graphics, StoryBoardQuadrant quadrant, StoryBoardLine activeLine, bool shortlines, IStoryBoardItem selecteditem)
        {
            this.activeline = activeLine;
            this.selectedItem = selecteditem;
            // In offset mode an existing path is drawn again as it is, with the arrow colour,
            // point, direction and size that DrawArrow stored on the last routed paint. No
            // obstacle checks are run again.
            if (this.isoffset)
            {
                if (graphicspath != null)
                {
                    // The active line passed in is cleared here, so the replay does not keep it.
                    this.activeline = null;
                    using (Pen pen = new Pen(arrowcolor))
                    {
                        graphics.DrawPath(pen, graphicspath);
                    }
                    // The arrow is left off below zoom 50, so at zoom 49 only the line shows.
                    if (this.Zoom >= 50)
                    {
                        DrawArrow(this.arrowcolor, graphics, this.arrowpoint, this.arrowdirection, this.arrowSmall);
                    }
                    return;
                }
            }
            // The previous path is disposed before it is replaced, so its resources are released
            // on each full repaint.
            if (graphicspath != null)
            {
                graphicspath.Dispose();
                graphicspath = null;
            }
            this.Visible = true;
            graphicspath = new GraphicsPath();
            // The action area is cleared, so an area left by an earlier paint does not remain.
            // DrawBrokenLink sets it again when it runs.
            actionarea = Rectangle.Empty;

            // Self-links are checked before any positional quadrant. None and BetweenSlides skip
            // this check. BetweenScenes reaches it here and again inside DrawBetweenSceneLines.
            if (quadrant != StoryBoardQuadrant.None && quadrant != StoryBoardQuadrant.BetweenSlides)
            {
                if (DrawLinkToSelf(graphics))
                {
                    return;
                }
            }

            // Quadrant None matches no case, so for None only the reset above takes place and
            // nothing is drawn.
            switch (quadrant)
            {
                case StoryBoardQuadrant.Above:
                    DrawQuadrantAbove(graphics, shortlines, quadrant);
                    break;
                case StoryBoardQuadrant.RightAbove:
                    DrawQuadrantRightAbove(graphics, shortlines, quadrant);
                    break;
                case StoryBoardQuadrant.LeftAbove:
                    DrawQuadrantLeftAbove(graphics, shortlines, quadrant);
                    break;
                case StoryBoardQuadrant.Below:
                    DrawQuadrantBelow(graphics, shortlines, quadrant);
                    break;
                case StoryBoardQuadrant.RightBelow:
                    DrawQuadrantRightBelow(graphics, shortlines, quadrant);
                    break;
                case StoryBoardQuadrant.LeftBelow:
                    DrawQuadrantLeftBelow(graphics, shortlines, quadrant);
                    break;
                case StoryBoardQuadrant.Right:
                    DrawQuadrantRight(graphics, shortlines, quadrant);
                    break;
                case StoryBoardQuadrant.Left:
                    DrawQuadrantLeft(graphics, shortlines, quadrant);
                    break;
                case StoryBoardQuadrant.BetweenScenes:
                    DrawBetweenSceneLines(graphics, quadrant);
                    break;
                case StoryBoardQuadrant.BetweenSlides:
                    DrawBetweenSlideLines(graphics, quadrant);
                    break;
            }
        }

        #endregion

        #region Support Functions

        /// <summary>
        /// Draws a short stub straight down from the source's BottomNext point, with the stock
        /// broken-link image centred one zoomed spacing below it. Nothing is drawn for a collapsed
        /// source.
        /// </summary>
        private void DrawBrokenLink(Graphics graphics)
        {
            if (fromitem.Collapsed)
            {
                return;
            }
            Point f = fromitem.GetConnectionPoint(StoryBoardConnectionPoint.BottomNext);
            // The stub ends one ZoomedSpacing below the start. With a start of (100, 200) and a
            // spacing of 20, the image is centred on (100, 220).
            Point to = new Point(f.X, f.Y + storyboard.ZoomedSpacing);
            Image brokenlinkimage = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Storyboard_BrokenLink);
            // The image rectangle is centred on the end point, with a one-pixel nudge to the
            // right. The same rectangle is kept in actionarea.
            actionarea = new Rectangle(to.X - brokenlinkimage.Width / 2 + 1,
                to.Y - brokenlinkimage.Height / 2,
                brokenlinkimage.Width, brokenlinkimage.Height);

            // The line is cut 9 pixels short, so it stops above the image centre instead of
            // running under the picture.
            to.Y -= 9;

            graphicspath.AddLine(f, to);
            DrawPath(graphics);

            // The image is drawn after the path, so it sits on top of the line end.
            if (actionarea != Rectangle.Empty)
            {
                if (brokenlinkimage != null)
                {
                    graphics.DrawImage(brokenlinkimage, actionarea,
                        new Rectangle(0, 0, brokenlinkimage.Width, brokenlinkimage.Height), GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// Returns whatever item the storyboard reports at the point, or null when it finds none.
        /// Route builders use it to test a single waypoint.
        /// </summary>
        private IStoryBoardItem GetItemAtPoint(Point point)
        {
            return storyboard.FindItemAtPoint(point);
        }

        /// <summary>
        /// Reports whether a waypoint lies within about 3 pixels of an edge or title of the scene
        /// that contains either endpoint. A slide is replaced by its parent scene, found by Guid.
        /// Callers push the waypoint half a spacing further away when this returns true.
        /// </summary>
        private bool IsCloseToBoundry(Point pt)
        {
            IStoryBoardItem from = fromitem.IsScene ? fromitem : this.storyboard.FindItemByGuid(fromitem.ParentGuid);
            IStoryBoardItem to = toitem.IsScene ? toitem : this.storyboard.FindItemByGuid(toitem.ParentGuid);

            // The point is grown into a 6 by 6 box centred on it, so any strip within 3 pixels
            // counts as a hit.
            Rectangle point = new Rectangle(pt.X - 3, pt.Y - 3, 6, 6);

            // When either scene cannot be found, the point is treated as clear.
            if (from == null || to == null)
            {
                return false;
            }

            // Each scene is tested in turn: a 4-pixel strip along the top, the title rectangle,
            // then 2-pixel strips straddling the bottom, left and right edges. For example, with
            // pt (100, 52) and a top edge at 50, the box (97, 49, 6, 6) meets the top strip, so
            // the result is true.
            Rectangle check = new Rectangle(from.Location.Left, from.Location.Top, from.Location.Width, 4);
            if (point.IntersectsWith(check))
            {
                return true;
            }
            if (from.TitleRectangle.IntersectsWith(point))
            {
                return true;
            }
            check = new Rectangle(from.Location.Left, from.Location.Bottom - 1, from.Location.Width, 2);
            if (point.IntersectsWith(check))
            {
                return true;
            }
            check = new Rectangle(from.Location.Left, from.Location.Top, 2, from.Location.Height);
            if (point.IntersectsWith(check))
            {
                return true;
            }
            check = new Rectangle(from.Location.Right - 1, from.Location.Top, 2, from.Location.Height);
            if (point.IntersectsWith(check))
            {
                return true;
            }

            // The same five tests are repeated for the target's scene.
            check = new Rectangle(to.Location.Left, to.Location.Top, to.Location.Width, 4);
            if (point.IntersectsWith(check))
            {
                return true;
            }
            if (to.TitleRectangle.IntersectsWith(point))
            {
                return true;
            }
            check = new Rectangle(to.Location.Left, to.Location.Bottom - 1, to.Location.Width, 2);
            if (point.IntersectsWith(check))
            {
                return true;
            }
            check = new Rectangle(to.Location.Left, to.Location.Top, 2, to.Location.Height);
            if (point.IntersectsWith(check))
            {
                return true;
            }
            check = new Rectangle(to.Location.Right - 1, to.Location.Top, 2, to.Location.Height);
            if (point.IntersectsWith(check))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Route: down from the source's bottom, across, then down onto the target's top-left
        /// point. The horizontal run sits above the target by one spacing plus one half-spacing per
        /// step of the target rectangle's Width. So with the target at y 400, ZoomedSpacing 20,
        /// half 10 and to.Width 2, the run lies at y 360.
        /// </summary>
        private bool TryDrawDEndYRD(Graphics graphics)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.Bottom);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.TopLeft);
            Point p5 = new Point(to.X, to.Y);
            Point p3 = new Point(p1.X, p5.Y - storyboard.ZoomedSpacing - to.Width * storyboard.HalfZoomedSpacing);
            if (IsCloseToBoundry(p3))
            {
                p3.Y -= storyboard.HalfZoomedSpacing;
            }

            List<IStoryBoardItem> items = ItemsInPath(p1, p3);
            // The shape is rejected when the vertical drop is blocked, or when the target point
            // lies left of the source. On every rejection both endpoints are passed to
            // RemoveTriedPoint before returning false.
            if (items.Count != 0 || p5.X < p1.X)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point p4 = new Point(p5.X, p3.Y);

            items = ItemsInPath(p4, p3);

            // The horizontal run may cross exactly one item if that item is a scene. Any other
            // obstacle rejects the shape.
            if (items.Count != 0)
            {
                if (!(items.Count == 1 && items[0].IsScene))
                {
                    RemoveTriedPoint(fromitem, from);
                    RemoveTriedPoint(toitem, to);
                    return false;
                }
            }
            graphicspath.AddLine(p1, p3);
            graphicspath.AddLine(p3, p4);
            graphicspath.AddLine(p4, p5);
            DrawPath(graphics);

            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, p5,
                StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        /// <summary>
        /// Stores the arrow colour, point, direction and size in fields before drawing. Paint uses
        /// these fields to redraw the arrow in offset mode, so every route must draw its arrow
        /// through this method.
        /// </summary>
        private void DrawArrow(Color color, Graphics graphics, Point point, StoryBoardArrowDirection arrowdirection,
            bool smallArrow)
        {
            arrowcolor = color;
            arrowpoint = point;
            this.arrowdirection = arrowdirection;
            arrowSmall = smallArrow;
            StoryBoard.DrawArrow(this.arrowcolor, graphics, this.arrowpoint, this.arrowdirection, this.arrowSmall);
        }

        /// <summary>
        /// Route: right from the source's right-bottom point, then down onto the target's top-left
        /// point. The corner takes the target's x and the source's y.
        /// </summary>
        private bool TryDrawRD(Graphics graphics, bool shortlines)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightBottom);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.TopLeft);
            Point p4 = new Point(to.X, to.Y);
            Point p3 = new Point(p4.X, p1.Y);
            // When the target point has a nonzero Width and the spot one spacing right of the
            // source lies near a scene edge, the vertical leg moves half a spacing to the right.
            if (to.Width > 0)
            {
                Point p11 = new Point(p1.X + storyboard.ZoomedSpacing, p1.Y);
                if (IsCloseToBoundry(p11))
                {
                    p3.X += storyboard.HalfZoomedSpacing;
                    p4.X = p3.X;
                }
            }

            // A corner that lands near a scene edge is also moved half a spacing right, and the
            // drop point follows it so the last leg stays vertical.
            if (IsCloseToBoundry(p3))
            {
                p3.X += storyboard.HalfZoomedSpacing;
                p4.X = p3.X;
            }

            // The shape is rejected when the shifted drop falls past the target's right edge or
            // lies left of the source. An L going right and down cannot reach such a point.
            if (p4.X > toitem.Location.Right || p4.X < p1.X)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            if (ItemsInPath(p1, p3).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            if (ItemsInPath(p3, p4).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point ptofinal = p4;
            graphicspath.AddLine(p1, p3);
            graphicspath.AddLine(p3, p4);

            DrawPath(graphics);

            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ptofinal, StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        /// <summary>
        /// Same as TryDrawRU, but the line ends on the target's bottom side instead of its
        /// bottom-left.
        /// </summary>
        private bool TryDrawRUSpecial(Graphics graphics, bool shortlines)
        {
            return TryDrawRU(graphics, shortlines, StoryBoardUsedPointSide.Bottom);
        }

        /// <summary>
        /// Route: up from the source's top-right, right, down, then right into the target's
        /// left-top point, with the arrow pointing right. The rise is one spacing, plus half a
        /// spacing when near an edge, plus one half-spacing per step of the source rectangle's
        /// Width.
        /// </summary>
        private bool TryDrawURUR(Graphics graphics, bool shortlines)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopRight);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftTop);
            Point p8 = new Point(to.X, to.Y);
            Point p2 = new Point(p1.X, p1.Y - storyboard.ZoomedSpacing);
            if (IsCloseToBoundry(p2))
            {
                p2.Y -= storyboard.HalfZoomedSpacing;
            }
            p2.Y -= from.Width * storyboard.HalfZoomedSpacing;

            if (ItemsInPath(p1, p2).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            // The descending leg starts half a spacing left of the target point. It moves further
            // left when near an edge and by one half-spacing per step of the target rectangle's
            // Width. It is then shared by p7 and p6, so that leg stays vertical.
            Point p7 = new Point(p8.X - storyboard.HalfZoomedSpacing, p2.Y);
            Point p6 = new Point(p7.X, p8.Y);
            if (IsCloseToBoundry(p6))
            {
                p6.X -= storyboard.HalfZoomedSpacing;
            }
            p6.X -= to.Width * storyboard.HalfZoomedSpacing;
            p7.X = p6.X;

            // The shape is rejected when the descent lies left of the rise, or when any of the
            // three later legs crosses an item.
            if (p7.X < p2.X ||
                             ItemsInPath(p2, p7).Count != 0 ||
                             ItemsInPath(p7, p6).Count != 0 ||
                             ItemsInPath(p6, p8).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point ptofinal = p8;
            graphicspath.AddLine(p1, p2);
            graphicspath.AddLine(p2, p7);
            graphicspath.AddLine(p7, p6);
            graphicspath.AddLine(p6, p8);

            DrawPath(graphics);

            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ptofinal, StoryBoardArrowDirection.ToRight, SmallArrow);
            return true;
        }

        /// <summary>
        /// Route: right from the source's right-top, down, across, then down onto the target's
        /// top-right point. The sideways offset grows by one half-spacing per step of the source
        /// rectangle's Width, and the last horizontal leg sits above the target by one spacing plus
        /// one half-spacing per step of the target rectangle's Width.
        /// </summary>
        private bool TryDrawRULD(Graphics graphics, bool shortlines)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.TopRight);
            Point p8 = new Point(to.X, to.Y);
            Point p2 = new Point(p1.X + from.Width * storyboard.HalfZoomedSpacing + storyboard.ZoomedSpacing, p1.Y);
            if (IsCloseToBoundry(p2))
            {
                p2.X += storyboard.HalfZoomedSpacing;
            }
            if (ItemsInPath(p1, p2).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point p3 = new Point(p2.X, p8.Y - to.Width * storyboard.HalfZoomedSpacing - storyboard.ZoomedSpacing);
            Point p4 = new Point(p8.X, p3.Y);
            // When the corner above the target lands on an item whose title band overlaps a strip
            // at that corner, the horizontal leg is raised by one more spacing so that it clears
            // the title.
            IStoryBoardItem item = GetItemAtPoint(p4);
            if (item != null)
            {
                Rectangle titlerect = item.TitleRectangle;
                if (titlerect.IntersectsWith(new Rectangle(p4.X, p4.Y, item.Width, item.TitleRectangle.Height)))
                {
                    p3.Y -= storyboard.ZoomedSpacing;
                    p4.Y -= storyboard.ZoomedSpacing;
                }
            }

            if (ItemsInPath(p2, p3).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }
            if (ItemsInPath(p3, p4).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            if (ItemsInPath(p4, p8).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point ptofinal = p8;
            // All legs are checked even in short-line mode. There only a half-spacing stub to the
            // right of the source is drawn, with a right-pointing arrow instead of the full
            // route's down arrow.
            if (shortlines)
            {
                ptofinal = new Point(p1.X + storyboard.HalfZoomedSpacing, p1.Y);
                graphicspath.AddLine(p1, ptofinal);
            }
            else
            {
                graphicspath.AddLine(p1, p2);
                graphicspath.AddLine(p2, p3);
                graphicspath.AddLine(p3, p4);
                graphicspath.AddLine(p4, p8);
            }

            DrawPath(graphics);

            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ptofinal, shortlines ? StoryBoardArrowDirection.ToRight : StoryBoardArrowDirection.Down, SmallArrow);
            return true;
        }

        /// <summary>
        /// Route: up from the source's top-right, right past the target, down, then left into the
        /// target's right-bottom point. The rise and the overshoot each use one spacing plus one
        /// half-spacing per step of the source or target rectangle's Width respectively.
        /// </summary>
        private bool TryDrawURUL(Graphics graphics, bool shortlines)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopRight);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightBottom);
            Point p6 = new Point(to.X, to.Y);
            Point p2 = new Point(p1.X, p1.Y - from.Width * storyboard.HalfZoomedSpacing - storyboard.ZoomedSpacing);
            if (ItemsInPath(p1, p2).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point p3 = new Point(p6.X + to.Width * storyboard.HalfZoomedSpacing + storyboard.ZoomedSpacing, p2.Y);
            if (ItemsInPath(p2, p3).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }
            Point p4 = new Point(p3.X, p6.Y);
            if (ItemsInPath(p3, p4).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            if (ItemsInPath(p4, p6).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point ptofinal = p6;
            // In short-line mode only a half-spacing stub going up is drawn, with an up arrow.
            // Otherwise the full route ends with an arrow pointing left into the target.
            if (shortlines)
            {
                ptofinal = new Point(p1.X, p1.Y - storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(p1, ptofinal);
            }
            else
            {
                graphicspath.AddLine(p1, p2);
                graphicspath.AddLine(p2, p3);
                graphicspath.AddLine(p3, p4);
                graphicspath.AddLine(p4, p6);
            }

            DrawPath(graphics);

            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ptofinal, shortlines ? StoryBoardArrowDirection.Up : StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        /// <summary>
        /// Defaults the target side to bottom-left.
        /// </summary>
        private bool TryDrawRU(Graphics graphics, bool shortlines)
        {
            return TryDrawRU(graphics, shortlines, StoryBoardUsedPointSide.BottomLeft);
        }

        /// <summary>
        /// Route: right from the source's right-top, then up onto the target's bottom point given
        /// by toside. The target x is shifted right by one half-spacing per step of the source
        /// rectangle's Width, so parallel lines spread apart.
        /// </summary>
        private bool TryDrawRU(Graphics graphics, bool shortlines, StoryBoardUsedPointSide toside)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightTop);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, toside);
            Point p4 = new Point(to.X + from.Width * storyboard.HalfZoomedSpacing, to.Y);
            Point p3 = new Point(p4.X, p1.Y);
            // A corner near a scene edge moves half a spacing right together with the end point,
            // so the final leg stays vertical.
            if (IsCloseToBoundry(p3))
            {
                p3.X += storyboard.HalfZoomedSpacing;
                p4.X += storyboard.HalfZoomedSpacing;
            }
            // A corner left of the source is allowed only in short-line mode, because then only
            // the stub to the right is drawn.
            if (!shortlines && p3.X < p1.X)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }
            if (ItemsInPath(p1, p3).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }
            if (ItemsInPath(p3, p4).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point ptofinal = p4;
            if (shortlines)
            {
                ptofinal = new Point(p1.X + storyboard.HalfZoomedSpacing, p1.Y);
                graphicspath.AddLine(p1, ptofinal);
            }
            else
            {
                graphicspath.AddLine(p1, p3);
                graphicspath.AddLine(p3, p4);
            }
            DrawPath(graphics);
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ptofinal, shortlines ? StoryBoardArrowDirection.ToRight : StoryBoardArrowDirection.Up, SmallArrow);
            return true;
        }

        /// <summary>
        /// Route: right from the source's right-bottom, then straight down onto a fixed connection
        /// point on the target, top-centre by default. Because the target point comes from
        /// GetConnectionPoint and not from GetNextUnusedPoint, each failure passes only the source
        /// point to RemoveTriedPoint.
        /// </summary>
        private bool TryDrawRDSpecial(Graphics graphics, bool shortlines, StoryBoardConnectionPoint toconnectionpoint = StoryBoardConnectionPoint.TopCenter)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.RightBottom);
            Point p1 = new Point(from.X, from.Y);
            Point p5 = toitem.GetConnectionPoint(toconnectionpoint);
            // The drop x is one spacing plus one half-spacing per step of the source rectangle's
            // Width to the right of the source. It must fall within the target's left and right
            // edges, because the end point takes this x.
            Point p4 = new Point(p1.X + storyboard.ZoomedSpacing + from.Width * storyboard.HalfZoomedSpacing, p1.Y);
            if (p4.X > toitem.Right || p4.X < toitem.Left)
            {
                RemoveTriedPoint(fromitem, from);
                return false;
            }
            // An item found at the corner blocks the route unless it is the source's own parent
            // scene. In that case the item is ignored, and a corner lying exactly on that scene's
            // right edge is nudged half a spacing right. The nudge can push it past the target, so
            // the range is checked again.
            IStoryBoardItem boardItem = GetItemAtPoint(p4);
            if (boardItem != null)
            {
                if (boardItem.IsScene)
                {
                    if (boardItem.Guid == fromitem.ParentGuid)
                    {
                        if (p4.X == boardItem.Right)
                        {
                            p4.X += storyboard.HalfZoomedSpacing;
                        }
                        boardItem = null;
                    }
                }
            }
            if (p4.X > toitem.Right || p4.X < toitem.Left)
            {
                RemoveTriedPoint(fromitem, from);
                return false;
            }
            // The end point takes the corner's x, so the final leg is vertical whatever x the
            // connection point had.
            p5.X = p4.X;
            if (boardItem == null)
            {
                if (ItemsInPath(p1, p4).Count != 0)
                {
                    RemoveTriedPoint(fromitem, from);
                    return false;
                }
                if (ItemsInPath(p4, p5).Count != 0)
                {
                    RemoveTriedPoint(fromitem, from);
                    return false;
                }
                Point ptofinal = p5;
                if (shortlines)
                {
                    ptofinal = new Point(p1.X + storyboard.HalfZoomedSpacing, p1.Y);
                    graphicspath.AddLine(p1, ptofinal);
                }
                else
                {
                    graphicspath.AddLine(p1, p4);
                    graphicspath.AddLine(p4, p5);
                }
                DrawPath(graphics);

                DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ptofinal, shortlines ? StoryBoardArrowDirection.ToRight : StoryBoardArrowDirection.Down,
                    SmallArrow);
                return true;
            }
            RemoveTriedPoint(fromitem, from);
            return false;
        }

        /// <summary>
        /// Route: from the source's top-left, vertically to a level below the target, across, then
        /// up into the target's bottom-right point, with an up arrow. That level is one spacing
        /// below the target, plus half a spacing near an edge, plus one half-spacing per step of
        /// the target rectangle's Width.
        /// </summary>
        private bool TryDrawULU(Graphics graphics)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.BottomRight);
            Point p6 = new Point(to.X, to.Y);
            Point p4 = new Point(p6.X, p6.Y + storyboard.ZoomedSpacing);
            if (IsCloseToBoundry(p4))
            {
                p4.Y += storyboard.HalfZoomedSpacing;
            }
            p4.Y += to.Width * storyboard.HalfZoomedSpacing;

            // The leg under the target is checked first. Then the horizontal leg is checked, and
            // then the source's vertical leg.
            if (ItemsInPath(p6, p4).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point p3 = new Point(p1.X, p4.Y);

            if (ItemsInPath(p3, p4).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            if (ItemsInPath(p3, p1).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }
            graphicspath.AddLine(p1, p3);
            graphicspath.AddLine(p3, p4);
            graphicspath.AddLine(p4, p6);
            DrawPath(graphics);

            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, p6,
                StoryBoardArrowDirection.Up, SmallArrow);
            return true;
        }

        /// <summary>
        /// Route: left out of the source's left-top, vertically to a level below the target, right,
        /// then up into the target's bottom-right point. Both the sideways step and the drop below
        /// the target use one spacing, plus half a spacing near an edge, plus one half-spacing per
        /// step of the source or target rectangle's Width respectively.
        /// </summary>
        private bool TryDrawLULUSpecial(Graphics graphics)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.BottomRight);
            Point p8 = new Point(to.X, to.Y);
            Point p6 = new Point(p8.X, p8.Y + storyboard.ZoomedSpacing);
            if (IsCloseToBoundry(p6))
            {
                p6.Y += storyboard.HalfZoomedSpacing;
            }
            p6.Y += to.Width * storyboard.HalfZoomedSpacing;
            if (ItemsInPath(p8, p6).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point p2 = new Point(p1.X - storyboard.ZoomedSpacing, p1.Y);
            if (IsCloseToBoundry(p2))
            {
                p2.X -= storyboard.HalfZoomedSpacing;
            }
            p2.X -= from.Width * storyboard.HalfZoomedSpacing;

            if (ItemsInPath(p2, p1).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            // The vertical leg keeps the x of the sideways step and ends at the level below the
            // target, so the path forms a U open to the right.
            Point p3 = new Point(p2.X, p6.Y);
            if (ItemsInPath(p3, p6).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            if (ItemsInPath(p2, p3).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }
            graphicspath.AddLine(p1, p2);
            graphicspath.AddLine(p2, p3);
            graphicspath.AddLine(p3, p6);
            graphicspath.AddLine(p6, p8);
            DrawPath(graphics);

            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, p8,
                StoryBoardArrowDirection.Up, SmallArrow);
            return true;
        }

        /// <summary>
        /// Same shape and checks as TryDrawULU, except that the line leaves from the source's
        /// top-right point instead of its top-left.
        /// </summary>
        private bool TryDrawULUSpecial(Graphics graphics)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopRight);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.BottomRight);
            Point p6 = new Point(to.X, to.Y);
            Point p4 = new Point(p6.X, p6.Y + storyboard.ZoomedSpacing);
            if (IsCloseToBoundry(p4))
            {
                p4.Y += storyboard.HalfZoomedSpacing;
            }
            p4.Y += to.Width * storyboard.HalfZoomedSpacing;

            if (ItemsInPath(p6, p4).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point p3 = new Point(p1.X, p4.Y);

            if (ItemsInPath(p3, p4).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            if (ItemsInPath(p3, p1).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }
            graphicspath.AddLine(p1, p3);
            graphicspath.AddLine(p3, p4);
            graphicspath.AddLine(p4, p6);
            DrawPath(graphics);

            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, p6,
                StoryBoardArrowDirection.Up, SmallArrow);
            return true;
        }

        /// <summary>
        /// Route: up from the source's top-left, right past the target, down to the target's
        /// right-top level, then left into it. The overshoot to the right adds one half-spacing per
        /// step of both the source and target rectangles' Width, so for widths 1 and 2 with a
        /// half-spacing of 10 the overshoot is ZoomedSpacing plus 30.
        /// </summary>
        private bool TryDrawULUL(Graphics graphics, bool shortlines)
        {
            Rectangle from = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.TopLeft);
            Point p1 = new Point(from.X, from.Y);
            Rectangle to = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.RightTop);
            Point p8 = new Point(to.X, to.Y);
            Point p2 = new Point(p1.X, p1.Y - storyboard.ZoomedSpacing - from.Width * storyboard.HalfZoomedSpacing);
            if (ItemsInPath(p1, p2).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point p3 = new Point(p8.X + storyboard.ZoomedSpacing + to.Width * storyboard.HalfZoomedSpacing + from.Width * storyboard.HalfZoomedSpacing, p2.Y);
            if (ItemsInPath(p2, p3).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }
            Point p4 = new Point(p3.X, p8.Y);
            if (ItemsInPath(p3, p4).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            if (ItemsInPath(p4, p8).Count != 0)
            {
                RemoveTriedPoint(fromitem, from);
                RemoveTriedPoint(toitem, to);
                return false;
            }

            Point ptofinal = p8;
            // In short-line mode only a half-spacing stub going up is drawn, with an up arrow.
            // Otherwise the full route ends with an arrow pointing left.
            if (shortlines)
            {
                ptofinal = new Point(p1.X, p1.Y - storyboard.HalfZoomedSpacing);
                graphicspath.AddLine(p1, ptofinal);
            }
            else
            {
                graphicspath.AddLine(p1, p2);
                graphicspath.AddLine(p2, p3);
                graphicspath.AddLine(p3, p4);
                graphicspath.AddLine(p4, p8);
            }

            DrawPath(graphics);

            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, ptofinal, shortlines ? StoryBoardArrowDirection.Up : StoryBoardArrowDirection.ToLeft, SmallArrow);
            return true;
        }

        #endregion Support Functions
    }
}
