/*
 * Resolves ThemeColor values from theme color types and system colors, and localized names for
 * theme color types, delegating to ThemeColor.FromTheme, an implicit conversion and CommonUtils.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design;

public class ThemeColorLookup : IThemeColorLookup
{
    public ThemeColor FromThemeColorType(ThemeColorType themeColorType)
    {
        return ThemeColor.FromTheme(themeColorType, 100000);
    }

    public ThemeColor FromSystemColor(System.Drawing.Color systemColor)
    {
        return systemColor;
    }

    public string GetLocalizedColorName(ThemeColorType themeColorType)
    {
        return CommonUtils.GetLocalizedDescription(themeColorType);
    }
}
