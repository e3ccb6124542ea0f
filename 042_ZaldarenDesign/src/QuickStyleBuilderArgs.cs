/*
 * Holds the theme color type and style name given at construction; both are read-only afterwards.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design;

public class QuickStyleBuilderArgs
{
    public ThemeColorType ThemeColorType { get; }
    public string StyleName { get; }

    public QuickStyleBuilderArgs(ThemeColorType themeColorType, string styleName)
    {
        ThemeColorType = themeColorType;
        StyleName = styleName;
    }
}
