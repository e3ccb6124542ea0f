/*
 * Event data that adds a color context string to the theme color passed to the base event data.
 */
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class ThemeColorContextEventArgs : ThemeColorEventArgs
{
    public string ColorContext { get; }
    public ThemeColorContextEventArgs(ThemeColor themeColor, string colorContext) : base(themeColor)
    {
        ColorContext = colorContext;
    }
}
