/*
 * Event data carrying one thumbnail image, set once in the constructor.
 */
using System;
using System.Drawing;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    public sealed class FlvThumbnailEventArgs : EventArgs
    {
        public Image Thumbnail { get; }

        public FlvThumbnailEventArgs(Image thumbnail)
        {
            Thumbnail = thumbnail;
        }
    }
}
