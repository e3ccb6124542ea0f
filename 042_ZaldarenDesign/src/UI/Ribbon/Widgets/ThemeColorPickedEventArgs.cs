using System;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// Carries the theme colour picked in a colour picker.
    /// </summary>
    public sealed class ThemeColorPickedEventArgs : EventArgs
    {
        public ThemeColorPickedEventArgs(ThemeColor themeColor)
        {
            ThemeColor = themeColor;
        }

        /// <summary>The picked colour.</summary>
        public ThemeColor ThemeColor { get; }
    }
}
