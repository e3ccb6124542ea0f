/*
 * Maps each web object display mode to its localized label, used as an extension method on the
 * enum.
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public static class WebObjectDisplayModeInfo
    {
        public static string GetDescription(this WebObjectDisplayMode displayMode)
        {
            switch (displayMode)
            {
                case WebObjectDisplayMode.InSlide:
                    return Resources.WebObjectDisplayModeSlide;
                case WebObjectDisplayMode.InNewBrowserWindow:
                    return Resources.WebObjectDisplayModeNewBrowserWindow;
            }

            // Any value other than the two named modes throws rather than returning an empty
            // label.
            throw new ArgumentOutOfRangeException(nameof(displayMode));
        }
    }
}
