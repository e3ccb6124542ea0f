/*
 * Records that a trigger's connection line uses a given point on a given item.
 */
using System;
using System.Drawing;

namespace ElbeLia.Storyboard
{
    public sealed class StoryBoardUsedPoint
    {
        public StoryBoardUsedPoint(Guid triggerguid, Point point, IStoryBoardItem item)
        {
            TriggerGuid = triggerguid;
            Point = point;
            IStoryBoardItem = item;
        }

        public Guid TriggerGuid { get; set; }

        public Point Point { get; set; }

        public IStoryBoardItem IStoryBoardItem { get; set; }

        /// <summary>
        /// All three must match: the Guid and Point by value, the item by reference.
        /// </summary>
        public bool IsMatch(Guid guid, Point point, IStoryBoardItem item)
        {
            return TriggerGuid == guid && point == Point && item == IStoryBoardItem;
        }
    }
}
