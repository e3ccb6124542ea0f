using System;
using Zaldaren.Enums;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Shapes.Controls
{
    internal static class VideoDisplayModeInfo
    {
        /// <summary>
        /// Maps each display mode to its localized label; any value other than Slide or
        /// NewBrowserWindow throws rather than returning an empty label.
        /// </summary>
        public static string GetDescription(this VideoDisplayMode videoDisplayMode)
        {
            switch (videoDisplayMode)
            {
                case VideoDisplayMode.Slide:
                    return Resources.VideoDisplayModeInSlide;
                case VideoDisplayMode.NewBrowserWindow:
                    return Resources.VideoDisplayModeInNewBrowserWindow;
                default:
                    throw new ArgumentOutOfRangeException(nameof(videoDisplayMode));
            }
        }
    }
}
