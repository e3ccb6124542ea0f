using System;
using Zaldaren.Enums;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Shapes.Controls
{
    using Resources = Zaldaren.Design.Properties.Resources;

    internal static class VideoDisplayModeInfo
    {
        /// <summary>
        /// Maps each display mode to its localized label; any value other than InSlide or
        /// InNewBrowserWindow throws rather than returning an empty label.
        /// </summary>
        public static string GetDescription(this VideoDisplayMode videoDisplayMode)
        {
            switch (videoDisplayMode)
            {
                case VideoDisplayMode.InSlide:
                    return Resources.VideoDisplayModeInSlide;
                case VideoDisplayMode.InNewBrowserWindow:
                    return Resources.VideoDisplayModeInNewBrowserWindow;
                default:
                    throw new ArgumentOutOfRangeException(nameof(videoDisplayMode));
            }
        }
    }
}
