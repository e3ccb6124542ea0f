/*
 * A snapshot of a storyboard item's selection, Guid, collapse state, scene flag and bounds, kept
 * apart from the live item. ThumbnailDirty and ThumbnailProvider are not set by the constructor
 * and are filled in by callers.
 */
using System;
using System.Drawing;
using Zaldaren.Model;
using Zaldaren;

namespace ElbeLia.Storyboard
{
    public sealed class StoryBoardStateItem : DisposableBase
    {
        public StoryBoardStateItem(IStoryBoardItem item)
        {
            Selected = item.Selected;
            Guid = item.Guid;
            Collapsed = item.Collapsed;
            // The location keeps its position, but its size is replaced by RawWidth and RawHeight.
            Rectangle actRectangle = item.Location;
            actRectangle.Width = item.RawWidth;
            actRectangle.Height = item.RawHeight;
            Location = actRectangle;
            IsScene = item.IsScene;
        }

        public bool Selected { get; set; }

        public Guid Guid { get; set; }

        public bool Collapsed { get; set; }

        public Rectangle Location { get; set; }

        public bool IsScene { get; set; }

        public bool ThumbnailDirty { get; set; }

        public IThumbnail ThumbnailProvider { get; set; }

        /// <summary>
        /// Disposes the thumbnail and clears the reference, so a second call, including the one
        /// made during disposal, does nothing.
        /// </summary>
        public void CleanUp()
        {
            if (ThumbnailProvider != null)
            {
                ThumbnailProvider.Dispose();
                ThumbnailProvider = null;
            }
        }

        protected override void DisposeManagedResources()
        {
            CleanUp();
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
