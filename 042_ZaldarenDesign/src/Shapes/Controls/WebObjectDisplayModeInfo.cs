using System;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls
{
    public static class WebObjectDisplayModeInfo
    {
        /// <summary>
        /// Maps each web object mode to its localized label; values other than the two known modes
        /// throw.
        /// </summary>
        public static string GetDescription(this WebObjectDisplayMode displayMode)
        {
            switch (displayMode)
            {
                case WebObjectDisplayMode.Slide:
                    return Resources.WebObjectDisplayModeSlide;
                case WebObjectDisplayMode.NewBrowserWindow:
                    return Resources.WebObjectDisplayModeNewBrowserWindow;
            }

            throw new ArgumentOutOfRangeException(nameof(displayMode));
        }
    }
}
