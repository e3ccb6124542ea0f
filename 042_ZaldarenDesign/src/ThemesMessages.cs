/*
 * Theme change messages; ThemeColorsChanged carries the themes, and CustomThemesChanged carries no
 * data.
 */
namespace Zaldaren.Design;

public static class ThemesMessages
{
    public sealed class ThemeColorsChanged(IThemes themes)
    {
        public IThemes Themes { get; } = themes;
    }

    public sealed class CustomThemesChanged;
}
