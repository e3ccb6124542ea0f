/*
 * Draws a connector that leaves the source item's left-top side, runs left, runs vertically, then
 * runs back right into the target's left-bottom side. It first claims the next unused attachment
 * point on each item. It then builds the three legs and checks each one for items in its way. Any
 * failed check releases both claimed points and returns false, so another route can be tried. Only
 * a fully clear route is added to the shared graphics path, drawn, and finished with an arrow.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reactive.Subjects;
using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;

namespace ElbeLia.Storyboard
{
    public sealed partial class StoryBoardLine : CollectionItem, INonSerializable
    {
        private bool TryDrawLUR(Graphics graphics, bool shortlines)
        {
            var fromrect = GetNextUnusedPoint(fromitem, StoryBoardUsedPointSide.LeftTop);
            var from = new Point(fromrect.X, fromrect.Y);

            var torect = GetNextUnusedPoint(toitem, StoryBoardUsedPointSide.LeftBottom);
            var to = new Point(torect.X, torect.Y);

            // The route only works when both attachment points share an X. Otherwise the vertical
            // leg would not lead back to the target's column, so the points are released and the
            // route is rejected.
            if (from.X != to.X)
            {
                RemoveTriedPoint(fromitem, fromrect);
                RemoveTriedPoint(toitem, torect);
                return false;
            }

            var midstart = new Point(from.X - storyboard.ZoomedSpacing, from.Y);

            if (IsCloseToBoundry(midstart))
            {
                midstart.X -= storyboard.HalfZoomedSpacing;
            }

            // The left leg is pushed further out in steps of half the spacing, scaled by the
            // claimed rect's Width. For example, from.X 200, ZoomedSpacing 20, HalfZoomedSpacing
            // 10, Width 2 and no boundary hits gives 200 - 20 - 20 = 160.
            midstart.X -= fromrect.Width * storyboard.HalfZoomedSpacing;

            if (IsCloseToBoundry(midstart))
            {
                midstart.X -= storyboard.HalfZoomedSpacing;
            }

            if (ItemsInPath(from, midstart).Count > 0)
            {
                RemoveTriedPoint(fromitem, fromrect);
                RemoveTriedPoint(toitem, torect);
                return false;
            }

            var midend = new Point(midstart.X, to.Y);

            if (ItemsInPath(midstart, midend).Count > 0)
            {
                RemoveTriedPoint(fromitem, fromrect);
                RemoveTriedPoint(toitem, torect);
                return false;
            }

            if (ItemsInPath(midend, to).Count > 0)
            {
                RemoveTriedPoint(fromitem, fromrect);
                RemoveTriedPoint(toitem, torect);
                return false;
            }

            var original = to;

            graphicspath.AddLine(from, midstart);
            graphicspath.AddLine(midstart, midend);
            graphicspath.AddLine(midend, to);

            DrawPath(graphics);

            // The arrow is drawn at the target end, pointing right like the last leg.
            DrawArrow(StoryBoardConstants.BranchLinePen.Color, graphics, original, StoryBoardArrowDirection.ToRight, SmallArrow);

            return true;
        }
        /// <summary>
        /// Static, so every line instance shares this one 5-pixel pen.
        /// </summary>
        private static Pen hoverpen = new Pen(ZaldarenColors.RibbonHighlightColor, 5);
    }
}
