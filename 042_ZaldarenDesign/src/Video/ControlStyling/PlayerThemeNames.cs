/*
 * Lowercase string names for the dark, light and custom player themes.
 */
namespace Zaldaren.Design.Video.ControlStyling
{
    internal static class PlayerThemeNames
    {
        internal const string DarkTheme = "dark";

        internal const string LightTheme = "light";

        internal const string CustomTheme = "custom";
    }
}
