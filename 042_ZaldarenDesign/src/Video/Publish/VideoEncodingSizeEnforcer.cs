using System;
using System.Drawing;

namespace Zaldaren.Design.Video.Publish
{
    /// <summary>
    /// Keeps a video's encoding size within the resolution chosen for the publish.
    /// </summary>
    internal static class VideoEncodingSizeEnforcer
    {
        /// <summary>
        /// The size scaled down, keeping its aspect ratio, until it fits within the selected
        /// resolution (e.g. 1280x720 within 640x480 gives 640x360); a size that fits, or an empty
        /// selection, is returned as it is.
        /// </summary>
        public static Size Enforce(Size size, Size selectedResolution)
        {
            if (selectedResolution.Width <= 0 || selectedResolution.Height <= 0 || size.Width <= 0 || size.Height <= 0)
                return size;

            if (size.Width <= selectedResolution.Width && size.Height <= selectedResolution.Height)
                return size;

            var scale = Math.Min((double)selectedResolution.Width / size.Width, (double)selectedResolution.Height / size.Height);
            return new Size(Math.Max(1, (int)Math.Round(size.Width * scale)), Math.Max(1, (int)Math.Round(size.Height * scale)));
        }
    }
}
